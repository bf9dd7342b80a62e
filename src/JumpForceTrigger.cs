/*
 * Sets the player's jump force while the player is inside this trigger, choosing mini, normal or
 * huge power from JumpForceType. The normal power is restored when the player leaves.
 */
using UnityEngine;

public class JumpForceTrigger : MonoBehaviour
{
    public JumpForce JumpForceType;

    /// <summary>
    /// Holds the last value applied; it is overwritten on each enter and exit.
    /// </summary>
    public float JumpPower = 180f;

    public float MiniJumpPower = 150f;
    public float NormalJumpPower = 180f;
    public float HugeJumpPower = 200f;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            switch (JumpForceType)
            {
                case JumpForce.Mini:
                    JumpPower = MiniJumpPower;
                    break;
                case JumpForce.Normal:
                    JumpPower = NormalJumpPower;
                    break;
                case JumpForce.Huge:
                    JumpPower = HugeJumpPower;
                    break;
                default:
                    Debug.LogError("Problem over here");
                    break;
            }

            // The Player-tagged collider is expected to carry a Player2D component.
            other.GetComponent<Player2D>().SetJumpForce(JumpPower);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            JumpPower = NormalJumpPower;
            other.GetComponent<Player2D>().SetJumpForce(JumpPower);
        }
    }
}
