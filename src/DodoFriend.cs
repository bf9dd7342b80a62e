/*
 * Switches a GIFComponent on the same object between playing and stopped. After 2 seconds stopped
 * it restarts and enables the component, and after 5 seconds playing it resets and disables it.
 * Both phases share one timer that keeps running while the component is disabled.
 */
using UnityEngine;

public class DodoFriend : MonoBehaviour
{
    private float _timeInterval = 2f;
    private float _animationTime = 5f;
    private float _currentTimer;

    private GIFComponent _myGifObject;

    // Start is called before the first frame update
    void Start()
    {
        _myGifObject = GetComponent<GIFComponent>();
    }

    void Update()
    {
        _currentTimer += Time.deltaTime;

        if (_myGifObject.enabled)
        {
            if (_currentTimer >= _animationTime)
            {
                _currentTimer = 0;
                _myGifObject.ResetGIF();
                _myGifObject.enabled = false;
            }
        }
        else
        {
            if (_currentTimer >= _timeInterval)
            {
                _currentTimer = 0;
                _myGifObject.Restart();
                _myGifObject.enabled = true;
            }
        }
    }
}
