// Scene 2, the level: everything GameLevelsOverwatch names, wired, laid out so that all ten levels
// can be played from the keyboard. World units; the ground's top is at y -80, the under-water
// corridor lies between y 40 and 60. Layer 8 is the collision layer, the player is on layer 9,
// triggers are on layer 0.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
    /// <summary>
    /// Box makes colliders on this layer or on PlayerLayer solid and makes every other layer a
    /// trigger, so the default layer here gives a solid box.
    /// </summary>
    const int Collision = 8;
    const int PlayerLayer = 9;

    /// <summary>
    /// Builds a positioned object with a BoxCollider2D through Make, then sets its layer and size
    /// and decides whether it is a trigger from the layer; with visible left true it also gets a
    /// SpriteRenderer whose sprite is built from the object's name. Callers chain component
    /// additions on the returned object.
    /// </summary>
    static GameObject Box(string name, Transform parent, float x, float y, float width, float height, int layer = Collision, bool visible = true) {
        GameObject box = Make(name, parent, x, y, typeof(BoxCollider2D));
        box.layer = layer;
        box.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
        // Only layers 8 and 9 stay solid: layer 0 gives a trigger, while Collision (8) or
        // PlayerLayer (9) gives a blocking collider.
        box.GetComponent<BoxCollider2D>().isTrigger = layer != Collision && layer != PlayerLayer;
        if (visible) {
            box.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        }
        return box;
    }

    /// <summary>
    /// Passes layer 0 to Box, so the collider is always a trigger; it returns the newly added
    /// component so callers can set its fields in the same expression.
    /// </summary>
    static T Trigger<T>(string name, Transform parent, float x, float y, float width, float height, bool visible = true) where T : Component {
        return Box(name, parent, x, y, width, height, 0, visible).AddComponent<T>();
    }

    /// <summary>
    /// A sprite holder with no collider, used for looks and for components that need only a
    /// renderer.
    /// </summary>
    static GameObject Pictured(string name, Transform parent, float x, float y) {
        GameObject go = Make(name, parent, x, y, typeof(SpriteRenderer));
        go.GetComponent<SpriteRenderer>().sprite = new Sprite(name);
        return go;
    }

    /// <summary>
    /// Each platform is a solid 20 by 4 box on the collision layer with two waypoints, the zero
    /// vector and `to`. PassengersMask is 1 &lt;&lt; 9 = 512, the bit for the player's layer.
    /// </summary>
    static PlatformController Platform(string name, Transform parent, float x, float y, Vector3 to) {
        PlatformController platform = Box(name, parent, x, y, 20, 4).AddComponent<PlatformController>();
        platform.LocalWaypoints = new[] { Vector3.zero, to };
        platform.WaitTimeBetweenPoints = 1f;
        platform.EaseAmount = 1f;
        platform.PassengersMask = 1 << PlayerLayer;
        return platform;
    }

    /// <summary>
    /// Order matters: the watch exists before the player so the two can point at each other, the
    /// dead-body prefab exists before every KillTrigger that takes it, and the gate is built after
    /// the trap, so the trap's gate is assigned once the gate exists. The canvas is made first and
    /// filled last by BuildLevelInterface.
    /// </summary>
    static void BuildLevel() {
        Transform canvas = Make("Canvas", null, 0, 0).transform;
        GameLevelsOverwatch watch = Add<GameLevelsOverwatch>("GameLevelsOverwatch", null, 0, 0);
        // Euler(0, 0, 180) is a half turn about the view axis, which turns the picture upside
        // down.
        watch.CameraTurnedQuaternion = Quaternion.Euler(0, 0, 180);

        // The dead body that killers leave behind: it falls, fades and goes.
        GameObject body = PlayerLoop.MakePrefab(Box("DeadBody", null, 0, 0, 2, 2, 0));
        // Box put the body on layer 0, so its 2 by 2 collider is a trigger, and the renderer
        // handed to the fader below is the one Box added because visible defaulted to true.
        body.tag = "DeadBody";
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<FadeSpriteToDestroy>().MySpriteRenderer = body.GetComponent<SpriteRenderer>();

        // The player, its animation objects, head and swimming body.
        GameObject player = Box("Player", null, -110, -76, 6, 8, PlayerLayer, false);
        // The player collider is 6 by 8 and centred at y -76, so its bottom is at -80 and it
        // starts standing on the ground. It has no sprite of its own; its looks come from the
        // three child objects below.
        player.tag = "Player";
        Character2DPlatformController controller = player.AddComponent<Character2DPlatformController>();
        // 1 << 8 = 256, so only collision-layer boxes block the controller; layer-0 triggers and
        // the player's own layer 9 are not in the mask.
        controller.CollisionMask = 1 << Collision;
        Player2D player2D = player.AddComponent<Player2D>();
        player2D.SceneWatcher = watch;
        // The player and the watch are wired both ways here.
        watch.MyPlayer = player2D;
        PlayerInput input = player.AddComponent<PlayerInput>();
        // All three looks sit at the player's origin; the idle one starts shown and the other two
        // start inactive.
        input.IdleObject = Pictured("DodoIdle", player.transform, 0, 0);
        input.WalkingObject = Hidden(Pictured("DodoWalking", player.transform, 0, 0));
        input.InAirObject = Hidden(Pictured("DodoInAir", player.transform, 0, 0));
        // A 4 by 2 trigger at local y 3 covers local y 2 to 4, the top quarter of the 8-high body;
        // visible is false, so it has no renderer.
        GameObject head = Box("PlayerHead", player.transform, 0, 3, 4, 2, 0, false);
        head.tag = "PlayerHead";
        head.AddComponent<HeadScript>().PlayerObject = player;
        Box("SwimmingBody", player.transform, 0, 0, 4, 4, 0, false).tag = "SwimmingBody";

        // The camera follows the controller component rather than the player's transform.
        Camera2DFollow follow = Make("Main Camera", null, 0, 0, typeof(Camera), typeof(Camera2DFollow)).GetComponent<Camera2DFollow>();
        follow.tag = "MainCamera";
        follow.TargetController = controller;
        follow.FocusAreaSize = new Vector2(10, 20);
        follow.VerticalOffset = 5;
        follow.LookAheadDstX = 10;
        follow.LookSmoothTimeX = 0.5f;
        follow.VerticalSmoothTime = 0.2f;

        // The normal level: ground with a piece that goes from level 2, a one-way platform, a low
        // wall, a slope, spikes, snakes, platforms and the trap.
        Transform normal = Make("NormalLevel", null, 0, 0).transform;
        watch.NormalLevelObject = normal.gameObject;
        // The three ground pieces meet edge to edge: -150 to -70, -70 to -50 and -50 to 150 on x,
        // each 10 high around y -85, so their tops are at -80.
        Box("GroundLeft", normal, -110, -85, 80, 10);
        watch.FullGround0Piece = Box("FullGround0Piece", normal, -60, -85, 20, 10);
        Box("GroundRight", normal, 50, -85, 200, 10);
        // 24 by 4 at y -57 spans y -59 to -55, with its top 25 above the ground's top.
        Box("OneWayPlatform", normal, -110, -57, 24, 4).tag = "Through";
        // 12 high centred at -74, so it stands on the ground at -80 and rises to -68 across x 7 to
        // 13.
        GameObject wall = Box("Wall", normal, 10, -74, 6, 12);
        // Turned by 20 degrees, the 42.57 by 10 box has its top face run from about (20, -80),
        // flush with the ground, up to about (60, -65.44), a rise of about 14.6 over 40 units.
        GameObject slope = Box("Slope", normal, 41.71f, -77.42f, 42.57f, 10);
        slope.transform.rotation = Quaternion.Euler(0, 0, 20);
        // Spikes 8 by 4 centred at y -78 span -80 to -76, on the ground's top at x -144 to -136.
        Trigger<KillTrigger>("Spikes", normal, -140, -78, 8, 4).BloodPiecePart = body;
        // The zone spans y -80 to -50 at x -35 to -25, from the ground up.
        Trigger<JumpForceTrigger>("JumpForceZone", normal, -30, -65, 10, 30).JumpForceType = JumpForce.Huge;

        // The list must be created here because the loop below adds each snake to it.
        watch.AllSnakeAppears = new List<AppearScript>();
        // The kill triggers are grouped under this one object, so the watch holds all of them
        // through a single GameObject.
        watch.SnakeKilltriggerMother = Make("SnakeKillTriggers", normal, 0, 0);
        float[] snakesAt = { -20, 40 };
        for (int i = 0; i < snakesAt.Length; i++) {
            AppearScript snake = Pictured("Snake" + (i + 1), normal, snakesAt[i], -72).AddComponent<AppearScript>();
            snake.AppearingDirection = DirectionAppearing.FromSouth;
            // The hiding spot at y -95 is below the ground box, which spans y -90 to -80.
            snake.HidingPos = new Vector3(snakesAt[i], -95, 0);
            watch.AllSnakeAppears.Add(snake);
            // Each invisible 4 by 8 kill trigger covers y -76 to -68 at its snake's x. It is
            // parented to the group object, not to the snake, so the snake's moves do not carry
            // it.
            Trigger<KillTrigger>("SnakeKill" + (i + 1), watch.SnakeKilltriggerMother.transform, snakesAt[i], -72, 4, 8, false).BloodPiecePart = body;
        }

        // The bottom platform's second waypoint is 30 along x and the top platform's is 30 along
        // y.
        watch.MyBottomPlatformControllerToActivate = Platform("BottomPlatform", normal, -135, -20, new Vector3(30, 0, 0));
        watch.MyTopPlatformControllerToActivate = Platform("TopPlatform", normal, 100, 0, new Vector3(0, 30, 0));
        // Only the top platform is set inactive here; the bottom one keeps the component's
        // default.
        watch.MyTopPlatformControllerToActivate.IsActive = false;

        // 20 high centred at -100, so it spans y -110 to -90, wholly under the ground, and it
        // starts inactive.
        watch.RisingSpikesObject = Hidden(Box("RisingSpikes", normal, 95, -100, 8, 20, 0));
        watch.RisingSpikesObject.AddComponent<RisingSpikes>();
        // The spikes are a layer-0 trigger, so the KillTrigger fires on overlap.
        watch.RisingSpikesObject.AddComponent<KillTrigger>().BloodPiecePart = body;
        SwitchStaticToDynamic block = Box("TrapBlock", normal, 118, -20, 14.6f, 14.6f).AddComponent<SwitchStaticToDynamic>();
        block.ShouldSnap = true;
        // The block starts as a static body.
        block.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        // The trap wall spans y 5 to 35 at x 57 to 63, and its body starts static as well.
        watch.SwitchStaticToDynamicWall = Box("TrapWall", normal, 60, 20, 6, 30).AddComponent<SwitchStaticToDynamic>();
        watch.SwitchStaticToDynamicWall.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        // Both entries come from Box's default visible sprite, so neither renderer is null.
        watch.AllWallsSpriteRenderers = new[] { wall.GetComponent<SpriteRenderer>(), watch.SwitchStaticToDynamicWall.GetComponent<SpriteRenderer>() };
        // The invisible trigger covers x 67 to 73 and y -80 to -60, just past the top end of the
        // slope at x 60.
        TrapTriggerToDynamic trap = Trigger<TrapTriggerToDynamic>("TrapTrigger", normal, 70, -70, 6, 20, false);
        trap.MySceneWatcher = watch;
        trap.SwitchToActivateDynamic = block;
        trap.ElementToActivateWhenTriggered = watch.RisingSpikesObject;
        trap.PlayerScript = player2D;
        // The watch gets the trap's whole GameObject, not the trap component.
        watch.FallingPieceTrigger = trap.gameObject;

        // A 6 by 6 trigger with a kinematic body; its target sits at the same height, 60 units to
        // the left.
        GameObject mover = Box("HorizontalMover", normal, 40, 80, 6, 6, 0);
        mover.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        mover.AddComponent<HorizontalMover>().TargetTransform = Make("MoverTarget", normal, -20, 80).transform;
        Pictured("Sun", normal, -100, 70).AddComponent<RotateElement>().RotationSpeed = 20f;
        Pictured("Boat", normal, 130, -95).AddComponent<ShakeScript>();
        // The feather is a root object, not a child of NormalLevel, so deactivating NormalLevel
        // leaves it active.
        Pictured("Feather", null, -60, 0).AddComponent<Character2DController>().ControllerType = CharacterControllerType.WithGravity2WaysAndJump;

        // Hazards of the later levels: storm, rising water, the under-water corridor with the
        // flood's lowering water, the gate complex and the invisible level's own ground.
        AudioSource stormSound = Add<AudioSource>("Storm", null, 0, 0);
        // The storm script shares its object with the AudioSource made above.
        watch.TheStormScript = stormSound.gameObject.AddComponent<StormScript>();
        watch.TheStormScript.MyPlayer = player2D;
        WindWatcher wind = Add<WindWatcher>("WindWatcher", null, 0, 0);
        wind.MyPlayer = player2D;
        // Both spawn spots are at x 150, the right end of the ground, one at y -60 and one at y
        // -20; the watcher sits at the origin, so local and world positions agree.
        wind.SpawnSpots.Add(Make("WindSpot1", wind.transform, 150, -60));
        wind.SpawnSpots.Add(Make("WindSpot2", wind.transform, 150, -20));
        wind.AllWindTypes.Add(PlayerLoop.MakePrefab(Pictured("Gust", null, 0, 0)));
        // WindBehaviour goes on the entry just added to the list, the object MakePrefab returned.
        wind.AllWindTypes[0].AddComponent<WindBehaviour>();
        watch.TheStormScript.TheWindWatcher = wind;

        // 320 by 100 around y -185 spans y -235 to -135, starting 45 below the ground's bottom,
        // and x -160 to 160, wider than the 300-wide ground.
        watch.TheWaterScript = Box("RisingWater", null, 0, -185, 320, 100, 0).AddComponent<WaterScript>();
        watch.TheWaterScript.BloodPiecePart = body;

        Transform underWater = Hidden(Make("UnderWaterLevel", null, 0, 0)).transform;
        watch.UnderWaterLevelObject = underWater.gameObject;
        // The floor's top at 40 and the ceiling's bottom at 60 bound the corridor.
        Box("UnderWaterFloor", underWater, 0, 35, 300, 10);
        Box("UnderWaterCeiling", underWater, 0, 65, 300, 10);
        // The flood water, 300 by 20 at y 50, fills the corridor from 40 to 60 at the start.
        watch.TheLoweringWaterScript = Box("FloodWater", underWater, 0, 50, 300, 20, 0).AddComponent<LoweringWater>();
        watch.TheLoweringWaterScript.TargetPos = new Vector2(0, 30);
        watch.TheLoweringWaterScript.PlayerObject = player;
        // This solid 10 by 20 block at y 50 spans the corridor's full height at x -5 to 5. It is a
        // root object, so it is active from the start and is not hidden with UnderWaterLevel.
        watch.UnderWaterHindernisCollider = Box("UnderWaterHindernis", null, 0, 50, 10, 20);

        Transform gates = Hidden(Make("GateComplex", null, 0, -120)).transform;
        // The complex sits at y -120, so every child's world y is its local y minus 120: the gate
        // at (100, -60), the bell at (60, -50), the big gate spanning y -80 to 20, the button at
        // (-135, -95).
        watch.GateComplexObject = gates.gameObject;
        watch.MyGateScript = Box("Gate", gates, 100, 60, 4, 20).AddComponent<GateBehaviour>();
        trap.MyGateScript = watch.MyGateScript;
        Trigger<BellBehaviour>("Bell", gates, 60, 70, 4, 4).MyGate = watch.MyGateScript;
        GateSystem bigGate = Box("BigGate", gates, 130, 90, 6, 100).AddComponent<GateSystem>();
        bigGate.HalfOpenPosition = new Vector2(130, 120);
        // The big gate starts at local y 90; its half-open and open vectors keep x 130 with y 120
        // and 160.
        bigGate.OpenPosition = new Vector2(130, 160);
        GateButtonScript button = Trigger<GateButtonScript>("GateButton", gates, -135, 25, 20, 4);
        button.MyGateSystem = bigGate;
        // The GIF component goes on the button's own object and is handed its two frames below.
        button.MyGifComponent = button.gameObject.AddComponent<GIFComponent>();
        button.MyGifComponent.IsUIElement = false;
        button.MyGifComponent.ShouldLoop = false;
        button.MyGifComponent.GIFSprites = new[] { new Sprite("GateButtonUp"), new Sprite("GateButtonDown") };

        watch.InvisibleLevelObject = Hidden(Make("InvisibleLevel", null, 0, 0));
        // The invisible ground has the same span as the visible one (x -150 to 150, top at -80)
        // and is solid, but visible is false, so it has no sprite.
        Box("InvisibleGround", watch.InvisibleLevelObject.transform, 0, -85, 300, 10, Collision, false);
        GameObject regions = Make("ColliderRegions", null, 0, 0);
        Pictured("GroundRegion", regions.transform, 0, -85);
        Pictured("InvisibleGroundRegion", regions.transform, 0, -85);
        // The list holds only the parent of the two region pictures, not the pictures themselves.
        watch.ColliderPieces = new List<GameObject> { regions };

        // A 10 by 200 trigger at x 135 to 145 covering y -100 to 100, across the whole height the
        // player can reach.
        Trigger<FinalDoorScript>("Door", null, 140, 0, 10, 200).MySceneOverwatch = watch;

        // The interface is built last, on the canvas made at the start, and gets the player's
        // input so the on-screen controls can drive it.
        BuildLevelInterface(canvas, watch, input);
    }

    /// <summary>
    /// Positions here are local to the canvas or to the given parent; several hidden panels share a
    /// spot with the panel they replace.
    /// </summary>
    static void BuildLevelInterface(Transform canvas, GameLevelsOverwatch watch, PlayerInput input) {
        // The timer, level and deaths labels share the top row at y 480; the level and title
        // labels hold level 1's text at the start.
        watch.TimerText = Label("TimerText", canvas, -800, 480, "0");
        watch.LevelInfoText = Label("LevelText", canvas, 0, 480, "Level 1");
        watch.LevelTitleText = Label("LevelTitleText", canvas, 0, 420, "Learn the basics");
        watch.DeathsInfoText = Label("DeathsText", canvas, 800, 480, "0");
        Add<Image>("RegionsButton", canvas, 850, 380);
        FadeOverTimeElement banner = Add<FadeOverTimeElement>("WelcomeBanner", canvas, 0, 300);
        banner.gameObject.AddComponent<Image>();

        watch.PauseBGScreen = Hidden(Add<Image>("PauseBG", canvas, 0, 0).gameObject);
        watch.FadeBGScreen = Add<Image>("FadeBG", canvas, 0, 0).gameObject;
        // Half-transparent black, so Look reports it with alpha 0.50.
        watch.FadeBGScreen.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);

        // The completed-level popup, which opens the game as the intro popup.
        PopUp completed = Add<PopUp>("CompletedLvlPopup", canvas, 0, 0);
        // Zero x and y scale leaves the popup active but drawn with no size until something
        // rescales it.
        completed.transform.localScale = new Vector3(0, 0, 1);
        completed.gameObject.AddComponent<Image>();
        watch.CompletedLvlPopupObject = completed.gameObject;
        watch.TitleText = Label("TitleText", completed.transform, 0, 250, "The last dodo");
        watch.Level0ImgObject = Add<Image>("Level0Img", completed.transform, -300, 0).gameObject;
        // Level1Img starts hidden in the same spot as Level0Img.
        watch.Level1ImgObject = Hidden(Add<Image>("Level1Img", completed.transform, -300, 0).gameObject);
        watch.QuoteInfoObject = Add<Image>("QuoteInfo", completed.transform, 100, 0).gameObject;
        watch.CompletedLvlTextObject = Label("QuoteText", watch.QuoteInfoObject.transform, 0, 50, "Walk with the arrow keys, jump with space and reach the door.");
        Add<Image>("NextButton", watch.QuoteInfoObject.transform, 0, -200);
        // The mood panel starts hidden in the same place as QuoteInfo.
        watch.MoodRequestObject = Hidden(Add<Image>("MoodRequest", completed.transform, 100, 0).gameObject);
        Label("MoodQuestion", watch.MoodRequestObject.transform, 0, 100, "How do you feel?");
        for (int i = 1; i <= 5; i++) {
            // i from 1 to 5 gives x = -300 + i * 100, that is -200, -100, 0, 100 and 200.
            Add<Image>("Mood" + i, watch.MoodRequestObject.transform, -300 + i * 100, -100);
        }

        watch.DiedPopupObject = Hidden(Add<PopUp>("DiedPopup", canvas, 0, 0).gameObject);
        // The PopUp is read back from the object Hidden returned.
        watch.DiedPopupElement = watch.DiedPopupObject.GetComponent<PopUp>();
        watch.DiedPopupObject.AddComponent<Image>();
        Label("DiedText", watch.DiedPopupObject.transform, 0, 50, "The dodo died.");
        Add<Image>("RespawnButton", watch.DiedPopupObject.transform, 0, -100);

        PopupInfo hint = Add<PopupInfo>("StartHint", canvas, -500, -300);
        hint.gameObject.AddComponent<Image>();
        // The hint starts at a tenth of its size and, through StartHintObject, inactive; the jump
        // hint it activates after closing is hidden and placed at the same spot.
        hint.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        hint.myGameLevelsOverwatch = watch;
        hint.HasWaitTime = true;
        hint.ObjectToActivateAfterClosed = Hidden(Label("JumpHint", canvas, -500, -300, "Space jumps. Hold it for a higher jump.").gameObject);
        Add<Image>("HintArrow", hint.transform, 0, -80).gameObject.AddComponent<PulseEffect>();
        watch.StartHintObject = Hidden(hint.gameObject);

        watch.OutroObject = Hidden(Add<OutroScript>("Outro", canvas, 0, 0).gameObject);
        Label("OutroText", watch.OutroObject.transform, 0, 300, "The dodo found a dry new home.");
        GameObject score = Hidden(Make("FinalScore", watch.OutroObject.transform, 0, 0));
        // The outro's score object and the watch's game-finished object are the same hidden
        // object.
        watch.OutroObject.GetComponent<OutroScript>().ScoreObject = score;
        watch.GameFinishedObject = score;
        // The final texts start empty.
        watch.FinalTimeSpentTxt = Label("FinalTimeText", score.transform, 0, 100, string.Empty);
        watch.FinalDeathsTxt = Label("FinalDeathsText", score.transform, 0, 0, string.Empty);
        watch.FinalScoreTxt = Label("FinalScoreText", score.transform, 0, -100, string.Empty);
        Add<Image>("ReplayButton", score.transform, -200, -300);
        Add<Image>("ExitButton", score.transform, 200, -300);

        // The on-screen joystick and jump button.
        JoystickScript joystick = Add<JoystickScript>("Joystick", canvas, -700, -400);
        joystick.LeftPiece = Add<MyJoystickPiece>("JoystickLeft", joystick.transform, -60, 0);
        joystick.RightPiece = Add<MyJoystickPiece>("JoystickRight", joystick.transform, 60, 0);
        // Each joystick half refers to the other one.
        joystick.LeftPiece.MyOtherPiece = joystick.RightPiece;
        joystick.RightPiece.MyOtherPiece = joystick.LeftPiece;
        input.MyJoystick = joystick;
        // The jump button reaches the player only through PlayerInput.
        Make("JumpButton", canvas, 700, -400, typeof(Image), typeof(MyJoystickButton)).GetComponent<MyJoystickButton>().MyPlayerInput = input;

        // Score widgets: the slider and the popups.
        ScoreSliderBoss slider = Make("ScoreSlider", canvas, 0, -480, typeof(Slider), typeof(ScoreSliderBoss)).GetComponent<ScoreSliderBoss>();
        slider.ScoreTextElement = Label("ScoreSliderText", slider.transform, 0, 0, string.Empty);
        ScorePopManager pops = Add<ScorePopManager>("ScorePopManager", canvas, 0, 0);
        pops.LeftSpawnPos = Add<RectTransform>("ScoreSpawnLeft", canvas, -400, 200);
        pops.RightSpawnPos = Add<RectTransform>("ScoreSpawnRight", canvas, 400, 200);
        pops.ScorePreviewObjectsContainer = Make("ScorePopups", canvas, 0, 0);
        GameObject preview = Make("ScorePreview", null, 0, 0, typeof(Text), typeof(PopupPopper));
        // SetHeight writes sizeDelta.y as 60 and keeps the width.
        preview.GetComponent<RectTransform>().SetHeight(60);
        pops.ScorePreviewPrefab = PlayerLoop.MakePrefab(preview);
        // The scroll area is an Image with a ScrollElement, placed right of centre.
        Add<Image>("ScrollArea", canvas, 600, 0).gameObject.AddComponent<ScrollElement>();
    }
}
