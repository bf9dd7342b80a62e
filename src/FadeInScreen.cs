/*
 * Fades a RawImage from its current alpha down to fully transparent, then deactivates its own
 * GameObject so it stops covering the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeInScreen : MonoBehaviour {
    private float _fadeSpeed = 0.5f;
    private RawImage _myImg;
    private bool _isActive = true;

    #region Init

    // Use this for initialization
    private void Start() {
        _myImg = GetComponent<RawImage>();
    }

    #endregion

    #region Runtime

    // Update is called once per frame
    private void Update() {
        if (!_isActive) {
            return;
        }

        var tempColor = _myImg.color;
        // At 0.5 per second, an overlay starting at alpha 1 clears in about two seconds.
        tempColor.a -= Time.deltaTime * _fadeSpeed;
        if (tempColor.a < 0f) {
            tempColor.a = 0f;
            _myImg.color = tempColor;
            _isActive = false;
            gameObject.SetActive(false);
        }
        else {
            _myImg.color = tempColor;
        }
    }

    #endregion
}
