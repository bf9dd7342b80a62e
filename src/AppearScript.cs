/*
 * Slides the object in local space from HidingPos back to the position it held when InstantlyHide
 * was called. The call order is InstantlyHide to record the target and hide, then Appear to start
 * the movement. Update moves along one axis at a fixed speed until it reaches or passes the
 * target, snaps to it and stops. If InstantlyHide was never called, _targetPos stays at its
 * default of the zero vector.
 */
using UnityEngine;

public class AppearScript : MonoBehaviour {
    public DirectionAppearing AppearingDirection;
    public Vector3 HidingPos;
    public bool IsActive;

    /// <summary>
    /// Local units per second. From a HidingPos 60 units east of the target, the object arrives in
    /// about two seconds.
    /// </summary>
    private float _appearingSpeed = 30f;
    private Vector3 _targetPos;

    #region Init

    // Use this for initialization
    private void Start() {
    }

    public void InstantlyHide() {
        // The current position must be stored before the object is moved to HidingPos, because the
        // stored position becomes the end point of the slide.
        _targetPos = transform.localPosition;
        transform.localPosition = HidingPos;
    }

    #endregion

    #region Custom Methods

    public void Appear() {
        IsActive = true;
    }

    #endregion

    #region Runtime

    // Update is called once per frame
    private void Update() {
        if (!IsActive) {
            return;
        }

        var tempPos = transform.localPosition;
        // Each direction moves only one axis. Any offset in the other axes between HidingPos and
        // the target is not corrected by the slide.
        switch (AppearingDirection) {
            case DirectionAppearing.FromEast:
                tempPos.x -= Time.deltaTime * _appearingSpeed;
                // Snapping to the target and clearing IsActive on the crossing frame keeps a large
                // deltaTime from overshooting the target.
                if (tempPos.x <= _targetPos.x) {
                    tempPos.x = _targetPos.x;
                    IsActive = false;
                    Debug.Log("Snake appeared " + _targetPos);
                }

                transform.localPosition = tempPos;
                break;
            case DirectionAppearing.FromSouth:
                tempPos.y += Time.deltaTime * _appearingSpeed;
                if (tempPos.y >= _targetPos.y) {
                    tempPos.y = _targetPos.y;
                    IsActive = false;
                    Debug.Log("Snake appeared " + _targetPos);
                }

                transform.localPosition = tempPos;
                break;
            case DirectionAppearing.FromWest:
                tempPos.x += Time.deltaTime * _appearingSpeed;
                if (tempPos.x >= _targetPos.x) {
                    tempPos.x = _targetPos.x;
                    IsActive = false;
                    Debug.Log("Snake appeared " + _targetPos);
                }

                transform.localPosition = tempPos;
                break;
            case DirectionAppearing.FromNorth:
                tempPos.y -= Time.deltaTime * _appearingSpeed;
                if (tempPos.y <= _targetPos.y) {
                    tempPos.y = _targetPos.y;
                    IsActive = false;
                    Debug.Log("Snake appeared " + _targetPos);
                }

                transform.localPosition = tempPos;
                break;
            default:
                // IsActive is not cleared here, so any unhandled AppearingDirection value logs
                // this error on every frame.
                Debug.LogError("Problem over here");
                break;
        }
    }

    #endregion
}
