/*
 * Fades a UI Image up to full opacity, then waits DelayActivateTime seconds and switches on
 * ObjectToActivateAfter. Update runs this as two phases in sequence. IsActive marks the fade and
 * WaitingTillActivate marks the wait, and the end of the fade turns the first flag off and the
 * second on.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppearImageToActivate : MonoBehaviour {
    public GameObject ObjectToActivateAfter;
    public bool WaitingTillActivate;
    public bool IsActive = true;

    public float DelayActivateTime = 2f;
    private Image _myImageElement;
    private float _currentTime;

    private float _fadeSpeed = 1.0f;

    #region Init

    // Use this for initialization
    private void Start() {
        _myImageElement = GetComponent<Image>();
    }

    #endregion

    #region Runtime

    // Update is called once per frame
    private void Update() {
        if (IsActive) {
            var tempColor = _myImageElement.color;
            // Alpha rises by _fadeSpeed per second. At speed 1, an image starting at alpha 0 is
            // fully opaque after about one second, and the value is clamped to 1 on that frame.
            tempColor.a += Time.deltaTime * _fadeSpeed;
            if (tempColor.a >= 1f) {
                tempColor.a = 1f;
                IsActive = false;
                WaitingTillActivate = true;
            }

            _myImageElement.color = tempColor;
        }
        else if (WaitingTillActivate) {
            // _currentTime is only ever added to here, never reset.
            _currentTime += Time.deltaTime;
            if (_currentTime >= DelayActivateTime) {
                WaitingTillActivate = false;
                if (ObjectToActivateAfter != null) {
                    ObjectToActivateAfter.SetActive(true);
                }
            }
        }
    }

    #endregion
}
