/*
 * Moves a gate along its local Y axis each frame, driven by a small state machine that other
 * scripts set through CloseGate and OpenGate. Closing lowers the gate to a fixed height. Opening
 * raises it back to the height recorded in Start. In both cases the state then returns to Idle.
 */
using UnityEngine;


public class GateBehaviour : MonoBehaviour
{
    private float _gateSpeed = 25f;

    [HideInInspector]
    public GateState CurrentGateState;

    private Vector3 _initLocalPos;

    // Use this for initialization
    void Start()
    {
        _initLocalPos = transform.localPosition;
    }

    public void CloseGate()
    {
        CurrentGateState = GateState.Closing;
    }

    public void OpenGate()
    {
        CurrentGateState = GateState.Opening;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos;

        switch (CurrentGateState)
        {
            case GateState.Idle:
                //Do nothing
                break;
            case GateState.Closing:
                pos = transform.localPosition;
                pos.y -= Time.deltaTime * _gateSpeed;
                // Closing stops at a fixed local Y of 53.3. For example, at 25 units per second
                // and a 0.02 s frame, the gate drops 0.5 per frame and is clamped on the frame it
                // passes 53.3.
                if (pos.y <= 53.3f)
                {
                    pos.y = 53.3f;
                    CurrentGateState = GateState.Idle;
                }

                transform.localPosition = pos;
                break;
            case GateState.Opening:
                pos = transform.localPosition;
                pos.y += Time.deltaTime * _gateSpeed;
                // Opening ends at the height captured in Start rather than at a fixed value.
                if (pos.y >= _initLocalPos.y)
                {
                    pos.y = _initLocalPos.y;
                    CurrentGateState = GateState.Idle;
                }

                transform.localPosition = pos;
                break;
            default:
                Debug.LogError("Problem found");
                break;
        }
    }
}
