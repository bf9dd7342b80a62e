/*
 * Grows the object's x and y scale from its starting scale up to DesiredScale, then stops. It uses
 * unscaled time, so the pop still plays while Time.timeScale is 0. Reset restores the starting
 * scale and hides the object, so the pop replays when the object is shown again.
 */
using UnityEngine;

public class PopUp : MonoBehaviour {
    public bool IsInitActive = true;
    public float DesiredScale = 1.0f;
    public float PopupSpeed = 10f;
    private bool _isActive;

    private Vector3 _initSize;

    #region Init

    // Use this for initialization
    private void Start() {
        _isActive = IsInitActive;
        // The scale at Start is kept as the size that Reset returns to.
        _initSize = transform.localScale;
    }

    public void Reset() {
        // _isActive is set to true before the object is hidden. Start does not run again when the
        // object is re-enabled, so Update restarts the growth on the next activation.
        _isActive = true;
        transform.localScale = _initSize;
        gameObject.SetActive(false);
    }

    #endregion

    #region Runtime

    // Update is called once per frame
    private void Update() {
        if (_isActive) {
            Vector3 tempSize = transform.localScale;
            float tmpValue = Time.unscaledDeltaTime * PopupSpeed;
            tempSize.x += tmpValue;
            tempSize.y += tmpValue;

            // Only x is checked and y is forced to match. Example: from a scale of 0 at speed 10,
            // the object reaches a DesiredScale of 1 in about 0.1 seconds.
            if (tempSize.x >= DesiredScale) {
                tempSize.x = DesiredScale;
                tempSize.y = DesiredScale;
                _isActive = false;
            }

            transform.localScale = tempSize;
        }
    }

    #endregion

    #region Custom Methods

    public void Activate() {
        _isActive = true;
    }

    #endregion
}
