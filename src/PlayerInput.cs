/*
 * Reads the keyboard, the on-screen joystick and the jump button each frame. It forwards direction
 * and jump events to Player2D and shows one of three child objects (idle, walking, in air) for the
 * animation, flipping scale to face the direction of travel. CurrentAnimState records which object
 * is shown, so objects are switched only on a change. Update runs EditorStuff in the editor and in
 * builds alike; builds also kill the player outside a vertical band.
 */
using UnityEngine;

[RequireComponent(typeof(Player2D))]
public class PlayerInput : MonoBehaviour {
    public int CurrentLookState = 1; // 1 right, -1 left
    public DodosAnimationState CurrentAnimState = DodosAnimationState.Walking;

    private Character2DPlatformController _myChar2DPlatformController;

    public bool IsTryingToJump;

    public GameObject IdleObject;

    public GameObject WalkingObject;

    public GameObject InAirObject;

    [Space(15f)]
    public JoystickScript MyJoystick;

    Player2D _player;

    Vector3 _initScale;

    void Start() {
        _player = GetComponent<Player2D>();
        _initScale = transform.localScale;

        _myChar2DPlatformController = _player.GetComponent<Character2DPlatformController>();
    }

    public void ReachedDoor() {
        CurrentAnimState = DodosAnimationState.Idle;
        WalkingObject.SetActive(false);
        InAirObject.SetActive(false);
        IdleObject.SetActive(true);
    }

    private void EditorStuff() {
        if (_player.IsDeadOrPaused) {
            return;
        }

        Vector2 directionalInput = GetInput();
        _player.SetDirectionalInput(directionalInput);
        if (Input.GetKeyDown(KeyCode.Space)) {
            _player.OnJumpInputDown();
        }

        // Runs after GetInput, so whenever vertical speed exceeds 20 the in-air object is the one
        // left shown at the end of the frame.
        if (Mathf.Abs(_player.Velocity.y) > 20f && CurrentAnimState != DodosAnimationState.InAir) {
            InAirObject.SetActive(true);
            IdleObject.SetActive(false);
            WalkingObject.SetActive(false);
            CurrentAnimState = DodosAnimationState.InAir;
        }
    }

    private void AndroidInputControl() {
        int halfWidth = Screen.width / 2;

        if (_player.IsDeadOrPaused) {
            return;
        }

        Vector2 directionalInput = GetInput();
        _player.SetDirectionalInput(directionalInput);
        if (Input.touchCount > 0) {
            var touches = Input.touches;
            for (int index = 0; index < Input.touchCount; ++index) {
                var touchPhase = touches[index].phase;
                if (touchPhase == TouchPhase.Began) {
                    if (touches[index].position.x <= halfWidth) {

                    }
                    else {
                        _player.OnJumpInputUp();
                    }
                }
            }
        }

        if (Mathf.Abs(_player.Velocity.y) > 20f && CurrentAnimState != DodosAnimationState.InAir) {
            InAirObject.SetActive(true);
            IdleObject.SetActive(false);
            WalkingObject.SetActive(false);
            CurrentAnimState = DodosAnimationState.InAir;
        }
    }

    void Update() {
        if (Application.isEditor) {
            EditorStuff();
        }
        else {
            EditorStuff();
            // Outside the editor, leaving the band y in (-114, 98.66) kills the player; Die moves
            // them back to spawn, so it fires once per exit.
            if (transform.localPosition.y > 98.66f || transform.localPosition.y < -114f) {
                GetComponent<Player2D>().Die();
            }
        }
    }

    /// <summary>
    /// Lets the on-screen jump button send press and release edges like the keyboard.
    /// </summary>
    public void ForceUpdateForButton(LastState lastState) {
        if (lastState == LastState.Down) {
            _player.OnJumpInputDown();
        }
        else if (lastState == LastState.Up) {
            _player.OnJumpInputUp();
        }
    }

    Vector2 GetInput() {
        // Probe point 3 units left of and 0.5 below the player, used only when turning from left
        // to right.
        Vector3 leftRaycastPos = transform.localPosition;
        leftRaycastPos.x -= 3f;
        leftRaycastPos.y -= 0.5f;

        Vector2 directionalInput = Vector2.zero;

        // Joystick piece 1 acts as left and 2 as right; any other value counts as no horizontal
        // input.
        int selectedPieceNo = MyJoystick.GetSelectedPiece();
        if (Input.GetKey(KeyCode.LeftArrow) || selectedPieceNo == 1) {
            directionalInput.x = -1;

            CurrentLookState = -1;
            transform.localScale = new Vector3(-_initScale.x, _initScale.y, _initScale.z);

            if (CurrentAnimState != DodosAnimationState.Walking) {
                WalkingObject.SetActive(true);
                IdleObject.SetActive(false);
                InAirObject.SetActive(false);
                CurrentAnimState = DodosAnimationState.Walking;
            }
        }
        else if (Input.GetKey(KeyCode.RightArrow) || selectedPieceNo == 2) {

            if (CurrentLookState == -1) {
                Debug.Log("Problem might occur");
                // When a collider within 8 units right of the probe is hit, the turn is refused
                // that frame: zero input is returned and the player stays facing left.
                RaycastHit2D hit = Physics2D.Raycast(leftRaycastPos, Vector2.right, 8f, _myChar2DPlatformController.CollisionMask);

                if (hit && hit.distance != 0) {
                    Debug.Log("collision right found:" + hit.point);
                    return directionalInput;
                }
            }

            directionalInput.x = 1;

            CurrentLookState = 1;
            transform.localScale = new Vector3(_initScale.x, _initScale.y, _initScale.z);

            if (CurrentAnimState != DodosAnimationState.Walking) {
                WalkingObject.SetActive(true);
                IdleObject.SetActive(false);
                InAirObject.SetActive(false);
                CurrentAnimState = DodosAnimationState.Walking;
            }
        }
        else {
            if (CurrentAnimState != DodosAnimationState.Idle) {
                IdleObject.SetActive(true);
                WalkingObject.SetActive(false);
                InAirObject.SetActive(false);
                CurrentAnimState = DodosAnimationState.Idle;
            }
        }

        if (Input.GetKey(KeyCode.DownArrow)) {
            directionalInput.y = -1;
        }

        // Under water the in-air object is forced on whatever the movement.
        if (GameManager.Instance.IsUnderWater && !InAirObject.activeSelf) {
            CurrentAnimState = DodosAnimationState.InAir;
            InAirObject.SetActive(true);
            IdleObject.SetActive(false);
            WalkingObject.SetActive(false);
        }

        if (GameManager.Instance.IsStormy == true) {
            // Storm drift: right becomes 0.2, no input -0.8 and left -1.8, e.g. -108 target speed
            // with MoveSpeed 60. A refused turn returns early and gets no drift.
            directionalInput.x -= 0.8f;
        }

        return directionalInput;
    }
}
