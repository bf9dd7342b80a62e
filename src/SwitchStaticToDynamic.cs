/*
 * Toggles a Rigidbody2D between static and dynamic, so an object can be dropped by gravity on
 * demand. While snapping is enabled, a falling body that reaches PosLowerToSnap is placed at
 * YPosForAutoStatic and frozen once. Any body that falls to -230 is frozen as well.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class SwitchStaticToDynamic : MonoBehaviour
{
    public bool IsActive = true;
    public bool ShouldSnap;

    public bool IsCurrentlyStatic = true;

    public float PosLowerToSnap = -71.0f;

    public float YPosForAutoStatic = -72.7f;

    private Rigidbody2D _myRigidBody2D;

    private Vector3 _initLocalPos;

	// Use this for initialization
	void Start () {
		_myRigidBody2D = GetComponent<Rigidbody2D>();
		_initLocalPos = transform.localPosition;
	}

    public void ResetElement()
    {
        // Resets only the position, not the body type or the flags.
        transform.localPosition = _initLocalPos;
    }

	public void SwitchNow(float gravityScale = 25f)
    {
        Debug.Log("Activated Static to Dynamic Wall");
        // Each call flips the state, so two calls return the body to its original type.
        IsCurrentlyStatic = !IsCurrentlyStatic;

        if(IsCurrentlyStatic)
        {
            _myRigidBody2D.bodyType = RigidbodyType2D.Static;
        }
        else
        {
            _myRigidBody2D.bodyType = RigidbodyType2D.Dynamic;

            // Gravity scale is set only when switching to dynamic; the default of 25 gives a fast
            // fall.
            _myRigidBody2D.gravityScale = gravityScale;
        }
    }

	// Update is called once per frame
	void Update () {
		if(IsActive && ShouldSnap)
        {
            if(transform.localPosition.y <= PosLowerToSnap)
            {
                Vector3 pos = transform.localPosition;
                pos.y = YPosForAutoStatic;
                transform.localPosition = pos;

                // Clearing IsActive makes the snap happen only once.
                IsActive = false;
                _myRigidBody2D.bodyType = RigidbodyType2D.Static;
                IsCurrentlyStatic = true;
            }
        }

		if(transform.localPosition.y <= -230f)
        {
            _myRigidBody2D.bodyType = RigidbodyType2D.Static;
            IsCurrentlyStatic = true;
        }
	}
}
