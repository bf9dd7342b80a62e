/*
 * Shows ScoreObject once TillActiveTime seconds have passed, counted in unscaled time so a zero or
 * slowed time scale does not delay it.
 */
using UnityEngine;

public class OutroScript : MonoBehaviour
{
    public bool IsActive = true;

    public GameObject ScoreObject;

    private float _timer = 0f;

    public float TillActiveTime = 4f;

    // Update is called once per frame
    void Update()
    {
        if (IsActive)
        {
            _timer += Time.unscaledDeltaTime;

            if (_timer > TillActiveTime)
            {
                _timer = 0f;
                IsActive = false;
                ScoreObject.SetActive(true);
            }
        }
    }
}
