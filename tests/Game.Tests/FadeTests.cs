/*
 * Tests the screen fade that GameManager drives. SetupCurrentScene must run first, because it
 * creates the FadeScreen overlay under the scene's Canvas. ActivateFullFade then darkens the
 * overlay, does its work while the screen is dark and clears again. The constructor resets
 * PlayerLoop, so each test starts from an empty world.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The fade between screens that the title, the intro story and the outro use.
public class FadeTests {
    public FadeTests() => PlayerLoop.Reset();

    [Fact]
    public void FadeSwapsTwoObjectsWhileDarkAndClearsAgain() {
        GameObject shown = null, hidden = null;
        PlayerLoop.Build(() => {
            new GameObject("Canvas");
            shown = new GameObject("Title");
            hidden = new GameObject("Outro");
            hidden.SetActive(false);
        });
        GameManager.Instance.SetupCurrentScene();
        RawImage overlay = GameObject.Find("FadeScreen").GetComponent<RawImage>();
        Assert.Equal("Canvas", overlay.transform.parent.name);
        Assert.Equal(new Vector2(1834, 1450), overlay.GetComponent<RectTransform>().sizeDelta);
        PlayerLoop.Run(0.02f);

        // Traced below: the overlay is about half dark at 0.5 s, the swap is done by 1.06 s, and
        // by 2.16 s the overlay is fully clear and inactive. -1 is passed where the next test
        // passes a scene index.
        GameManager.Instance.ActivateFullFade(shown, hidden, -1);
        PlayerLoop.Run(0.5f);
        Assert.InRange(overlay.color.a, 0.4f, 0.6f);
        Assert.True(shown.activeSelf);
        PlayerLoop.Run(0.56f);
        Assert.False(shown.activeSelf);
        Assert.True(hidden.activeSelf);
        PlayerLoop.Run(1.1f);
        Assert.Equal(0f, overlay.color.a);
        Assert.False(overlay.GetComponent<FadeScreen>().IsActive);
    }

    [Fact]
    public void FadeWithASceneIndexLoadsThatScene() {
        PlayerLoop.SceneBuilders[7] = () => new GameObject("Next scene");
        PlayerLoop.Build(() => new GameObject("Canvas"));
        GameManager.Instance.SetupCurrentScene();
        PlayerLoop.Run(0.02f);

        GameManager.Instance.ActivateFullFade(load: 7);
        PlayerLoop.Run(1.1f);

        Assert.Equal(7, PlayerLoop.SceneIndex);
        Assert.NotNull(GameObject.Find("Next scene"));
        Assert.Null(GameObject.Find("Canvas"));
        // GameManager survives the scene load, while the old scene's Canvas is gone.
        Assert.NotNull(GameObject.Find("GameManager"));
    }
}
