/*
 * Advances the linked gate system and restarts the linked GIFComponent when a DeadBody-tagged
 * collider enters.
 */
using UnityEngine;

public class GateButtonScript : MonoBehaviour {

    public GateSystem MyGateSystem;
    public GIFComponent MyGifComponent;


	void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "DeadBody")
        {
            MyGateSystem.Activate();
            MyGifComponent.Restart();
        }
    }
}
