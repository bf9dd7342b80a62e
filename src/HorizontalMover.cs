/*
 * Patrols an object back and forth along X by setting its Rigidbody2D velocity each physics step.
 * It moves west until it reaches the target transform's X, then east back to the X it started at,
 * snapping to each end as it turns. Trigger contacts are only logged.
 */
using UnityEngine;

public class HorizontalMover : MonoBehaviour {
	
    public Transform TargetTransform;

    public bool InitMovementIsWest = true;

	/// <summary>
	/// Start overwrites this with the local X, so any inspector value is replaced.
	/// </summary>
	public float _startXPos; 
	private float _maxSpeed = 50f;

    private bool _isMovingWest = true;

    private Rigidbody2D _myRigidBody;

    private Vector2 _currentMovementVector;

	// Use this for initialization
	void Start () {

		_myRigidBody = GetComponent<Rigidbody2D>();

		//init variables
        _startXPos = transform.localPosition.x;
	}

    void FixedUpdate()
    {
        Vector3 pos = transform.localPosition;
        if(_isMovingWest)
        {
            _currentMovementVector.x = -1f;

            //Should turn East
            if(pos.x <= TargetTransform.position.x)
            {
                _isMovingWest = false;

                // The turn point compares local X against the target's world X.
                pos.x = TargetTransform.position.x;
                transform.localPosition = pos;

                _currentMovementVector.x = 1f;
            }
        }
        else
        {
            _currentMovementVector.x = 1f;

            //Should turn West
            if(pos.x >= _startXPos)
            {
                _isMovingWest = true;
                pos.x = _startXPos;
                transform.localPosition = pos;

                _currentMovementVector.x = -1f;
            }
        }

        // Velocity is plus or minus 50 on X, with Y always 0 because _currentMovementVector.y is
        // never set.
        _myRigidBody.velocity = _currentMovementVector*_maxSpeed;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Collission detected");
        
        //Check if player hit
        if(other.tag == "Player")
        {
            Debug.Log("Player died");
        }
    }
}
