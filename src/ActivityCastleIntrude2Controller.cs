/*
 * Shows one level of the ChallengeJim activity: its level number, countdown, earned stars,
 * required palace level, the per-attempt cost and the summed rewards still to earn. BeforeShow
 * rebuilds the whole panel on every show. InitCost and InitRewards clone hidden template icons
 * into their tables and keep the clones in lists, so the next rebuild can destroy them first.
 * PresentData refreshes only the countdown label. OnClickAttack checks, in order, that the
 * activity is open, that the level is unlocked and that the cost is affordable before it opens the
 * Curtain panel with the battle type.
 */
using System.Collections.Generic;

using UnityEngine;

public class ActivityCastleIntrude2Controller : GuiController
{
    public UILabel LabelLevelName;
    public UILabel LabelTimeLeft;
    public GameObject ObjStar1;
    public GameObject ObjStar2;
    public GameObject ObjStar3;
    public UITable TableCost;
    public PveBattleRewardIcon CostIconModel;
    public UITable TableRewards;
    public PveBattleRewardIcon RewardIconModel;
    public UILabel LabelPalaceLevel;
    public UIButton ButtonAttack;

    /// <summary>
    /// Clones now shown in TableCost, kept so that InitCost can destroy them before it rebuilds;
    /// without this, icons would pile up on every show.
    /// </summary>
    List<PveBattleRewardIcon> mCostList = new List<PveBattleRewardIcon>();
    /// <summary>
    /// Clones now shown in TableRewards, destroyed and cleared by InitRewards before it rebuilds,
    /// for the same reason as mCostList.
    /// </summary>
    List<PveBattleRewardIcon> mRewardsList = new List<PveBattleRewardIcon>();
    UILabel m_costDescLabel;
    Color m_costDescDefaultColor;

	bool OnceSymbol;

    void Start()
    {
		OnceSymbol = false;
	
        // Start runs once per component, so the handler is added once even though the panel can be
        // shown many times.
        ButtonAttack.onClick.Add(new EventDelegate(OnClickAttack));
    }

    public override void BeforeShow()
    {
        // Tells the GUI manager that this panel is open; BeforeHidden makes the matching ClosedUI
        // call.
        GameApp.GameGui.OpenedUI(gameObject);

        ChallengeJim challenge = GameApp.ActivitiesSystem.ChallengeJim;
        LabelLevelName.text = challenge.mCurrentLevel.ToString();

        // At three stars the button is hidden, and InitRewards then adds no rewards because its
        // star loop is empty.
        ButtonAttack.gameObject.SetActive(challenge.mCurrentStar == 3 ? false : true);

        JimTreasureTemplate jim_temp = JimTreasureTemplate.GetTemplate(challenge.mCurrentLevel);
        // The requirement label shows only when the player's palace is below the level's
        // PalaceLevel; e.g. palace 5 against a requirement of 7 shows "7", while palace 7 hides
        // the label.
        if(GameApp.GameWorld.PlayerTown.PalaceLevel >= jim_temp.PalaceLevel)
        {
            LabelPalaceLevel.gameObject.SetActive(false);
        }
        else
        {
            LabelPalaceLevel.gameObject.SetActive(true);
            LabelPalaceLevel.text = "" + jim_temp.PalaceLevel;
        }

        InitCost();

        InitRewards();

        InitStar(challenge.mCurrentStar);
    }

