/*
 * Moves a water body from its start position toward TargetPos at 0.3 units per second while
 * active. It sets GameManager.IsUnderWater as SwimmingBody colliders enter and clears it as they
 * leave. ResetWaterFlow returns the water to its start and restarts the motion.
 */
using UnityEngine;

public class LoweringWater : MonoBehaviour
{
    public bool IsActive;

    private Vector2 _initPos;

    public Vector2 TargetPos;

    private float _moveSpeed = .3f;

    private Transform _playerTransform;

    public GameObject PlayerObject;

    // Use this for initialization
    void Start()
    {
        _initPos = transform.localPosition;
        // Start reads PlayerObject here, so it must be assigned in the inspector.
        _playerTransform = PlayerObject.transform;
    }

    public void ResetWaterFlow()
    {
        transform.localPosition = _initPos;
        IsActive = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsActive)
        {
            Vector3 pos = transform.localPosition;

            Vector2 distVector = TargetPos - new Vector2(pos.x, pos.y);

            float dist = distVector.magnitude;

            // Within 0.01 units the water snaps onto the target and stops.
            if (dist < 0.01f)
            {
                IsActive = false;
                transform.localPosition = TargetPos;
            }
            else
            {
                // At 0.3 units per second, a 3-unit drop takes 10 seconds.
                transform.localPosition = Vector2.MoveTowards(transform.localPosition, TargetPos, _moveSpeed * Time.deltaTime);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "SwimmingBody")
        {
            GameManager.Instance.IsUnderWater = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "SwimmingBody")
        {
            // Exit clears the flag even if another SwimmingBody is still inside.
            GameManager.Instance.IsUnderWater = false;
        }
    }
}
