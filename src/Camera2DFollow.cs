/*
 * Moves the camera each frame to follow a character, using a box (FocusArea) that only shifts when
 * the character's collider bounds push past its edges. The camera sits at the box centre, raised
 * by VerticalOffset, with its Y eased from the current camera height and a smoothed horizontal
 * look-ahead added. The look-ahead target comes from the box's horizontal shift and the sign of
 * the player's horizontal input. Start must run first, because it builds the box from the target's
 * collider that LateUpdate reads.
 */
using UnityEngine;

public class Camera2DFollow : MonoBehaviour {
    public Character2DPlatformController TargetController;
    public Vector2 FocusAreaSize;

    public float VerticalOffset;
    public float LookAheadDstX;
    public float LookSmoothTimeX;
    public float VerticalSmoothTime;

    FocusArea _focusArea;

    float _currentLookAheadX;
    float _targetLookAheadX;
    float _lookAheadDirX;
    float _smoothLookVelocityX;
    float _smoothVelocityY;

    bool _lookAheadStopped;

    void Start() {
        _focusArea = new FocusArea(TargetController.MyCollider.bounds, FocusAreaSize);
    }

    void LateUpdate() {
        _focusArea.Update(TargetController.MyCollider.bounds);
        Vector2 focusPosition = _focusArea.Centre + Vector2.up * VerticalOffset;
        // When the box did not move sideways, the target is left unchanged and the current
        // look-ahead keeps easing toward it.
        if (_focusArea.Velocity.x != 0) {
            _lookAheadDirX = Mathf.Sign(_focusArea.Velocity.x);
            if (Mathf.Sign(TargetController.PlayerInput.x) == Mathf.Sign(_focusArea.Velocity.x) && TargetController.PlayerInput.x != 0) {
                _lookAheadStopped = false;
                _targetLookAheadX = _lookAheadDirX * LookAheadDstX;
            }
            else if (!_lookAheadStopped) {
                _lookAheadStopped = true;
                // Input is zero or opposes the motion, so the target moves only a quarter of the
                // remaining gap, once: with current 0, direction 1 and LookAheadDstX 4, the target
                // becomes 0 + (4 - 0) / 4 = 1.
                _targetLookAheadX = _currentLookAheadX + (_lookAheadDirX * LookAheadDstX - _currentLookAheadX) / 4f;
            }
        }


        _currentLookAheadX = Mathf.SmoothDamp(_currentLookAheadX, _targetLookAheadX, ref _smoothLookVelocityX, LookSmoothTimeX);

        // Only Y is damped, and it starts from the camera's own position; X follows the box centre
        // directly apart from the look-ahead.
        focusPosition.y = Mathf.SmoothDamp(transform.position.y, focusPosition.y, ref _smoothVelocityY, VerticalSmoothTime);
        focusPosition += Vector2.right * _currentLookAheadX;
        transform.position = (Vector3)focusPosition + Vector3.forward * -10;
    }

    void OnDrawGizmos() {
        Gizmos.color = new Color(1, 1, 0, .5f);
        Gizmos.DrawCube(_focusArea.Centre, FocusAreaSize);
    }

    struct FocusArea {
        public Vector2 Centre;
        public Vector2 Velocity;
        float _left, _right;
        float _top, _bottom;


        public FocusArea(Bounds targetBounds, Vector2 size) {
            _left = targetBounds.center.x - size.x / 2;
            _right = targetBounds.center.x + size.x / 2;
            // The box is centred horizontally on the target, but its bottom sits on the target's
            // bottom and it extends size.y upward.
            _bottom = targetBounds.min.y;
            _top = targetBounds.min.y + size.y;

            Velocity = Vector2.zero;
            Centre = new Vector2((_left + _right) / 2, (_top + _bottom) / 2);
        }

        public void Update(Bounds targetBounds) {
            float shiftX = 0;
            // The shift equals the overshoot: with _left at 0 and bounds.min.x at -0.3, shiftX is
            // -0.3, so the edge meets the target.
            if (targetBounds.min.x < _left) {
                shiftX = targetBounds.min.x - _left;
            }
            else if (targetBounds.max.x > _right) {
                shiftX = targetBounds.max.x - _right;
            }
            _left += shiftX;
            _right += shiftX;

            float shiftY = 0;
            if (targetBounds.min.y < _bottom) {
                shiftY = targetBounds.min.y - _bottom;
            }
            else if (targetBounds.max.y > _top) {
                shiftY = targetBounds.max.y - _top;
            }
            _bottom += shiftY;
            _top += shiftY;
            Centre = new Vector2((_left + _right) / 2, (_top + _bottom) / 2);
            // Velocity is this frame's shift, not a rate per second, and it is zero while the
            // target stays inside the box.
            Velocity = new Vector2(shiftX, shiftY);
        }
    }
}
