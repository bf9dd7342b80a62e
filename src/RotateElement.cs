/*
 * Spins the object around its local z axis at RotationSpeed degrees per second while IsActive is
 * true.
 */
using UnityEngine;

public class RotateElement : MonoBehaviour {
    public bool IsActive = true;
    public float RotationSpeed = 100f;

    #region Runtime

    // Update is called once per frame
    private void Update() {
        if (IsActive) {
            transform.Rotate(new Vector3(0, 0, RotationSpeed * Time.deltaTime));
        }
    }

    #endregion
}
