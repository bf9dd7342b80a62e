/*
 * Loads the title and intro scenes set up by Scenes.Register and steps through them with simulated
 * clicks and time. The tests check which objects appear, which component states change and which
 * scene index is current. Times in each test add up across Run calls.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The title screen and the intro story, through the scenes the start program builds.
public class TitleAndIntroTests {
    public TitleAndIntroTests() {
        PlayerLoop.Reset();
        Scenes.Register();
    }

    /// <summary>
    /// Holds the mouse button for exactly one frame and then releases it, so components see a
    /// single press.
    /// </summary>
    static void Click() {
        Input.MouseButtonHeld = true;
        PlayerLoop.Frame();
        Input.MouseButtonHeld = false;
    }

    [Fact]
    public void TitleShowsTheExplainImageThenAClickFadesIntoTheStory() {
        PlayerLoop.LoadScene(0);
        Click();
        // The explain image appears between 1.9 and 2.1 s after the first click. The second click
        // loads scene 1 between 0.5 and 1.1 s after it.
        PlayerLoop.Run(1.9f);
        Assert.Null(GameObject.Find("ExplainImg"));
        PlayerLoop.Run(0.2f);
        Assert.NotNull(GameObject.Find("ExplainImg"));

        Click();
        PlayerLoop.Run(0.5f);
        Assert.Equal(0, PlayerLoop.SceneIndex);
        PlayerLoop.Run(0.6f);
        Assert.Equal(1, PlayerLoop.SceneIndex);
        Assert.NotNull(GameObject.Find("IntroStory"));
    }

    [Fact]
    public void TitleDodoPlaysFiveSecondsRestsTwoAndStartsAgain() {
        PlayerLoop.LoadScene(0);
        GIFComponent gif = GameObject.Find("DodoFriend").GetComponent<GIFComponent>();

        // The dodo animates until about 5 s, then rests disabled on its first frame for up to 2 s.
        // It is animating again within 0.6 s after that.
        PlayerLoop.Run(4.9f);
        Assert.True(gif.enabled);
        PlayerLoop.Run(0.2f);
        Assert.False(gif.enabled);
        Assert.Same(gif.GIFSprites[0], gif.GetComponent<Image>().sprite);
        PlayerLoop.Run(2f);
        Assert.True(gif.enabled);
        PlayerLoop.Run(0.6f);
        Assert.Same(gif.GIFSprites[1], gif.GetComponent<Image>().sprite);
    }

    [Fact]
    public void StoryFadesInTheDodoWavesAndNextPagesZeroOneThreeThenTheLevel() {
        PlayerLoop.LoadScene(1);
        RawImage fadeIn = GameObject.Find("FadeIn").GetComponent<RawImage>();
        IntroDodo dodo = GameObject.Find("IntroDodo").GetComponent<IntroDodo>();
        IntroStory story = GameObject.Find("IntroStory").GetComponent<IntroStory>();

        // At 1.1 s the fade is about half done while the first text is already fully shown. By 2.2
        // s the fade object is gone and the dodo waves at x 0, and the next button appears by 3.2
        // s.
        PlayerLoop.Run(1.1f);
        Assert.InRange(fadeIn.color.a, 0.4f, 0.5f);
        Assert.Equal(1f, story.StoryTextParts[0].GetComponent<Text>().color.a);
        Assert.False(story.NextButtonObject.activeSelf);
        PlayerLoop.Run(1.1f);
        Assert.False(fadeIn.gameObject.activeSelf);
        Assert.Equal(0f, dodo.transform.localPosition.x, 0);
        Assert.True(dodo.WavingImg.enabled && !dodo.WalkingImg.enabled);
        PlayerLoop.Run(1f);
        Assert.True(story.NextButtonObject.activeSelf);

        story.ClickedNextBtn();
        Assert.Equal(1, story.CurrentStoryPageIndex);
        Assert.False(story.NextButtonObject.activeSelf);
        PlayerLoop.Run(3.2f);
        Assert.True(story.NextButtonObject.activeSelf);
        Assert.Equal(1f, GameObject.Find("Page1Picture").GetComponent<Image>().color.a);

        // The second click jumps from page 1 to page 3, skipping page 2, and hides page 1's text.
        story.ClickedNextBtn();
        Assert.Equal(3, story.CurrentStoryPageIndex);
        Assert.True(story.StoryTextParts[3].activeSelf && !story.StoryTextParts[1].activeSelf);
        PlayerLoop.Run(11f);
        Assert.Equal(new Vector3(500, -350, 0), dodo.transform.localPosition);
        Assert.True(dodo.WalkingImg.enabled && !dodo.WavingImg.enabled);

        // The last click fades into scene 2 within 1.1 s.
        story.ClickedNextBtn();
        PlayerLoop.Run(1.1f);
        Assert.Equal(2, PlayerLoop.SceneIndex);
    }

    [Fact]
    public void SkipFadesIntoTheLevelAtOnce() {
        PlayerLoop.LoadScene(1);
        PlayerLoop.Run(0.02f);

        GameObject.Find("IntroStory").GetComponent<IntroStory>().ClickedSkipStory();
        PlayerLoop.Run(1.1f);
        Assert.Equal(2, PlayerLoop.SceneIndex);
    }
}
