/*
 * Raises a water surface along local Y at 8 units per second while active and kills a player whose
 * head collider touches it. On contact it spawns a body prefab at the head, mirrored to match the
 * player's facing. It then calls Die on the player object found through HeadScript. The reset
 * methods return the water to its start position, either flowing again or stopped.
 */
using UnityEngine;


public class WaterScript : MonoBehaviour {
	public bool IsActive = false;

	
	
	private float _flowSpeed = 8f;
	/// <summary>
	/// Captured in Start, so both reset methods rely on Start having run.
	/// </summary>
	private Vector3 _resetPos;

    public GameObject BloodPiecePart;

	// Use this for initialization
	void Start () {
		_resetPos = transform.localPosition;
	}


    public void StopFlow()
    {
        IsActive = false;
    }

    public void ResetWaterFlow()
    {
        transform.localPosition = _resetPos;
        IsActive = true;
    }

    public void ResetAndStopFlow()
    {
        transform.localPosition = _resetPos;
        IsActive = false;
    }

	#region ACTUAL BEHAVIOUR
        // Update is called once per frame
        void Update()
        {
            if(IsActive)
            {
                Vector3 pos = transform.localPosition;
                pos.y += Time.deltaTime*_flowSpeed;

                transform.localPosition = pos;
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if(other.gameObject.tag=="PlayerHead")
            {
                // Contacts while the player's TimeSinceLastDeath is 0.3 or less are ignored, so
                // one death spawns one body.
                if(other.GetComponent<HeadScript>().PlayerObject.GetComponent<Player2D>().TimeSinceLastDeath <=.3f)
                {
                    return;
                }   

                Debug.Log("Spawning a dead body");

                //Instantiate Body
                Vector3 Pos = other.transform.position;
                GameObject MyNewDeadBody = Instantiate(BloodPiecePart,Pos,Quaternion.identity);
                Vector3 localScale = MyNewDeadBody.transform.localScale; 
                Debug.Log(localScale + "("+ other.GetComponent<HeadScript>().PlayerObject.transform.localScale.x +")");
                // Facing comes from the player's X scale, not the head's; for example, a player
                // scale of -1 turns a prefab X scale of 1 into -1.
                localScale.x = Mathf.Sign(other.GetComponent<HeadScript>().PlayerObject.transform.localScale.x)*localScale.x;
                Debug.Log(localScale);
                MyNewDeadBody.transform.localScale = localScale;

                //Restart level
                other.GetComponent<HeadScript>().PlayerObject.GetComponent<Player2D>().Die();
            }
        }
	#endregion
}
