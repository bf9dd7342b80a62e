/*
 * Drives a big gate through a Closed, HalfOpen, Open cycle. Each Activate call picks the next
 * state and target position, and Update then slides the gate toward that target at a fixed speed
 * until it arrives. The closed target is the local position recorded in Start.
 */
using UnityEngine;

public class GateSystem : MonoBehaviour
{
	private Vector2 _targetPosition;

	public Vector2 HalfOpenPosition;
	public Vector2 OpenPosition;
	private Vector2 _initClosedPos;

	public BigGateState CurrentGateState;

	private float _moveSpeed = 10f;


	public bool IsActive;

	// Use this for initialization
	void Start () {
		_initClosedPos = transform.localPosition;
	}

	public void Activate()
    {
        ProgressGate();
    }

	public void ProgressGate()
	{
		switch (CurrentGateState)
		{
			case BigGateState.Closed:
				CurrentGateState = BigGateState.HalfOpen;
				_targetPosition = HalfOpenPosition;
				break;
			case BigGateState.HalfOpen:
				CurrentGateState = BigGateState.Open;
				_targetPosition = OpenPosition;
				break;
			case BigGateState.Open:
				CurrentGateState = BigGateState.Closed;
				_targetPosition = _initClosedPos;
				break;
			default:
				Debug.LogError("Problem found");
				break;
		}

		// Movement only runs while IsActive is set, so a call during motion just retargets from
		// the current position.
		IsActive = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(IsActive)
		{
			Vector3 pos = transform.localPosition;
			
			Vector2 distVector = _targetPosition - new Vector2(pos.x,pos.y);
        
			float dist = distVector.magnitude;

			// Within 0.01 units the gate snaps exactly onto the target and stops, so later frames
			// skip the distance math.
			if(dist <0.01f)
			{
				IsActive = false;
				transform.localPosition = _targetPosition;
			}
			else
			{
				// MoveTowards never overshoots; at 10 units per second and a 0.02 s frame it steps
				// 0.2. Assigning a Vector2 to localPosition sets z to 0.
				transform.localPosition = Vector2.MoveTowards(transform.localPosition,_targetPosition,_moveSpeed*Time.deltaTime);
			}
		}
	}
}
