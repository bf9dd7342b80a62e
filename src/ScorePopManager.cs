// ===================================================
// This script is attached to manager gameobject.
// Attention, this script has a singleton.
// 
// THIS SCRIPT HANDLES THE POPUPS FOR SCORE GAINED.
// ===================================================
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public enum ScorePopType {
    AlignedLeft,
    AlignedCenter,
    AlignedRight,
    AlignedTop,
    AlignedBot,
}

[DisallowMultipleComponent]
public class ScorePopManager : MonoBehaviour {
    public RectTransform LeftSpawnPos;                                                     // Holds the left spawn position.
    public RectTransform RightSpawnPos;                                                    // Holds the right spawn position.
    [Space(10)]

    public GameObject ScorePreviewPrefab;                                                  // Holds the scorepreview prefab.
    public GameObject ScorePreviewObjectsContainer;                                        // Holds the ScorepreviewObjectsContainer gameobject.

    private static ScorePopManager _instance;                                              // Static instance of ScorePopManager which allows it to be accessed by any other script.
    public bool IsSchuifbak = true;

    public static ScorePopManager Instance {
        get {
            // This singleton is not kept across scene loads. After a scene change the destroyed
            // instance compares equal to null and a new search runs. A created instance has no
            // prefab or spawn points set, so PopupScore needs the scene object with them assigned.
            if (_instance == null) {
                var findObj = GameObject.Find("ScorePopManager");
                if (findObj == null) {
                    Debug.Log("ScorePopManager not found, creating one right now..");
                    GameObject tempObj = new GameObject("ScorePopManager");
                    tempObj.AddComponent<ScorePopManager>();
                    _instance = tempObj.GetComponent<ScorePopManager>();
                }
                else {
                    _instance = findObj.GetComponent<ScorePopManager>();
                }
            }
            return _instance;
        }
    }
    /// <summary>
    /// Popups the score.
    /// </summary>
    /// <param name="pos">The position to get popped at.</param>
    /// <param name="scorePopType">The pop type.</param>
    public void PopupScore(Vector2 pos, ScorePopType scorePopType, int scoreToShow) {
        // Spawning gameobject at origin point.
        GameObject go = Instantiate(ScorePreviewPrefab, ScorePreviewObjectsContainer.transform);
        Text goText = go.GetComponent<Text>();
        goText.text = "+" + scoreToShow;
        Vector2 newPos = pos;
        switch (scorePopType) {
            case ScorePopType.AlignedLeft:
                goText.alignment = TextAnchor.MiddleLeft;
                // Only x is replaced by the spawn point; y still comes from pos.
                newPos.x = LeftSpawnPos.position.x; // Align to left spawn point.
                break;
            case ScorePopType.AlignedCenter:
                goText.alignment = TextAnchor.MiddleCenter;
                break;
            case ScorePopType.AlignedRight:
                goText.alignment = TextAnchor.MiddleRight;
                newPos.x = RightSpawnPos.position.x; // Align to right spawn point.
                break;
            case ScorePopType.AlignedTop:
                goText.alignment = TextAnchor.UpperCenter;
                // The popup moves by a third of the prefab's height as given by GetHeight. With a
                // height of 90, it moves down 30.
                newPos.y -= (go.GetComponent<RectTransform>().GetHeight() / 3); // Align to top spawn point.       
                break;
            case ScorePopType.AlignedBot:
                goText.alignment = TextAnchor.LowerCenter;
                newPos.y += (go.GetComponent<RectTransform>().GetHeight() / 3); // Align to bot spawn point.
                break;
            default:
                Debug.LogError("Huh?");
                break;
        }
        // The position is set after the switch so every alignment goes through one world-space
        // assignment; AlignedCenter keeps pos unchanged.
        go.transform.position = newPos;
    }
}
