/*
 * Pulses the object's uniform scale between 1 and MaxSize over and over while IsActive is true.
 * When HasWaitTime is set, a 3-second pause runs first. DeActivate returns the object to unit
 * scale and disables the component.
 */
using UnityEngine;

public class PulseEffect : MonoBehaviour {
    public bool HasWaitTime;
    public float MaxSize = 1.5f;
    public float PulseSpeed = 1f;
    public bool IsActive = true;
    private float _currentWaitTime;
    private bool _isGrowing = true;

    #region Init

    // Use this for initialization
    private void Start() {
    }

    public void DeActivate() {
        transform.localScale = new Vector3(1f, 1f, 1f);
        // Disabling the component stops the pulse. IsActive and _isGrowing are left as they are.
        enabled = false;
    }

    #endregion

    #region Runtime

    // Update is called once per frame
    private void Update() {
        if (!IsActive) {
            return;
        }

        if (!HasWaitTime) {
            // The x scale is the current pulse value, so a starting scale below 1 first grows
            // until it reaches MaxSize.
            float tempScale = transform.localScale.x;
            if (_isGrowing) {
                // With MaxSize 1.5 and PulseSpeed 1, each half of the pulse takes 0.5 seconds, so
                // a full cycle takes 1 second.
                tempScale += Time.deltaTime * PulseSpeed;
                if (tempScale >= MaxSize) {
                    tempScale = MaxSize;
                    _isGrowing = false;
                }
            }
            else {
                tempScale -= Time.deltaTime * PulseSpeed;
                if (tempScale <= 1f) {
                    tempScale = 1f;
                    _isGrowing = true;
                }
            }

            transform.localScale = new Vector3(tempScale, tempScale, tempScale);
        }
        else {
            _currentWaitTime += Time.deltaTime;
            // The wait length is fixed at 3 seconds here. No field sets it.
            if (_currentWaitTime > 3f) {
                _currentWaitTime = 0;
                HasWaitTime = false;
            }
        }
    }

    #endregion
}
