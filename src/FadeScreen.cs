/*
 * Runs a full-screen fade on a RawImage, first to black and then back to clear. ActivateFullFade
 * must be called to start it; it stores the objects and settings the fade needs. At the darkest
 * point the component either loads a scene by build index or swaps the two given objects. Update
 * then fades back to alpha 0 and goes idle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FadeScreen : MonoBehaviour {
    public bool IsActive;
    public GameObject objectToDisableWhileFading;
    public GameObject objectToShowWhileFading;
    private bool _isBecomingDark = true;

    private float _fadeSpeed = 1.0f;
    private RawImage _myImg;
    /// <summary>
    /// -1 means no scene to load. Any other value is passed to SceneManager.LoadScene as a build
    /// index.
    /// </summary>
    private int _nextSceneToLoad = -1;

    #region Init

    // Use this for initialization
    private void Start() {
        _myImg = GetComponent<RawImage>();
    }

    public void ActivateFullFade(GameObject objToHide, GameObject objToShow, int nextSceneToLoad = -1, float fadeSpeed = 1.0f) {
        // Moving the overlay to the last sibling makes it draw above the other UI elements under
        // the same parent.
        GetComponent<RectTransform>().SetAsLastSibling();
        objectToDisableWhileFading = objToHide;
        objectToShowWhileFading = objToShow;
        _isBecomingDark = true;
        IsActive = true;
        _fadeSpeed = fadeSpeed;
        _nextSceneToLoad = nextSceneToLoad;
    }

    #endregion

    #region Runtime

    // Update is called once per frame
    private void Update() {
        if (!IsActive) {
            return;
        }

        if (_isBecomingDark) {
            var tempColor = _myImg.color;
            tempColor.a += Time.deltaTime * _fadeSpeed;
            // The fade reaches alpha 1 on the frame it goes past 1, so each half takes about
            // 1/fadeSpeed seconds: 1 second at the default speed and 2 seconds at 0.5.
            if (tempColor.a > 1f) {
                tempColor.a = 1f;
                _isBecomingDark = false;
                // Loading a scene and swapping objects are alternatives. When a scene index is
                // given, the two objects are left untouched.
                if (_nextSceneToLoad != -1) {
                    _myImg.color = tempColor;
                    SceneManager.LoadScene(_nextSceneToLoad);
                }
                else {
                    if (objectToDisableWhileFading != null) {
                        objectToDisableWhileFading.SetActive(false);
                    }

                    if (objectToShowWhileFading != null) {
                        objectToShowWhileFading.SetActive(true);
                    }
                }
            }

            _myImg.color = tempColor;
        }
        else {
            var tempColor = _myImg.color;
            tempColor.a -= Time.deltaTime * _fadeSpeed;
            // Clearing IsActive here finishes the cycle. Resetting _isBecomingDark to true means
            // the next ActivateFullFade starts with the darkening phase.
            if (tempColor.a < 0f) {
                tempColor.a = 0f;
                _isBecomingDark = true;
                IsActive = false;
            }

            _myImg.color = tempColor;
        }
    }

    #endregion
}
