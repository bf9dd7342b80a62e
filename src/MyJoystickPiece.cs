/*
 * One half of a paired on-screen joystick. Pressing a piece selects it and clears its partner
 * through MyOtherPiece, and releasing clears both. Moving in with the left mouse button held
 * selects the piece, and moving out clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class MyJoystickPiece : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Sprite SelectedSprite;
    public Sprite UnselectedSprite;

    [HideInInspector]
    public bool Selected;

    /// <summary>
    /// Must be set to the partner piece, since press and release both call into it.
    /// </summary>
    public MyJoystickPiece MyOtherPiece;

    private Image _myImg;


    // Use this for initialization
    void Start()
    {
        _myImg = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ResetSprite()
    {
        Selected = false;
        _myImg.sprite = UnselectedSprite;
    }

    #region Mouse stuff for computer

    public void OnPointerDown(PointerEventData eventData)
    {
        // Resets the partner first so only one piece stays selected.
        MyOtherPiece.ResetSprite();
        Selected = true;

        _myImg.sprite = SelectedSprite;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Selected = false;

        _myImg.sprite = UnselectedSprite;
        // Clearing the partner too means a release leaves neither piece selected.
        MyOtherPiece.ResetSprite();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Input.GetMouseButton(0))
        {
            Selected = true;

            _myImg.sprite = SelectedSprite;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Selected = false;

        _myImg.sprite = UnselectedSprite;
    }

    #endregion
}
