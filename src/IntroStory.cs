/*
 * Steps through intro story pages, each a GameObject in StoryTextParts, whenever the next button
 * is clicked. It starts a full fade with load 2 when the pages run out or when the story is
 * skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class IntroStory : MonoBehaviour
{
    public int CurrentStoryPageIndex = 0;

    public GameObject NextButtonObject;

    public List<GameObject> StoryTextParts = new List<GameObject>();



    // Use this for initialization
    void Start()
    {
        // Asks the GameManager singleton to set up the scene before any clicks.
        GameManager.Instance.SetupCurrentScene();
    }

    public void ClickedNextBtn()
    {
        Debug.Log("Clicked next");
        //If at index 1, skip to 3!
        if (CurrentStoryPageIndex == 1)
        {
            // From page 1, pages 0 to 2 are hidden and the story jumps straight to page 3, so page
            // 2 is never shown by this path and the list needs at least four entries.
            StoryTextParts[0].SetActive(false);
            StoryTextParts[1].SetActive(false);
            StoryTextParts[2].SetActive(false);
            NextButtonObject.SetActive(false);

            CurrentStoryPageIndex = 3;
            StoryTextParts[CurrentStoryPageIndex].SetActive(true);
        }
        else
        {
            //Hide current element
            StoryTextParts[CurrentStoryPageIndex].SetActive(false);
            // Each click hides the next button; this script never shows it again.
            NextButtonObject.SetActive(false);

            //Show a new element
            CurrentStoryPageIndex++;

            // For example, with 5 pages, a click on page 4 makes the index 5, which fails this
            // check and ends the story.
            if (CurrentStoryPageIndex < StoryTextParts.Count)
            {
                StoryTextParts[CurrentStoryPageIndex].SetActive(true);
            }
            else
            {
                //End story now
                Debug.Log("End of story found");
                GameManager.Instance.ActivateFullFade(load: 2);
            }
        }
    }

    public void ClickedSkipStory()
    {
        GameManager.Instance.ActivateFullFade(load: 2);
    }
}
