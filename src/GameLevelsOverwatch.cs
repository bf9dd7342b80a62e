/*
 * Runs a fixed series of scenario levels in one scene. Reaching the door calls
 * PlayerReachedTheDoor, which shows a completion popup, and a later ProgressLevel call either
 * advances CurrentScenarioLevel and switches on that level's hazards and layout, or shows the
 * outro. The first ProgressLevel call only closes the intro popup. Deaths go through PlayerDied,
 * then a one-second delay in Update, then RespawnPlayer, which resets the current level's water or
 * storm. Update also counts play time while IsAllowedToCountTimeScore is true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLevelsOverwatch : MonoBehaviour
{
    public GameObject OutroObject;

    /// <summary>
    /// Levels at or past this value end the game in ProgressLevel, which relies on ScenarioLevel
    /// values increasing in play order.
    /// </summary>
    public ScenarioLevel LastScenarioLevel = ScenarioLevel.InvisibleLevel;

    public StormScript TheStormScript;

    //for ending
    public GameObject Level0ImgObject;
    public GameObject Level1ImgObject;
    public GameObject QuoteInfoObject;
    public GameObject MoodRequestObject;
    /// <summary>
    /// Sum of the mood button values. It multiplies the final score, so if no button is ever
    /// pressed the score is zero.
    /// </summary>
    public int MoodScore;

    public GameObject GateComplexObject;

    public GameObject UnderWaterHindernisCollider;
    public LoweringWater TheLoweringWaterScript;

    public GameObject GameFinishedObject;

    public Text FinalTimeSpentTxt;
    public Text FinalDeathsTxt;
    public Text FinalScoreTxt;
    public GameObject NormalLevelObject;
    public GameObject InvisibleLevelObject;
    public GameObject UnderWaterLevelObject;
    public bool IsUnderWater;

    [Space(10)]
    public GameObject FullGround0Piece;

    public WaterScript TheWaterScript;

    public GateBehaviour MyGateScript;

    public GameObject StartHintObject;
    private bool _hasShownHints;

    public Text TimerText;
    public bool IsFirstProgress = true;
    public ScenarioLevel CurrentScenarioLevel;

    public Text LevelInfoText;
    public Text LevelTitleText;
    public Text DeathsInfoText;
    public int AmountOfDeaths;

    public Player2D MyPlayer;
    public GameObject PauseBGScreen;
    public GameObject DiedPopupObject;
    public GameObject CompletedLvlPopupObject;
    public Text CompletedLvlTextObject;
    public Text TitleText;
    public GameObject FadeBGScreen;

    public PopUp DiedPopupElement;

    public GameObject RisingSpikesObject;
    public GameObject FallingPieceTrigger;
    public GameObject PitTrapTrigger;
    public GameObject SpikesFromAboveTrapTrigger;

    public SwitchStaticToDynamic SwitchStaticToDynamicWall;

    public PlatformController MyTopPlatformControllerToActivate;

    public PlatformController MyBottomPlatformControllerToActivate;

    /// <summary>
    /// _isDead starts a one-second wait in Update before the death popup appears.
    /// </summary>
    private bool _isDead;
    private float _tillDeathPopupInfoTimer;

    public float CurrentPlayTime;
    private float _waitingTimeTillIntroPop;
    public bool IsAllowedToCountTimeScore = true;
    public bool RegionsAreVisible = true;

    [Space(10)]
    public SpriteRenderer[] AllWallsSpriteRenderers = new SpriteRenderer[2];

    /// <summary>
    /// Camera rotation captured in Start and restored by GateLevel after UpsideDownWorld turns the
    /// camera.
    /// </summary>
    private Quaternion _initQuaternion;
    public Quaternion CameraTurnedQuaternion;

    public List<GameObject> ColliderPieces;
    //SnakeScenario
    public GameObject SnakeKilltriggerMother;
    public List<AppearScript> AllSnakeAppears;

    private void Awake()
    {
        // Flips RegionsAreVisible from its initial true, so collider sprites start hidden.
        ClickedToggleRegionsVisibility();

        // Snakes and their kill triggers stay hidden until GrowSnakes brings them in.
        foreach(AppearScript appear in AllSnakeAppears)
        {
            appear.InstantlyHide();
        }

        SnakeKilltriggerMother.SetActive(false);
    }

    void Start()
    {
        _initQuaternion = Camera.main.transform.rotation;
        GameManager.Instance.SetupCurrentScene();
    }

    /// <summary>
    /// Applies the new flag to each SpriteRenderer under every ColliderPieces entry; inactive
    /// children are skipped because GetComponentsInChildren leaves them out by default.
    /// </summary>
    public void ClickedToggleRegionsVisibility()
    {
        RegionsAreVisible = !RegionsAreVisible;

        foreach (GameObject colliderGroup in ColliderPieces)
        {
            foreach(SpriteRenderer renderElements in colliderGroup.GetComponentsInChildren<SpriteRenderer>())
            {
                if(RegionsAreVisible)
                {
                    renderElements.enabled = true;
                } else
                {
                    renderElements.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Shows either the quote or the mood request, never both.
    /// </summary>
    public void ToggleEndInfo(bool showAQuote)
    {
        QuoteInfoObject.SetActive(showAQuote);
        MoodRequestObject.SetActive(!showAQuote);
    }

    /// <summary>
    /// Cases that set no text or no panel leave the popup as an earlier level set it.
    /// </summary>
    public void PlayerReachedTheDoor()
    {
        switch (CurrentScenarioLevel)
        {
            case ScenarioLevel.LearnBasics:
                CompletedLvlTextObject.text = "The measure of intelligence is the ability to change. \n\n <size=25>- Albert Einstein</size>";
                Level0ImgObject.SetActive(false);
                Level1ImgObject.SetActive(true);


                ToggleEndInfo(true);
                break;
            case ScenarioLevel.SmallJump:
                CompletedLvlTextObject.text = "If you find a path with no obstacles, it probably doesn’t lead anywhere. \n\n <size=25>- Frank A. Clark</size>";
                break;
            case ScenarioLevel.GrowSnakes:
                //No quote with time for this level :(
                ToggleEndInfo(false);
                break;
            case ScenarioLevel.Stormy:
                CompletedLvlTextObject.text = "You can’t stop the waves, but you can learn to surf. \n\n <size=25>- John Kabat-Zinn</size>";

                ToggleEndInfo(true);
                break;
            case ScenarioLevel.WaterRising:
                CompletedLvlTextObject.text = "Water can flow, or it can crash. Be like water, my friend! \n\n <size=25>- Bruce Lee</size>";

                ToggleEndInfo(true);
                break;
            case ScenarioLevel.UnderWater:
                CompletedLvlTextObject.text = "We cannot solve problems with the same thinking we used when we created them. \n\n <size=25>- Albert Einstein</size>";
                break;
            case ScenarioLevel.UnderWaterFlood:
                ToggleEndInfo(false);
                break;
            case ScenarioLevel.UpsideDownWorld:
                CompletedLvlTextObject.text = "Ever tried. Ever failed. No matter. Try again. Fail again. Fail better. \n\n <size=25>- Albert Einstein</size>";

                ToggleEndInfo(true);
                break;
            case ScenarioLevel.GateLevel:
                CompletedLvlTextObject.text = "All things are difficult, before they are easy. \n\n <size=25>- Thomas Fuller</size>";
                break;
            case ScenarioLevel.InvisibleLevel:
                ToggleEndInfo(false);
                break;
        }

        // The popup sits over the pause background and fade, and the player is told the level has
        // ended.
        PauseBGScreen.SetActive(true);
        FadeBGScreen.SetActive(true);
        CompletedLvlPopupObject.SetActive(true);

        MyPlayer.EndOfLevelReached();
    }

    public void ClickedReplayBtn()
    {
        GameManager.Instance.ActivateFullFade(null, null, 1, 1);
    }

    public void ClickedExitBtn()
    {
        Application.Quit();
    }

    //Mood required at end for Quote
    public void ClickedOnMood1()
    {
        MoodScore++;
        ProgressLevel();
    }
    public void ClickedOnMood2()
    {
        MoodScore += 2;
        ProgressLevel();
    }
    public void ClickedOnMood3()
    {
        MoodScore += 3;
        ProgressLevel();
    }
    public void ClickedOnMood4()
    {
        MoodScore += 4;
        ProgressLevel();
    }
    public void ClickedOnMood5()
    {
        MoodScore += 5;
        ProgressLevel();
    }

    /// <summary>
    /// The first call only dismisses the intro popup and keeps the level; every later call either
    /// ends the game or advances one level.
    /// </summary>
    public void ProgressLevel()
    {
        if(IsFirstProgress)
        {
            IsFirstProgress = false;
            FadeBGScreen.SetActive(false);
            CompletedLvlPopupObject.GetComponent<PopUp>().Reset();
            return;
        }

        bool isALTest = false;

        if (CurrentScenarioLevel >= LastScenarioLevel || isALTest)
        {
            Debug.LogWarning("End of levels reached!");
            FadeBGScreen.SetActive(false);
            CompletedLvlPopupObject.GetComponent<PopUp>().Reset();

            GameManager.Instance.ActivateFullFade(null, OutroObject, -1, 1);

            FinalTimeSpentTxt.text = string.Empty + (int)CurrentPlayTime;
            FinalDeathsTxt.text = string.Empty + AmountOfDeaths;
            // Score is (2000 - seconds - 10 * deaths) * MoodScore. For example, 300 s, 5 deaths
            // and a mood score of 12 give 1650 * 12 = 19800. A negative result is replaced with
            // 108.
            int finalScore = ((2000 - (int)CurrentPlayTime - (AmountOfDeaths * 10)) * MoodScore);
            if (finalScore < 0)
            {
                finalScore = 108;
            }
            FinalScoreTxt.text = string.Empty + finalScore;
        } else
        {
            // Advancing by one relies on ScenarioLevel values being consecutive in play order.
            CurrentScenarioLevel++;

            MyPlayer.ResetPosition();
            FadeBGScreen.SetActive(false);
            CompletedLvlPopupObject.GetComponent<PopUp>().Reset();
            PauseBGScreen.SetActive(false);
            MyPlayer.IsDeadOrPaused = false;
            // Shown one-based, so an enum value of 2 displays Level 3.
            LevelInfoText.text = "Level " + ((int)CurrentScenarioLevel + 1);
            DeathsInfoText.text = string.Empty + AmountOfDeaths;

            GameManager.Instance.CurrentScenarioLvl = CurrentScenarioLevel;

            // Each case changes only what differs from the level before, so the levels depend on
            // being entered in order. WaterRising stops Stormy's storm, UpsideDownWorld restores
            // the layout the underwater levels hid, and GateLevel undoes the camera turn.
            switch (CurrentScenarioLevel)
            {
                case ScenarioLevel.SmallJump:
                    FullGround0Piece.SetActive(false);
                    LevelTitleText.text = string.Empty;
                    break;
                case ScenarioLevel.GrowSnakes:
                    Debug.LogWarning("Activated GrowSnakes");
                    LevelTitleText.text = string.Empty;

                    foreach (AppearScript appear in AllSnakeAppears)
                    {
                        appear.Appear();
                    }

                    SnakeKilltriggerMother.SetActive(true);
                    break;
                case ScenarioLevel.Stormy:
                    LevelTitleText.text = string.Empty;
                    TheStormScript.IsActive = true;
                    break;
                case ScenarioLevel.WaterRising:
                    LevelTitleText.text = string.Empty;

                    TheStormScript.IsActive = false;
                    TheStormScript.ResetStorm();
                    GameManager.Instance.IsStormy = false;
                    TheWaterScript.IsActive = true;
                    break;
                // Both underwater levels hide the normal layout and the obstacle collider, stop
                // the surface water, and move the player to height 48.96602.
                case ScenarioLevel.UnderWater:
                    UnderWaterHindernisCollider.SetActive(false);

                    NormalLevelObject.SetActive(false);
                    IsUnderWater = true;
                    GameManager.Instance.IsUnderWater = true;
                    UnderWaterLevelObject.SetActive(true);

                    LevelTitleText.text = string.Empty;
                    TheWaterScript.ResetAndStopFlow();
                    Vector3 playerUnderPos = MyPlayer.gameObject.transform.localPosition;
                    playerUnderPos.y = 48.96602f;
                    MyPlayer.gameObject.transform.localPosition = playerUnderPos;
                    break;
                case ScenarioLevel.UnderWaterFlood:
                    UnderWaterHindernisCollider.SetActive(false);

                    NormalLevelObject.SetActive(false);

                    IsUnderWater = true;
                    GameManager.Instance.IsUnderWater = true;

                    UnderWaterLevelObject.SetActive(true);

                    LevelTitleText.text = string.Empty;
                    TheWaterScript.ResetAndStopFlow();

                    // The flood level also restarts the lowering water.
                    TheLoweringWaterScript.ResetWaterFlow();

                    Vector3 playerUnderPos2 = MyPlayer.gameObject.transform.localPosition;
                    playerUnderPos2.y = 48.96602f;
                    MyPlayer.gameObject.transform.localPosition = playerUnderPos2;

                    break;

                case ScenarioLevel.UpsideDownWorld:
                    UnderWaterHindernisCollider.SetActive(true);

                    NormalLevelObject.SetActive(true);
                    UnderWaterLevelObject.SetActive(false);

                    IsUnderWater = false;
                    GameManager.Instance.IsUnderWater = false;

                    Debug.LogWarning("Activated Camera TURN");
                    LevelTitleText.text = string.Empty;

                    // GateLevel reverts this rotation and height to _initQuaternion and y 0.
                    Camera.main.transform.rotation = CameraTurnedQuaternion;

                    Vector3 cameraFixedPos = Camera.main.transform.localPosition;
                    cameraFixedPos.y = 22;
                    Camera.main.transform.localPosition = cameraFixedPos;
                    break;

                case ScenarioLevel.GateLevel:
                    Debug.LogWarning("Activated GateLevel");
                    LevelTitleText.text = string.Empty;

                    GateComplexObject.SetActive(true);

                    Camera.main.transform.rotation = _initQuaternion;

                    Vector3 cameraOldPos = Camera.main.transform.localPosition;
                    cameraOldPos.y = 0;
                    Camera.main.transform.localPosition = cameraOldPos;
                    break;

                case ScenarioLevel.InvisibleLevel:
                    Debug.LogWarning("Activated HidingLevel");
                    LevelTitleText.text = string.Empty;

                    GateComplexObject.SetActive(false);
                    NormalLevelObject.SetActive(false);
                    UnderWaterLevelObject.SetActive(false);

                    InvisibleLevelObject.SetActive(true);
                    break;
                default:
                    Debug.LogError("Problem over here");
                    break;
            }

            // Time counting resumes for the new level after the door stopped it.
            IsAllowedToCountTimeScore = true;
        }
    }

    /// <summary>
    /// Resets only the current level's hazard, then clears the pause screen and death popup,
    /// respawns the player and resumes timing.
    /// </summary>
    public void RespawnPlayer()
    {
        if(CurrentScenarioLevel == ScenarioLevel.WaterRising)
        {
            TheWaterScript.ResetWaterFlow();
        } else if (CurrentScenarioLevel == ScenarioLevel.UnderWaterFlood)
        {
            TheLoweringWaterScript.ResetWaterFlow();
        } else if (CurrentScenarioLevel == ScenarioLevel.Stormy)
        {
            TheStormScript.ResetStorm();
        }

        PauseBGScreen.SetActive(false);
        DiedPopupElement.Reset();

        MyPlayer.Respawn();

        IsAllowedToCountTimeScore = true;
    }

    /// <summary>
    /// Every death resets the storm and stops the water whatever the level. The popup appears
    /// later, from Update.
    /// </summary>
    public void PlayerDied()
    {
        TheStormScript.ResetStorm();
        TheWaterScript.StopFlow();
        _isDead = true;
        IsAllowedToCountTimeScore = false;
        _tillDeathPopupInfoTimer = 0;
        AmountOfDeaths++;
        DeathsInfoText.text = string.Empty + AmountOfDeaths;
    }

    void Update()
    {
        // Nothing here runs until the first ProgressLevel call closes the intro.
        if(!IsFirstProgress)
        {
            // The start hint appears once, 0.8 s after the intro closes.
            if (!_hasShownHints)
            {
                _waitingTimeTillIntroPop += Time.deltaTime;
                if (_waitingTimeTillIntroPop >= 0.8f)
                {
                    _hasShownHints = true;
                    StartHintObject.SetActive(true);
                }
            }

            if (_isDead)
            {
                _tillDeathPopupInfoTimer += Time.deltaTime;
                // The death popup waits one second after PlayerDied.
                if (_tillDeathPopupInfoTimer >= 1)
                {
                    _tillDeathPopupInfoTimer = 0;
                    _isDead = false;
                    PauseBGScreen.SetActive(true);
                    DiedPopupObject.SetActive(true);
                }
            }

            if (IsAllowedToCountTimeScore)
            {
                CurrentPlayTime += Time.deltaTime;
                // Whole seconds, truncated.
                TimerText.text = string.Empty + (int)CurrentPlayTime;
            }
        }
       
    }
}
