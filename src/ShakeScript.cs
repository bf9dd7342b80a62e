/*
 * Moves the object's world x position back and forth around the x it had at Start, following a
 * sine wave, while shaking is switched on. Amplitude is AmountOfShakeness and angular speed is
 * Speed. With Speed 1, one full swing takes about 6.28 seconds.
 */
using UnityEngine;

public class ShakeScript : MonoBehaviour {
    public float Speed = 1.0f;
    public float AmountOfShakeness = 1.0f;
    private float _initXPos;
    private bool _isActive;

    #region Init

    // Use this for initialization
    private void Start() {
        _initXPos = transform.position.x;
    }

    public void ActivateCarShake(bool shouldActivate) {
        _isActive = shouldActivate;
    }

    #endregion

    #region Runtime

    // Update is called once per frame
    public void Update() {
        if (_isActive) {
            Vector3 pos = transform.position;
            // Time.time sets the phase, so shaking picks up mid-wave and does not start at zero
            // offset. Turning it off leaves the object at its last offset.
            pos.x = _initXPos + Mathf.Sin(Time.time * Speed) * AmountOfShakeness;
            transform.position = pos;
        }
    }

    #endregion
}
