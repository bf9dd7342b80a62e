/*
 * Resets the engine loop, then checks that GameManager.CreateColorString wraps text in a rich-text
 * colour tag whose hex gives red, green, blue and alpha.
 */
using UnityEngine;
using Xunit;

// Coloured text from GameManager.CreateColorString.
public class ColourTextTests {
    [Fact]
    public void WrapsTextInARichTextColourTag() {
        PlayerLoop.Reset();
        GameManager manager = GameManager.Instance;

        Assert.Equal("<color=#FF0000FF>Well done</color>", manager.CreateColorString("Well done", Color.red));
        Assert.Equal("<color=#0000FF80>half</color>", manager.CreateColorString("half", new Color(0, 0, 1, 0.5f)));
    }
}
