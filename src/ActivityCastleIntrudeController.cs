/*
 * Shows one level of the CastleIntrude activity: its level number, countdown, earned stars and the
 * summed rewards for the stars not yet earned. Unlike the ChallengeJim panel, it has no cost list
 * and no palace requirement, and its rewards come from ExpeditionaryRewardTemplate. BeforeShow
 * rebuilds the reward icons from a hidden template on every show. PresentData refreshes only the
 * countdown. The attack button starts the battle through the Curtain panel when the player has at
 * least one heart.
 */
using System.Collections.Generic;

using UnityEngine;

public class ActivityCastleIntrudeController : GuiController
{
    public UILabel LabelLevelName;
    public UILabel LabelTimeLeft;
    public GameObject ObjStar1;
    public GameObject ObjStar2;
    public GameObject ObjStar3;
    public UITable TableRewards;
    public PveBattleRewardIcon RewardIconModel;
    public UIButton ButtonAttack;
    /// <summary>
    /// Reward clones kept so that InitRewards can destroy them before it rebuilds, which stops the
    /// icons piling up across shows.
    /// </summary>
    List<PveBattleRewardIcon> mRewardsList = new List<PveBattleRewardIcon>();

    void Start()
    {
        ButtonAttack.onClick.Add(new EventDelegate(OnClickAttack));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        CastleIntrude intrude = GameApp.ActivitiesSystem.CastleIntrude;
        LabelLevelName.text = intrude.mCurrentLevel.ToString();

        // At three stars there is nothing left to earn, so the attack button is hidden.
        ButtonAttack.gameObject.SetActive(intrude.mCurrentStar == 3 ? false : true);

        InitRewards();

        InitStar(intrude.mCurrentStar);
    }

    public override void PresentData(float elapsed)
    {
        // mTimeLeft is cast to int before formatting, so any fractional part is dropped.
        LabelTimeLeft.text = GameWorld.GetTimeString((int)GameApp.ActivitiesSystem.CastleIntrude.mTimeLeft, false);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.ActivityCastleIntrude);
        return true;
    }

    void InitStar(int star)
    {
        // Stars fill cumulatively; e.g. star 1 shows only ObjStar1.
        ObjStar3.SetActive(star >= 3 ? true : false);
        ObjStar2.SetActive(star >= 2 ? true : false);
        ObjStar1.SetActive(star >= 1 ? true : false);
    }

    void InitRewards()
    {
        // The template is hidden so that only the clones show; its clones start inactive too and
        // are activated in InitRewardIcon.
        RewardIconModel.gameObject.SetActive(false);
        foreach (PveBattleRewardIcon reward in mRewardsList)
        {
            GameObject.Destroy(reward.gameObject);
        }
        mRewardsList.Clear();

        CastleIntrude intrude = GameApp.ActivitiesSystem.CastleIntrude;
        ExpeditionaryRewardTemplate expeditionary_temp = ExpeditionaryRewardTemplate.GetTemplate(intrude.mCurrentLevel);
        NpcReward npc = new NpcReward();
        // Adds the rewards of the unearned stars only; e.g. at mCurrentStar 0 it sums stars 1, 2
        // and 3, and at 3 it adds nothing.
        for (int i = (intrude.mCurrentStar + 1); i <= 3; ++i)
        {
            NpcReward reward = expeditionary_temp.GetReward(i);
            npc.AddReward(reward);
        }

        // A resource gets an icon only when its summed amount is positive, because InitRewardIcon
        // returns null otherwise; this list has no HeroPiece entry.
        PveBattleRewardIcon crystalIcon = InitRewardIcon("Crystal", npc.mCrystal);
        if (crystalIcon != null)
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

        // Lays out the clones, which are created at the template's position and would otherwise
        // overlap.
        TableRewards.Reposition();
    }

    PveBattleRewardIcon InitRewardIcon(string icons, int number)
    {
        // Zero or negative amounts produce no icon.
        if (number > 0)
        {
            PveBattleRewardIcon reward = GameObject.Instantiate(RewardIconModel, RewardIconModel.transform.position, Quaternion.identity);
            reward.transform.parent = RewardIconModel.transform.parent;
            // Reparenting keeps the world scale, so the local scale is reset to the template's to
            // match it inside the table.
            reward.transform.localScale = RewardIconModel.transform.localScale;
            reward.SpriteIcon.spriteName = icons;
            reward.LabelNumber.text = number + "";
            reward.gameObject.SetActive(true);
            return reward;
        }
        return null;
    }

    void OnClickAttack()
    {
        if (GameApp.ActivitiesSystem.CastleIntrude.mIsOpen)
        {
            // Entry costs no resource check here, only at least one heart; with none, the energy
            // window opens instead of the battle.
            if (GameApp.GameWorld.PlayerTown.HeartNumber > 0)
            {
                XTable xUserData = new XTable();
                xUserData["BattleType"] = (int)EPveBattleType.CastleIntrude;
                GameApp.GameGui.OpenUI(EUiPanel.Curtain, xUserData);
            }
            else
            {
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetEnergy);
            }
        }
    }
}
