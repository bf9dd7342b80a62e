// The scenes, built in code as the engine would load them from its scene files. Pictures are
// blank placeholder sprites. Scene 2, the level, is in Level.cs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
    /// <summary>
    /// The index is the scene number that PlayerLoop.LoadScene takes.
    /// </summary>
    public static void Register() {
        PlayerLoop.SceneBuilders[0] = BuildTitle;
        PlayerLoop.SceneBuilders[1] = BuildIntroStory;
        PlayerLoop.SceneBuilders[2] = BuildLevel;
    }

    /// <summary>
    /// Components are added before parenting, and the position is local to the parent; with a null
    /// parent the object is a root, so its local and world positions match.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, params Type[] components) {
        var go = new GameObject(name);
        foreach (Type type in components) {
            go.AddComponent(type);
        }
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(string name, Transform parent, float x, float y) where T : Component {
        return Make(name, parent, x, y, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Labels are white, and alpha sets their starting opacity; the intro pages pass 0 so they
    /// begin unseen.
    /// </summary>
    static Text Label(string name, Transform parent, float x, float y, string text, float alpha = 1f) {
        Text label = Add<Text>(name, parent, x, y);
        label.text = text;
        label.color = new Color(1, 1, 1, alpha);
        return label;
    }

    static Transform Camera() {
        GameObject camera = Make("Main Camera", null, 0, 0, typeof(Camera));
        camera.tag = "MainCamera";
        // At z -10 the camera sits in front of the z-0 plane on which Make places everything.
        camera.transform.localPosition = new Vector3(0, 0, -10);
        return camera.transform;
    }

    /// <summary>
    /// Returns its argument, so an object can be made, hidden and assigned in one expression.
    /// </summary>
    static GameObject Hidden(GameObject go) {
        go.SetActive(false);
        return go;
    }

    static void BuildTitle() {
        Transform canvas = Make("Canvas", null, 0, 0).transform;
        Camera();
        Add<Image>("TitleImg", canvas, 0, 0);

        TitleScreenWatcher watcher = Add<TitleScreenWatcher>("TitleScreenWatcher", null, 0, 0);
        watcher.ExplainImgObject = Hidden(Add<Image>("ExplainImg", canvas, 0, 0).gameObject);

        GIFComponent dodo = Make("DodoFriend", canvas, -600, -300, typeof(Image), typeof(GIFComponent), typeof(DodoFriend)).GetComponent<GIFComponent>();
        dodo.GIFSprites = new[] { new Sprite("DodoFriend0"), new Sprite("DodoFriend1") };
        // The Image starts on the first of the two frames.
        dodo.GetComponent<Image>().sprite = dodo.GIFSprites[0];
    }

    static void BuildIntroStory() {
        Transform canvas = Make("Canvas", null, 0, 0).transform;
        Camera();
        RawImage fadeIn = Add<RawImage>("FadeIn", canvas, 0, 0);
        fadeIn.color = Color.black;
        fadeIn.gameObject.AddComponent<FadeInScreen>();

        IntroStory story = Add<IntroStory>("IntroStory", canvas, 0, 0);
        // The next button starts hidden; every page's and the picture's appear component points at
        // it.
        story.NextButtonObject = Hidden(Add<Image>("NextButton", canvas, 700, -450).gameObject);
        Add<Image>("SkipButton", canvas, 850, 450);
        string[] pages = {
            "Long ago, on a quiet island, lived the last of the dodos.",
            "One morning the sea began to rise, and the island grew smaller every day.",
            "The other birds flew away. A dodo cannot fly.",
            "So the dodo set off on foot, to find the door to a dry new world.",
        };
        for (int i = 0; i < pages.Length; i++) {
            Text page = Label("Page" + i, story.transform, 0, 100, pages[i], 0f);
            page.gameObject.AddComponent<AppearTextToActivate>().ObjectToActivateAfter = story.NextButtonObject;
            // Only page 0 starts active; the rest are hidden until shown.
            story.StoryTextParts.Add(i == 0 ? page.gameObject : Hidden(page.gameObject));
        }
        // The picture is a child of the second page, so it stays hidden with that page, and it
        // starts fully transparent.
        Image picture = Add<Image>("Page1Picture", story.StoryTextParts[1].transform, 0, -150);
        picture.color = new Color(1, 1, 1, 0);
        picture.gameObject.AddComponent<AppearImageToActivate>().ObjectToActivateAfter = story.NextButtonObject;

        IntroDodo dodo = Add<IntroDodo>("IntroDodo", canvas, -100, -350);
        dodo.TargetPos = new Vector2(500, -350);
        dodo.WalkingImg = Add<Image>("DodoWalking", dodo.transform, 0, 0);
        dodo.WavingImg = Add<Image>("DodoWaving", dodo.transform, 0, 0);
        // Only the walking image shows at first; the waving one is disabled but stays active.
        dodo.WavingImg.enabled = false;
    }
}
