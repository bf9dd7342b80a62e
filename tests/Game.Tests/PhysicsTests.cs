/*
 * Exercises the 2D movement and trigger scripts on small scenes built inside PlayerLoop.Build.
 * Level.Box places a named box by its centre and size, and Level.Player places the player. Each
 * test then advances simulated time with PlayerLoop.Run and checks positions. The constructor
 * resets the world, so no objects carry over between tests.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The 2D physics that moving, triggers and falling bodies rest on, through the scripts.
public class PhysicsTests {
    public PhysicsTests() => PlayerLoop.Reset();

    [Fact]
    public void PlayerLandsStandsAndIsStoppedByAWall() {
        Player2D player = null;
        PlayerLoop.Build(() => {
            // The ground's top is at y 0 (centre -5, height 10), and the player comes to rest 4
            // above it, at y 4.
            Level.Box("Ground", 0, -5, 400, 10);
            Level.Box("Wall", 40, 20, 10, 40);
            player = Level.Player(0, 30);
        });

        PlayerLoop.Run(1f);
        Assert.Equal(new Vector3(0, 4, 0), player.transform.position);
        Assert.True(player.GetComponent<Character2DPlatformController>().MyCollisionInfo.Below);

        player.SetDirectionalInput(new Vector2(1, 0));
        PlayerLoop.Run(2f);
        float stoppedAt = player.transform.position.x;
        // The wall's left face is at 35 (centre 40, half width 5); the player stops 3 short of it,
        // at 32, and stays there.
        Assert.Equal(40f - 5f - 3f, stoppedAt, 2);
        PlayerLoop.Run(1f);
        Assert.Equal(stoppedAt, player.transform.position.x);
        Assert.Equal(4f, player.transform.position.y, 3);
    }

    [Fact]
    public void PlayerClimbsAGentleSlopeAndSlidesDownASteepOne() {
        Player2D player = null;
        PlayerLoop.Build(() => {
            Level.Box("Ground", 0, -5, 400, 10);
            // A player dropped at (-62, 60) on the 70 degree box slides down and left until it
            // stands on the ground at y 4, left of x -75.
            Level.Box("Slope", 68.69f, 12.40f, 100, 10, 20);
            Level.Box("Steep", -60, 30, 100, 10, 70);
            player = Level.Player(0, 4);
        });

        player.SetDirectionalInput(new Vector2(1, 0));
        PlayerLoop.Run(1.5f);
        Vector3 climbed = player.transform.position;
        Assert.True(climbed.x > 60f);
        // The feet follow the 20 degree surface that starts at x 20.
        Assert.Equal((climbed.x + 3 - 20) * Mathf.Tan(20 * Mathf.Deg2Rad) + 4, climbed.y, 0);

        player.SetDirectionalInput(Vector2.zero);
        player.transform.position = new Vector3(-62, 60, 0);
        PlayerLoop.Run(0.6f);
        Vector3 sliding = player.transform.position;
        Assert.True(sliding.x < -63f && sliding.y < 50f);
        PlayerLoop.Run(1.5f);
        Assert.Equal(4f, player.transform.position.y, 2);
        Assert.True(player.transform.position.x < -75f);
    }

    [Fact]
    public void ThroughPlatformIsPassedFromBelowAndDroppedThroughWithDown() {
        Player2D player = null;
        PlayerLoop.Build(() => {
            // The ledge spans y 18 to 22, so standing on it puts the player at 26, the same 4
            // above its top as on the ground. A jump from below passes through it, and holding
            // down drops the player back to 4.
            Level.Box("Ground", 0, -5, 400, 10);
            Level.Box("Ledge", 0, 20, 40, 4).tag = "Through";
            player = Level.Player(0, 4);
        });
        PlayerLoop.Run(0.1f);

        player.OnJumpInputDown();
        PlayerLoop.Run(0.2f);
        Assert.False(player.GetComponent<Character2DPlatformController>().HasJumpAvailable);
        PlayerLoop.Run(2.8f);
        Assert.Equal(26f, player.transform.position.y, 2);

        player.SetDirectionalInput(new Vector2(0, -1));
        PlayerLoop.Run(1f);
        Assert.Equal(4f, player.transform.position.y, 2);
    }

    [Fact]
    public void MovingPlatformCarriesThePlayerStandingOnIt() {
        Player2D player = null;
        PlatformController platform = null;
        PlayerLoop.Build(() => {
            GameObject lift = Level.Box("Lift", 0, 0, 20, 4);
            platform = lift.AddComponent<PlatformController>();
            // In 1 s the lift covers 20 of its 40 units; the player, started 5 to its right, is
            // carried the same 20 units to x 25 at an unchanged height.
            platform.LocalWaypoints = new[] { Vector3.zero, new Vector3(40, 0, 0) };
            platform.PassengersMask = 1 << 9;
            player = Level.Player(5, 6);
        });

        PlayerLoop.Run(1f);
        Assert.Equal(20f, platform.transform.position.x, 1);
        Assert.Equal(25f, player.transform.position.x, 1);
        Assert.Equal(6f, player.transform.position.y, 1);
    }

    [Fact]
    public void TriggerFiresOnceOnEnteringAndJumpForceIsRestoredOnLeaving() {
        Player2D player = null;
        GateSystem gate = null;
        GameObject body = null;
        PlayerLoop.Build(() => {
            Level.Box("Ground", 0, -5, 400, 10);
            GameObject zone = Level.Box("HugeJumpZone", 0, 10, 10, 20, 0, 0);
            zone.GetComponent<BoxCollider2D>().isTrigger = true;
            zone.AddComponent<JumpForceTrigger>().JumpForceType = JumpForce.Huge;
            player = Level.Player(20, 4);

            gate = new GameObject("BigGate").AddComponent<GateSystem>();
            gate.HalfOpenPosition = new Vector2(0, 5);
            GameObject button = Level.Box("GateButton", 100, 0, 10, 2, 0, 0);
            button.GetComponent<BoxCollider2D>().isTrigger = true;
            GateButtonScript script = button.AddComponent<GateButtonScript>();
            script.MyGateSystem = gate;
            script.MyGifComponent = button.AddComponent<Image>().gameObject.AddComponent<GIFComponent>();
            script.MyGifComponent.GIFSprites = new[] { new Sprite("Up"), new Sprite("Down") };
            // The body drops onto the gate button's trigger; the test expects it to end below y
            // -10 with the gate half open.
            body = Level.Box("DeadBody", 100, 20, 2, 2, 0, 0);
            body.tag = "DeadBody";
            body.AddComponent<Rigidbody2D>();
        });

        player.SetDirectionalInput(new Vector2(-1, 0));
        // The zone spans x -5..5 and the player enters it from x 20. Splitting the log on the
        // message gives two parts, so the message was written exactly once. Jump power is 200
        // inside the zone and back to 180 after leaving.
        string log = Engine.Log(() => PlayerLoop.Run(0.4f));
        Assert.Equal(200f, player.CurrentJumpPower);
        Assert.Equal(2, log.Split("Setting jump force").Length);
        PlayerLoop.Run(0.6f);
        Assert.Equal(180f, player.CurrentJumpPower);

        PlayerLoop.Run(2f);
        Assert.True(body.transform.position.y < -10f);
        Assert.Equal(BigGateState.HalfOpen, gate.CurrentGateState);
    }

    [Fact]
    public void KeptTrapTriggerFiresOnlyOnce() {
        Player2D player = null;
        SwitchStaticToDynamic block = null;
        PlayerLoop.Build(() => {
            Level.Box("Ground", 0, -5, 400, 10);
            block = Level.Box("TrapBlock", 60, 40, 10, 10).AddComponent<SwitchStaticToDynamic>();
            block.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            GameObject zone = Level.Box("TrapTrigger", 20, 10, 4, 20, 0, 0);
            zone.GetComponent<BoxCollider2D>().isTrigger = true;
            TrapTriggerToDynamic trap = zone.AddComponent<TrapTriggerToDynamic>();
            trap.ShouldDestroyTrigger = false;
            trap.SwitchToActivateDynamic = block;
            player = Level.Player(0, 4);
        });

        // Because the trigger is kept, the player enters it twice, yet the block must end dynamic.
        for (int i = 0; i < 2; i++) {
            player.transform.position = new Vector3(20, 4, 0);
            PlayerLoop.Run(0.1f);
            player.transform.position = new Vector3(0, 4, 0);
            PlayerLoop.Run(0.1f);
        }
        Assert.False(block.IsCurrentlyStatic);
    }

    [Fact]
    public void SwitchedBlockFallsAndSnapsAtItsHeight() {
        SwitchStaticToDynamic block = null;
        PlayerLoop.Build(() => {
            block = Level.Box("TrapBlock", 0, -40, 10, 10).AddComponent<SwitchStaticToDynamic>();
            block.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            block.ShouldSnap = true;
        });
        // The static block stays put until SwitchNow; then it falls and snaps static again at y
        // -72.7, and it is still there 0.5 s later.
        PlayerLoop.Run(0.5f);
        Assert.Equal(-40f, block.transform.position.y);

        block.SwitchNow();
        PlayerLoop.Run(1f);
        Assert.Equal(-72.7f, block.transform.position.y, 3);
        Assert.True(block.IsCurrentlyStatic);
        PlayerLoop.Run(0.5f);
        Assert.Equal(-72.7f, block.transform.position.y, 3);
    }
}
