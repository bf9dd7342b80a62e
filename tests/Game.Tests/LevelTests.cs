/*
 * Drives the level scene, index 2, which Scenes.Register makes loadable, and reads timer, death,
 * popup and score state from its GameLevelsOverwatch. The constructor loads that scene and runs it
 * briefly, so its objects exist before _watch and the player are looked up. The scene opens on the
 * intro popup, and each ProgressLevel or mood click advances one level, so n calls reach level n.
 * Movement comes from Input keys, from calling the joystick's pointer handlers, or from placing
 * the player directly, followed by PlayerLoop.Run to advance simulated time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The ten levels, through the level scene that the start program builds.
public class LevelTests {
    readonly GameLevelsOverwatch _watch;
    readonly Player2D _player;

    public LevelTests() {
        PlayerLoop.Reset();
        Scenes.Register();
        PlayerLoop.LoadScene(2);
        PlayerLoop.Run(0.02f);
        _watch = Find<GameLevelsOverwatch>("GameLevelsOverwatch");
        _player = _watch.MyPlayer;
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Keeps the key down for the given simulated time, then releases it so later runs see no
    /// input.
    /// </summary>
    static void Hold(KeyCode key, float seconds) {
        Input.SetKey(key, true);
        PlayerLoop.Run(seconds);
        Input.SetKey(key, false);
    }

    static string Text(string name) => Find<Text>(name).text;

    /// <summary>
    /// Places the player at x 138 at its current height; the ten-level test relies on this to
    /// finish every level.
    /// </summary>
    void StepIntoTheDoor() {
        _player.transform.position = new Vector3(138, _player.transform.position.y, 0);
        PlayerLoop.Run(0.04f);
    }

    /// <summary>
    /// Waits 0.4 s, then walks the player left from (-125, -76) for 0.3 s; every test that calls
    /// this, on levels 1, 4 and 9, expects a death.
    /// </summary>
    void Die() {
        PlayerLoop.Run(0.4f);
        _player.transform.position = new Vector3(-125, -76, 0);
        Hold(KeyCode.LeftArrow, 0.3f);
    }

    [Fact]
    public void KeysJoystickAndJumpButtonMoveFlipAndAnimateThePlayer() {
        PlayerInput input = _player.GetComponent<PlayerInput>();
        Transform camera = Camera.main.transform;
        float cameraX = camera.position.x;

        // Walking left flips the scale to face left and shows the walking sprite; 0.1 s after
        // release the idle sprite is back.
        Hold(KeyCode.LeftArrow, 0.3f);
        Assert.True(_player.transform.position.x < -118f);
        Assert.Equal(-1f, _player.transform.localScale.x);
        Assert.True(input.WalkingObject.activeSelf && !input.IdleObject.activeSelf);
        PlayerLoop.Run(0.1f);
        Assert.True(input.IdleObject.activeSelf && !input.WalkingObject.activeSelf);

        MyJoystickPiece right = Find<MyJoystickPiece>("JoystickRight");
        right.OnPointerDown(null);
        PlayerLoop.Run(0.6f);
        right.OnPointerUp(null);
        Assert.True(_player.transform.position.x > -100f);
        Assert.Equal(1f, _player.transform.localScale.x);
        Assert.True(camera.position.x > cameraX);

        // A 0.1 s tap gives a short jump, recorded 0.3 s after release; after 1.5 s to land,
        // holding Space for 0.4 s must climb over 20 units higher.
        MyJoystickButton jump = Find<MyJoystickButton>("JumpButton");
        PlayerLoop.Run(0.5f);
        jump.OnPointerDown(null);
        PlayerLoop.Run(0.1f);
        jump.OnPointerUp(null);
        PlayerLoop.Run(0.3f);
        float shortJump = _player.transform.position.y;
        Assert.True(input.InAirObject.activeSelf);
        PlayerLoop.Run(1.5f);
        Hold(KeyCode.Space, 0.4f);
        Assert.True(_player.transform.position.y > shortJump + 20f);
    }

    [Fact]
    public void TenLevelsInARowEachSetUpAndEndedAtTheDoor() {
        // The timer stays at 0 while the intro popup is up; ProgressLevel hides the popup and
        // starts counting, so the timer shows 1 after 1.02 s.
        Assert.True(_watch.CompletedLvlPopupObject.activeSelf);
        PlayerLoop.Run(1f);
        Assert.Equal(0f, _watch.CurrentPlayTime);
        _watch.ProgressLevel();
        Assert.False(_watch.CompletedLvlPopupObject.activeSelf);
        PlayerLoop.Run(1.02f);
        Assert.Equal("1", Text("TimerText"));

        // The panel each door opens; levels 3, 7 and 10 ask for a mood.
        string[] endPanels = { "QuoteInfo", "QuoteInfo", "MoodRequest", "QuoteInfo", "QuoteInfo", "QuoteInfo", "MoodRequest", "QuoteInfo", "QuoteInfo", "MoodRequest" };
        for (int level = 1; level <= 10; level++) {
            Assert.Equal("Level " + level, Text("LevelText"));
            // Level 3 raises the first snake within 1 s, levels 6 and 7 start the player under
            // water at y 48.966, level 8 turns the camera upside down and level 9 turns it back.
            switch (level) {
                case 2: Assert.False(_watch.FullGround0Piece.activeSelf); break;
                case 3:
                    PlayerLoop.Run(1f);
                    Assert.Equal(-72f, _watch.AllSnakeAppears[0].transform.position.y, 3);
                    Assert.True(_watch.SnakeKilltriggerMother.activeSelf);
                    break;
                case 4: Assert.True(_watch.TheStormScript.IsActive); break;
                case 5: Assert.True(_watch.TheWaterScript.IsActive && !_watch.TheStormScript.IsActive); break;
                case 6:
                case 7:
                    Assert.True(GameManager.Instance.IsUnderWater && _watch.UnderWaterLevelObject.activeSelf && !_watch.NormalLevelObject.activeSelf);
                    Assert.Equal(48.96602f, _player.transform.position.y, 3);
                    Assert.Equal(level == 7, _watch.TheLoweringWaterScript.IsActive);
                    break;
                case 8:
                    Assert.True(_watch.NormalLevelObject.activeSelf && !GameManager.Instance.IsUnderWater);
                    Assert.Equal(-1f, (Camera.main.transform.rotation * Vector3.up).y, 3);
                    break;
                case 9:
                    Assert.True(_watch.GateComplexObject.activeSelf);
                    Assert.Equal(1f, (Camera.main.transform.rotation * Vector3.up).y, 3);
                    break;
                case 10: Assert.True(_watch.InvisibleLevelObject.activeSelf && !_watch.GateComplexObject.activeSelf && !_watch.NormalLevelObject.activeSelf); break;
            }
            PlayerLoop.Run(0.1f);
            StepIntoTheDoor();
            Assert.True(GameObject.Find(endPanels[level - 1]) != null, "level " + level);
            Assert.True(_player.IsDeadOrPaused && !_watch.IsAllowedToCountTimeScore && !_watch.TheWaterScript.IsActive);
            if (level == 1) {
                Assert.StartsWith("The measure of intelligence", Text("QuoteText"));
                Assert.True(_watch.Level1ImgObject.activeSelf && !_watch.Level0ImgObject.activeSelf);
            }
            // A mood request is answered with a mood click, which advances like ProgressLevel;
            // level 10 stays on its panel, whose answer starts the outro in a later test.
            if (level < 10) {
                if (endPanels[level - 1] == "MoodRequest") {
                    _watch.ClickedOnMood2();
                }
                else {
                    _watch.ProgressLevel();
                }
                Assert.False(_player.IsDeadOrPaused);
            }
        }
    }

    [Fact]
    public void SpikesSnakesWaterAndFallingKillAndRespawnResets() {
        // Level 1: the death leaves the player at (-110, -76) and stops the timer. The died popup
        // appears between 0.6 and 1.1 s later, and RespawnPlayer removes it.
        _watch.ProgressLevel();
        Die();
        Assert.Equal(new Vector3(-110, -76, 0), _player.transform.position);
        Assert.NotNull(GameObject.Find("DeadBody(Clone)"));
        Assert.Equal("1", Text("DeathsText"));
        Assert.False(_watch.IsAllowedToCountTimeScore);
        PlayerLoop.Run(0.6f);
        Assert.Null(GameObject.Find("DiedPopup"));
        PlayerLoop.Run(0.5f);
        Assert.NotNull(GameObject.Find("DiedPopup"));
        _watch.RespawnPlayer();
        Assert.Null(GameObject.Find("DiedPopup"));
        Assert.True(_watch.IsAllowedToCountTimeScore && !_player.IsDeadOrPaused);

        _watch.ProgressLevel();
        Hold(KeyCode.RightArrow, 2f);
        Assert.Equal(2, _watch.AmountOfDeaths);
        _watch.RespawnPlayer();

        // Level 3, after 1 s for the snakes to rise.
        _watch.ProgressLevel();
        PlayerLoop.Run(1f);
        _player.transform.position = new Vector3(-30, -76, 0);
        Hold(KeyCode.RightArrow, 0.3f);
        Assert.Equal(3, _watch.AmountOfDeaths);
        _watch.RespawnPlayer();

        // Two more calls reach level 5, whose water kills between 7.5 and 8.5 s in; respawning
        // resets it to y -185 and restarts it.
        _watch.ProgressLevel();
        _watch.ProgressLevel();
        PlayerLoop.Run(7.5f);
        Assert.Equal(3, _watch.AmountOfDeaths);
        PlayerLoop.Run(1f);
        Assert.Equal(4, _watch.AmountOfDeaths);
        Assert.False(_watch.TheWaterScript.IsActive);
        _watch.RespawnPlayer();
        Assert.Equal(-185f, _watch.TheWaterScript.transform.position.y);
        Assert.True(_watch.TheWaterScript.IsActive);
    }

    /// <summary>
    /// The short run lets the new level's setup take effect.
    /// </summary>
    void GoToLevel(int level) {
        for (int i = 0; i < level; i++) {
            _watch.ProgressLevel();
        }
        PlayerLoop.Run(0.02f);
    }

    [Fact]
    public void AfterLevelTenTheOutroShowsTheScoreThenReplayAndExit() {
        // One ProgressLevel, two mood clicks and seven more calls make ten advances; the two level
        // 1 deaths are what the outro reports.
        _watch.ProgressLevel();
        Die();
        _watch.RespawnPlayer();
        Die();
        _watch.RespawnPlayer();
        _watch.ClickedOnMood5();
        _watch.ClickedOnMood3();
        GoToLevel(7);
        Assert.Equal(ScenarioLevel.InvisibleLevel, _watch.CurrentScenarioLevel);
        PlayerLoop.Run(3f);
        StepIntoTheDoor();
        // The door has already stopped the timer, so this matches the outro's time; the mood click
        // then starts the outro.
        int seconds = (int)_watch.CurrentPlayTime;
        _watch.ClickedOnMood4();

        PlayerLoop.Run(1.1f);
        Assert.NotNull(GameObject.Find("Outro"));
        Assert.Null(GameObject.Find("FinalScore"));
        PlayerLoop.Run(4f);
        Assert.Equal(seconds.ToString(), Text("FinalTimeText"));
        Assert.Equal("2", Text("FinalDeathsText"));
        // For 2 deaths the expected score is (2000 - seconds - 20) * 12, using the same truncated
        // seconds that the time text shows.
        Assert.Equal(((2000 - seconds - 20) * 12).ToString(), Text("FinalScoreText"));

        // Replay loads scene 1 after the fade; exit only sets PlayerLoop's quit request.
        _watch.ClickedReplayBtn();
        PlayerLoop.Run(1.1f);
        Assert.Equal(1, PlayerLoop.SceneIndex);
        _watch.ClickedExitBtn();
        Assert.True(PlayerLoop.QuitRequested);
    }

    [Fact]
    public void NegativeScoreIsReplacedWith108() {
        GoToLevel(10);
        // With 2500 s, 2000 - 2500 is already negative, and the score text reads 108 instead.
        _watch.CurrentPlayTime = 2500f;
        _watch.ClickedOnMood1();
        Assert.Equal("108", _watch.FinalScoreTxt.text);
    }

    [Fact]
    public void StormBlowsGustsAndPushesThePlayerAndDeathResetsIt() {
        GoToLevel(4);
        AudioSource sound = Find<AudioSource>("Storm");
        WindWatcher wind = Find<WindWatcher>("WindWatcher");

        // The storm starts between 4.9 and 5.1 s into level 4 and pushes the player left within
        // 0.3 s.
        PlayerLoop.Run(4.9f);
        Assert.False(GameManager.Instance.IsStormy || sound.isPlaying);
        PlayerLoop.Run(0.2f);
        Assert.True(GameManager.Instance.IsStormy && sound.isPlaying);
        WindBehaviour[] gusts = wind.gameObject.GetComponentsInChildren<WindBehaviour>();
        Assert.Equal(2, gusts.Length);
        PlayerLoop.Run(0.3f);
        Assert.True(_player.transform.position.x < -112f);
        Assert.True(gusts[0].transform.position.x < 150f - 25f);
        // Gusts keep spawning while it blows; by about 8.1 s the storm stops and the gusts fade,
        // and 1.3 s later all of them are gone.
        Hold(KeyCode.RightArrow, 1.8f);
        Assert.Equal(4, wind.gameObject.GetComponentsInChildren<WindBehaviour>().Length);
        Hold(KeyCode.RightArrow, 0.9f);
        Assert.False(GameManager.Instance.IsStormy || sound.isPlaying);
        Assert.True(gusts[0].GetComponent<SpriteRenderer>().color.a < 1f);
        PlayerLoop.Run(1.3f);
        Assert.Empty(wind.gameObject.GetComponentsInChildren<WindBehaviour>());

        // It blows again by 13.1 s, about 5 s after ending, the same delay as at the start; a
        // death stops it at once.
        PlayerLoop.Run(3.7f);
        Assert.True(GameManager.Instance.IsStormy);
        Die();
        Assert.False(GameManager.Instance.IsStormy || sound.isPlaying);
        Assert.Equal(StormState.Sleeping, _watch.TheStormScript.CurrentStormState);
    }

    [Fact]
    public void UnderWaterThePlayerFloatsUpAndTheFloodLowers() {
        // Under water the player drifts up, and a 0.04 s Space press pushes it down faster than 20
        // units/s.
        GoToLevel(6);
        PlayerLoop.Run(0.3f);
        Assert.InRange(_player.Velocity.y, 0.1f, 10f);
        Assert.InRange(_player.transform.position.y, 49.5f, 52f);
        Input.SetKey(KeyCode.Space, true);
        PlayerLoop.Run(0.04f);
        Input.SetKey(KeyCode.Space, false);
        Assert.True(_player.Velocity.y < -20f);

        // On level 7 the flood sinks to y 47 in 10 s and comes to rest at (0, 30, 0);
        // ResetWaterFlow brings back the underwater state within 0.04 s.
        _watch.ProgressLevel();
        LoweringWater flood = _watch.TheLoweringWaterScript;
        PlayerLoop.Run(10f);
        Assert.Equal(47f, flood.transform.position.y, 1);
        Assert.True(GameManager.Instance.IsUnderWater);
        PlayerLoop.Run(60f);
        Assert.Equal(new Vector3(0, 30, 0), flood.transform.position);
        Assert.False(flood.IsActive || GameManager.Instance.IsUnderWater);
        Assert.Equal(44f, _player.transform.position.y, 2);

        flood.ResetWaterFlow();
        PlayerLoop.Run(0.04f);
        Assert.True(GameManager.Instance.IsUnderWater);
    }

    [Fact]
    public void TrapDropsItsBlockAndStartsWhatItNamesPlatformsZoneAndMoverMove() {
        // Walking left from x 82 fires TrapTrigger, which removes itself. The block snaps static
        // at -72.7, the same height as in PhysicsTests.
        _watch.ProgressLevel();
        SwitchStaticToDynamic block = Find<SwitchStaticToDynamic>("TrapBlock");
        _player.transform.position = new Vector3(82, -76, 0);
        Hold(KeyCode.LeftArrow, 0.3f);
        Assert.Null(GameObject.Find("TrapTrigger"));
        Assert.True(_watch.MyTopPlatformControllerToActivate.IsActive);
        Assert.True(_watch.RisingSpikesObject.activeSelf);
        PlayerLoop.Run(1.5f);
        Assert.Equal(-72.7f, block.transform.position.y, 3);
        Assert.True(block.IsCurrentlyStatic);
        Assert.Equal(-87.3f, _watch.RisingSpikesObject.transform.position.y, 3);
        Assert.True(_watch.SwitchStaticToDynamicWall.transform.position.y < -100f);
        Assert.True(_watch.MyTopPlatformControllerToActivate.transform.position.y > 5f);

        // Over ten samples the player must keep the 3.33 offset from the bottom platform while the
        // platform sweeps more than 25 units.
        Transform platform = _watch.MyBottomPlatformControllerToActivate.transform;
        _player.transform.position = platform.position + new Vector3(3.33f, 6, 0);
        float min = float.MaxValue, max = float.MinValue;
        for (int i = 0; i < 10; i++) {
            PlayerLoop.Run(0.5f);
            min = System.Math.Min(min, platform.position.x);
            max = System.Math.Max(max, platform.position.x);
            Assert.Equal(platform.position.x + 3.33f, _player.transform.position.x, 1);
            Assert.Equal(-14f, _player.transform.position.y, 1);
        }
        Assert.True(max - min > 25f);

        _player.transform.position = new Vector3(-30, -76, 0);
        PlayerLoop.Run(0.04f);
        Assert.Equal(200f, _player.CurrentJumpPower);
        Hold(KeyCode.RightArrow, 0.5f);
        Assert.Equal(180f, _player.CurrentJumpPower);

        Rigidbody2D mover = Find<Rigidbody2D>("HorizontalMover");
        bool west = false, east = false;
        float last = mover.transform.position.x;
        // The loop spans 80 × 0.04 s = 3.2 s. At 50 units/s a step moves 2, hence the 2.1 bound,
        // and the mover must reverse within -21..41.
        for (int i = 0; i < 80; i++) {
            PlayerLoop.Run(0.04f);
            west |= mover.velocity.x == -50f;
            east |= mover.velocity.x == 50f;
            Assert.InRange(mover.transform.position.x, -21f, 41f);
            Assert.InRange(mover.transform.position.x - last, -2.1f, 2.1f);
            last = mover.transform.position.x;
        }
        Assert.True(west && east);
    }

    [Fact]
    public void BellOpensTheGateAndDeadBodiesStepTheBigGate() {
        GoToLevel(9);
        GateBehaviour gate = _watch.MyGateScript;
        // Level 9: placing the player at (60, -50) rings the bell, which lifts the gate and
        // removes its BellBehaviour.
        gate.CloseGate();
        PlayerLoop.Run(1f);
        Assert.Equal(-66.7f, gate.transform.position.y, 3);
        _player.transform.position = new Vector3(60, -50, 0);
        PlayerLoop.Run(1.5f);
        Assert.Equal(-60f, gate.transform.position.y, 3);
        Assert.Equal(-63.3f, GameObject.Find("Bell").transform.position.y, 3);
        Assert.Null(GameObject.Find("Bell").GetComponent<BellBehaviour>());

        GateSystem bigGate = Find<GateSystem>("BigGate");
        BigGateState[] steps = { BigGateState.HalfOpen, BigGateState.Open, BigGateState.Closed };
        float[] heights = { 0f, 40f, -30f };
        // Each death leaves a body, and 9 s after each respawn the big gate has taken one step:
        // half open, then open, then closed.
        for (int i = 0; i < steps.Length; i++) {
            Die();
            _watch.RespawnPlayer();
            PlayerLoop.Run(9f);
            Assert.Equal(steps[i], bigGate.CurrentGateState);
            Assert.Equal(heights[i], bigGate.transform.position.y, 2);
        }
    }

    [Fact]
    public void StartHintShowsAfterTheIntroAndClosingItResumesTheTimer() {
        _watch.ProgressLevel();
        // The hint appears between 0.7 and 0.9 s into level 1.
        PlayerLoop.Run(0.7f);
        Assert.Null(GameObject.Find("StartHint"));
        PlayerLoop.Run(0.2f);
        PopupInfo hint = Find<PopupInfo>("StartHint");

        // The flag is cleared by hand, so the test shows that closing the hint is what sets it
        // again.
        _watch.IsAllowedToCountTimeScore = false;
        hint.ResetThis();
        Assert.True(_watch.IsAllowedToCountTimeScore);
        Assert.Null(GameObject.Find("StartHint"));
        Assert.NotNull(GameObject.Find("JumpHint"));
    }

    [Fact]
    public void RegionsButtonTogglesTheColliderPieceSprites() {
        // The first collider piece's region sprites start hidden, and each click flips all of
        // them.
        SpriteRenderer[] regions = _watch.ColliderPieces[0].GetComponentsInChildren<SpriteRenderer>();
        Assert.All(regions, r => Assert.False(r.enabled));
        _watch.ClickedToggleRegionsVisibility();
        Assert.All(regions, r => Assert.True(r.enabled));
        _watch.ClickedToggleRegionsVisibility();
        Assert.All(regions, r => Assert.False(r.enabled));
    }
}

