/*
 * Plays a sprite-sequence animation by writing GIFSprites into either a UI Image or a
 * SpriteRenderer, chosen by IsUIElement. Frames advance in FixedUpdate, where Time.deltaTime gives
 * the fixed timestep. Non-looping playback shows the last frame, optionally resets, stops, and can
 * hand over to ObjectToActivateAfter. An optional LifeTime stops playback through ResetGIF.
 * Restart and ResetGIF let other code restart or rewind the animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class GIFComponent : MonoBehaviour {
    public GameObject ObjectToActivateAfter;
    public bool ShouldResetAfterRun;
    public float LifeTime;
    public float FramesTimer;
    public int CurrentFrame;
    public Sprite SpriteForReset;
    public Sprite[] GIFSprites;
    private int _gifLength;
    private float _currentLifeTime;

    public float SecondsPerFrame;
    public bool IsUIElement = true;

    public bool ShouldBeInitActive = true;
    public int framesPerSecond = 2;
    public bool ShouldLoop = true;
    private bool _isActive = true;

    // Use this for initialization
    private void Start() {
        _gifLength = GIFSprites.Length;
        if (!ShouldBeInitActive) {
            _isActive = false;
        }

        if (SecondsPerFrame == 0f) {
            // Used only when SecondsPerFrame is left at 0. The default of 2 frames per second
            // gives 0.5 seconds per frame. With framesPerSecond set to 0 the float result is
            // infinity, so frames never advance.
            SecondsPerFrame = 1f / framesPerSecond;
        }
    }

    private void FixedUpdate() {
        if (!_isActive) {
            return;
        }

        // A LifeTime of 0 means no time limit. _currentLifeTime is cleared only by Restart, not by
        // ResetGIF.
        if (LifeTime != 0f) {
            _currentLifeTime += Time.deltaTime;
            if (_currentLifeTime >= LifeTime) {
                ResetGIF();
                return;
            }
        }

        FramesTimer += Time.deltaTime;
        if (FramesTimer >= SecondsPerFrame) {
            // Setting the timer to zero instead of subtracting drops any leftover time, so each
            // frame lasts at least SecondsPerFrame.
            FramesTimer = 0f;
            // The index is raised before it is shown, so the first step displays sprite 1. Sprite
            // 0 appears only after a wrap, or through Restart or ResetGIF.
            CurrentFrame += 1;
            if (!ShouldLoop) {
                // Example: with 4 sprites, CurrentFrame reaches 4 on the last step, so index
                // CurrentFrame - 1 (sprite 3) is shown as the final image.
                if (CurrentFrame >= GIFSprites.Length) {
                    if (IsUIElement) {
                        GetComponent<Image>().sprite = GIFSprites[CurrentFrame - 1];
                    }
                    else {
                        GetComponent<SpriteRenderer>().sprite = GIFSprites[CurrentFrame - 1];
                    }

                    if (ShouldResetAfterRun) {
                        ResetGIF();
                    }

                    _isActive = false;
                    if (ObjectToActivateAfter != null) {
                        ObjectToActivateAfter.SetActive(true);
                        // The component deactivates itself only when there is a follow-up object
                        // to hand over to.
                        gameObject.SetActive(false);
                    }

                    return;
                }
            }
            else if (CurrentFrame >= GIFSprites.Length) {
                // Looping wraps back to sprite 0. With 4 sprites the sequence shown is 1, 2, 3, 0,
                // 1, and so on.
                CurrentFrame = 0;
            }

            if (IsUIElement) {
                GetComponent<Image>().sprite = GIFSprites[CurrentFrame];
            }
            else {
                GetComponent<SpriteRenderer>().sprite = GIFSprites[CurrentFrame];
            }
        }
    }

    public void Restart() {
        _isActive = true;
        _currentLifeTime = 0f;
        FramesTimer = 0f;
        CurrentFrame = 0;
        if (IsUIElement) {
            GetComponent<Image>().sprite = GIFSprites[0];
        }
        else {
            GetComponent<SpriteRenderer>().sprite = GIFSprites[0];
        }
    }

    /// <summary>
    /// Stops playback and shows sprite 0. A SpriteRenderer shows SpriteForReset instead when that
    /// sprite is set.
    /// </summary>
    public void ResetGIF() {
        _isActive = false;
        FramesTimer = 0f;
        CurrentFrame = 0;
        if (IsUIElement) {
            GetComponent<Image>().sprite = GIFSprites[0];
        }
        else {
            if (SpriteForReset == null) {
                GetComponent<SpriteRenderer>().sprite = GIFSprites[0];
            }
            else {
                GetComponent<SpriteRenderer>().sprite = SpriteForReset;
            }
        }
    }
}
