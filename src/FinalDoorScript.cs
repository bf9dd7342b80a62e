/*
 * When an object tagged Player enters this trigger, it tells the level overseer the door was
 * reached, then stops the play timer and the water.
 */
using UnityEngine;

public class FinalDoorScript : MonoBehaviour
{
    public GameLevelsOverwatch MySceneOverwatch;

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            Debug.Log("Player reached the door!");
            MySceneOverwatch.PlayerReachedTheDoor();

            MySceneOverwatch.IsAllowedToCountTimeScore = false;
            MySceneOverwatch.TheWaterScript.IsActive = false;
        }
    }
}
