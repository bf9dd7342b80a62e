using UnityEngine;

/// <summary>
/// Loops the GIF: it plays for _animationTime (5 s), then stays off for _timeInterval (2 s), and
/// restarts from the beginning. One timer is shared and reset at each switch.
/// </summary>
public class DodoFriend : MonoBehaviour
{
    private float _timeInterval = 2f;
    private float _animationTime = 5f;
    private float _currentTimer;

    private GIFComponent MyGifObject;

    // Start is called before the first frame update
    void Start()
    {
        MyGifObject = GetComponent<GIFComponent>();
    }

    void Update()
    {
        _currentTimer += Time.deltaTime;

        if (MyGifObject.enabled)
        {
            if (_currentTimer >= _animationTime)
            {
                _currentTimer = 0;
                MyGifObject.ResetGIF();
                MyGifObject.enabled = false;
            }
        }
        else
        {
            if (_currentTimer >= _timeInterval)
            {
                _currentTimer = 0;
                MyGifObject.Restart();
                MyGifObject.enabled = true;
            }
        }
    }
}
