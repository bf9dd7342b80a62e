/*
 * An on-screen button that forwards pointer presses to PlayerInput as Down and Up states, swapping
 * between the selected and unselected sprites to show its state. Leaving the button while the left
 * mouse button is still held counts as a release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class MyJoystickButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    //Need reference to player to call the press
    public PlayerInput MyPlayerInput;
    public Sprite SelectedSprite;
    public Sprite UnselectedSprite;

    [HideInInspector]
    public bool Selected;

    public Image ImageToManipulate;


    // Use this for initialization
    void Start()
    {
        // Falls back to this object's own Image when none is assigned.
        if (ImageToManipulate == null)
        {
            ImageToManipulate = GetComponent<Image>();
        }
    }


    #region Mouse stuff for computer

    public void OnPointerDown(PointerEventData eventData)
    {
        Selected = true;

        ImageToManipulate.sprite = SelectedSprite;
        MyPlayerInput.ForceUpdateForButton(LastState.Down);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Selected = false;

        ImageToManipulate.sprite = UnselectedSprite;
        MyPlayerInput.ForceUpdateForButton(LastState.Up);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Exit only releases while the left mouse button is held, so moving out unpressed sends no
        // Up.
        if (Input.GetMouseButton(0))
        {
            Selected = false;

            ImageToManipulate.sprite = UnselectedSprite;
            MyPlayerInput.ForceUpdateForButton(LastState.Up);
        }
    }

    #endregion
}
