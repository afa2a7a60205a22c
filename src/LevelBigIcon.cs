/*
 * Displays one big-level tile on the level map. Start and UpdateNumber fill the star text from the
 * player's star count and LevelTemplate.BigLevelStarMax. UpdateNumber also reads the lock state
 * and either grays the sprites and disables the button-activation components, or restores them and
 * turns on the tile's animations. A click forwards BigLevelId to mOnclickIcon only when the last
 * UpdateNumber found the level unlocked.
 */
using UnityEngine;

public class LevelBigIcon : MonoBehaviour {

	public UIButton ButtonIcon;
	//大节星星进度
	public UILabel StarNumber;
    // 大关卡ID
    public int BigLevelId;
    //上锁
    public GameObject Lock;
    //未加锁时大关卡图标
    public UISprite Icon;
    //大关卡花边
    public UISprite Face;
    //大关卡底部绿条
    public UISprite Bar;
    //星星
    public GameObject Stars;
    //水晶数量
    public UILabel CrystalNumber;

    public OnClickLevelBigIcon mOnclickIcon;

    /// <summary>
    /// Set by UpdateNumber; it stays false until that runs, so clicks pass through before the first
    /// update.
    /// </summary>
    bool mIsLock;

	// Use this for initialization
	void Start () {
        ButtonIcon.onClick.Add(new EventDelegate(OnlickIcon));
        // Shows collected and maximum stars, for example "7/30".
        StarNumber.text = GameApp.GameWorld.PlayerTown.mNpcManager.GetStar(BigLevelId) + "/" + LevelTemplate.BigLevelStarMax[BigLevelId];
	}


    public void UpdateNumber()
    {
        StarNumber.text = GameApp.GameWorld.PlayerTown.mNpcManager.GetStar(BigLevelId) + "/" + LevelTemplate.BigLevelStarMax[BigLevelId];

        mIsLock = GameApp.GameWorld.PlayerTown.mNpcManager.IsLockBigLevel(BigLevelId);
        if (mIsLock)
        {
            Lock.SetActive(true);
            // Locked tiles draw Icon, Face and Bar through GameGui.AtlasToGray, and the unlocked
            // branch restores them with AtlasBack, so a tile can switch either way on later
            // updates.
            Icon.atlas = GameGui.AtlasToGray(Icon.atlas);
            Face.atlas = GameGui.AtlasToGray(Face.atlas);
            Bar.atlas = GameGui.AtlasToGray(Bar.atlas);
            Stars.SetActive(false);
            // Every UIButtonActivate on this object is disabled so it does not react while the
            // level is locked.
            foreach (UIButtonActivate activate in transform.GetComponents<UIButtonActivate>())
            {
                activate.enabled = false;
            }
        }
        else
        {
            foreach (UIButtonActivate activate in transform.GetComponents<UIButtonActivate>())
            {
                activate.enabled = true;
            }
            Lock.SetActive(false);
            Icon.atlas = GameGui.AtlasBack(Icon.atlas);
            Face.atlas =GameGui.AtlasBack(Face.atlas);
            Bar.atlas = GameGui.AtlasBack(Bar.atlas);
            Stars.SetActive(true);

            int crystalNumber = 0;
            if (crystalNumber > 0)
            {
                CrystalNumber.parent.gameObject.SetActive(true);
                CrystalNumber.text = crystalNumber + string.Empty;
            }
            else
            {
                CrystalNumber.parent.gameObject.SetActive(false);
            }


            // Unlocked tiles switch off centering on click and switch on all their UIPlayAnimation
            // components.
            UICenterOnClick mUICenter = transform.GetComponent<UICenterOnClick>();
            mUICenter.enabled = false;
            foreach (UIPlayAnimation mAnim in transform.GetComponents<UIPlayAnimation>())
            {
                mAnim.enabled = true;
            }
        }
       
    }

    void OnlickIcon()
    {
        if (!mIsLock)
        {
            mOnclickIcon(BigLevelId);
        }
    }

}
