/*
 * Works out the drag direction from where the pointer went down and logs it for each enabled
 * direction. After each handled drag event, a 0.2-second cooldown makes further drag events be
 * ignored. Positions come from Input.mousePosition, not from the event data. The cooldown is
 * counted down in Update.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollElement : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
    public bool CheckLeft = true;
    public bool CheckRight = true;
    public bool CheckUp = true;
    public bool CheckDown = true;

    private Vector2 _mouseClickPos;

    private bool _hasCooldown;
    private float _currentCooldownTime;
    private float _cooldownScrollTime = 0.2f;

    #region Drag n drop

    public void OnDrag(PointerEventData eventData) {
        if (_hasCooldown) {
            return;
        }

        var mousePos = Input.mousePosition;
        // The checks are independent, so a diagonal drag logs two directions in the same event.
        if (CheckUp) {
            if (mousePos.y > _mouseClickPos.y) {
                Debug.Log("Scrolling up");
            }
        }

        if (CheckDown) {
            if (mousePos.y < _mouseClickPos.y) {
                Debug.Log("Scrolling down");
            }
        }

        if (CheckRight) {
            if (mousePos.x > _mouseClickPos.x) {
                Debug.Log("Scrolling right");
            }
        }

        if (CheckLeft) {
            if (mousePos.x < _mouseClickPos.x) {
                Debug.Log("Scrolling left");
            }
        }

        // Comparisons always use the pointer-down position, not the last drag position. A long
        // drag therefore keeps reporting the same direction every 0.2 seconds.
        _hasCooldown = true;
    }

    public void OnPointerDown(PointerEventData eventData) {
        // This position is the reference point for every drag until the next press.
        _mouseClickPos = Input.mousePosition;
    }

    public void OnPointerUp(PointerEventData eventData) {
    }

    private void Update() {
        if (_hasCooldown) {
            _currentCooldownTime += Time.deltaTime;
            // The timer is reset to zero, so the next cooldown starts its count from scratch.
            if (_currentCooldownTime >= _cooldownScrollTime) {
                _currentCooldownTime = 0f;
                _hasCooldown = false;
            }
        }
    }

    #endregion
}