    public override void PresentData(float elapsed)
    {
        // mTimeLeft is cast to int before formatting, so any fractional part is dropped.
        LabelTimeLeft.text = GameWorld.GetTimeString((int)GameApp.ActivitiesSystem.ChallengeJim.mTimeLeft, false);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.ActivityCastleIntrude2);
        return true;
    }

    void InitStar(int star)
    {
        // Stars fill cumulatively: star 2 shows ObjStar1 and ObjStar2 and hides ObjStar3, while 0
        // or a negative value hides all three.
        ObjStar3.SetActive(star >= 3 ? true : false);
        ObjStar2.SetActive(star >= 2 ? true : false);
        ObjStar1.SetActive(star >= 1 ? true : false); 
    }

    void InitRewards()
    {
        // The template stays hidden and only its clones are shown; clones copy this inactive
        // state, which is why InitRewardIcon activates each one.
        RewardIconModel.gameObject.SetActive(false);
        foreach(PveBattleRewardIcon reward in mRewardsList)
        {
            GameObject.Destroy(reward.gameObject);
        }
        mRewardsList.Clear();

        ChallengeJim challenge = GameApp.ActivitiesSystem.ChallengeJim;
        JimTreasureTemplate jim_temp = JimTreasureTemplate.GetTemplate(challenge.mCurrentLevel);
        NpcReward npc = new NpcReward();
        // Sums only the rewards of stars not yet earned; e.g. at mCurrentStar 1 the loop adds the
        // rewards of stars 2 and 3 into npc.
        for(int i=(challenge.mCurrentStar+1); i<=3; ++i)
        {
            NpcReward reward = jim_temp.GetReward(i);
            npc.AddReward(reward);
        }

        // InitRewardIcon returns null for a total of zero or less, so only resources with a
        // positive total get an icon and enter mRewardsList.
        PveBattleRewardIcon crystalIcon = InitRewardIcon("Crystal", npc.mCrystal);
        if(crystalIcon != null)
        {
            mRewardsList.Add(crystalIcon);
        }
        PveBattleRewardIcon goldIcon = InitRewardIcon("Gold", npc.mGold);
        if (goldIcon != null)
        {
            mRewardsList.Add(goldIcon);
        }
        PveBattleRewardIcon meatIcon = InitRewardIcon("Meat", npc.mMeat);
        if (meatIcon != null)
        {
            mRewardsList.Add(meatIcon);
        }
        PveBattleRewardIcon bloodIcon_1 = InitRewardIcon("Blood1", npc.mBoold_1);
        if (bloodIcon_1 != null)
        {
            mRewardsList.Add(bloodIcon_1);
        }
        PveBattleRewardIcon bloodIcon_2 = InitRewardIcon("Blood2", npc.mBoold_2);
        if (bloodIcon_2 != null)
        {
            mRewardsList.Add(bloodIcon_2);
        }
        PveBattleRewardIcon bloodIcon_3 = InitRewardIcon("Blood3", npc.mBoold_3);
        if (bloodIcon_3 != null)
        {
            mRewardsList.Add(bloodIcon_3);
        }
        PveBattleRewardIcon bloodIcon_4 = InitRewardIcon("Blood4", npc.mBoold_4);
        if (bloodIcon_4 != null)
        {
            mRewardsList.Add(bloodIcon_4);
        }
        PveBattleRewardIcon spiritIcon = InitRewardIcon("Spirit", npc.mSpirit);
        if (spiritIcon != null)
        {
            mRewardsList.Add(spiritIcon);
        }
        PveBattleRewardIcon heroPiceIcon = InitRewardIcon("HeroPiece", npc.mHeroPiece);
        if (heroPiceIcon != null)
        {
            mRewardsList.Add(heroPiceIcon);
        }

        // Lays out the new clones in the table; each clone is created at the template's position,
        // so without this they would overlap there.
        TableRewards.Reposition();
    }

    /// <summary>
    /// Unlike the rewards, the cost comes as one NpcReward from the template and is not summed over
    /// stars.
    /// </summary>
    public void InitCost()
    {
        CostIconModel.gameObject.SetActive(false);
        foreach (PveBattleRewardIcon reward in mCostList)
        {
            GameObject.Destroy(reward.gameObject);
        }
        mCostList.Clear();

        ChallengeJim challenge = GameApp.ActivitiesSystem.ChallengeJim;
        JimTreasureTemplate jim_temp = JimTreasureTemplate.GetTemplate(challenge.mCurrentLevel);
        NpcReward npc = jim_temp.GetCost();

        PveBattleRewardIcon crystalIcon = InitCostIcon("Crystal", npc.mCrystal);
        if (crystalIcon != null)
        {
            // A cost the player cannot currently afford has its number recolored with ColorLess;
            // affordable costs keep the label color copied from the template.
            if (!GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, npc.mCrystal))
            {
                crystalIcon.LabelNumber.color = CommonSettings.ColorLess;
            }
            mCostList.Add(crystalIcon);
        }
        PveBattleRewardIcon goldIcon = InitCostIcon("Gold", npc.mGold);
        if (goldIcon != null)
        {
            if (!GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Gold, npc.mGold))
            {
                goldIcon.LabelNumber.color = CommonSettings.ColorLess;
            }
            mCostList.Add(goldIcon);
        }
        PveBattleRewardIcon meatIcon = InitCostIcon("Meat", npc.mMeat);
        if (meatIcon != null)
        {
            if (!GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Meat, npc.mMeat))
            {
                meatIcon.LabelNumber.color = CommonSettings.ColorLess;
            }
            mCostList.Add(meatIcon);
        }
        PveBattleRewardIcon bloodIcon_1 = InitCostIcon("Blood1", npc.mBoold_1);
        if (bloodIcon_1 != null)
        {
            if (!GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Blood1, npc.mBoold_1))
            {
                bloodIcon_1.LabelNumber.color = CommonSettings.ColorLess;
            }
            mCostList.Add(bloodIcon_1);
        }
        PveBattleRewardIcon bloodIcon_2 = InitCostIcon("Blood2", npc.mBoold_2);
        if (bloodIcon_2 != null)
        {
            if (!GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Blood2, npc.mBoold_2))
            {
                bloodIcon_2.LabelNumber.color = CommonSettings.ColorLess;
            }
            mCostList.Add(bloodIcon_2);
        }
        PveBattleRewardIcon bloodIcon_3 = InitCostIcon("Blood3", npc.mBoold_3);
        if (bloodIcon_3 != null)
        {
            if (!GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Blood3, npc.mBoold_3))
            {
                bloodIcon_3.LabelNumber.color = CommonSettings.ColorLess;
            }
            mCostList.Add(bloodIcon_3);
        }
        PveBattleRewardIcon bloodIcon_4 = InitCostIcon("Blood4", npc.mBoold_4);
        if (bloodIcon_4 != null)
        {
            if (!GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Blood4, npc.mBoold_4))
            {
                bloodIcon_4.LabelNumber.color = CommonSettings.ColorLess;
            }
            mCostList.Add(bloodIcon_4);
        }
        PveBattleRewardIcon spiritIcon = InitCostIcon("Spirit", npc.mSpirit);
        if (spiritIcon != null)
        {
            if (!GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Spirit, npc.mSpirit))
            {
                spiritIcon.LabelNumber.color = CommonSettings.ColorLess;
            }
            mCostList.Add(spiritIcon);
        }
        // Heart appears only in the cost list, because InitRewards has no Heart entry.
        PveBattleRewardIcon heartIcon = InitCostIcon("Heart", npc.mHeart);
        if (heartIcon != null)
        {
            if (!GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Heart, npc.mHeart))
            {
                heartIcon.LabelNumber.color = CommonSettings.ColorLess;
            }
            mCostList.Add(heartIcon);
        }
        PveBattleRewardIcon heroPiceIcon = InitCostIcon("HeroPiece", npc.mHeroPiece);
        if (heroPiceIcon != null)
        {
            if (!GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.HeroPiece, npc.mHeroPiece))
            {
                heroPiceIcon.LabelNumber.color = CommonSettings.ColorLess;
            }
            mCostList.Add(heroPiceIcon);
        }

        // Lays out the cost clones, which would otherwise overlap at the template's position.
        TableCost.Reposition();
    }

    /// <summary>
    /// Returns null for zero or negative amounts so the caller skips that resource. Otherwise it
    /// clones the template under the template's parent with the template's scale, sets the sprite
    /// name and the count text, and activates the clone.
    /// </summary>
    PveBattleRewardIcon InitRewardIcon(string icons, int number)
    {
        if (number > 0)
        {
            PveBattleRewardIcon reward = GameObject.Instantiate(RewardIconModel, RewardIconModel.transform.position, Quaternion.identity);
            reward.transform.parent = RewardIconModel.transform.parent;
            // Assigning transform.parent keeps the world scale and so can change the local scale;
            // resetting localScale makes the clone match the template inside the table.
            reward.transform.localScale = RewardIconModel.transform.localScale;
            reward.SpriteIcon.spriteName = icons;
            reward.LabelNumber.text = number + "";
            reward.gameObject.SetActive(true);

            return reward;
        }
        return null;
    }

    /// <summary>
    /// Works like InitRewardIcon but clones CostIconModel, so the icon lands in TableCost's
    /// hierarchy.
    /// </summary>
    PveBattleRewardIcon InitCostIcon(string icons, int number)
    {
        if (number > 0)
        {
            PveBattleRewardIcon cost = GameObject.Instantiate(CostIconModel, CostIconModel.transform.position, Quaternion.identity);
            cost.transform.parent = CostIconModel.transform.parent;
            cost.transform.localScale = CostIconModel.transform.localScale;
            cost.SpriteIcon.spriteName = icons;
            cost.LabelNumber.text = number + "";
            cost.gameObject.SetActive(true);
            return cost;
        }
        return null;
    }

    void OnClickAttack()
    {
        // When the activity is closed, a click does nothing and shows no tip.
        if (GameApp.ActivitiesSystem.ChallengeJim.mIsOpen)
        {
            // The lock check comes before the cost check, so a locked level reports the palace
            // level shortfall even if the player could pay.
            if (GameApp.ActivitiesSystem.ChallengeJim.IsLocked())
            {
                GameApp.GameGui.AddTips(ETipsType.PalaceLevelLess);
            }
            else if (GameApp.ActivitiesSystem.ChallengeJim.IsEnoughCost())
            {
                XTable xUserData = new XTable();
				// The battle type travels in the XTable passed to the Curtain panel.
				xUserData["BattleType"] = (int)EPveBattleType.ChallengeJimHard;
				GameApp.GameGui.OpenUI(EUiPanel.Curtain, xUserData);
            }
            else
            {
                // Reached when the level is unlocked but IsEnoughCost fails.
                GameApp.GameGui.AddTips(ETipsType.JimTreasureCastle_NeedResources);
            }
        }
    }
}
