/*
 * Runs a repeating storm cycle. After SleepTime seconds asleep it sets GameManager.IsStormy,
 * starts the WindWatcher wind and plays audio. After StormTime seconds it turns all of these off
 * again. Timing only advances while IsActive is set and the player is neither dead nor paused.
 * ResetStorm forces the sleeping phase.
 */
using UnityEngine;


public class StormScript : MonoBehaviour
{
    private AudioSource _myAudioSource;

    public WindWatcher TheWindWatcher;
    public Player2D MyPlayer;
    public bool IsActive = false;

    public StormState CurrentStormState;

    public float _currentTimer =0f;

    public float SleepTime = 5f;
    public float StormTime = 3f;

	// Use this for initialization
	void Start () {
		_myAudioSource = GetComponent<AudioSource>();
	}


    public void ResetStorm()
    {
        _currentTimer = 0f;
        CurrentStormState = StormState.Sleeping;
        GameManager.Instance.IsStormy = false;
        TheWindWatcher.ResetAll();
        
        // Uses the AudioSource cached in Start, so this must not run before Start.
        _myAudioSource.Stop();
    }
	
	// Update is called once per frame
	void Update () {

        // The timer is zeroed whenever this check fails, so a pause restarts the current phase
        // instead of resuming it. For example, pausing 2 seconds into a 3-second storm still
        // leaves a full 3 seconds afterwards.
        if(IsActive && !MyPlayer.IsDeadOrPaused)
        {
            switch (CurrentStormState)
            {
                case StormState.Sleeping:
                    _currentTimer += Time.deltaTime;
                    if(_currentTimer >= SleepTime)
                    {
                        _currentTimer = 0f;
                        CurrentStormState = StormState.Storming;
                        GameManager.Instance.IsStormy = true;
                        TheWindWatcher.ActivateWind(false);
                        _myAudioSource.Play();
                    }

                    break;
                case StormState.Storming:
                     _currentTimer += Time.deltaTime;
                    if(_currentTimer >= StormTime)
                    {
                        _currentTimer = 0f;
                        CurrentStormState = StormState.Sleeping;
                        
                        GameManager.Instance.IsStormy = false;
                        TheWindWatcher.StopWind();
                        _myAudioSource.Stop();
                    }
                    break;
                default:
                    Debug.LogError("Problem over here");
                    break;
            }
        }
        else
        {
            _currentTimer = 0f;
        }
	}
}
