/*
 * Raises the object along local Y at 10 units per second until it reaches -87.3, then snaps it
 * there and removes this script.
 */
using UnityEngine;

    
public class RisingSpikes : MonoBehaviour
{
    public bool IsActive = true;
    
    
    float _animSpeed = 10f;
    
    
    void Update()
    {
        if(IsActive)
        {
            Vector3 pos = transform.localPosition;
            pos.y +=Time.deltaTime*_animSpeed;

            if(pos.y >= -87.3f)
            {
                pos.y = -87.3f;
                transform.localPosition = pos;
                // Destroying this removes only the component; the position is still written below.
                Destroy(this);
            }

            transform.localPosition = pos;
        }
    }
}
