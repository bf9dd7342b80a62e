/*
 * Moves a character through a 2D level by casting rays from the box corners kept by
 * RaycastController, then shortening or bending each requested move before applying it with
 * transform.Translate. Move drives one step: it refreshes the origins, resets CollisionInfo and,
 * when falling, tries to follow a slope downward. It then runs the horizontal checks, which may
 * hand off to ClimbSlope, then the vertical checks, and finally one extra ray from the transform
 * position. The flags and slope values left in MyCollisionInfo describe that step for callers.
 * Platforms tagged Through let the character pass from below and drop through on downward input,
 * using a half-second flag.
 */
using UnityEngine;

public class Character2DPlatformController : RaycastController
{
    public bool HasJumpAvailable;
    public CollisionInfo MyCollisionInfo;

    /// <summary>
    /// Stored by Move for VerticalCollisions, where a y of exactly -1 starts a fall through a
    /// Through platform.
    /// </summary>
    [HideInInspector] public Vector2 PlayerInput;

    /// <summary>
    /// Measured in degrees from straight up. Surfaces at or below this angle are climbed or
    /// descended; steeper ones block sideways motion, and the character slides down them when it
    /// lands on one edge.
    /// </summary>
    public float MaxSlopeAngle = 60f;

    /// <summary>
    /// Per-move collision state. Reset clears it at the start of every Move, but FaceDirection,
    /// MoveAmountOld and FallingThroughPlatform carry over between calls.
    /// </summary>
    public struct CollisionInfo
    {
        public bool Above, Below;
        public bool Left, Right;
        public bool ClimbingSlope, DescendingSlope;
        public bool SlidingDownMaxSlope;

        public float SlopeAngle, SlopeAngleOld;
        /// <summary>
        /// Holds 1 or -1 and is kept when x is zero, so horizontal rays still point the way the
        /// character last moved.
        /// </summary>
        public int FaceDirection;

        /// <summary>
        /// The requested move before any adjustment, restored when a climb replaces a descent begun
        /// in the same step.
        /// </summary>
        public Vector2 MoveAmountOld;

        public bool FallingThroughPlatform;

        public Vector2 SlopeNormal;


        public void Reset()
        {
            Above = Below = Left = Right = ClimbingSlope = DescendingSlope = false;
            // The previous angle survives the reset so HorizontalCollisions can tell a new slope
            // from the one already being walked.
            SlopeAngleOld = SlopeAngle;
            SlopeAngle = 0;
            SlidingDownMaxSlope = false;
            SlopeNormal = Vector2.zero;
        }
    }

    public override void Start()
    {
        base.Start();
        // Starts facing right so horizontal rays have a direction before any sideways move.
        MyCollisionInfo.FaceDirection = 1;
    }

    /// <summary>
    /// Passes zero input, so PlayerInput.y is never -1 and Through platforms cannot be dropped
    /// through with this overload.
    /// </summary>
    public void Move(Vector2 moveAmount, bool standingOnPlatform = false)
    {
        Move(moveAmount, Vector2.zero, standingOnPlatform);
    }

    public void Move(Vector2 moveAmount, Vector2 input, bool standingOnPlatform = false)
    {
        // Refreshed first because every ray below starts from _myRaycastOrigins.
        UpdateRaycastOrigins();

        MyCollisionInfo.Reset();
        // Saved before any adjustment so HorizontalCollisions can undo a descent's changes.
        MyCollisionInfo.MoveAmountOld = moveAmount;
        PlayerInput = input;

        // Descent runs only for downward moves, and before the horizontal checks so that a climb
        // found there can override it.
        if (moveAmount.y < 0)
        {
            DescendSlope(ref moveAmount);
        }

        if (moveAmount.x != 0)
        {
            MyCollisionInfo.FaceDirection = (int)Mathf.Sign(moveAmount.x);
        }

        // Horizontal checks run before vertical ones because the vertical rays are shifted by the
        // already corrected x.
        HorizontalCollisions(ref moveAmount, MyCollisionInfo.FaceDirection);
        if (moveAmount.y != 0)
        {
            VerticalCollisions(ref moveAmount);
        }



        // Two extra rays from the transform position, the right-hand one half a unit lower, cancel
        // all x motion if anything in CollisionMask lies within the move distance; unlike the box
        // rays they add no skin width and ignore slopes.
        Vector3 FacingPos = (Vector2)transform.localPosition;
        Vector3 OtherFacingPos = (Vector2)transform.localPosition;

        OtherFacingPos.y = OtherFacingPos.y - 0.5f;

        if (moveAmount.x < 0)
        {
            Debug.Log("checking left");
            RaycastHit2D collisionCheck = Physics2D.Raycast(FacingPos, Vector2.left, Mathf.Abs(moveAmount.x), CollisionMask);
            Debug.DrawRay(FacingPos, Vector2.left * Mathf.Abs(moveAmount.x), Color.green);
            if (collisionCheck)
            {
                Debug.Log("collision left found:" + collisionCheck.point);
                moveAmount.x = 0;
            }
        }
        else if (moveAmount.x > 0)
        {
            Debug.Log("checking right");
            RaycastHit2D collisionCheckRight = Physics2D.Raycast(OtherFacingPos, Vector2.right, Mathf.Abs(moveAmount.x), CollisionMask);
            Debug.DrawRay(OtherFacingPos, Vector2.right * Mathf.Abs(moveAmount.x), Color.blue);
            if (collisionCheckRight)
            {
                Debug.Log("collision right found:" + collisionCheckRight.point);
                moveAmount.x = 0;
            }
        }

        transform.Translate(moveAmount);

        // Applied after the casts, so a caller can mark the character grounded even when no ray
        // hit ground.
        if (standingOnPlatform)
        {
            MyCollisionInfo.Below = true;
        }
    }

