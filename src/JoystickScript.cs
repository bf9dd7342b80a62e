using UnityEngine;


/// <summary>
/// Reports which half of the on-screen joystick is held.
/// </summary>
public class JoystickScript : MonoBehaviour
{
    public MyJoystickPiece LeftPiece;
    public MyJoystickPiece RightPiece;


    //Returns 1 for left, 2 for right and 0 for nothing
    public int GetSelectedPiece()
    {
        // Left wins if both pieces report selected.
        if (LeftPiece.Selected)
        {
            return 1;
        }
        else if (RightPiece.Selected)
        {
            return 2;
        }

        return 0;
    }
}
