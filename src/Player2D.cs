/*
 * Drives the player's physics. Awake derives gravity and jump speeds from jump height and apex
 * time. Each FixedUpdate integrates velocity, passes the frame's displacement to
 * Character2DPlatformController.Move, then zeroes or adjusts vertical velocity from its collision
 * flags. Input arrives through SetDirectionalInput and the jump press/release methods called by
 * PlayerInput. Under water, per GameManager, gravity reverses at a tenth strength with a capped
 * rise and jumping pushes down. Die and EndOfLevelReached set IsDeadOrPaused, which halts
 * FixedUpdate until Respawn clears it.
 */
using UnityEngine;

public class Player2D : MonoBehaviour {
    /// <summary>
    /// While true, FixedUpdate does nothing; PlayerInput also stops sending input.
    /// </summary>
    public bool IsDeadOrPaused;

    public GameLevelsOverwatch SceneWatcher;

    public bool AbleToWallSlide = false;

    public float MaxJumpHeight = 22f;

    public float MinJumpHeight = 5f;

    public float TimeToJumpApex = .4f;

    [Space(10f)]
    public float AccelerationTimeAirborne = .2f;
    public float AccelerationTimeGrounded = .1f;

    [Space(10f)]
    public float MoveSpeed = 60;

    public float WallSlideSpeedMax = 20f;

    private float _timeToWallUnstick;
    public float WallStickTime = .25f;

    /// <summary>
    /// Overwritten in Awake, so the inspector value has no effect.
    /// </summary>
    [Space(35f)]
    public float Gravity = -100f;

    public Vector2 WallJumpClimb;
    public Vector2 WallJumpOff;
    public Vector2 WallLeap;

    public Vector3 Velocity;

    /// <summary>
    /// Both are recomputed in Awake.
    /// </summary>
    private float _maxJumpVelocity = 20f;
    private float _minJumpVelocity = 20f;

    Character2DPlatformController _controller;

    public float TimeSinceLastDeath = 10f;

    float _velocityXSmoothing;

    Vector2 _directionalInput;

    bool _wallSliding;
    int _wallDirX;

    Vector2 _initSpawnPos;

    /// <summary>
    /// Vertical speed for ground jumps and slope jumps; an ordinary airborne jump uses
    /// _maxJumpVelocity instead.
    /// </summary>
    public float CurrentJumpPower = 180f;

    void Awake() {
        _controller = GetComponent<Character2DPlatformController>();
        _initSpawnPos = transform.position;

        // E.g. MaxJumpHeight 22 and TimeToJumpApex 0.4 give Gravity = -44/0.16 = -275, max jump
        // velocity 275*0.4 = 110 and min jump velocity sqrt(2*275*5) ≈ 52.4.
        Gravity = -(2 * MaxJumpHeight) / Mathf.Pow(TimeToJumpApex, 2);
        _maxJumpVelocity = Mathf.Abs(Gravity) * TimeToJumpApex;
        _minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(Gravity) * MinJumpHeight);

