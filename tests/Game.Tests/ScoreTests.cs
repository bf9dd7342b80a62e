/*
 * Tests ScorePopManager and ScoreSliderBoss on objects wired by hand. PopManager builds a manager
 * with a popup prefab holding Text and PopupPopper, a Container, and left and right spawn markers
 * at x -300 and 300. The tests reach the manager through ScorePopManager.Instance or the returned
 * reference.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The score popups and the score slider, on objects built as a caller would.
public class ScoreTests {
    public ScoreTests() => PlayerLoop.Reset();

    static ScorePopManager PopManager() {
        ScorePopManager manager = Engine.Make("ScorePopManager", typeof(ScorePopManager)).GetComponent<ScorePopManager>();
        GameObject prefab = Engine.Make("ScorePreview", typeof(Text), typeof(PopupPopper));
        // Each popup is a clone of this 60-high prefab, placed under Container.
        prefab.GetComponent<RectTransform>().SetHeight(60);
        manager.ScorePreviewPrefab = PlayerLoop.MakePrefab(prefab);
        manager.ScorePreviewObjectsContainer = new GameObject("Container");
        manager.LeftSpawnPos = Engine.Make("Left", typeof(Image)).GetComponent<RectTransform>();
        manager.LeftSpawnPos.position = new Vector3(-300, 0, 0);
        manager.RightSpawnPos = Engine.Make("Right", typeof(Image)).GetComponent<RectTransform>();
        manager.RightSpawnPos.position = new Vector3(300, 0, 0);
        return manager;
    }

    [Fact]
    public void PopupShowsTheScoreGrowsShrinksAndGoes() {
        PlayerLoop.Build(() => PopManager());

        // Left alignment takes x from the left marker and y from the given point, so (10, 20)
        // becomes (-300, 20).
        ScorePopManager.Instance.PopupScore(new Vector2(10, 20), ScorePopType.AlignedLeft, 50);
        GameObject popup = GameObject.Find("ScorePreview(Clone)");
        Assert.Equal("+50", popup.GetComponent<Text>().text);
        Assert.Equal(TextAnchor.MiddleLeft, popup.GetComponent<Text>().alignment);
        Assert.Equal(new Vector3(-300, 20, 0), popup.transform.position);
        Assert.Equal("Container", popup.transform.parent.name);

        // Scale peaks at 1.3 by 0.06 s and is back to 1 by 0.12 s; the popup is destroyed between
        // 0.58 and 0.64 s.
        PlayerLoop.Run(0.06f);
        Assert.Equal(1.3f, popup.transform.localScale.x, 3);
        PlayerLoop.Run(0.06f);
        Assert.Equal(1f, popup.transform.localScale.x, 3);
        PlayerLoop.Run(0.46f);
        Assert.True(popup != null);
        PlayerLoop.Run(0.06f);
        Assert.True(popup == null);

        // Later clones take on the prefab change, so with ShouldDeleteAfter off the next popup
        // survives 1 s.
        ScorePopManager.Instance.ScorePreviewPrefab.GetComponent<PopupPopper>().ShouldDeleteAfter = false;
        ScorePopManager.Instance.PopupScore(new Vector2(10, 20), ScorePopType.AlignedLeft, 60);
        PlayerLoop.Run(1f);
        Assert.Equal("+60", GameObject.Find("ScorePreview(Clone)").GetComponent<Text>().text);
    }

    [Theory]
    [InlineData(ScorePopType.AlignedCenter, TextAnchor.MiddleCenter, 10, 20)]
    [InlineData(ScorePopType.AlignedRight, TextAnchor.MiddleRight, 300, 20)]
    [InlineData(ScorePopType.AlignedTop, TextAnchor.UpperCenter, 10, 0)]
    [InlineData(ScorePopType.AlignedBot, TextAnchor.LowerCenter, 10, 40)]
    public void PopupIsAlignedByItsType(ScorePopType type, TextAnchor anchor, float x, float y) {
        ScorePopManager manager = null;
        PlayerLoop.Build(() => manager = PopManager());

        // From the point (10, 20): centre keeps it, right takes x 300 from the right marker, top
        // moves y to 0 and bottom moves it to 40.
        manager.PopupScore(new Vector2(10, 20), type, 5);
        GameObject popup = GameObject.Find("ScorePreview(Clone)");
        Assert.Equal(anchor, popup.GetComponent<Text>().alignment);
        Assert.Equal(new Vector3(x, y, 0), popup.transform.position);
    }

    [Fact]
    public void SliderShowsScoreOverGoalAndReportsFullAndEmpty() {
        ScoreSliderBoss boss = null;
        PlayerLoop.Build(() => {
            boss = Engine.Make("ScoreSlider", typeof(Slider), typeof(ScoreSliderBoss)).GetComponent<ScoreSliderBoss>();
            boss.ScoreTextElement = Engine.Make("ScoreText", typeof(Text)).GetComponent<Text>();
        });
        PlayerLoop.Run(0.02f);
        // The goal is 500, and the text shows score/goal.
        Assert.Equal("0/500", boss.ScoreTextElement.text);

        // Adding 50 to 480 passes the goal, returns true and clamps to 500. Removing returns true
        // only when it would go below zero, clamping at 0, so emptying exactly 500 returns false.
        Assert.False(boss.AddScore(480));
        Assert.True(boss.AddScore(50));
        Assert.Equal("500/500", boss.ScoreTextElement.text);
        Assert.Equal(500f, boss.GetComponent<Slider>().value);
        Assert.True(boss.AlreadyHasMaxScore());

        Assert.False(boss.RemoveScore(500));
        Assert.Equal("0/500", boss.ScoreTextElement.text);
        Assert.True(boss.RemoveScore(1));
        Assert.Equal("0/500", boss.ScoreTextElement.text);
    }
}
