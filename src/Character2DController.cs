/*
 * Adds gravity to a character by translating its transform downward by Gravity times deltaTime
 * every frame, except for the NoGravity4Ways type. This gives a constant fall speed rather than
 * acceleration, and it does not go through the Rigidbody2D. Respawn restores the local position
 * that Start recorded.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class Character2DController : MonoBehaviour {
    public CharacterControllerType ControllerType = CharacterControllerType.NoGravity4Ways;
    public float MaxSpeed = 80f;
    public float Gravity = -9.81f;

    Rigidbody2D _myRigidBody;
    Vector2 _mySpawnPosition;

    void Start() {
        _myRigidBody = GetComponent<Rigidbody2D>();
        _mySpawnPosition = transform.localPosition;
    }

    public void Respawn() {
        transform.localPosition = _mySpawnPosition;
    }

    void Update() {
        // Gravity only for the gravity type.
        if (ControllerType != CharacterControllerType.NoGravity4Ways) {
            Vector2 gravityAdd = Vector2.zero;
            gravityAdd.y += Gravity * Time.deltaTime;
            transform.Translate(gravityAdd);
        }
    }

    void FixedUpdate() {

    }
}