        print("Gravity: " + Gravity + " Jump Velocity: " + _maxJumpVelocity);
    }

    public void SetJumpForce(float jumpPower) {
        Debug.Log("Setting jump force to " + jumpPower);
        CurrentJumpPower = jumpPower;
    }

    void FixedUpdate() {
        if (IsDeadOrPaused) {
            return;
        }

        CalculateVelocity();
        HandleWallSliding();

        _controller.Move(Velocity * Time.deltaTime, _directionalInput, false);

        if (_controller.MyCollisionInfo.Above || _controller.MyCollisionInfo.Below) {
            if (_controller.MyCollisionInfo.Above) {
                // Ceiling!
            }

            // On a too-steep slope, gravity is partly countered by the normal's y share; otherwise
            // vertical speed is zeroed so it can't build up while grounded or against a ceiling.
            if (_controller.MyCollisionInfo.SlidingDownMaxSlope) {
                Velocity.y += _controller.MyCollisionInfo.SlopeNormal.y * -Gravity * Time.deltaTime;
            }
            else {
                Velocity.y = 0;
            }
        }
        else {

        }

        // Counts up from 0 after Die; it stays frozen while dead or paused.
        TimeSinceLastDeath += Time.deltaTime;
    }

    public void ResetPosition() {
        transform.position = _initSpawnPos;
        Velocity = Vector3.zero;
    }

    public void Die() {
        SceneWatcher.PlayerDied();

        TimeSinceLastDeath = 0f;
        transform.position = _initSpawnPos;

        // Under water the respawn height is fixed instead of the start height, and the object
        // stays inactive until Respawn, which checks the same condition.
        if (GameManager.Instance.IsUnderWater || GameManager.Instance.CurrentScenarioLvl == ScenarioLevel.UnderWater) {
            transform.position = new Vector2(_initSpawnPos.x, 48.96602f);
            gameObject.SetActive(false);
        }
        Velocity = Vector3.zero;

        IsDeadOrPaused = true;
    }

    public void EndOfLevelReached() {
        IsDeadOrPaused = true;
        GetComponent<PlayerInput>().ReachedDoor();
    }

    public void Respawn() {
        if (GameManager.Instance.IsUnderWater || GameManager.Instance.CurrentScenarioLvl == ScenarioLevel.UnderWater) {
            gameObject.SetActive(true);
        }
        IsDeadOrPaused = false;
    }

    public void SetDirectionalInput(Vector2 input) {
        _directionalInput = input;
    }

    public void OnJumpInputDown() {
        // Under water a jump sends the player down at 30 and skips all wall and ground logic.
        if (GameManager.Instance.IsUnderWater) {
            Velocity.y = -30f;
            return;
        }

        // If sliding against wall
        if (_wallSliding) {
            // If where pressing gainst direction we are facing...
            if (_wallDirX == _directionalInput.x) {
                Velocity.x = -_wallDirX * WallJumpClimb.x;
                Velocity.y = WallJumpClimb.y;
            }
            else if (_directionalInput.x == 0) {
                Velocity.x = -_wallDirX * WallJumpOff.x;
                Velocity.y = WallJumpOff.y;
            }
            else {
                Velocity.x = -_wallDirX * WallLeap.x;
                Velocity.y = WallLeap.y;
            }
        }

        // A ground jump uses up HasJumpAvailable. On a too-steep slope it happens only when input
        // isn't pushing into the slope, and x speed follows the normal.
        if (_controller.MyCollisionInfo.Below == true) {
            _controller.HasJumpAvailable = false;
            if (_controller.MyCollisionInfo.SlidingDownMaxSlope == true) {
                if (_directionalInput.x != -Mathf.Sign(_controller.MyCollisionInfo.SlopeNormal.x)) {
                    Velocity.y = CurrentJumpPower;
                    Velocity.x = _maxJumpVelocity * _controller.MyCollisionInfo.SlopeNormal.x;
                    Debug.Log("Not jumping against max slope");
                }
                Debug.Log("SlidingDownMaxSlope");
            }
            else {
                Velocity.y = CurrentJumpPower;
                Debug.Log("NOT SlidingDownMaxSlope");
            }

        }
        else {
            Debug.LogWarning("Hmm there was no below");
            // In the air one jump is allowed while the controller still flags HasJumpAvailable and
            // the player isn't wall sliding.
            if(_controller.HasJumpAvailable == true && !_wallSliding) {
                _controller.HasJumpAvailable = false;
                if (_controller.MyCollisionInfo.SlidingDownMaxSlope == true) {
                    if (_directionalInput.x != -Mathf.Sign(_controller.MyCollisionInfo.SlopeNormal.x)) {
                        Velocity.y = CurrentJumpPower;
                        Velocity.x = _maxJumpVelocity * _controller.MyCollisionInfo.SlopeNormal.x;
                        Debug.Log("Not jumping against max slope");
                    }
                    Debug.Log("SlidingDownMaxSlope");
                }
                else {
                    Velocity.y = _maxJumpVelocity;
                    Debug.Log("NOT SlidingDownMaxSlope");
                }
            }
        }
    }

    public void OnJumpInputUp() {
        if (GameManager.Instance.IsUnderWater) {
            return;
        }

        // Releasing early cuts the rise for variable jump height, e.g. 110 drops to about 52.4.
        if (Velocity.y > _minJumpVelocity) {
            Velocity.y = _minJumpVelocity;
        }
    }

    void CalculateVelocity() {
        float targetVelocityX = _directionalInput.x * MoveSpeed;
        // Eases toward input times MoveSpeed (input 1 gives 60), reacting faster on the ground
        // than in the air.
        Velocity.x = Mathf.SmoothDamp(Velocity.x, targetVelocityX, ref _velocityXSmoothing, (_controller.MyCollisionInfo.Below) ? AccelerationTimeGrounded : AccelerationTimeAirborne);
        if (GameManager.Instance.IsUnderWater == false) {
            Velocity.y += Gravity * Time.deltaTime;
        }
        else {
            // Subtracting Gravity/10 lifts the player, e.g. by 27.5 per second with Gravity -275,
            // capped at an upward 10.
            Velocity.y -= (Gravity / 10f) * Time.deltaTime;
            if(Velocity.y > 10) {
                Velocity.y = 10;
            }
        }
    }

    void HandleWallSliding() {
        // Becomes 1 whenever there is no left contact, even with no wall at all.
        _wallDirX = (_controller.MyCollisionInfo.Left) ? -1 : 1;
        _wallSliding = false;
        if(AbleToWallSlide == true) {
            // Sliding needs wall contact, no ground below, and a downward speed.
            if ((_controller.MyCollisionInfo.Left || _controller.MyCollisionInfo.Right) && !_controller.MyCollisionInfo.Below && Velocity.y < 0) {
                _wallSliding = true;

                if (Velocity.y < -WallSlideSpeedMax) {
                    Velocity.y = -WallSlideSpeedMax;
                }

                // While the stick timer is positive, x speed is pinned to 0; it counts down only
                // while input points away from the wall. The first sliding frame, with the timer
                // at 0, just arms it.
                if (_timeToWallUnstick > 0) {
                    _velocityXSmoothing = 0;
                    Velocity.x = 0;

                    if (_directionalInput.x != _wallDirX && _directionalInput.x != 0) {
                        _timeToWallUnstick -= Time.deltaTime;
                    }
                    else {
                        _timeToWallUnstick = WallStickTime;
                    }
                }
                else {
                    _timeToWallUnstick = WallStickTime;
                }

            }
        }
    }
}
