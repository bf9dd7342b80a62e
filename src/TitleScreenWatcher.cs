/*
 * Runs the title screen as a two-step state machine. After TimeTillShowExplainImg seconds it shows
 * the explanation image; then, while the left mouse button is down, it stops itself and asks
 * GameManager for a full fade. Start first calls GameManager.SetupCurrentScene.
 */
using UnityEngine;

public class TitleScreenWatcher : MonoBehaviour {
    public TitleState CurrentTitleState;

    public GameObject ExplainImgObject;

    float _currentTimer;

    public float TimeTillShowExplainImg = 2f;

    bool _isActive = true;

    void Start() {
        GameManager.Instance.SetupCurrentScene();
    }

    void Update() {
        if (_isActive == false) {
            return;
        }

        switch (CurrentTitleState) {
            case TitleState.ShowingTitle:
                _currentTimer += Time.deltaTime;
                if (_currentTimer > TimeTillShowExplainImg) {
                    _currentTimer = 0f;
                    ExplainImgObject.SetActive(true);
                    CurrentTitleState = TitleState.ShowingExplainImg;
                }
                break;
            case TitleState.ShowingExplainImg:
                if (Input.GetMouseButton(0) == true) {
                    // Later frames return early, so the fade is requested only once.
                    _isActive = false;

                    GameManager.Instance.ActivateFullFade();
                }
                break;
            default:
                Debug.LogError("Problem found");
                break;

        }
    }
}
