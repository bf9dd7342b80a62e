/*
 * When the player enters this trigger, it drops the linked SwitchStaticToDynamic element and then
 * runs optional side effects. These are removing or disabling itself, showing an object,
 * activating a scene watcher's top platform and wall, and destroying another object.
 */
using UnityEngine;

public class TrapTriggerToDynamic : MonoBehaviour
{
	public GameLevelsOverwatch MySceneWatcher;

	public GameObject ElementToActivateWhenTriggered;
	public bool ShouldDestroyTrigger = true;

	public GateBehaviour MyGateScript;

	public SwitchStaticToDynamic SwitchToActivateDynamic;

	public Player2D PlayerScript;

	public GameObject ObjectToDelete;

	void OnTriggerEnter2D(Collider2D other)
	{
		// Trigger events still reach a disabled script, so a kept trigger fires only while enabled.
		if (other.gameObject.tag == "Player" && enabled)
		{
			// Skips the trap once the element's local Y is at or below -200.
			if (SwitchToActivateDynamic.gameObject.transform.localPosition.y <= -200f)
			{
				return;
			}

			Debug.Log("Player hit");

			SwitchToActivateDynamic.SwitchNow();

			if (ShouldDestroyTrigger)
			{
				// Destroy takes effect later in the frame, so the steps below still run.
				Destroy(gameObject);
			}
			else
			{
				this.enabled = false;
			}

			if (ElementToActivateWhenTriggered != null)
			{
				ElementToActivateWhenTriggered.SetActive(true);
			}

			if(MySceneWatcher != null)
			{
				Debug.LogWarning("Activated static to dynamic wall including the platform above");
				MySceneWatcher.MyTopPlatformControllerToActivate.IsActive = true;
				MySceneWatcher.SwitchStaticToDynamicWall.SwitchNow();
			}

			if(ObjectToDelete != null)
			{
				Destroy(ObjectToDelete);
			}
		}
	}
}
