/*
 * Shows the star collection panel for the level id in Levels[0] of a level template: the current
 * star total, three star icons and the reward tied to a chosen star, with an optional share.
 * BeforeShow fills mCollectLevel from that id and hands it to the three star icons. Each icon
 * calls back OnclickGet with its star number, and OnclickGet reads the matching reward from
 * mCollectLevel, so BeforeShow must run first. Level map ray hits are off while the panel is
 * shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class PveGetStarController : GuiController
{
    public UILocalize LabelLevelName;

    public UILabel LabelStarNow;

    public PveGetStarIcon StarIcon1;
    public PveGetStarIcon StarIcon2;
    public PveGetStarIcon StarIcon3;

    private LevelTemplate mLevelTemplate;
    private CollectLevel mCollectLevel;

    public UIButton ButtonShare;
    public UILabel LabelShareReward;
    public UILabel LabelStarNumber;

    public UITable TableRewards;
    public PveBattleRewardIcon RewardModel;
    private List<PveBattleRewardIcon> mRewardsList = new List<PveBattleRewardIcon>();


    void Start()
    {
        // Each star icon reports its star number through ActionGet, and one handler serves all
        // three icons.
        StarIcon1.ActionGet = OnclickGet;
        StarIcon2.ActionGet = OnclickGet;
        StarIcon3.ActionGet = OnclickGet;
        ButtonShare.onClick.Add(new EventDelegate(OnclickShare));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        int level = Attribute.Int("templateId");
        mLevelTemplate = LevelTemplate.GetTemplate(level);
        int templateid = mLevelTemplate.Levels[0];
        int star = GameApp.GameWorld.PlayerTown.mNpcManager.GetStar(templateid);
        // For example, 5 stars against a maximum of 9 shows "5/9"; the maximum comes from
        // BigLevelStarMax for the same id.
        LabelStarNow.text = star + "/" + LevelTemplate.BigLevelStarMax[templateid];
        mCollectLevel = GameApp.GameWorld.PlayerTown.mNpcManager.GetCollectLevel(templateid);

        // Each icon gets the collect data, its own index from 1 to 3 and the current star total.
        StarIcon1.InitInfo(mCollectLevel, 1, star);
        StarIcon2.InitInfo(mCollectLevel, 2, star);
        StarIcon3.InitInfo(mCollectLevel, 3, star);
        LabelLevelName.SetKey("Stage" + templateid);

        // Unlocking uses the full template id, not Levels[0].
        GameApp.GameWorld.PlayerTown.mNpcManager.UnlockUnBattleLevel(level);
        GameApp.GuildSystem.PveLevelManager.CloseRayHit();
    }
    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        GameApp.GuildSystem.PveLevelManager.StartRayHit();
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.PveGetStar);
        return true;
    }

    public void OnclickGet(int star)
    {
        ButtonShare.gameObject.SetActive(CommonSettings.IsOpenShare);
        // star is 1-based, so star 1 reads Reward[0] and star 3 reads Reward[2].
        NpcReward reward = mCollectLevel.Reward[star - 1];
        InitReward(reward);

        // The star total text is copied into LabelStarNumber, which is later passed to the share
        // call.
        LabelStarNumber.text = LabelStarNow.text;
        LabelShareReward.text = SocialShareTemplate.GetTemplate(6).Crystal + string.Empty;
        GameApp.GuildSystem.PveLevelManager.UpdatePveLevelInfo();
    }

    /// <summary>
    /// Clears the previous clones, then adds one icon for each positive amount among eight reward
    /// kinds, in a fixed order.
    /// </summary>
    private void InitReward(NpcReward reward)
    {
        RewardModel.gameObject.SetActive(false);
        foreach (PveBattleRewardIcon icon in mRewardsList)
        {
            Destroy(icon.gameObject);
        }
        mRewardsList.Clear();

        PveBattleRewardIcon crystalIcon = InitRewardIcon("Crystal", reward.mCrystal);
        if (crystalIcon != null) mRewardsList.Add(crystalIcon);
        PveBattleRewardIcon goldIcon = InitRewardIcon("Gold", reward.mGold);
        if (goldIcon != null) mRewardsList.Add(goldIcon);
        PveBattleRewardIcon meatIcon = InitRewardIcon("Meat", reward.mMeat);
        if (meatIcon != null) mRewardsList.Add(meatIcon);
        PveBattleRewardIcon blood1Icon = InitRewardIcon("Blood1", reward.mBoold_1);
        if (blood1Icon != null) mRewardsList.Add(blood1Icon);
        PveBattleRewardIcon blood2Icon = InitRewardIcon("Blood2", reward.mBoold_2);
        if (blood2Icon != null) mRewardsList.Add(blood2Icon);
        PveBattleRewardIcon blood3Icon = InitRewardIcon("Blood3", reward.mBoold_3);
        if (blood3Icon != null) mRewardsList.Add(blood3Icon);
        PveBattleRewardIcon blood4Icon = InitRewardIcon("Blood4", reward.mBoold_4);
        if (blood4Icon != null) mRewardsList.Add(blood4Icon);
        PveBattleRewardIcon spiritIcon = InitRewardIcon("Spirit", reward.mSpirit);
        if (spiritIcon != null) mRewardsList.Add(spiritIcon);

        TableRewards.Reposition();

    }
    /// <summary>
    /// Returns null for amounts of zero or below, and the caller adds only non-null icons to
    /// mRewardsList.
    /// </summary>
    private PveBattleRewardIcon InitRewardIcon(string icons, int number)
    {
        if (number > 0)
        {
            PveBattleRewardIcon reward = GameObject.Instantiate(RewardModel, RewardModel.transform.position, Quaternion.identity);
            reward.transform.parent = RewardModel.transform.parent;
            reward.transform.localScale = RewardModel.transform.localScale;
            reward.SpriteIcon.spriteName = icons;
            reward.LabelNumber.text = number + string.Empty;
            reward.gameObject.SetActive(true);
            return reward;
        }
        return null;
    }

    private void OnclickShare()
    {
        // On Kakao the button hides as soon as it is pressed; on other channels it hides only when
        // the share callback reports success.
        if (CommonSettings.IsKakaoChannel)
        {
            ButtonShare.gameObject.SetActive(false);
        }
        // The share gets the level name text from the UILabel on LabelLevelName's object, along
        // with the copied star total.
        GameApp.ActivitiesSystem.Share(EShareType.ColletLevel, string.Empty, (bool result) =>
        {
            if (result)
            {
                ButtonShare.gameObject.SetActive(false);
            }
        },
            LabelLevelName.transform.GetComponent<UILabel>().text,
            LabelStarNumber.text);
    }
}
