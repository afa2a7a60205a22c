/*
 * Draws one stage button inside a big level. Init stores the big and small level ids, sets the
 * number label and both sprites from LevelTemplate.LevelDic, then calls UpdateInfo. UpdateInfo
 * re-reads stars, crystal count and lock state from the player's NPC manager. Star_1 to Star_3
 * light up by threshold, and a click passes this icon to mOnlickIcon regardless of lock, leaving
 * mIsLock for the handler to check.
 */
using UnityEngine;

public class LevelSmallIcon : MonoBehaviour
{

    public UIButton ButtonIcon;
    // 小关卡数字
    public UILabel LevelNumber;
    // 小关卡星星
    public GameObject Star_1;
    public GameObject Star_2;
    public GameObject Star_3;
    // 锁头
    public GameObject Lock;
    // 大图
    public UISprite BigIcon;
    //守城
    public GameObject Defense;
    // 关卡小图
    public UISprite Icon;
    //Crystal
    public GameObject CrystalIcon;


    public OnclickLevelSmallIcon mOnlickIcon;

    /// <summary>
    /// Set only by Init, and UpdateInfo reads it, so Init must run first.
    /// </summary>
    int mBigLevel;

    // 关卡数 1-10
    public int mSmallLevel;
    // 星星数量
    int mStarNumber;

    /// <summary>
    /// Public so the click handler can read it; refreshed on every UpdateInfo.
    /// </summary>
    public bool mIsLock;


    // Use this for initialization
    void Start()
    {
        ButtonIcon.onClick.Add(new EventDelegate(OnclickIcon));
    }

    public void Init(int bigLevel, int smalLevel, int starNumber)
    {
        mBigLevel = bigLevel;
        mSmallLevel = smalLevel;
        // This value is replaced at once by UpdateInfo with the current star count.
        mStarNumber = starNumber;

        LevelNumber.text = mSmallLevel + string.Empty;
        // Looked up by big level and then small level; the same sprite name serves both Icon and
        // BigIcon.
        var leveltemp = LevelTemplate.LevelDic[bigLevel][smalLevel];

        Icon.spriteName = leveltemp.Icon;
        BigIcon.spriteName = leveltemp.Icon;
        UpdateInfo();
    }


    public void UpdateInfo()
    {
        mStarNumber = GameApp.GameWorld.PlayerTown.mNpcManager.GetStar(mBigLevel, mSmallLevel);

        UpdateStar(mStarNumber);

        int crysValue = GameApp.GameWorld.PlayerTown.mNpcManager.GetCrystalNumbers(mBigLevel, mSmallLevel);
        // The crystal marker shows only while the stage reports more than zero crystals.
        if (crysValue > 0)
        {
            CrystalIcon.SetActive(true);
        }
        else
        {
            CrystalIcon.SetActive(false);
        }


        mIsLock = GameApp.GameWorld.PlayerTown.mNpcManager.IsLockSmallLevel(mBigLevel, mSmallLevel);
        if (mIsLock)
        {
            Lock.SetActive(true);
            Defense.SetActive(false);
            Icon.atlas = GameGui.AtlasToGray(Icon.atlas);
            BigIcon.atlas = GameGui.AtlasToGray(BigIcon.atlas);
        }
        else
        {
            Lock.SetActive(false);
            Defense.SetActive(true);
            Icon.atlas = GameGui.AtlasBack(Icon.atlas);
            BigIcon.atlas = GameGui.AtlasBack(BigIcon.atlas);
        }

    }


    /// <summary>
    /// Stars fill by threshold: 2 shows Star_1 and Star_2 and hides Star_3, 0 or less hides all
    /// three, and anything above 3 shows all three.
    /// </summary>
    void UpdateStar(int number)
    {
        if (number >= 1)
        {
            Star_1.SetActive(true);
        }
        else
        {
            Star_1.SetActive(false);
        }

        if (number >= 2)
        {
            Star_2.SetActive(true);
        }
        else
        {
            Star_2.SetActive(false);
        }


        if (number >= 3)
        {
            Star_3.SetActive(true);
        }
        else
        {
            Star_3.SetActive(false);
        }
    }

    void OnclickIcon()
    {
        mOnlickIcon(this);
    }


}
