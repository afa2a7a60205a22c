/*
 * Shows the briefing panel for one PVE level before battle: stars earned, rewards, level rules and
 * friends linked to the level. It then starts the fight or sends the player to another panel.
 * BeforeShow reads the templateId attribute into mTempalte, and every builder and click handler
 * reads that field, so BeforeShow must run first. Each section is rebuilt on every showing: the
 * clones from the last showing are destroyed, a hidden model object is cloned once per item under
 * the model's parent, and the owning table is repositioned. Level map ray hits are turned off
 * while the panel is shown and turned back on when it hides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PveBattleController : GuiController
{

    public UILocalize LabelLevelName;

    public GameObject ObjStar1;
    public GameObject ObjStar2;
    public GameObject ObjStar3;

    public UITable TabelRewards;                                //奖励表格
    public PveBattleRewardIcon RewardModel;                     //一个奖励
    public UITable TableRewardsChance;                          //概率奖励表格
    public PveBattleRewardIcon RewardChanceModel;               //一个概率奖励

    public UITable TableRules;                  //规则表格
    public UILocalize LocalizeRulesModel;

    public UIButton ButtonBattle;

    public UILabel LabelAttack;                 //当前模式
    public UILabel LabelDefense;

    public GameObject ObjFriendsRoot;             //玩家

    public UITable TableFrinds;
    public PveFriendIcon FriendIconModel;

    public UIButton ButtonFriendInvite;

    /// <summary>
    /// Set in BeforeShow. Levels[0] and Levels[1] feed the star lookup, the level name and the
    /// normal reward query, while TemplateID keys the rules, friends, chance rewards and battle
    /// start.
    /// </summary>
    private LevelTemplate mTempalte;
    /// <summary>
    /// Compared against 1, 2 and 3 to light the star objects, and against 3 to choose the reward
    /// mode.
    /// </summary>
    private int mStar;


    /// <summary>
    /// These lists hold the clones made by the last build of each section, so the next build can
    /// destroy them before cloning again.
    /// </summary>
    private List<UILocalize> mRulesList = new List<UILocalize>();
    private List<PveBattleRewardIcon> mRewardsList = new List<PveBattleRewardIcon>();
    private List<PveBattleRewardIcon> mRewardsChanceList = new List<PveBattleRewardIcon>();
    private List<PveFriendIcon> mFriendsList = new List<PveFriendIcon>();

    /// <summary>
    /// Start runs once per component, so the handlers are added once and reopening the panel does
    /// not stack duplicate delegates.
    /// </summary>
    void Start()
    {
        ButtonBattle.onClick.Add(new EventDelegate(OnclickBattle));
        ButtonFriendInvite.onClick.Add(new EventDelegate(OnclickInvite));
    }
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        // The level comes from the templateId attribute given when the panel is opened, and it
        // must be read before InitLevelInfo, which depends on it.
        mTempalte = LevelTemplate.GetTemplate(Attribute.Int("templateId"));
        InitLevelInfo();
        // Turned off here and back on in BeforeHidden, so the two calls stay balanced over each
        // show and hide.
        GameApp.GuildSystem.PveLevelManager.CloseRayHit();
        if (null != ButtonFriendInvite)
        {
            // Hides the invite button's parent on the Kakao channel; InitFriend, which runs
            // earlier, may also hide the button itself on the Tencent China Android channel.
            ButtonFriendInvite.transform.parent.gameObject.SetActive(!CommonSettings.IsKakaoChannel);
        }

    }
    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        GameApp.GuildSystem.PveLevelManager.StartRayHit();
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.PveBattle);
        return true;
    }


    private void InitLevelInfo()
    {
        // Stars for the pair Levels[0], Levels[1]. For example, 2 turns on ObjStar1 and ObjStar2
        // and leaves ObjStar3 off.
        mStar = GameApp.GameWorld.PlayerTown.mNpcManager.GetStar(mTempalte.Levels[0], mTempalte.Levels[1]);
        ObjStar1.SetActive(mStar >= 1 ? true : false);
        ObjStar2.SetActive(mStar >= 2 ? true : false);
        ObjStar3.SetActive(mStar >= 3 ? true : false);

        // The name key is derived from Levels[0], and Levels[1] is passed to it as a text
        // argument.
        LabelLevelName.SetKey(LevelTemplate.LevelNameKey(mTempalte.Levels[0]), mTempalte.Levels[1] + string.Empty);
        // Rewards are built after mStar is set, because InitReward chooses its mode from it.
        InitReward();
        InitRules();

        // The defense label is shown and the attack label is hidden whatever the level type.
        LabelAttack.gameObject.SetActive(false);
        LabelDefense.gameObject.SetActive(true);

        InitFriend();
    }
    private void InitReward()
    {
        // The model is hidden so that only clones show. Old clones are detached before Destroy
        // because Destroy only takes effect at frame end, and the Reposition calls below would
        // otherwise still lay them out.
        RewardModel.gameObject.SetActive(false);
        foreach (PveBattleRewardIcon icon in mRewardsList)
        {
            icon.transform.parent = null;
            Destroy(icon.gameObject);
        }
        mRewardsList.Clear();

        RewardChanceModel.gameObject.SetActive(false);
        foreach (PveBattleRewardIcon icon in mRewardsChanceList)
        {
            icon.transform.parent = null;
            Destroy(icon.gameObject);
        }
        mRewardsChanceList.Clear();

        NpcManager manager = GameApp.GameWorld.PlayerTown.mNpcManager;
        // Below three stars the main table lists the normal reward for Levels[0], Levels[1]. At
        // three stars it lists hero-exp chance rewards, queried with 3, and the chance table gets
        // the Blood1 item.
        if (mStar < 3)
        {
            InitRewardIcon(manager.GetCanReward(mTempalte.Levels[0], mTempalte.Levels[1]));
        }
        else
        {
            InitRewardIcon(manager.GetCanRewardChanceHeroExp(mTempalte.TemplateID, 3));
            InitRewardChanceIcon(manager.GetCanRewardChanceBlood(mTempalte.TemplateID));
        }

        // Both tables are repositioned even when one got no clones, so a table emptied above is
        // laid out again too.
        TabelRewards.Reposition();
        TableRewardsChance.Reposition();
    }
    /// <summary>
    /// One icon is made per reward field, in this fixed order, and fields at zero or below produce
    /// no icon.
    /// </summary>
    private void InitRewardIcon(NpcReward reward)
    {
        InitRewardIcon("Crystal", reward.mCrystal);
        InitRewardIcon("Gold", reward.mGold);
        InitRewardIcon("Meat", reward.mMeat);
        InitRewardIcon("Level", reward.mPlayerExp);
        InitRewardIcon("HeroExp", reward.mHeroExp);
        InitRewardIcon("Blood1", reward.mBoold_1);
        InitRewardIcon("Blood2", reward.mBoold_2);
        InitRewardIcon("Blood3", reward.mBoold_3);
        InitRewardIcon("Blood4", reward.mBoold_4);
        InitRewardIcon("Spirit", reward.mSpirit);
        InitRewardIcon("HeroPiece", reward.mHeroPiece);

        // The building speed-up sprites come from the NGUIBig2 atlas; all other rewards use the
        // default NGUI atlas.
        InitRewardIcon("BuildSpeedy_1", reward.mSpeederBuilding_1, "NGUIBig2");
        InitRewardIcon("BuildSpeedy_2", reward.mSpeederBuilding_2, "NGUIBig2");
        InitRewardIcon("BuildSpeedy_3", reward.mSpeederBuilding_3, "NGUIBig2");
    }
    private void InitRewardIcon(string icons, int number, string atls = "NGUI")
    {
        // For example, mGold 0 creates nothing, while mGold 250 clones RewardModel with the Gold
        // sprite and the label "250".
        if (number > 0)
        {
            PveBattleRewardIcon reward = GameObject.Instantiate(RewardModel, RewardModel.transform.position, Quaternion.identity);
            reward.transform.parent = RewardModel.transform.parent;
            reward.transform.localScale = RewardModel.transform.localScale;

            var atl = GameGui.GetAtlas(atls);
            reward.SpriteIcon.atlas = atl;
            reward.SpriteIcon.spriteName = icons;
            // HeroExp has two sprite versions, and the Chinese language uses HeroExp2.
            if (icons.Contains("HeroExp"))
            {
                if (GameApp.msLanguage == LanguageType.Chinese)
                    reward.SpriteIcon.spriteName = "HeroExp2";
                else
                    reward.SpriteIcon.spriteName = "HeroExp";
            }

            reward.LabelNumber.text = number + string.Empty;
            reward.gameObject.SetActive(true);
            mRewardsList.Add(reward);
        }
    }

    /// <summary>
    /// Only the Blood1 amount of this reward is read.
    /// </summary>
    private void InitRewardChanceIcon(NpcReward reward)
    {

        InitRewardChanceIcon("Blood1", reward.mBoold_1);
    }
    /// <summary>
    /// Unlike InitRewardIcon, this keeps the model's atlas and shows "?" instead of the amount.
    /// </summary>
    private void InitRewardChanceIcon(string icons, int number)
    {
        if (number > 0)
        {
            PveBattleRewardIcon reward = GameObject.Instantiate(RewardChanceModel, RewardChanceModel.transform.position, Quaternion.identity);
            reward.transform.parent = RewardChanceModel.transform.parent;
            reward.transform.localScale = RewardChanceModel.transform.localScale;
            reward.SpriteIcon.spriteName = icons;
            reward.LabelNumber.text = "?";
            reward.gameObject.SetActive(true);
            mRewardsChanceList.Add(reward);
        }
    }

    private void InitRules()
    {
        LocalizeRulesModel.gameObject.SetActive(false);
        // These rule labels are unparented before being destroyed, like the reward icons.
        foreach (UILocalize local in mRulesList)
        {
            local.transform.parent = null;
            Destroy(local.gameObject);
        }
        mRulesList.Clear();


        // Attack levels read AttackRuleType from each rule, and all other level types read
        // DefenseRuleType.
        List<Rule> mRules = NpcManager.GetRulesDic(mTempalte.TemplateID);
        List<NpcDefenseRuleType> defenseRules = new List<NpcDefenseRuleType>();
        // On defense levels a rule type already shown is skipped, so each defense rule appears
        // once. The SendStart type is skipped on defense levels, so it gets no row.
        foreach (Rule rule in mRules)
        {
            if (defenseRules.Contains(rule.DefenseRuleType))
                continue;
            if (mTempalte.LevelType != LevelType.PlayerAttack && rule.DefenseRuleType == NpcDefenseRuleType.SendStart)
                continue;
            // A row is cloned before the switch, so an attack rule whose type matches no case
            // still gets a row that keeps the model's key.
            UILocalize local = GameObject.Instantiate(LocalizeRulesModel, LocalizeRulesModel.transform.position, Quaternion.identity);
            local.transform.parent = LocalizeRulesModel.transform.parent;
            local.transform.localScale = LocalizeRulesModel.transform.localScale;
            local.gameObject.SetActive(true);
            mRulesList.Add(local);

            if (mTempalte.LevelType == LevelType.PlayerAttack)
            {

                switch (rule.AttackRuleType)
                {
                    case NpcAttackRuleType.NumberMax:
                        // NumberMax passes Values[0] as the text argument.
                        int maxNumber = rule.Values[0];
                        local.SetKey("OnlyUseNumber", maxNumber + string.Empty);
                        break;
                    case NpcAttackRuleType.NoMagic:
                        // The NotUseMagic key always gets five arguments. Values fill the first
                        // slots and the rest become empty strings, and values past the fifth are
                        // not read. For example, Values [4, 9] gives the name keys of magic types
                        // 4 and 9, then three empty strings; each name key comes from the [1]
                        // entry of MagicDic.
                        object[] objm = new object[5];
                        for (int i = 0; i < objm.Length; i++)
                        {
                            if (i < rule.Values.Count)
                            {
                                int magicType = rule.Values[i];
                                objm[i] = MagicTemplate.MagicDic[(EMagicType)magicType][1].NameKey;
                            }
                            else
                            {
                                objm[i] = string.Empty;
                            }
                        }
                        Debug.Log("NotUseMagic:" + objm);
                        local.SetKey("NotUseMagic", objm);
                        break;
                    case NpcAttackRuleType.NoHero:
                        // The same scheme with four slots, naming heroes through the
                        // ExtendTemplate of HeroDic's [1] entry.
                        object[] objh = new object[4];
                        for (int i = 0; i < objh.Length; i++)
                        {
                            if (i < rule.Values.Count)
                            {
                                int heroType = rule.Values[i];
                                objh[i] = MonsterTemplate.HeroDic[(EHeroType)heroType][1].ExtendTemplate.NameKey;
                            }
                            else
                            {
                                objh[i] = string.Empty;
                            }
                        }
                        local.SetKey("NotUseHero", objh);
                        break;
                    case NpcAttackRuleType.NoMonster:
                        // Five slots, with monsters named through MonsterDic the same way as
                        // heroes.
                        object[] objms = new object[5];
                        for (int i = 0; i < objms.Length; i++)
                        {
                            if (i < rule.Values.Count)
                            {
                                int monsterType = rule.Values[i];
                                objms[i] = MonsterTemplate.MonsterDic[(EMonsterType)monsterType][1].ExtendTemplate.NameKey;
                            }
                            else
                            {
                                objms[i] = string.Empty;
                            }
                        }
                        local.SetKey("NotUseMonster", objms);
                        break;
                }
            }
            else
            {
                if (rule.DefenseRuleType != NpcDefenseRuleType.SendStart)    //不显示初始小护卫兵
                {
                    // The key is built from the rule type's number, so type 2 uses DefenseRule2.
                    // The type is then recorded so that later rules of the same type are skipped.
                    local.SetKey("DefenseRule" + (int)rule.DefenseRuleType);
                    defenseRules.Add(rule.DefenseRuleType);
                }
            }
        }
        TableRules.Reposition();
    }

    private void InitFriend()
    {
        // With sharing off, the whole friend area is hidden and the method returns before the old
        // friend icons are cleared.
        if (!CommonSettings.IsOpenShare)
        {
            ObjFriendsRoot.SetActive(false);
            return;
        }

        if (CommonSettings.ServerType == EChannelType.Android_Tencent_China)
        {
            ButtonFriendInvite.gameObject.SetActive(false);
        }

        FriendIconModel.gameObject.SetActive(false);

        foreach (PveFriendIcon icon in mFriendsList)
        {
            Destroy(icon.gameObject);
        }
        mFriendsList.Clear();
        // Friends are listed only when FriendSystem has an entry for this template id; otherwise
        // the list stays empty and the table is not repositioned.
        if (GameApp.FriendSystem.mLevelDic.ContainsKey(mTempalte.TemplateID))
        {
            List<Friend> friends = GameApp.FriendSystem.mLevelDic[mTempalte.TemplateID];
            foreach (Friend friend in friends)
            {
                PveFriendIcon icon = GameObject.Instantiate(FriendIconModel, FriendIconModel.transform.position, Quaternion.identity);
                // On the Kakao channel the icon is shown without InitPlayer; on other channels it
                // is filled from the friend's FBPlayer.
                if (CommonSettings.IsKakaoChannel)
                {
                }
                else
                {
                    FBPlayer player = friend.mPlayer;
                    icon.InitPlayer(player);
                }

                icon.transform.parent = FriendIconModel.transform.parent;
                icon.transform.localScale = FriendIconModel.transform.localScale;

                icon.gameObject.SetActive(true);
                mFriendsList.Add(icon);
            }
            TableFrinds.Reposition();
        }
    }


    public void OnclickBattle()
    {
        LevelTemplate template = LevelTemplate.GetTemplate(mTempalte.TemplateID);
        // While NGController.mIsNGing is set, the level with template id 2 cannot be started from
        // here.
        if (NGController.mIsNGing && template.TemplateID == 2)
        {
            return;
        }
        // An attack level cannot start with zero MonsterPopula and no battle heroes; in that case
        // the no-monster window opens.
        if (template.LevelType == LevelType.PlayerAttack && GameApp.GameWorld.PlayerTown.MonsterPopula == 0
            && GameApp.GameWorld.PlayerTown.GetBattleHero().Count == 0)
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowNoMonster);    //劳模魔王出战
            return;
        }

        // A start needs HeartNumber above zero; with none, the energy window opens and no battle
        // is set up.
        if (GameApp.GameWorld.PlayerTown.HeartNumber > 0)
        {
            // The battle is initialised before the Curtain panel opens, and the Curtain receives
            // the battle type and template id in an XTable.
            GameApp.GameWorld.PlayerTown.mNpcManager.InitBattle(template.TemplateID);

            XTable table = new XTable();
            table["BattleType"] = (int)BattleType.Npc;
            table["TemplateId"] = template.TemplateID;
            GameApp.GameGui.OpenUI(EUiPanel.Curtain, table);
        }
        else
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetEnergy);
        }
    }




    public void OnclickInvite()
    {
        FBController.Invite(null);
    }

}
