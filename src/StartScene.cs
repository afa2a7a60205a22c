using System;
using UnityEngine;

/// <summary>
/// The opening scene: the opening narration (story 0 of the story player, the story that offers
/// the skip button) played over the town. mActionPlayOver runs once, when it has ended or been
/// skipped.
/// </summary>
public class StartScene : MonoBehaviour
{
    public Action mActionPlayOver;

    private bool mIsOver;

    /// <summary>
    /// isReplay: shown again from the main menu rather than by the new-player guide; the narration
    /// is the same either way.
    /// </summary>
    public static StartScene LoadScene(bool isReplay)
    {
        GameObject go = new GameObject("StartScene");
        StartScene scene = go.AddComponent<StartScene>();
        GameApp.GameGui.StoryController.StartStory(0, scene.PlayOver);
        return scene;
    }

    /// <summary>
    /// Skips the rest of the narration; the story player then ends it as usual.
    /// </summary>
    public void StopPlay()
    {
        StoryController story = GameApp.GameGui.StoryController;
        story.StopCoroutine("Begin");
        story.StopStory();
    }

    private void PlayOver()
    {
        if (mIsOver)
        {
            return;
        }
        mIsOver = true;
        if (mActionPlayOver != null)
        {
            mActionPlayOver();
        }
        Destroy(gameObject);
    }
}