    /// <summary>
    /// Casts HorizontalRayCount rays sideways from the leading bottom corner, each
    /// _horizontalRaySpacing higher than the last, and cuts moveAmount.x to the nearest blocking
    /// hit.
    /// </summary>
    void HorizontalCollisions(ref Vector2 moveAmount, int direction)
    {
        float directionX = MyCollisionInfo.FaceDirection;
        float rayLength = Mathf.Abs(moveAmount.x) + SkinWidth;

        // Rays reach at least 2 * SkinWidth so walls are still found while standing still; with a
        // SkinWidth of 0.015 and x of 0, the ray is 0.03 long.
        if (Mathf.Abs(moveAmount.x) < SkinWidth)
        {
            rayLength = 2 * SkinWidth;
        }

        for (int i = 0; i < HorizontalRayCount; i++)
        {
            Vector2 rayOrigin = (directionX == -1) ? _myRaycastOrigins.BottomLeft : _myRaycastOrigins.BottomRight;
            rayOrigin += Vector2.up * (_horizontalRaySpacing * i);

            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, CollisionMask);

            Debug.DrawRay(rayOrigin, Vector2.right * directionX * rayLength, Color.red);

            if (hit)
            {
                // A zero distance means the ray started inside a collider, so the ray is skipped
                // instead of pinning x to a negative skin offset.
                if (hit.distance == 0)
                {
                    continue;
                }

                float slopeAngle = Vector2.Angle(hit.normal, Vector2.up);

                // Only the lowest ray starts a climb, because it meets the slope first.
                if (i == 0 && slopeAngle <= MaxSlopeAngle)
                {
                    if (MyCollisionInfo.DescendingSlope)
                    {
                        MyCollisionInfo.DescendingSlope = false;
                        moveAmount = MyCollisionInfo.MoveAmountOld;
                    }
                    float distanceToSlopeStart = 0;
                    // On a new slope, the flat gap up to it is removed before climbing and added
                    // back afterwards. With a hit at 0.515, a skin of 0.015 and x of 1, the climb
                    // uses 0.5 and then 0.5 is added back as flat motion.
                    if (slopeAngle != MyCollisionInfo.SlopeAngleOld)
                    {
                        distanceToSlopeStart = hit.distance - SkinWidth;
                        moveAmount.x -= distanceToSlopeStart * directionX;
                    }

                    ClimbSlope(ref moveAmount, slopeAngle, hit.normal);
                    moveAmount.x += distanceToSlopeStart * directionX;
                }

                // A wall, a slope that is too steep, or any hit while not climbing clamps x to
                // just before the hit. rayLength shrinks so later rays only count nearer hits.
                if (!MyCollisionInfo.ClimbingSlope || slopeAngle > MaxSlopeAngle)
                {
                    moveAmount.x = (hit.distance - SkinWidth) * directionX;
                    rayLength = hit.distance;

                    // When climbing into a wall, y is recomputed from the shortened x as
                    // tan(angle) * |x|, keeping the character on the incline.
                    if (MyCollisionInfo.ClimbingSlope)
                    {
                        moveAmount.y = Mathf.Tan(MyCollisionInfo.SlopeAngle * Mathf.Deg2Rad) * Mathf.Abs(moveAmount.x);
                    }

                    MyCollisionInfo.Left = directionX == -1;
                    MyCollisionInfo.Right = directionX == 1;
                }
            }
        }
    }

    /// <summary>
    /// Casts VerticalRayCount rays up from the top-left corner or down from the bottom-left corner,
    /// shifted right by the spacing plus the final x, so they test where the character will stand.
    /// </summary>
    void VerticalCollisions(ref Vector2 moveAmount)
    {
        float directionY = Mathf.Sign(moveAmount.y);
        float rayLength = Mathf.Abs(moveAmount.y) + SkinWidth;

        for (int i = 0; i < VerticalRayCount; i++)
        {
            Vector2 rayOrigin = (directionY == -1) ? _myRaycastOrigins.BottomLeft : _myRaycastOrigins.TopLeft;
            rayOrigin += Vector2.right * (_verticalRaySpacing * i + moveAmount.x);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.up * directionY, rayLength, CollisionMask);

            Debug.DrawRay(rayOrigin, Vector2.up * directionY, Color.red);

            if (hit)
            {
                // Set by a hit below; it is never cleared in this class.
                if (directionY == -1)
                {
                    HasJumpAvailable = true;
                }
                // For Through platforms, upward rays and zero-distance hits pass, and every hit
                // passes while the fall-through flag is set. Down input of exactly -1 sets that
                // flag for 0.5 s through Invoke, which finds ResetFallingThroughPlatform by its
                // name.
                if (hit.collider.tag == "Through")
                {
                    if (directionY == 1 || hit.distance == 0)
                    {
                        continue;
                    }

                    if (MyCollisionInfo.FallingThroughPlatform)
                    {
                        continue;
                    }

                    if (PlayerInput.y == -1)
                    {
                        MyCollisionInfo.FallingThroughPlatform = true;
                        Invoke("ResetFallingThroughPlatform", .5f);
                        continue;
                    }
                }

                // Snaps y to the hit minus skin, and shortens rayLength so only the closest hit
                // among all rays decides.
                moveAmount.y = (hit.distance - SkinWidth) * directionY;
                rayLength = hit.distance;

                // While climbing, x is rescaled to the reduced y as y / tan(angle), for example
                // when the character hits a ceiling on a slope.
                if (MyCollisionInfo.ClimbingSlope)
                {
                    moveAmount.x = moveAmount.y / Mathf.Tan(MyCollisionInfo.SlopeAngle * Mathf.Deg2Rad) * Mathf.Sign(moveAmount.x);
                }

                MyCollisionInfo.Below = directionY == -1;
                MyCollisionInfo.Above = directionY == 1;
            }
        }

        // After a climb, one more sideways ray from the new height checks whether the slope
        // changes within this step. If the angle differs, x is cut to reach the new slope and its
        // angle and normal are stored.
        if (MyCollisionInfo.ClimbingSlope)
        {
            float directionX = Mathf.Sign(moveAmount.x);
            rayLength = Mathf.Abs(moveAmount.x) + SkinWidth;
            Vector2 rayOrigin = ((directionX == -1) ? _myRaycastOrigins.BottomLeft : _myRaycastOrigins.BottomRight) + Vector2.up * moveAmount.y;
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.right * directionX, rayLength, CollisionMask);

            if (hit)
            {
                float slopeAngle = Vector2.Angle(hit.normal, Vector2.up);
                if (slopeAngle != MyCollisionInfo.SlopeAngle)
                {
                    moveAmount.x = (hit.distance - SkinWidth) * directionX;
                    MyCollisionInfo.SlopeAngle = slopeAngle;
                    MyCollisionInfo.SlopeNormal = hit.normal;
                }
            }
        }
    }

    /// <summary>
    /// Turns the horizontal distance into motion along the incline: at 30 degrees with |x| of 1, y
    /// becomes 0.5 and x about 0.866. It does nothing when y already exceeds that rise, so a jump
    /// on a slope keeps its upward speed.
    /// </summary>
    void ClimbSlope(ref Vector2 moveAmount, float slopeAngle, Vector2 slopeNormal)
    {
        float moveDistance = Mathf.Abs(moveAmount.x);
        float climbMoveAmountY = Mathf.Sin(slopeAngle * Mathf.Deg2Rad) * moveDistance;

        if (moveAmount.y <= climbMoveAmountY)
        {
            moveAmount.y = climbMoveAmountY;
            moveAmount.x = Mathf.Cos(slopeAngle * Mathf.Deg2Rad) * moveDistance * Mathf.Sign(moveAmount.x);
            // Climbing counts as grounded.
            MyCollisionInfo.Below = true;
            MyCollisionInfo.ClimbingSlope = true;
            MyCollisionInfo.SlopeAngle = slopeAngle;
            MyCollisionInfo.SlopeNormal = slopeNormal;
        }

    }

    void DescendSlope(ref Vector2 moveAmount)
    {
        RaycastHit2D maxSlopeHitLeft = Physics2D.Raycast(_myRaycastOrigins.BottomLeft, Vector2.down, Mathf.Abs(moveAmount.y) + SkinWidth, CollisionMask);
        RaycastHit2D maxSlopeHitRight = Physics2D.Raycast(_myRaycastOrigins.BottomRight, Vector2.down, Mathf.Abs(moveAmount.y) + SkinWidth, CollisionMask);
        // XOR is true when exactly one bottom corner is over ground, meaning the character rests
        // on an edge. Each SlideDownMaxSlope call ignores a ray that missed.
        if (maxSlopeHitLeft ^ maxSlopeHitRight)
        {
            SlideDownMaxSlope(maxSlopeHitLeft, ref moveAmount);
            SlideDownMaxSlope(maxSlopeHitRight, ref moveAmount);
        }

        if (!MyCollisionInfo.SlidingDownMaxSlope)
        {
            float directionX = Mathf.Sign(moveAmount.x);
            // Casts from the trailing corner, which is the one still above the slope when moving
            // downhill.
            Vector2 rayOrigin = (directionX == -1) ? _myRaycastOrigins.BottomRight : _myRaycastOrigins.BottomLeft;
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, -Vector2.up, Mathf.Infinity, CollisionMask);

            if (hit)
            {
                float slopeAngle = Vector2.Angle(hit.normal, Vector2.up);
                if (slopeAngle != 0 && slopeAngle <= MaxSlopeAngle)
                {
                    // The normal's x has the same sign as the move only when the slope falls away
                    // in the direction of travel.
                    if (Mathf.Sign(hit.normal.x) == directionX)
                    {
                        // Snaps only when the slope lies within tan(angle) * |x| below, so jumps
                        // higher than that fall freely; at 45 degrees with |x| of 0.2, the limit
                        // is 0.2.
                        if (hit.distance - SkinWidth <= Mathf.Tan(slopeAngle * Mathf.Deg2Rad) * Mathf.Abs(moveAmount.x))
                        {
                            float moveDistance = Mathf.Abs(moveAmount.x);
                            // y gains sin(angle) * |x| downward on top of the existing fall, and x
                            // shrinks to cos(angle) * |x|.
                            float descendMoveAmountY = Mathf.Sin(slopeAngle * Mathf.Deg2Rad) * moveDistance;
                            moveAmount.x = Mathf.Cos(slopeAngle * Mathf.Deg2Rad) * moveDistance * Mathf.Sign(moveAmount.x);
                            moveAmount.y -= descendMoveAmountY;

                            MyCollisionInfo.SlopeAngle = slopeAngle;
                            MyCollisionInfo.DescendingSlope = true;
                            MyCollisionInfo.Below = true;
                            MyCollisionInfo.SlopeNormal = hit.normal;
                        }
                    }
                }
            }
        }
    }

    void SlideDownMaxSlope(RaycastHit2D hit, ref Vector2 moveAmount)
    {

        if (hit)
        {
            float slopeAngle = Vector2.Angle(hit.normal, Vector2.up);
            if (slopeAngle > MaxSlopeAngle)
            {
                // The sign of the normal's x points the slide away from the steep face. The
                // downward travel left after reaching the surface, |y| minus distance, is turned
                // into sideways travel by dividing by tan(angle).
                moveAmount.x = Mathf.Sign(hit.normal.x) * (Mathf.Abs(moveAmount.y) - hit.distance) / Mathf.Tan(slopeAngle * Mathf.Deg2Rad);

                MyCollisionInfo.SlopeAngle = slopeAngle;
                MyCollisionInfo.SlidingDownMaxSlope = true;
                MyCollisionInfo.SlopeNormal = hit.normal;
            }
        }

    }

    /// <summary>
    /// Called by name through Invoke from VerticalCollisions half a second after a drop starts.
    /// </summary>
    void ResetFallingThroughPlatform()
    {
        MyCollisionInfo.FallingThroughPlatform = false;
    }
}
