/*
 * Moves a platform along a chain of waypoints and carries the bodies it touches. Start converts
 * the local waypoints to world positions once. While IsActive, each Update refreshes the raycast
 * origins and computes this frame's displacement. It then raycasts for passengers, moves those
 * that must move first, translates the platform, and then moves the rest. Passenger controllers
 * are fetched once per transform and cached, and the waypoints either loop or ping-pong by
 * reversing the array.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformController : RaycastController {
    public Vector3[] LocalWaypoints;
    /// <summary>
    /// World-space copy built in Start; in non-cycling mode it is reversed in place at each end, so
    /// index order flips between trips.
    /// </summary>
    private Vector3[] _globalWaypoints;

    public bool NeedsToCycle;

    /// <summary>
    /// Index of the waypoint being left; it is wrapped with modulo before use, so values past the
    /// end are tolerated.
    /// </summary>
    public int FromWaypointIndex;

    public float WaitTimeBetweenPoints;

    [Range(0, 2)]
    public float EaseAmount;

    public float RayLength;

    public float HorizontalRayLength;

    public float VerticalRayLength;

    /// <summary>
    /// Time.time before which the platform holds still after reaching a waypoint.
    /// </summary>
    private float _nextMoveTime;

    [Space(15f)]
    public float Speed = 20f;

    /// <summary>
    /// Raw, un-eased progress from 0 to 1 along the current segment; reset to 0 on arrival.
    /// </summary>
    private float _percentBetweenWaypoints;

    [Space(15f)]
    public LayerMask PassengersMask;

    private List<PassengerMovement> _passengerMovement = new List<PassengerMovement>();

    /// <summary>
    /// Cache so GetComponent runs only once per passenger transform.
    /// </summary>
    Dictionary<Transform, Character2DPlatformController> _passengerDictionary = new Dictionary<Transform, Character2DPlatformController>();

    public bool IsActive = true;

    public override void Start() {
        base.Start();

        // Offsets are applied to the position at Start only, e.g. local (0,10,0) with the platform
        // at (5,0,0) gives (5,10,0); later moves of the object don't shift them.
        _globalWaypoints = new Vector3[LocalWaypoints.Length];

        for (int i = 0; i < LocalWaypoints.Length; i++) {
            _globalWaypoints[i] = LocalWaypoints[i] + transform.position;
        }
    }

    void Update() {
        if (IsActive) {
            UpdateRaycastOrigins();

            Vector3 velocity = CalculatePlatformMovement();

            CalculatePassengerMovement(velocity);

            // Pushed bodies move before the platform so it doesn't overlap them; riders on top
            // move after it, following it.
            MovePassengers(true);
            transform.Translate(velocity);
            MovePassengers(false);
        }
    }

    /// <summary>
    /// Returns x^a/(x^a+(1-x)^a) with a = EaseAmount+1, always 0 at 0, 0.5 at 0.5 and 1 at 1.
    /// EaseAmount 0 is linear; EaseAmount 1 at x=0.25 gives 0.0625/0.625 = 0.1, slow start and end.
    /// </summary>
    float Ease(float x) {
        float a = EaseAmount + 1;
        return Mathf.Pow(x, a) / (Mathf.Pow(x, a) + Mathf.Pow(1 - x, a));
    }

    Vector3 CalculatePlatformMovement() {
        // A zero displacement also makes CalculatePassengerMovement find no passengers, since all
        // three of its ray blocks need nonzero velocity.
        if (Time.time < _nextMoveTime) {
            return Vector3.zero;
        }

        // Needed in cycling mode, where FromWaypointIndex is incremented past the last waypoint
        // without wrapping.
        FromWaypointIndex %= _globalWaypoints.Length;
        int toWaypointIndex = (FromWaypointIndex + 1) % _globalWaypoints.Length;
        float distanceBetweenWaypoints = Vector3.Distance(_globalWaypoints[FromWaypointIndex], _globalWaypoints[toWaypointIndex]);
        // Progress grows by Speed/distance per second, e.g. Speed 20 over 40 units gives 0.5 per
        // second, so the segment takes 2 s.
        _percentBetweenWaypoints += Time.deltaTime * Speed / distanceBetweenWaypoints;
        _percentBetweenWaypoints = Mathf.Clamp01(_percentBetweenWaypoints);
        float easedPercentBetweenWaypoints = Ease(_percentBetweenWaypoints);

        Vector3 newPosition = Vector3.Lerp(_globalWaypoints[FromWaypointIndex], _globalWaypoints[toWaypointIndex], easedPercentBetweenWaypoints);

        if (_percentBetweenWaypoints >= 1) {
            _percentBetweenWaypoints = 0;
            FromWaypointIndex++;

            // With waypoints A,B,C: after B→C the index is 2, the array becomes C,B,A and the
            // index 0, so the platform retraces C→B→A.
            if (!NeedsToCycle) {
                if (FromWaypointIndex >= _globalWaypoints.Length - 1) {
                    FromWaypointIndex = 0;
                    System.Array.Reverse(_globalWaypoints);
                }
            }

            _nextMoveTime = Time.time + WaitTimeBetweenPoints;
        }

        // Returns a displacement, not a position; Update passes it to Translate.
        return newPosition - transform.position;
    }

    /// <summary>
    /// Called twice per frame; each call moves only entries whose MoveBeforePlatform matches the
    /// argument.
    /// </summary>
    void MovePassengers(bool beforeMovePlatform) {
        foreach (PassengerMovement passenger in _passengerMovement) {
            if (!_passengerDictionary.ContainsKey(passenger.MyTransform)) {
                _passengerDictionary.Add(passenger.MyTransform, passenger.MyTransform.GetComponent<Character2DPlatformController>());
            }

            if (passenger.MoveBeforePlatform == beforeMovePlatform) {
                _passengerDictionary[passenger.MyTransform].Move(passenger.Velocity, passenger.StandingOnPlatform);
            }
        }
    }

    void CalculatePassengerMovement(Vector3 velocity) {
        // Guarantees at most one movement per transform per frame; the vertical block claims a
        // body before the horizontal and rider blocks can.
        HashSet<Transform> movedPassengers = new HashSet<Transform>();
        _passengerMovement = new List<PassengerMovement>();

        // Mathf.Sign gives 1 for zero, so a still axis counts as positive.
        float directionX = Mathf.Sign(velocity.x);
        float directionY = Mathf.Sign(velocity.y);

        // Vertically moving platform
        if (velocity.y != 0) {
            // Rays reach as far as the platform will travel plus the skin, catching bodies it
            // would cover this frame.
            VerticalRayLength = Mathf.Abs(velocity.y) + SkinWidth;

            for (int i = 0; i < VerticalRayCount; i++) {
                Vector2 rayOrigin = (directionY == -1) ? _myRaycastOrigins.BottomLeft : _myRaycastOrigins.TopLeft;
                rayOrigin += Vector2.right * (_verticalRaySpacing * i);
                RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, VerticalRayLength, PassengersMask);

                if (hit && hit.distance != 0) {
                    if (!movedPassengers.Contains(hit.transform)) {
                        movedPassengers.Add(hit.transform);
                        // Only a body lifted from below gets the horizontal motion too. pushY
                        // closes the gap first, e.g. velocity.y 2, hit.distance 0.5 and SkinWidth
                        // 0.015 give 2 - 0.485 = 1.515.
                        float pushX = (directionY == 1) ? velocity.x : 0;
                        float pushY = velocity.y - (hit.distance - SkinWidth) * directionY;

                        _passengerMovement.Add(new PassengerMovement(hit.transform, new Vector3(pushX, pushY), directionY == 1, true));
                    }
                }
            }
        }

        // Horizontally moving platform
        if (velocity.x != 0) {
            HorizontalRayLength = Mathf.Abs(velocity.x) + SkinWidth;

            for (int i = 0; i < HorizontalRayCount; i++) {
                Vector2 rayOrigin = (directionX == -1) ? _myRaycastOrigins.BottomLeft : _myRaycastOrigins.BottomRight;
                rayOrigin += Vector2.up * (_horizontalRaySpacing * i);
                RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, HorizontalRayLength, PassengersMask);

                if (hit && hit.distance != 0) {
                    if (!movedPassengers.Contains(hit.transform)) {
                        movedPassengers.Add(hit.transform);
                        float pushX = velocity.x - (hit.distance - SkinWidth) * directionX;
                        // A side push marks the body as not standing on the platform and still
                        // moves it before the platform.
                        float pushY = -SkinWidth;

                        _passengerMovement.Add(new PassengerMovement(hit.transform, new Vector3(pushX, pushY), false, true));
                    }
                }
            }
        }

        // Passenger on top of a platform
        if (directionY == -1 || (velocity.y == 0 && velocity.x != 0)) {
            RayLength = SkinWidth * 2;

            for (int i = 0; i < VerticalRayCount; i++) {
                Vector2 rayOrigin = _myRaycastOrigins.TopLeft + Vector2.right * (_verticalRaySpacing * i);
                RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up, RayLength, PassengersMask);

                if (hit && hit.distance != 0) {
                    if (!movedPassengers.Contains(hit.transform)) {
                        movedPassengers.Add(hit.transform);
                        float pushX = velocity.x;
                        float pushY = velocity.y;

                        _passengerMovement.Add(new PassengerMovement(hit.transform, new Vector3(pushX, pushY), true, false));
                    }
                }
            }
        }
    }

    void OnDrawGizmos() {
        if (LocalWaypoints != null) {
            Gizmos.color = Color.green;

            for (int i = 0; i < LocalWaypoints.Length; i++) {
                // During play the cached world waypoints are drawn; in the editor they are
                // recomputed from the current position, so the crosses follow the object.
                Vector3 globalWaypointPos = (Application.isPlaying) ? _globalWaypoints[i] : LocalWaypoints[i] + transform.position;
                Gizmos.DrawLine(globalWaypointPos - Vector3.up * 10, globalWaypointPos + Vector3.up * 10);
                Gizmos.DrawLine(globalWaypointPos - Vector3.left * 10, globalWaypointPos + Vector3.left * 10);
            }
        }
    }

    /// <summary>
    /// One passenger's movement for this frame, with the flags MovePassengers and
    /// Character2DPlatformController.Move use.
    /// </summary>
    struct PassengerMovement
    {
        public Transform MyTransform;
        public Vector3 Velocity;
        public bool StandingOnPlatform;
        public bool MoveBeforePlatform;

        public PassengerMovement(Transform transform, Vector3 velocity, bool standingOnPlatform, bool moveBeforePlatform) {
            MyTransform = transform;
            Velocity = velocity;
            StandingOnPlatform = standingOnPlatform;
            MoveBeforePlatform = moveBeforePlatform;
        }
    }
}
