/*
 * Shows the player's level when the panel opens, then hides the panel once its level-up animation
 * stops.
 */
using UnityEngine;

public class UserLevelUPController : GuiController
{
    public UILabel LabelLevelValue;
    bool mIsPlayingLevelUp = false;

    public override void BeforeShow()
    {
        LabelLevelValue.text = GameApp.GameWorld.PlayerTown.PlayerLevel + string.Empty;
        mIsPlayingLevelUp = true;
    }

    public override void PresentData(float elapsed)
    {
        if (mIsPlayingLevelUp)
        {
            // Checked on every PresentData call until playback ends, and it needs an Animation
            // component on this object.
            if (!GetComponent<Animation>().isPlaying)
            {
                mIsPlayingLevelUp = false;
                gameObject.SetActive(false);
            }
        }
    }
}
