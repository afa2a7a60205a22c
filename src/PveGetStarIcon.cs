/*
 * Shows one star-milestone row of a collect level: the stars needed, its state, and the rewards it
 * grants. InitInfo picks one of three states, claimed, claimable or not reached, and rebuilds the
 * reward icons from the milestone's NpcReward. Pressing the get button claims the milestone
 * through the player town's NPC manager, redraws the row, and reports the milestone to ActionGet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PveGetStarIcon : MonoBehaviour
{
    #region UI组件
    
    public UILocalize LabelStar;
    public UITable TableRewards;
    public PveBattleRewardIcon RewardModel;
    public UIButton ButtonGet;

    public GameObject ObjComplete;
    public GameObject ObjNotReached;
    
    #endregion
    
    #region 外部属性
    
    /// <summary>
    /// Called with the milestone number after a claim; it may be left null.
    /// </summary>
    public System.Action<int> ActionGet;
    
    #endregion
    
    private CollectLevel mCollectLevel;
    /// <summary>
    /// Milestone number, counted from 1.
    /// </summary>
    private int mStar;
    private List<PveBattleRewardIcon> mRewardsList = new List<PveBattleRewardIcon>();
    
    #region Unity回调
    
    void Start()
    {
        ButtonGet.onClick.Add(new EventDelegate(OnclickGet));
    }

    #endregion
    
    #region 初始化
    
    /// <summary>
    /// The star argument counts from 1 and indexes NeedStar, IsReceive and Reward at star - 1, so
    /// star 1 reads index 0. Example: with NeedStar[0] of 2, an unclaimed milestone and starNow of
    /// 3, the get button shows; with starNow of 1 the not-reached marker shows instead.
    /// </summary>
    public void InitInfo(CollectLevel level, int star,int starNow)
    {
        mCollectLevel = level;
        mStar = star;
        LabelStar.SetKey("GetStar", level.NeedStar[star - 1]+string.Empty);

        // All three state objects are hidden first, so exactly one is shown for the branch taken
        // below.
        ObjComplete.SetActive(false);
        ObjNotReached.SetActive(false);
        ButtonGet.gameObject.SetActive(false);

        if (level.IsReceive[star - 1] == false)
        {
            if (starNow >= level.NeedStar[star - 1])
            {
                ButtonGet.gameObject.SetActive(true);
            }
            else
            {
                ObjNotReached.SetActive(true);
            }
        }
        else if (level.IsReceive[star - 1] == true)
        {
            ObjComplete.SetActive(true);
        }
        // Example: a reward with only mGold 50 and mMeat 20 shows two icons, "Gold" then "Meat".
        NpcReward rewards = level.Reward[star - 1];

        InitReward(rewards);
    }
    
    private void InitReward(NpcReward reward)
    {
        // Icons from an earlier call are destroyed, and the model is kept hidden as the template
        // for the new clones.
        RewardModel.gameObject.SetActive(false);
        foreach (PveBattleRewardIcon i in mRewardsList)
        {
            GameObject.Destroy(i.gameObject);
        }
        mRewardsList.Clear();

        // Icons are cloned in a fixed order, and amounts of zero or less add no icon.
        PveBattleRewardIcon crystal = InitRewardIcon("Crystal", reward.mCrystal);
        if (crystal != null)
        {
            mRewardsList.Add(crystal);
        }

        PveBattleRewardIcon gold = InitRewardIcon("Gold", reward.mGold);
        if (gold != null)
        {
            mRewardsList.Add(gold);
        }

        PveBattleRewardIcon meat = InitRewardIcon("Meat", reward.mMeat);
        if (meat != null)
        {
            mRewardsList.Add(meat);
        }

        PveBattleRewardIcon playerExp = InitRewardIcon("Level", reward.mPlayerExp);
        if (playerExp != null)
        {
            mRewardsList.Add(playerExp);
        }

        PveBattleRewardIcon heroExp = InitRewardIcon("Level", reward.mHeroExp);
        if (heroExp != null)
        {
            mRewardsList.Add(heroExp);
        }

        PveBattleRewardIcon blood1 = InitRewardIcon("Blood1", reward.mBoold_1);
        if (blood1 != null)
        {
            mRewardsList.Add(blood1);
        }

        PveBattleRewardIcon blood2 = InitRewardIcon("Blood2", reward.mBoold_2);
        if (blood2 != null)
        {
            mRewardsList.Add(blood2);
        }

        PveBattleRewardIcon blood3 = InitRewardIcon("Blood3", reward.mBoold_3);
        if (blood3 != null)
        {
            mRewardsList.Add(blood3);
        }

        PveBattleRewardIcon blood4 = InitRewardIcon("Blood4", reward.mBoold_4);
        if (blood4 != null)
        {
            mRewardsList.Add(blood4);
        }

        TableRewards.Reposition();
    }

    /// <summary>
    /// Clones RewardModel under its parent with its scale and sets the sprite name and amount
    /// directly, not through PveBattleRewardIcon.InitInfo. Returns null when the number is not
    /// positive.
    /// </summary>
    private PveBattleRewardIcon InitRewardIcon(string icons, int number)
    {
        if (number > 0)
        {
            PveBattleRewardIcon rewardIcon = GameObject.Instantiate(RewardModel, RewardModel.transform.position, Quaternion.identity);
            rewardIcon.transform.parent = RewardModel.transform.parent;
            rewardIcon.transform.localScale = RewardModel.transform.localScale;
            rewardIcon.SpriteIcon.spriteName = icons;
            rewardIcon.LabelNumber.text = number + string.Empty;
            rewardIcon.gameObject.SetActive(true);
            return rewardIcon;
        }
        return null;
    }
    
    #endregion
    
    public void OnclickGet()
    {
        GameApp.GameWorld.PlayerTown.mNpcManager.GetCollectLevelReward(mCollectLevel, mStar);
        // Redraws the row with a current star count of 3 after the claim call.
        InitInfo(mCollectLevel, mStar, 3);

        if (ActionGet != null)
        {
            ActionGet(mStar);
        }
    }
}
