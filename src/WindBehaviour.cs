/*
 * Slides a wind sprite toward a point 500 units left of where it was at Setup, at MoveSpeed units
 * per second. Once FadeToDelete is called, it lowers alpha by 0.8 per second and destroys the
 * object at zero. Setup must run first, since it fetches the SpriteRenderer the fade uses and
 * fixes the target.
 */
using UnityEngine;

public class WindBehaviour : MonoBehaviour {
    Vector2 _targetPosition;

    bool _shouldFade;

    SpriteRenderer _mySpriteRenderer;
    public float MoveSpeed = 100f;

    float _fadeSpeed = 0.8f;

    public bool IsActive = true;

    public void Setup() {
        _mySpriteRenderer = GetComponent<SpriteRenderer>();

        _targetPosition = transform.localPosition;
        _targetPosition.x -= 500;

    }

    public void FadeToDelete() {
        _shouldFade = true;
    }

    void Update() {
        if(IsActive == true) {
            Vector3 actualPos = transform.localPosition; 
            Vector2 distance = _targetPosition - new Vector2(actualPos.x, actualPos.y);

            var magnitude = distance.magnitude;
            // Snaps onto the target once within 0.01.
            if (magnitude < 0.01f) {
                transform.localPosition = _targetPosition;
            }else {
                transform.localPosition = Vector2.MoveTowards(transform.localPosition, _targetPosition, MoveSpeed * Time.deltaTime);
            }

            if (_shouldFade == true) {
                Color fadeColor = _mySpriteRenderer.color;
                fadeColor.a -= Time.deltaTime * _fadeSpeed;
                // From full alpha the object is destroyed after 1.25 s (1 / 0.8); Destroy is
                // deferred to the end of the frame, so the color assignment below still runs.
                if (fadeColor.a <= 0f) {
                    fadeColor.a = 0f;
                    _mySpriteRenderer.color = fadeColor;
                    Destroy(this.gameObject);
                }
                _mySpriteRenderer.color = fadeColor;
            }
        }
    }
}
