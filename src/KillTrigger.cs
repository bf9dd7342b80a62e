/*
 * Kills a player who enters this trigger: it spawns a body prefab at the player's position, facing
 * the same way, then calls Die on the player.
 */
using UnityEngine;

public class KillTrigger : MonoBehaviour
{
    public GameObject BloodPiecePart;

    //Kill player when hit
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Contacts while TimeSinceLastDeath is 0.3 or less are ignored, so no body is spawned.
            if (other.GetComponent<Player2D>().TimeSinceLastDeath <= .3f)
            {
                return;
            }

            Debug.Log("Spawning a dead body");

            //Instantiate Body
            Vector3 Pos = other.transform.position;
            GameObject MyNewDeadBody = Instantiate(BloodPiecePart, Pos, Quaternion.identity);
            Vector3 localScale = MyNewDeadBody.transform.localScale;
            // Mirrors the body when the player's X scale is negative; for example, a player scale
            // of -1 and a prefab scale of 2 give -2.
            localScale.x = Mathf.Sign(other.transform.localScale.x) * localScale.x;
            MyNewDeadBody.transform.localScale = localScale;

            //Restart level
            other.GetComponent<Player2D>().Die();
        }
    }
}
