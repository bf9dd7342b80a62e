/*
 * Keeps one GameManager that survives scene loads, adds a transparent full-screen fade overlay
 * under the scene's Canvas, passes fade requests to it, and wraps text in rich-text colour tags.
 * Instance finds or creates the object on first use and caches it. SetupCurrentScene must run
 * before ActivateFullFade, because the latter reads MasterFadeScreen.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Reference to the fade screen
    /// </summary>
    public FadeScreen MasterFadeScreen;
    /// <summary>
    /// The current scenario level
    /// </summary>
    public ScenarioLevel CurrentScenarioLvl;
    /// <summary>
    /// Used to check for a certain mode
    /// </summary>
    public bool IsUnderWater = false;
    /// <summary>
    /// Used to check if a certain mode is activated or not
    /// </summary>
    public bool IsStormy = false;

    /// <summary>
    /// The first Instance access fills this cache, and later accesses return it without searching
    /// the scene.
    /// </summary>
    private static GameManager _instance;
    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Searching by name reuses a GameManager already placed in the scene rather than
                // creating a second one.
                GameObject checkObj = GameObject.Find("GameManager");
                if(checkObj == null)
                {
                    Debug.Log("GameManager not found, creating one right now..");
                    GameObject obj = new GameObject("GameManager");
                    obj.AddComponent<GameManager>();

                    _instance = obj.GetComponent<GameManager>();

                    DontDestroyOnLoad(obj);
                }
                else
                {
                    _instance = checkObj.GetComponent<GameManager>();
                    DontDestroyOnLoad(checkObj);
                }
            }

            return _instance;
        }
    }

    public void SetupCurrentScene()
    {
        var canvasObj = GameObject.Find("Canvas");
        // With no Canvas the overlay has no parent, so setup stops and MasterFadeScreen keeps its
        // earlier value.
        if (canvasObj == null)
        {
            Debug.LogError("Problem found");
            return;
        }

        GameObject fadeScreen = new GameObject("FadeScreen");
        fadeScreen.AddComponent<RawImage>();

        Color fadeColor = Color.black;
        // An alpha of zero makes the overlay start invisible, and turning off raycastTarget lets
        // clicks reach the UI underneath.
        fadeColor.a = 0;

        fadeScreen.GetComponent<RawImage>().color = fadeColor;
        fadeScreen.GetComponent<RawImage>().raycastTarget = false;

        fadeScreen.AddComponent<FadeScreen>();

        fadeScreen.transform.SetParent(canvasObj.transform);

        fadeScreen.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        fadeScreen.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        fadeScreen.GetComponent<RectTransform>().SetWidth(1834);
        fadeScreen.GetComponent<RectTransform>().SetHeight(1450);

        MasterFadeScreen = fadeScreen.GetComponent<FadeScreen>();
    }

    /// <summary>
    /// Passes every argument through unchanged, so MasterFadeScreen must already be set.
    /// </summary>
    public void ActivateFullFade(GameObject objToHide = null, GameObject objToShow = null, int load = 1, float fadeSpeed = 1.0f)
    {
        MasterFadeScreen.ActivateFullFade(objToHide, objToShow, load, fadeSpeed);
    }

    /// <summary>
    /// Example: "Hi" with Color.red gives "&lt;color=#FF0000FF&gt;Hi&lt;/color&gt;", because the
    /// hex string includes alpha.
    /// </summary>
    public string CreateColorString(string text, Color color)
    {
        return "<color=#"
             + ColorUtility.ToHtmlStringRGBA(color)
             + ">" + text + "</color>";
    }
}
