/*
 * Fades a UI Text up to full opacity, then waits DelayActivateTime seconds and switches on
 * ObjectToActivateAfter. Update runs two phases: IsActive marks the fade, WaitingTillActivate
 * marks the wait, and the end of the fade hands over from one flag to the other. FadeSpeed is
 * public, so the fade rate can be set per instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppearTextToActivate : MonoBehaviour {
    public GameObject ObjectToActivateAfter;
    public bool WaitingTillActivate;
    public bool IsActive = true;

    public float DelayActivateTime = 2f;
    private Text _myTextElement;
    private float _currentTime;

    public float FadeSpeed = 1.0f;

    #region Init

    // Use this for initialization
    private void Start() {
        _myTextElement = GetComponent<Text>();
    }

    #endregion

    #region Runtime

    // Update is called once per frame
    private void Update() {
        if (IsActive) {
            var tempColor = _myTextElement.color;
            // Example: at FadeSpeed 0.5, text starting at alpha 0 reaches 1 after about two
            // seconds, and the value is clamped there.
            tempColor.a += Time.deltaTime * FadeSpeed;
            if (tempColor.a >= 1f) {
                tempColor.a = 1f;
                IsActive = false;
                WaitingTillActivate = true;
            }

            _myTextElement.color = tempColor;
        }
        else if (WaitingTillActivate) {
            // _currentTime is never reset, so a repeated wait on this component would end at once.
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
