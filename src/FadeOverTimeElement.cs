/*
 * Fades a UI Image toward transparency while IsActive is true, then stops. The GameObject itself
 * stays active.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOverTimeElement : MonoBehaviour {
    public bool IsActive = true;

    public float FadeSpeed = 0.2f;
    private Image _myImage;

    #region Init

    // Use this for initialization
    private void Start() {
        _myImage = GetComponent<Image>();
    }

    #endregion

    #region Runtime

    // Update is called once per frame
    private void Update() {
        if (IsActive) {
            var tmpCol = _myImage.color;
            // At the default FadeSpeed of 0.2, a fully opaque image reaches alpha 0 after about
            // five seconds and is clamped there.
            tmpCol.a -= Time.deltaTime * FadeSpeed;
            if (tmpCol.a <= 0) {
                tmpCol.a = 0;
                IsActive = false;
            }

            _myImage.color = tmpCol;
        }
    }

    #endregion
}
