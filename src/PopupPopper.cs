// ===================================================
// This script is attached to 'DeleteIt', a preview prefab.
// 
// THIS SCRIPT HANDLES THIS DELETE ANIMATION.
// ===================================================
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class PopupPopper : MonoBehaviour {
    private float _currentTimeForDelete;                    // Holds the current time to this object's deletion.

    public bool IsActive = true;                            // Is this object active? In other words, is the grow animation active?
    [Space(10)]
    public bool ShouldDeleteAfter = true;                   // Should this object be destroyed after the grow animation?
    public float TimeTillDelete = 0.5f;                     // Holds the time in seconds for this object to exist till it gets destroyed.

    private bool _isGrowing = true;                         // Is this object growing?
    private float _growSpeed = 5f;                          // Holds the grow speed for this popup.
    private float _bounceBackSize = 1.3f;                   // Holds the size multiplier for this popup.

    void Update () {
        if (IsActive) {
            // Only the x scale is read and all axes are written, so the object ends up uniform.
            // Starting from 0 at speed 5, it reaches 1.3 in 0.26 s and returns to 1 about 0.06 s
            // later.
            if (_isGrowing) {
                float xSize = transform.localScale.x;
                // Unscaled time keeps the animation running while Time.timeScale is 0.
                xSize += Time.unscaledDeltaTime * _growSpeed; // Grow with custom time speed.
                if (xSize >= _bounceBackSize) { // If max size is reached, get smaller.
                    xSize = _bounceBackSize;
                    _isGrowing = false;
                }
                transform.localScale = new Vector3(xSize, xSize, xSize);
            }
            else {
                float xSize = transform.localScale.x;
                xSize -= Time.unscaledDeltaTime * _growSpeed; // Shrink with custom time speed.
                if (xSize <= 1) { // If size back to 1, stop animation (animation done!).
                    xSize = 1;
                    IsActive = false;
                }
                transform.localScale = new Vector3(xSize, xSize, xSize);
            }
        }
        else if (ShouldDeleteAfter) {
            // The delete timer only runs once the animation has finished, or at once if IsActive
            // starts false.
            _currentTimeForDelete += Time.unscaledDeltaTime;
            if (_currentTimeForDelete >= TimeTillDelete) { // Destroys self as soon as time is reached.
                Destroy(gameObject);
            }
        }
    }
}
