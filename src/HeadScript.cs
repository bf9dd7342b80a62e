/*
 * Links a head collider back to its player object, which WaterScript reads.
 */
using UnityEngine;

public class HeadScript : MonoBehaviour
{
    public GameObject PlayerObject;
}
