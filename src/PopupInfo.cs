/*
 * Animates a popup that grows to MaxSize, shrinks back to EndingSize and then settles at full size
 * through DeActivate. An optional wait of WaitTimer seconds comes first. IsInverted mirrors the
 * popup by keeping its x scale negative. ResetThis returns the popup to a tiny scale, re-arms it,
 * sets the overwatch flag, shows ObjectToActivateAfterClosed and hides the popup. DeActivate
 * disables the component, and only ResetThis turns it back on.
 */
using UnityEngine;

public class PopupInfo : MonoBehaviour {
    public GameLevelsOverwatch myGameLevelsOverwatch;

    public GameObject ObjectToActivateAfterClosed;
    public bool IsInverted;
    public GameObject ObjectToInvertAlso;
    public bool HasWaitTime;
    public float WaitTimer = 3f;
    public float MaxSize = 1.5f;
    public float PulseSpeed = 1f;
    public float EndingSize = 1f;
    public bool IsActive = true;
    private float _currentWaitTime;
    private bool _isGrowing = true;

    #region Init

    // Use this for initialization
    private void Start() {
        if (ObjectToInvertAlso != null) {
            if (IsInverted) {
                // This overwrites the other object's whole scale with (-1, 1, 1) to mirror it. It
                // runs only at Start.
                ObjectToInvertAlso.transform.localScale = new Vector3(-1f, 1, 1);
            }
        }
    }

    public void ResetThis() {
        if (myGameLevelsOverwatch != null) {
            myGameLevelsOverwatch.IsAllowedToCountTimeScore = true;
        }

        _currentWaitTime = 0f;
        _isGrowing = true;
        if (IsInverted) {
            // 0.1 is the starting size for the next grow. The x sign is kept so that a mirrored
            // popup grows from its mirrored side.
            transform.localScale = new Vector3(-0.1f, 0.1f, 0.1f);
        }
        else {
            transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }

        // Re-enabling the component undoes DeActivate. The object is hidden below, so the
        // animation runs the next time it is shown.
        enabled = true;
        IsActive = true;
        if (ObjectToActivateAfterClosed != null) {
            ObjectToActivateAfterClosed.SetActive(true);
        }

        gameObject.SetActive(false);
    }

    public void DeActivate() {
        if (IsInverted) {
            transform.localScale = new Vector3(-1f, 1, 1);
        }
        else {
            transform.localScale = new Vector3(1f, 1, 1);
        }

        // Disabling the component stops Update from running. It stays off until ResetThis.
        enabled = false;
        IsActive = false;
    }

    #endregion

    #region Runtime

    // Update is called once per frame
    private void Update() {
        if (!IsActive) {
            return;
        }

        // HasWaitTime is cleared when the wait ends and ResetThis does not set it again, so only
        // the first showing waits.
        if (!HasWaitTime) {
            // The x scale holds the current animation value. In the inverted case it is negative
            // and moves toward -MaxSize.
            float tempScale = transform.localScale.x;
            if (_isGrowing) {
                if (!IsInverted) {
                    tempScale += Time.deltaTime * PulseSpeed;
                    if (tempScale >= MaxSize) {
                        tempScale = MaxSize;
                        _isGrowing = false;
                    }
                }
                else {
                    // Inverted example: with MaxSize 1.5 and PulseSpeed 1, x goes from -0.1 to
                    // -1.5 in 1.4 seconds, then back up to -EndingSize.
                    tempScale -= Time.deltaTime * PulseSpeed;
                    if (tempScale <= -MaxSize) {
                        tempScale = -MaxSize;
                        _isGrowing = false;
                    }
                }
            }
            else {
                if (!IsInverted) {
                    tempScale -= Time.deltaTime * PulseSpeed;
                    if (tempScale <= EndingSize) {
                        tempScale = EndingSize;
                        _isGrowing = true;
                        // DeActivate sets the scale to ±1 right away, but the line after the
                        // branch then writes tempScale. As a result the final scale is
                        // ±EndingSize.
                        DeActivate();
                    }
                }
                else {
                    tempScale += Time.deltaTime * PulseSpeed;
                    if (tempScale >= -EndingSize) {
                        tempScale = -EndingSize;
                        _isGrowing = true;
                        DeActivate();
                    }
                }
            }

            if (IsInverted) {
                // Abs keeps y and z positive, so only the x axis is mirrored.
                transform.localScale = new Vector3(tempScale, Mathf.Abs(tempScale), Mathf.Abs(tempScale));
            }
            else {
                transform.localScale = new Vector3(tempScale, tempScale, tempScale);
            }
        }
        else {
            _currentWaitTime += Time.deltaTime;
            if (_currentWaitTime > WaitTimer) {
                _currentWaitTime = 0;
                HasWaitTime = false;
            }
        }
    }

    #endregion
}
