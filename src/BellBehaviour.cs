/*
 * Makes a bell that, when an object tagged Player enters its trigger, opens the linked gate and
 * then slides itself down every frame until it rests at local height 56.7.
 */
using UnityEngine;

public class BellBehaviour : MonoBehaviour
{
    public GateBehaviour MyGate;

    public bool IsActiveAnim;

    private float _animSpeed = 10f;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(transform.localPosition);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag =="Player")
        {
            Debug.Log("Player hit");
            IsActiveAnim = true;
            MyGate.OpenGate();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(IsActiveAnim)
        {
            Vector3 currentPos = transform.localPosition;
            currentPos.y -= Time.deltaTime * _animSpeed;

            // Clamping at 56.7 keeps the bell from overshooting, and Destroy(this) removes only
            // this script, so the bell stays where it stopped.
            if(currentPos.y <= 56.7f)
            {
                currentPos.y = 56.7f;
                transform.localPosition = currentPos;
                Destroy(this);
            }
            transform.localPosition = currentPos;
        }
    }
}
