using UnityEngine;

public class FadeSpriteToDestroy : MonoBehaviour
{
    public SpriteRenderer MySpriteRenderer;

    private float _delayTimer;
    public float TimeTillStartFade = 3f;
    public float FadeSpeed = 1f;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Waits TimeTillStartFade seconds, then lowers alpha by FadeSpeed per second. With the
        // defaults that is 3 s, then 1 s to vanish; the whole GameObject is destroyed at zero.
        _delayTimer += Time.deltaTime;
        if (_delayTimer >= TimeTillStartFade)
        {
            Color myColor = MySpriteRenderer.color;
            myColor.a -= Time.deltaTime * FadeSpeed;
            if (myColor.a <= 0)
            {
                myColor.a = 0;
                Destroy(gameObject);
            }

            MySpriteRenderer.color = myColor;
        }
    }
}
