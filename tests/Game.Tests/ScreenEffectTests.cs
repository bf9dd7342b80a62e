/*
 * Drives each screen effect component through simulated time and checks the transform, image or
 * active state it reaches. Every test builds its object inside PlayerLoop.Build, then advances the
 * clock with PlayerLoop.Run in steps and asserts after each one, so the times in the comments
 * below add up across Run calls. The constructor resets the player loop, and xUnit makes a fresh
 * instance for every test, so each test starts from a reset loop.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The screen effects, each on an object built as the scenes hold it.
public class ScreenEffectTests {
    public ScreenEffectTests() => PlayerLoop.Reset();

    [Fact]
    public void PopUpGrowsToItsScaleAndResetHidesIt() {
        PopUp popUp = null;
        PlayerLoop.Build(() => {
            popUp = Engine.Make("Popup", typeof(PopUp)).GetComponent<PopUp>();
            popUp.transform.localScale = new Vector3(0, 0, 1);
        });

        // At 0.06 s the scale must be between 0.3 and 0.7, so growth is only partway; by 0.26 s it
        // has settled at exactly 1.
        PlayerLoop.Run(0.06f);
        Assert.InRange(popUp.transform.localScale.x, 0.3f, 0.7f);
        PlayerLoop.Run(0.2f);
        Assert.Equal(new Vector3(1, 1, 1), popUp.transform.localScale);

        // Reset must both hide the object and put it back at the zero scale it started from.
        popUp.Reset();
        Assert.False(popUp.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 0, 1), popUp.transform.localScale);
    }

    [Fact]
    public void PopupInfoPulsesOnceAfterItsWaitAndResetShowsTheFollowUp() {
        PopupInfo info = null;
        GameObject next = null;
        PlayerLoop.Build(() => {
            info = Engine.Make("Hint", typeof(PopupInfo)).GetComponent<PopupInfo>();
            info.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            info.HasWaitTime = true;
            info.WaitTimer = 0.5f;
            next = new GameObject("NextHint");
            next.SetActive(false);
            info.ObjectToActivateAfterClosed = next;
        });

        // Through 0.4 s the 0.5 s wait holds the scale at 0.1. By 2.0 s the scale has swollen past
        // 1.2, and by 2.5 s it has settled at 1 with the component disabled, so it pulses only
        // once.
        PlayerLoop.Run(0.4f);
        Assert.Equal(0.1f, info.transform.localScale.x, 3);
        PlayerLoop.Run(1.6f);
        Assert.InRange(info.transform.localScale.x, 1.2f, 1.5f);
        PlayerLoop.Run(0.5f);
        Assert.Equal(1f, info.transform.localScale.x, 3);
        Assert.False(info.enabled);

        // ResetThis hides the hint, shows the follow-up, re-enables the component and restores the
        // starting scale of 0.1.
        info.ResetThis();
        Assert.False(info.gameObject.activeSelf);
        Assert.True(next.activeSelf);
        Assert.True(info.enabled);
        Assert.Equal(0.1f, info.transform.localScale.x, 3);
    }

    [Fact]
    public void PulseEffectSwingsBetweenOneAndMaxSizeUntilDeactivated() {
        PulseEffect pulse = null;
        PlayerLoop.Build(() => pulse = Engine.Make("Pulse", typeof(PulseEffect)).GetComponent<PulseEffect>());

        // The scale peaks at 1.5 at 0.52 s and is back at 1 at 1.02 s, so one half swing takes
        // about half a second; at 1.22 s it is rising again.
        PlayerLoop.Run(0.52f);
        Assert.Equal(1.5f, pulse.transform.localScale.x, 3);
        PlayerLoop.Run(0.5f);
        Assert.Equal(1f, pulse.transform.localScale.x, 2);
        PlayerLoop.Run(0.2f);
        Assert.True(pulse.transform.localScale.x > 1.1f);

        // After DeActivate the scale must come to rest at exactly one rather than stay mid-swing.
        pulse.DeActivate();
        PlayerLoop.Run(0.2f);
        Assert.Equal(Vector3.one, pulse.transform.localScale);
    }

    [Fact]
    public void RotateShakeAndFadeMoveTheirObjects() {
        GameObject wheel = null, car = null, smoke = null;
        PlayerLoop.Build(() => {
            wheel = Engine.Make("Wheel", typeof(RotateElement));
            car = Engine.Make("Car", typeof(ShakeScript));
            car.GetComponent<ShakeScript>().AmountOfShakeness = 2f;
            smoke = Engine.Make("Smoke", typeof(Image), typeof(FadeOverTimeElement));
        });

        car.GetComponent<ShakeScript>().ActivateCarShake(true);
        PlayerLoop.Run(0.9f);
        // Rotating the right axis onto the up axis means the wheel has made a quarter turn in 0.9
        // s.
        Vector3 turned = wheel.transform.rotation * Vector3.right;
        Assert.Equal(0f, turned.x, 2);
        Assert.Equal(1f, turned.y, 2);
        Assert.InRange(car.transform.position.x, 1.4f, 2f);
        // An alpha of 0.82 after 0.9 s matches a fall from 1 of 0.2 per second.
        Assert.Equal(0.82f, smoke.GetComponent<Image>().color.a, 2);

        car.GetComponent<ShakeScript>().ActivateCarShake(false);
        // Once the shake is off, the car must stay at this position for five more seconds, and by
        // then the smoke has faded to zero and reports itself inactive.
        float stoppedAt = car.transform.position.x;
        PlayerLoop.Run(5f);
        Assert.Equal(stoppedAt, car.transform.position.x);
        Assert.Equal(0f, smoke.GetComponent<Image>().color.a);
        Assert.False(smoke.GetComponent<FadeOverTimeElement>().IsActive);
    }

    static GIFComponent Gif(Sprite[] frames) {
        GIFComponent gif = Engine.Make("Gif", typeof(Image), typeof(GIFComponent)).GetComponent<GIFComponent>();
        gif.GIFSprites = frames;
        return gif;
    }

    [Fact]
    public void GifLoopsItsSprites() {
        var frames = new[] { new Sprite("A"), new Sprite("B"), new Sprite("C") };
        GIFComponent gif = null;
        PlayerLoop.Build(() => gif = Gif(frames));
        Image image = gif.GetComponent<Image>();

        // The sprite changes to B by 0.6 s, to C by 1.1 s and back to A by 1.6 s, so the sequence
        // wraps to the first frame after the last.
        PlayerLoop.Run(0.6f);
        Assert.Same(frames[1], image.sprite);
        PlayerLoop.Run(0.5f);
        Assert.Same(frames[2], image.sprite);
        PlayerLoop.Run(0.5f);
        Assert.Same(frames[0], image.sprite);
    }

    [Fact]
    public void GifPlayedOnceHandsOverToItsFollowUp() {
        var frames = new[] { new Sprite("A"), new Sprite("B") };
        GIFComponent gif = null;
        GameObject after = null;
        PlayerLoop.Build(() => {
            gif = Gif(frames);
            gif.ShouldLoop = false;
            after = new GameObject("After");
            after.SetActive(false);
            gif.ObjectToActivateAfter = after;
        });

        // With looping off and two frames, the object is still active at 0.8 s. By 1.2 s it has
        // shown B, hidden itself and activated the follow-up.
        PlayerLoop.Run(0.8f);
        Assert.True(gif.gameObject.activeSelf);
        PlayerLoop.Run(0.4f);
        Assert.Same(frames[1], gif.GetComponent<Image>().sprite);
        Assert.False(gif.gameObject.activeSelf);
        Assert.True(after.activeSelf);
    }

    [Fact]
    public void GifWithALifetimeStopsOnItsFirstFrameUntilRestarted() {
        var frames = new[] { new Sprite("A"), new Sprite("B"), new Sprite("C") };
        GIFComponent gif = null;
        PlayerLoop.Build(() => {
            gif = Gif(frames);
            gif.LifeTime = 1f;
        });

        // With a one second lifetime the gif is back on frame A at 1.2 s and still on it a second
        // later. Restart sets it going again, reaching B after 0.6 s.
        PlayerLoop.Run(1.2f);
        Assert.Same(frames[0], gif.GetComponent<Image>().sprite);
        PlayerLoop.Run(1f);
        Assert.Same(frames[0], gif.GetComponent<Image>().sprite);

        gif.Restart();
        PlayerLoop.Run(0.6f);
        Assert.Same(frames[1], gif.GetComponent<Image>().sprite);
    }

    [Fact]
    public void CharacterDriftsWithGravityOnlyAndRespawns() {
        Character2DController character = null;
        PlayerLoop.Build(() => {
            character = Engine.Make("Drifter", typeof(Character2DController)).GetComponent<Character2DController>();
            character.transform.localPosition = new Vector3(3, 4, 0);
        });

        // With the default controller type y stays at 4 for a whole second; after switching to the
        // gravity type, one more second lowers y by 9.81.
        PlayerLoop.Run(1f);
        Assert.Equal(4f, character.transform.localPosition.y);
        character.ControllerType = CharacterControllerType.WithGravity2WaysAndJump;
        PlayerLoop.Run(1f);
        Assert.Equal(4f - 9.81f, character.transform.localPosition.y, 2);

        character.Respawn();
        Assert.Equal(new Vector3(3, 4, 0), character.transform.localPosition);
    }

    [Fact]
    public void ScrollLogsDragDirectionsWithACooldown() {
        ScrollElement scroll = null;
        PlayerLoop.Build(() => scroll = Engine.Make("List", typeof(ScrollElement)).GetComponent<ScrollElement>());
        PlayerLoop.Run(0.02f);

        scroll.OnPointerDown(null);
        // A pointer at (10, -5) must log down and right only, so the sign of each axis picks the
        // direction.
        Input.mousePosition = new Vector3(10, -5, 0);
        string first = Engine.Log(() => scroll.OnDrag(null));
        // A drag 0.1 s after the first logs nothing, while one 0.22 s after it logs again, so the
        // cooldown ends somewhere between those two times.
        string during = Engine.Log(() => {
            PlayerLoop.Run(0.1f);
            scroll.OnDrag(null);
        });
        string after = Engine.Log(() => {
            PlayerLoop.Run(0.12f);
            scroll.OnDrag(null);
        });

        Assert.Contains("Scrolling down", first);
        Assert.Contains("Scrolling right", first);
        Assert.DoesNotContain("Scrolling up", first);
        Assert.DoesNotContain("Scrolling left", first);
        Assert.Equal(string.Empty, during);
        Assert.Contains("Scrolling right", after);
    }
}
