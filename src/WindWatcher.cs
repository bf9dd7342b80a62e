using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// While active and the player is alive and not paused, it spawns one random gust at each spawn
/// spot every 2 seconds.
/// </summary>
public class WindWatcher : MonoBehaviour {
    public Player2D MyPlayer;

    public bool IsActive = false;

    // All the wind types will be show at random anywhere when a new 'round' of wind is commencing.
    public List<GameObject> AllWindTypes = new List<GameObject>();

    // 1,2,3,4 - empty gameobjects that show where to spawn a random object from the list above on the respective location. 
    public List<GameObject> SpawnSpots = new List<GameObject>();

    List<WindBehaviour> _currentWindBehaviours = new List<WindBehaviour>();

    float _spawnInterval = 2f;
    public float _timer;

    public void ResetAll() {
        // StopWind sets the current gusts fading and empties the list, so a copy is destroyed.
        var gusts = new List<WindBehaviour>(_currentWindBehaviours);
        StopWind();

        foreach(var windBehaviour in gusts) {
            Destroy(windBehaviour.gameObject);
        }
        _currentWindBehaviours.Clear();
    }

    public void ActivateWind(bool initStart = false) {
        Debug.LogWarning("Activated the wind!");
        IsActive = true;

        // The first round spawns immediately instead of after the interval.
        foreach(var spawnSpot in SpawnSpots) {
            // AllWindTypes must not be empty. Random.Range(0, 0) returns 0 and the index then
            // throws.
            int randomIndex = Random.Range(0, AllWindTypes.Count);

            var windObj = Instantiate(AllWindTypes[randomIndex], this.gameObject.transform);
            windObj.transform.localPosition = spawnSpot.transform.localPosition;

            windObj.GetComponent<WindBehaviour>().Setup();
            _currentWindBehaviours.Add(windObj.GetComponent<WindBehaviour>());
        }
    }

    public void StopWind() {
        IsActive = false;
        _timer = 0f;

        foreach (var windBehaviour in _currentWindBehaviours) {
            windBehaviour.FadeToDelete();
        }

         // Gusts that are fading are dropped from the list and remove themselves.
         _currentWindBehaviours.Clear();
    }

    void Update() {
        if(IsActive == true && MyPlayer.IsDeadOrPaused == false) {
            _timer += Time.deltaTime;
            if (_timer >= _spawnInterval) {
                _timer = 0f;

                foreach (var spawnSpot in SpawnSpots) {
                    int randomIndex = Random.Range(0, AllWindTypes.Count);

                    var windObj = Instantiate(AllWindTypes[randomIndex], this.gameObject.transform);
                    windObj.transform.localPosition = spawnSpot.transform.localPosition;

                    windObj.GetComponent<WindBehaviour>().Setup();
                    _currentWindBehaviours.Add(windObj.GetComponent<WindBehaviour>());
                }
            }
        }else {
            // Pausing or death resets the timer, so a full interval passes after resuming.
            _timer = 0f;
        }
    }
}
