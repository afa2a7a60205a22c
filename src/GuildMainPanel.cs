/*
 * Drives the guild main window: the banner, level and experience header, the guild-territory
 * battle activity area, the technology grid, three member ranking tables, the join-application
 * list and a pooled internal challenge ranking. Start wires the buttons and toggles and subscribes
 * to the challenge-rank event. InitGuild then builds every section from
 * GameApp.GuildSystem.MyGuild and stores this panel's methods in GuildSystem hooks, so later data
 * changes rebuild or patch the matching section. Most list sections follow one pattern: destroy
 * the previous clones, clone a hidden template once per data item under the template's parent,
 * then Reposition the UITable. Update runs every frame to tick countdown labels, to refresh the
 * activity every 30 seconds during combat, and to move the battle state from CoolDown to Ready
 * when the declare cooldown runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GuildMainPanel : MonoBehaviour
{
	/// <summary>
	/// Header widgets, filled by InitBaseInfo.
	/// </summary>
	public UISprite SpriteFlagBG;
	public UISprite SpriteFlagIcon;
	public UILabel LabelMedalTotal;
	public UILabel LabelGuildLevel;
	public UILabel LabelGuildExp;
	public UISlider SliderGuildExp;
	public UILabel LabelGuildNotice;
	public UIButton ButtonSearch;
	public UIButton ButtonSetting;
	
	/// <summary>
	/// Tab toggles; each change handler redraws its tab only when the toggle is switched on.
	/// </summary>
	public UIToggle ToggleActivity;
	public UIToggle ToggleTech;
	public UIToggle ToggleMembers;
	public UIButton ButtonClose;
	public UIButton Black;
	public UILabel LabelToogleApplyTips;
	public UILabel LabelGuildId;
	public UISprite CountryFlag;
	/// <summary>
	/// Combat view; its end-time label is rewritten in Update while this object is visible.
	/// </summary>
	public GameObject ObjBeginning;
	public GameObject ActivityPicture;
	public UITable TableDomainBattleRank;
	/// <summary>
	/// Hidden template, cloned once per guild in the combat ranking.
	/// </summary>
	public DomainBattleGuildIcon DBGuildIconModel;
	/// <summary>
	/// Reward rows for ranks 1 to 3, with rank 4 in DBRankIcon_4 below; all four are filled in the
	/// Combating branch of InitActivity.
	/// </summary>
	public DomainBattleRankIcon DBRankIcon_1;
	public DomainBattleRankIcon DBRankIcon_2;
	public DomainBattleRankIcon DBRankIcon_3;
	public UILabel LabelBattleEndTime;
	public GameObject LabelBattleEndTimeObj;
	public GameObject LabelWaitingIssueObj;
	public DomainBattleRankIcon DBRankIcon_4;
	public UIButton ButtonBattleInfo;
	/// <summary>
	/// Shown only in the Combating state.
	/// </summary>
	public GameObject TipsRedIcon;
	public GameObject NoActivityObj;

	//联盟领地战界面
	public GameObject ObjClosed;
	
	/// <summary>
	/// Countdown to the next activity, rewritten each frame while ObjClosed is visible.
	/// </summary>
	public UILabel LabelNextTimeLeft;
	public GameObject ObjReady;
	public UIButton ButtonBattle;
	public GameObject ReadyOneButton;
	
	public GameObject ObjWaiting;
	public GameObject ObjActivityEnding;
	
	public GameObject ObjCoolDown;
	/// <summary>
	/// Declare cooldown countdown, rewritten each frame while ObjCoolDown is visible.
	/// </summary>
	public UILabel LabelCoolDownTime;
	/// <summary>
	/// Seconds left until the next periodic activity refresh in Update. It counts down only while
	/// IsStartUpdate is set, and is reset to 30 after each refresh and to 0 in OnEnable.
	/// </summary>
	public float MtimeToUpdate = 30;
	/// <summary>
	/// Set only by InitActivity: true in the Combating state, false in Close, Ready, Waiting and
	/// ActivityEnding. The CoolDown branch leaves it unchanged.
	/// </summary>
	private bool IsStartUpdate = false;
	/// <summary>
	/// Lets Update run its battle-ended branch once. Update clears it after hiding the in-battle
	/// widgets and sets it again when the state moves from CoolDown to Ready.
	/// </summary>
	public bool DoOneTime = true;
	/// <summary>
	/// Set in Start and cleared after the first replay-list click, so the three replay queries in
	/// OnclickReplayList go out only once per Start.
	/// </summary>
	private bool DoOnceSymbol;
	/// <summary>
	/// Gates Update's CoolDown-to-Ready switch. Start sets it and the switch clears it, so within
	/// this class the switch runs once per Start.
	/// </summary>
	public bool CountDownSymble = true;
	public GuildDomainBattleStart GuildDomainBattleStart;
	
	// 科技列表
	public UITable TableTchnology;
	/// <summary>
	/// Hidden template for technology icons.
	/// </summary>
	public GuildTechnologyIcon GuildTechnologyIconModel;
	/// <summary>
	/// One cloned icon per technology type, keyed so UpdateTechnologyInfo can reach an icon from a
	/// template id's type.
	/// </summary>
	private Dictionary<EGuildTechType, GuildTechnologyIcon> mTechnologyIcons = new Dictionary<EGuildTechType, GuildTechnologyIcon>();
	public GuildTechnologyStatistics GuildTechnologyStatistics;
	public GuildUpgradeSuccess GuildUpgradeSuccess;
	
	// 成员列表
	public UIToggle ToggleRankMedal;
	public UITable TableRankMedal;
	/// <summary>
	/// Hidden templates for the three member ranking tables; each member gets one clone of each.
	/// </summary>
	public GuildMemberRankIcon GuildMemberRankMedalModel;
	public UIToggle ToggleRankContribute;
	public UITable TableRankContribute;
	public GuildMemberRankIcon GuildMemberRankContributeModel;
	
	public UIToggle ToggleWorldBoss;
	public UITable TableRankWorldBoss;
	public GuildMemberRankIcon GuildMemberRankWorldBossModel;
	/// <summary>
	/// Holds medal, contribution and world boss icons together, three per member, so one pass
	/// destroys or updates them all.
	/// </summary>
	private List<GuildMemberRankIcon> mMemberRankIcons = new List<GuildMemberRankIcon>();


	// 最近加入
	public UILabel LabelApplyCount;
	public UITable TableApply;
	/// <summary>
	/// Hidden template for application rows.
	/// </summary>
	public GuildApplyIcon GuildApplyIconModel;
	/// <summary>
	/// Clones shown in the application list; InitApply rebuilds it and AddApply appends to it.
	/// </summary>
	private List<GuildApplyIcon> mAppliesIcon = new List<GuildApplyIcon>();
	public UIToggle ToggleApply;
	public UILabel LabelApplyNews;
	public GameObject NoApplyNews;
    public UIButton ButtonReplayList;
    //盟地图成员
	private List<DomainBattleGuildIcon> mGuildRankIcon = new List<DomainBattleGuildIcon>();
 
    /// <summary>
    /// Template for challenge rank rows. It is kept hidden, and its parent holds the UITable that
    /// lays the clones out.
    /// </summary>
    public GuildMemberChallengeRankInfo challengeRankInfoTemplate;
    /// <summary>
    /// Challenge rank entries now on screen; each one came from CreateMemberChallengeRankInfO.
    /// </summary>
    private List<GuildMemberChallengeRankInfo> m_challengeRanks = new List<GuildMemberChallengeRankInfo>();
    /// <summary>
    /// 缓存的排行准备进入池
    /// </summary>
    private const int MAX_RANK_CACHED_COUNT = 7;
    /// <summary>
    /// Hidden entries kept for reuse, never more than MAX_RANK_CACHED_COUNT, a limit that
    /// ReleaseMemberChallengeRankInfo enforces.
    /// </summary>
    private List<GuildMemberChallengeRankInfo> m_unusedRanks = new List<GuildMemberChallengeRankInfo>();
    

	//联盟帮会数量不足时提示
	public UILocalize NoEnoughPlayer;
	/// <summary>
	/// Shown by OnclickDomainBattle when the guild has too few members to declare.
	/// </summary>
	public GameObject NoEnoughPlayerObj;
	// Use this for initialization
	void Start ()
	{
        // The template is hidden so only its clones show in the challenge table; it stays as the
        // source for Instantiate.
        if (null != challengeRankInfoTemplate)
        {
            challengeRankInfoTemplate.gameObject.SetActive(false);
        }
		ButtonSearch.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickSearch)));
		ButtonSetting.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickSetting)));
		ButtonBattleInfo.onClick.Add(new EventDelegate(OnclickBattle));
		
		GuildApplyIconModel.gameObject.SetActive(false);
		DBGuildIconModel.gameObject.SetActive(false);
		ToggleActivity.onChange.Add(new EventDelegate(new EventDelegate.Callback(OnChangeActivity)));
		ToggleTech.onChange.Add(new EventDelegate(new EventDelegate.Callback(OnChangeTech)));
		ToggleMembers.onChange.Add(new EventDelegate(new EventDelegate.Callback(OnChangeMembers)));
		ToggleWorldBoss.onChange.Add(new EventDelegate(new EventDelegate.Callback(OnChangeWorldBoss)));
		ToggleRankMedal.onChange.Add(new EventDelegate(new EventDelegate.Callback(OnChangeRankMedal)));
		ToggleRankContribute.onChange.Add(new EventDelegate(new EventDelegate.Callback(OnChangeRankContribute)));
		ButtonBattle.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickDomainBattle)));
		ButtonClose.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickClose)));
		Black.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickClose)));
        ButtonReplayList.onClick.Add(new EventDelegate(OnclickReplayList));
		// OnGetGuildChallengeRanks rebuilds the challenge table each time this event fires.
		GameApp.GuildSystem.getChallengeRank += OnGetGuildChallengeRanks;	
		CountDownSymble = true;
        DoOnceSymbol = true;
	}
	void OnEnable()
	{
		// Zero makes the first Update after enabling trigger the periodic refresh at once,
		// provided IsStartUpdate is still true.
		MtimeToUpdate = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		// Each countdown label is rewritten every frame only while its state object is visible.
		// The times are cast to int seconds before formatting.
		if(ObjClosed.activeInHierarchy==true)
		{
			LabelNextTimeLeft.text = GameWorld.GetTimeString((int)GameApp.GuildSystem.UnionActivityControl.GetNextActivityCountDownTime(), false);
		}
		if(ObjCoolDown.activeInHierarchy==true)
		{
			LabelCoolDownTime.text = GameWorld.GetTimeString((int)GameApp.GuildSystem.UnionActivityControl.GetDeclareCoolDownTime(), false);
		}
		
		if(ObjBeginning.activeInHierarchy==true)
		{
			LabelBattleEndTime.text = GameWorld.GetTimeString((int)GameApp.GuildSystem.UnionActivityControl.GetBattleEndCountDownTime(), false);
        }

        // Periodic refresh during combat. After 30 seconds of frames, for example 1800 frames at
        // 60 fps, it re-queries the activity and rebuilds it through the Guild panel's
        // GuildMainPanel.InitActivity.
        if (IsStartUpdate == true)
        {
            MtimeToUpdate -= Time.deltaTime;
            if (MtimeToUpdate < 0)
            {
                Debug.Log("刷新界面信息");
                GuildController GuildUI = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
                GameApp.GuildSystem.CheckActivityQuery(GuildUI.GuildMainPanel.InitActivity);
                MtimeToUpdate = 30;
            }
        }
        // When the declare cooldown reaches zero while the state is still CoolDown, the client
        // sets the state to Ready itself and redraws. It then restores the battle info button and
        // the end-time label for the next battle.
        if (GameApp.GuildSystem.UnionActivityControl.GetDeclareCoolDownTime() <= 0
            && GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.CoolDown)
        {
            if (CountDownSymble == false)
            {
                // This return ends the whole Update for the frame, so the battle-ended check below
                // is also skipped while this condition holds.
                return;
            }
            Debug.Log("冷却时间结束切换状态为ready");
            GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus = EDomainBattleState.Ready;
            GuildController GuildUI = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
            GuildUI.GuildMainPanel.InitActivity();
            ButtonBattleInfo.gameObject.SetActive(true);
            LabelBattleEndTimeObj.SetActive(true);
            LabelWaitingIssueObj.SetActive(false);
            CountDownSymble = false;
            DoOneTime = true;
        }
        // When the battle end countdown runs out in Combating, this hides the in-battle widgets
        // and shows the waiting label. DoOneTime keeps it from repeating every frame.
        if (GameApp.GuildSystem.UnionActivityControl.GetBattleEndCountDownTime() <= 0 && GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Combating && DoOneTime)
        {
            GameApp.GuildSystem.UnionActivityControl.UIActivityBattleIn.SetActive(false);
            ButtonBattleInfo.gameObject.SetActive(false);
            LabelBattleEndTimeObj.SetActive(false);
            LabelWaitingIssueObj.SetActive(true);
            DoOneTime = false;
        }
	}

	/// <summary>
	/// Does nothing without MyGuild. Each section is built once here, and its refresh method is
	/// stored in a GuildSystem hook. The hooks are plain assignments, so they replace whatever
	/// handler was there before.
	/// </summary>
	public void InitGuild()
	{
		if(GameApp.GuildSystem.MyGuild!=null)
		{
			InitBaseInfo();
			GameApp.GuildSystem.mActionBaseChange = this.InitBaseInfo;

            InitActivity();
            // Technology icons are built only after QueryGuildTech answers, and the change hook is
            // set in the same callback, after the icons exist.
            GameApp.GuildSystem.QueryGuildTech(() =>
            {

                InitTechnologyInfo();
                GameApp.GuildSystem.mActionTechChange = this.UpdateTechnologyInfo;
            });
 
			InitMembers();
			GameApp.GuildSystem.mActionNewMember = this.InitMembers;
			GameApp.GuildSystem.mActionQuitMember = this.InitMembers;
			GameApp.GuildSystem.mActionPositionChange = this.UpdateMembersPosition;
			// Both application badges start hidden; UpdateApplyNews shows them again once
			// applications are loaded and counted.
			LabelApplyNews.parent.gameObject.SetActive(false);
			
			LabelToogleApplyTips.parent.gameObject.SetActive(false);
			// Applications are queried, and their hooks set, only for a position whose template
			// allows personnel matters.
			if(GuildPositionTemplate.PositionDic[GameApp.GuildSystem.MyGuild.MyMemberInfo.PositionType].CouldPersonnelMatters == true)
			{
				GameApp.GuildSystem.QueryGuildApply(()=>
				{
					InitApply();
					GameApp.GuildSystem.mActionAddApply = this.AddApply;
					GameApp.GuildSystem.mActionDelApply = this.InitApply;
				});
			}
		}
	}

	public void UpdateApplyInfo()
	{
		InitApply();
	}
	/// <summary>
	/// 退出后调用
	/// </summary>
	public void ClearGuild()
	{
		
	}
	
	/// <summary>
	/// BannerArr is read as four indices: background image, background color, icon image and icon
	/// color, each resolved through its template table.
	/// </summary>
	void InitBaseInfo()
	{
		Guild guild = GameApp.GuildSystem.MyGuild;

		int[] banner = guild.GuildBase.BannerArr;
		this.SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(banner[0]).Img;
		this.SpriteFlagBG.color = ColorTemplate.GetTemplate(banner[1]).Color;
		this.SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(banner[2]).Img;
		this.SpriteFlagIcon.color = ColorTemplate.GetTemplate(banner[3]).Color;
		this.CountryFlag.spriteName = GameApp.GetCountryName(guild.GuildBase.CountryFlag);
		LabelGuildId.text = guild.GuildBase.GuildId.ToString();
		
		// MedalTotal is recomputed from the members when it has not been set.
		if (guild.GuildBase.MedalTotal == null)
		{
			guild.RefreshMembersMedal();
		}

		this.LabelMedalTotal.text = guild.GuildBase.MedalTotal.ToString();
		this.LabelGuildLevel.text = guild.GuildBase.Level.ToString();
		// The experience needed for the next level comes from the client config function
		// GetGuildExp for the current level. With Exp 150 and a need of 300, the label reads
		// "150/300" and the slider sits at 0.5.
		double nextNeedExp = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetGuildExp.ToString(), guild.GuildBase.Level);
		LabelGuildExp.text = guild.GuildBase.Exp + "/" + (int)nextNeedExp;
		SliderGuildExp.value = guild.GuildBase.Exp/(float)nextNeedExp;
		LabelGuildNotice.text = guild.Notice;
	}
	/// <summary>
	/// Hides every state object first, then the switch turns on the one that matches
	/// CurrentActivityBattleStatus, so at most one state view is visible after each call. A status
	/// with no case leaves all of them hidden.
	/// </summary>
	public void InitActivity()
	{
		ObjClosed.SetActive(false);
		ObjBeginning.SetActive(false);
		ObjReady.SetActive(false);
		ObjWaiting.SetActive(false);
		ObjCoolDown.SetActive(false);
		ObjActivityEnding.SetActive(false);
		GuildDomainBattleStart.gameObject.SetActive(false);
		switch (GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus)
		{
            case EDomainBattleState.Close:
                ButtonReplayList.gameObject.SetActive(false);
                TipsRedIcon.SetActive(false);
                GameApp.GuildSystem.UnionActivityControl.UIActivityBattleIn.SetActive(false);
                IsStartUpdate = false;
                ActivityPicture.SetActive(true);
                ObjClosed.SetActive(true);
                break;
            case EDomainBattleState.Combating:
                ButtonReplayList.gameObject.SetActive(false);
                TipsRedIcon.SetActive(true);
                // If the battle time has already run out, the in-battle widget stays hidden.
                // Otherwise it is shown, and LoadUnionActivityInfo is cleared when the activity
                // has not started.
                if (GameApp.GuildSystem.UnionActivityControl.GetBattleEndCountDownTime() <= 0)
                {
                    GameApp.GuildSystem.UnionActivityControl.UIActivityBattleIn.SetActive(false);
                }
                else
                {
                    GameApp.GuildSystem.UnionActivityControl.UIActivityBattleIn.SetActive(true);
    
                    if (GameApp.GuildSystem.UnionActivityControl.IsActivityStart == false)
                    {
                        GameApp.GuildSystem.UnionActivityControl.LoadUnionActivityInfo = false;
                    }
                }
                // Sends an activity query whose callback only logs; the ranking below is drawn
                // from GuildActivityInfo as it stands now.
                GameApp.GuildSystem.CheckActivityQuery(()=>
                {
                    Debug.Log("战斗中");
                 });
                ObjBeginning.SetActive(true);
                IsStartUpdate = true;
                ActivityPicture.SetActive(false);
                // Old rank icons are detached before Destroy so they leave the table at once.
                // Destroy only takes effect at the end of the frame, and Reposition runs later in
                // this same call.
                foreach (DomainBattleGuildIcon icon in mGuildRankIcon)
                {
                    icon.transform.parent = null;
                    GameObject.Destroy(icon.gameObject);
                }

                mGuildRankIcon.Clear();

                List<ComparerGuildScore> guildScoreList = new List<ComparerGuildScore>();
                // One entry per guild in the activity, with its score looked up in UnionInfo by
                // guild id.
                foreach (Guild guild in GameApp.GuildSystem.GuildActivityInfo.AllGuild.Values)
                {
                    int guildID = guild.GuildBase.GuildId;
                    int guildScore = GameApp.GuildSystem.GuildActivityInfo.UnionInfo[guildID];
                    string flag = guild.GuildBase.BannerStr;
                    string name = guild.GuildBase.Name;
                    int country = guild.GuildBase.CountryFlag;

                    guildScoreList.Add(new ComparerGuildScore(guildScore, flag, name, country));
                }
                guildScoreList.Sort();
     
                // Ranks are given from the first sorted entry to the last, and equal scores
                // share the earlier entry's rank. With three entries and scores 30, 20, 20 at
                // indices 0 to 2, index 0 gets rank 1, index 1 gets rank 2 and index 2 copies
                // rank 2. The sort order comes from ComparerGuildScore's own comparison.
                for(int i=0; i<guildScoreList.Count; i++)
                {
                    ComparerGuildScore comparerGuildScore = guildScoreList[i];
                    if (i != 0)
                    {
                        ComparerGuildScore lastGuildScore = guildScoreList[i-1];
                        if (comparerGuildScore.Score == lastGuildScore.Score)
                        {
                            comparerGuildScore.Rank = lastGuildScore.Rank;
                        }
                        else
                        { 
                            comparerGuildScore.Rank = i+1;
                        }
                    }
                    else
                    {
                        comparerGuildScore.Rank = i+1;
                    }
                }
                // The running counter makes each clone name unique even when ranks tie; rank 2 at
                // position 3 gives a name starting "_23".
                int count=0;
                foreach (ComparerGuildScore comparerGuildScore in guildScoreList)
                {
                    DomainBattleGuildIcon guildIcon = GameObject.Instantiate(DBGuildIconModel, DBGuildIconModel.transform.position, Quaternion.identity);
                    guildIcon.transform.parent = DBGuildIconModel.transform.parent;
                    guildIcon.transform.localScale = DBGuildIconModel.transform.localScale;
                    guildIcon.gameObject.SetActive(true);
                    guildIcon.name = "_" + comparerGuildScore.Rank + (++count) + guildIcon.gameObject.name;
                    guildIcon.InitIcon(comparerGuildScore.Flag, comparerGuildScore.Name, comparerGuildScore.Score, comparerGuildScore.CountryFlag);
                    mGuildRankIcon.Add(guildIcon);
                }

                // Reward rows 1 to 4 are filled only when LordWarRewardDic has that rank as a key.
                // Each row shows the league points that get_league_point returns for its rank. A
                // missing key leaves that icon as it was.
                if (GameApp.GuildSystem.GuildActivityInfo.LordWarRewardDic.ContainsKey(1))
                {
                    double rankPoint = (double)GameApp.InvokeFunction("get_league_point", 1);
                    DBRankIcon_1.InitIcon((int)rankPoint, GameApp.GuildSystem.GuildActivityInfo.LordWarRewardDic[1]);
                }

                if (GameApp.GuildSystem.GuildActivityInfo.LordWarRewardDic.ContainsKey(2))
                {
                    double rankPoint = (double)GameApp.InvokeFunction("get_league_point", 2);
                    DBRankIcon_2.InitIcon((int)rankPoint, GameApp.GuildSystem.GuildActivityInfo.LordWarRewardDic[2]);
                }

                if (GameApp.GuildSystem.GuildActivityInfo.LordWarRewardDic.ContainsKey(3))
                {
                    double rankPoint = (double)GameApp.InvokeFunction("get_league_point", 3);
                    DBRankIcon_3.InitIcon((int)rankPoint, GameApp.GuildSystem.GuildActivityInfo.LordWarRewardDic[3]);
                }
 
                if (GameApp.GuildSystem.GuildActivityInfo.LordWarRewardDic.ContainsKey(4))
                {
                    double rankPoint = (double)GameApp.InvokeFunction("get_league_point", 4);
                    DBRankIcon_4.InitIcon((int)rankPoint, GameApp.GuildSystem.GuildActivityInfo.LordWarRewardDic[4]);
                }
                TableDomainBattleRank.Reposition();
                break;
            case EDomainBattleState.CoolDown:
                ButtonReplayList.gameObject.SetActive(true);
                TipsRedIcon.SetActive(false);
                GameApp.GuildSystem.UnionActivityControl.UIActivityBattleIn.SetActive(false);
                ActivityPicture.SetActive(true);
                ObjCoolDown.SetActive(true);
                break;
            case EDomainBattleState.Ready:
                ButtonReplayList.gameObject.SetActive(true);
                TipsRedIcon.SetActive(false);
                GameApp.GuildSystem.UnionActivityControl.UIActivityBattleIn.SetActive(false);
                IsStartUpdate = false;
                ActivityPicture.SetActive(true);
                ObjReady.SetActive(true);
                break;
            case EDomainBattleState.Waiting:
                ButtonReplayList.gameObject.SetActive(true);
                TipsRedIcon.SetActive(false);
                GameApp.GuildSystem.UnionActivityControl.UIActivityBattleIn.SetActive(false);
                IsStartUpdate = false;
                ActivityPicture.SetActive(true);
                ObjWaiting.SetActive(true);
                break;
            case EDomainBattleState.ActivityEnding:
                ButtonReplayList.gameObject.SetActive(true);
                TipsRedIcon.SetActive(false);
                GameApp.GuildSystem.UnionActivityControl.UIActivityBattleIn.SetActive(false);
                IsStartUpdate = false;
                ActivityPicture.SetActive(true);
                ObjActivityEnding.SetActive(true);
                break;
		}
	}
	
	/// <summary>
	/// Shows the battle start view with every guild in the current activity; InitActivity hides it
	/// again on its next call.
	/// </summary>
	public void OpenBattleStart()
	{
        GuildDomainBattleStart.gameObject.SetActive(true);
		GuildDomainBattleStart.InitInfo(GameApp.GuildSystem.GuildActivityInfo.AllGuild);
	}
	
	/// <summary>
	/// Rebuilds the technology grid from scratch: old clones are detached and destroyed, then one
	/// icon is made for every EGuildTechType value.
	/// </summary>
	public void InitTechnologyInfo()
	{
		GuildTechnologyStatistics.gameObject.SetActive(false);
		GuildTechnologyIconModel.gameObject.SetActive(false);
		foreach(GuildTechnologyIcon icon in mTechnologyIcons.Values)
		{
			icon.transform.parent = null;
			GameObject.Destroy(icon.gameObject);
		}
		
		mTechnologyIcons.Clear();
		
		foreach(EGuildTechType type in Enum.GetValues(typeof(EGuildTechType)))
		{
			// A type the guild does not have in Techs gets a new GuildTech for that type, so every
			// type still shows an icon.
			GuildTech tech = null;
			if(GameApp.GuildSystem.MyGuild.Techs.ContainsKey(type))
			{
				tech = GameApp.GuildSystem.MyGuild.Techs[type];
			}
			else
			{
				tech = new GuildTech(type);
			}
			
			GuildTechnologyIcon GuildIcon = GameObject.Instantiate(GuildTechnologyIconModel, GuildTechnologyIconModel.transform.position, Quaternion.identity);
			
			// BloodMine icons hide their level label.
			if(type == EGuildTechType.BloodMine)
			{
				GuildIcon.LabelLevel.gameObject.SetActive(false);
			}
			
			GuildIcon.transform.parent = GuildTechnologyIconModel.transform.parent;
			GuildIcon.transform.localScale = GuildTechnologyIconModel.transform.localScale;
			GuildIcon.gameObject.SetActive(true);
			// Clicking an icon calls OnShowTechnologyInfo.
			GuildIcon.InitIcon(tech, this.OnShowTechnologyInfo);
			mTechnologyIcons.Add(type,GuildIcon);
		}
		
		TableTchnology.Reposition();
	}
	
	/// <summary>
	/// The clicked tech is not passed on; the statistics view fills itself through InitInfo.
	/// </summary>
	void OnShowTechnologyInfo(GuildTech tech)
	{
		GuildTechnologyStatistics.gameObject.SetActive(true);
		GuildTechnologyStatistics.InitInfo();
	}
	
	/// <summary>
	/// Sends a contribution for the icon's template id. In the reply, the icon whose tech type
	/// matches receives the returned GuildTech. Every icon is then redrawn, matched or not, and the
	/// success popup shows the result.
	/// </summary>
	public void UpgradeTechnology(GuildTechnologyIcon icon)
	{
		GameApp.GuildSystem.TechContribute(icon.mGuildTech.Template.TemplateID,(result)=>
		{
			foreach (GuildTechnologyIcon each in mTechnologyIcons.Values)
			{
				if(each.mGuildTech.GuildTechType == result.GuildTech.GuildTechType)
				{
					each.mGuildTech = result.GuildTech;
				}
				each.UpdateIcon();
			}
			
			this.GuildUpgradeSuccess.InitUpgradeSuccess(result);
		});	
	}
	
	/// <summary>
	/// Used as the tech change hook: it maps the template to its tech type and redraws that one
	/// icon. The type must already be in mTechnologyIcons, which InitTechnologyInfo fills.
	/// </summary>
	public void UpdateTechnologyInfo(int templateId,int point)
	{
		GuildTechTemplate tmpl = GuildTechTemplate.GetTemplate(templateId);
		mTechnologyIcons[tmpl.GuildTechType].UpdateIcon();	
	}
	
	/// <summary>
	/// Refreshes only the price display on each technology icon.
	/// </summary>
	public void UpdateTechnologyPrice()
	{
		foreach (GuildTechnologyIcon each in mTechnologyIcons.Values)
		{
			each.UpdatePrice();
		}
	}
	
	/// <summary>
	/// Ranks every member three ways, by medal, contribution and world boss score, then rebuilds
	/// all three tables and finally asks the members window to reopen its list.
	/// </summary>
	public void InitMembers()
	{
		List<int> medals = new List<int>();
		List<int> contributes = new List<int>();
		List<int> bossScore = new List<int>();
		foreach (GuildMember member in GameApp.GuildSystem.MyGuild.Members.Values)
		{
			medals.Add(member.Medal);
			contributes.Add(member.Contribute);
			bossScore.Add(member.BossScore);
		}
		
		Dictionary<int,int> medalPlayerDic = new Dictionary<int,int>();
		// Each array is sorted descending. A member's rank is the first index holding their value,
		// plus one, so equal values share a rank and the next distinct value skips ahead. Medals
		// 50, 30, 30, 10 give ranks 1, 2, 2, 4.
		int[] medalArr = medals.ToArray();
		Array.Sort(medalArr);
		Array.Reverse(medalArr);
		Dictionary<int,int> contributePlayerDic = new Dictionary<int,int>();
		int[] contributeArr = contributes.ToArray();
		Array.Sort(contributeArr);
		Array.Reverse(contributeArr);
		Dictionary<int,int> worldBossDic = new Dictionary<int,int>();
		int[] worldBossArr = bossScore.ToArray();
		Array.Sort(worldBossArr);
		Array.Reverse(worldBossArr);
		foreach (GuildMember member in GameApp.GuildSystem.MyGuild.Members.Values)
		{
			for(int j=0;j<medalArr.Length;j++)
			{
				if(member.Medal == medalArr[j])
				{
					// PlayerId is the dictionary key, so each member must appear only once in
					// Members; a repeated id would make Add throw.
					medalPlayerDic.Add(member.PlayerId,j+1);
					break;
				}
			}
			
			for(int j=0;j<contributeArr.Length;j++)
			{
				if(member.Contribute == contributeArr[j])
				{
					contributePlayerDic.Add(member.PlayerId,j+1);
					break;
				}
			}
			for(int j=0;j<worldBossArr.Length;j++)
			{
				if(member.BossScore == worldBossArr[j])
				{
					worldBossDic.Add(member.PlayerId,j+1);
					break;
				}
			}
		}
		
		GuildMemberRankMedalModel.gameObject.SetActive(false);
		GuildMemberRankContributeModel.gameObject.SetActive(false);
		GuildMemberRankWorldBossModel.gameObject.SetActive(false);
		foreach(GuildMemberRankIcon each in mMemberRankIcons)
		{
			each.transform.parent = null;
			GameObject.Destroy(each.gameObject);
		}
		mMemberRankIcons.Clear();
		
		foreach (GuildMember member in GameApp.GuildSystem.MyGuild.Members.Values)
		{
			GuildMemberRankIcon icon = GameObject.Instantiate(GuildMemberRankMedalModel, GuildMemberRankMedalModel.transform.position, Quaternion.identity);
			icon.transform.parent = GuildMemberRankMedalModel.transform.parent;
			icon.transform.localScale = GuildMemberRankMedalModel.transform.localScale;
			icon.gameObject.SetActive(true);
			// The rank is appended to the clone name as two digits, for example rank 3 becomes
			// "03", so ordering by name matches rank order up to rank 99.
			icon.name += medalPlayerDic[member.PlayerId].ToString().PadLeft(2,'0');
			icon.InitIcon(medalPlayerDic[member.PlayerId],true, member);
			icon.OnclickIcon += OnclickFunction;
			mMemberRankIcons.Add(icon);
			
			GuildMemberRankIcon contributeIcon = GameObject.Instantiate(GuildMemberRankContributeModel, GuildMemberRankContributeModel.transform.position, Quaternion.identity);
			contributeIcon.transform.parent = GuildMemberRankContributeModel.transform.parent;
			contributeIcon.transform.localScale = GuildMemberRankContributeModel.transform.localScale;
			contributeIcon.gameObject.SetActive(true);
			contributeIcon.name += contributePlayerDic[member.PlayerId].ToString().PadLeft(2,'0');
			contributeIcon.InitIcon(contributePlayerDic[member.PlayerId],false, member);
			contributeIcon.OnclickIcon += OnclickFunction;
			mMemberRankIcons.Add(contributeIcon);
			
			GuildMemberRankIcon worldBossIcon = GameObject.Instantiate(GuildMemberRankWorldBossModel, GuildMemberRankWorldBossModel.transform.position, Quaternion.identity);
			worldBossIcon.transform.parent = GuildMemberRankWorldBossModel.transform.parent;
			worldBossIcon.transform.localScale = GuildMemberRankWorldBossModel.transform.localScale;
			worldBossIcon.gameObject.SetActive(true);
			worldBossIcon.name += worldBossDic[member.PlayerId].ToString().PadLeft(2,'0');
			// The second argument is true only for the medal icon; the world boss icon also passes
			// a fourth argument of true.
			worldBossIcon.InitIcon(worldBossDic[member.PlayerId],false, member, true);
			worldBossIcon.OnclickIcon += OnclickFunction;
			mMemberRankIcons.Add(worldBossIcon);
		}
		TableRankMedal.enabled = true;
		TableRankContribute.enabled = true;
		TableRankWorldBoss.enabled = true;
		TableRankMedal.Reposition();
		TableRankContribute.Reposition();
		TableRankWorldBoss.Reposition();
		
		// The application toggle is shown only for positions allowed personnel matters, the same
		// check InitGuild uses.
		if(GuildPositionTemplate.PositionDic[GameApp.GuildSystem.MyGuild.MyMemberInfo.PositionType].CouldPersonnelMatters == true)
		{
			ToggleApply.gameObject.SetActive(true);
		}
		else
		{
			ToggleApply.gameObject.SetActive(false);
		}
		
		//成员列表打开后需要进行刷新操作
		GuildMembersController memberUI = (GuildMembersController)GameApp.GameGui.GetUI(EUiPanel.GuildMembers);
		memberUI.ReOpenMembers();
	}
	
	/// <summary>
	/// Used as the position change hook: each icon, three per member, redraws its position without
	/// rebuilding the tables.
	/// </summary>
	public void UpdateMembersPosition()
	{
		foreach (GuildMemberRankIcon icon in mMemberRankIcons)
		{
			icon.UpdatePosition();
		}
	}
	
	/// <summary>
	/// Rebuilds the application list from MyGuild.Applies and then recounts the badges. It serves
	/// as the delete hook, so a removal is shown by a full rebuild.
	/// </summary>
	public void InitApply()
	{
		foreach (GuildApplyIcon icon in mAppliesIcon)
		{
			icon.transform.parent = null;
			GameObject.Destroy(icon.gameObject);
		}
		
		mAppliesIcon.Clear();
		
		foreach (GuildApply apply in GameApp.GuildSystem.MyGuild.Applies)
		{
			GuildApplyIcon icon = GameObject.Instantiate(GuildApplyIconModel, GuildApplyIconModel.transform.position, Quaternion.identity);
			icon.transform.parent = GuildApplyIconModel.transform.parent;
			icon.transform.localScale = GuildApplyIconModel.transform.localScale;
			icon.gameObject.SetActive(true);
			icon.InitIcon(apply);
			mAppliesIcon.Add(icon);
		}
		
		TableApply.Reposition();
		UpdateApplyNews();
	}
	
	/// <summary>
	/// Used as the add hook: it appends one clone for the new application without touching the
	/// others, then re-enables and repositions the table and recounts.
	/// </summary>
	void AddApply(GuildApply apply)
	{
		GuildApplyIcon icon = GameObject.Instantiate(GuildApplyIconModel, GuildApplyIconModel.transform.position, Quaternion.identity);
		icon.transform.parent = GuildApplyIconModel.transform.parent;
		icon.transform.localScale = GuildApplyIconModel.transform.localScale;
		icon.gameObject.SetActive(true);
		icon.InitIcon(apply);
		mAppliesIcon.Add(icon);
		
		TableApply.enabled = true;
		TableApply.Reposition();
		UpdateApplyNews();
	}
	
	public void UpdateApplyNews()
	{

		// The count appears in three labels. With no applications, the badges are hidden and
		// GuildSystem.mIsNeedTips is cleared.
		LabelApplyCount.text = " " + GameApp.GuildSystem.MyGuild.Applies.Count.ToString();
		if(GameApp.GuildSystem.MyGuild.Applies.Count>0)
		{
			NoApplyNews.SetActive(false);
			LabelApplyNews.parent.gameObject.SetActive(true);
			LabelApplyNews.text = GameApp.GuildSystem.MyGuild.Applies.Count.ToString();
			LabelToogleApplyTips.parent.gameObject.SetActive(true);
			LabelToogleApplyTips.text = GameApp.GuildSystem.MyGuild.Applies.Count.ToString();
		}
		else
		{
			NoApplyNews.SetActive(true);
			LabelApplyNews.parent.gameObject.SetActive(false);
			LabelToogleApplyTips.parent.gameObject.SetActive(false);
			GameApp.GuildSystem.mIsNeedTips = false;
			
		}
	}
	
	/// <summary>
	/// Hides both badges and clears mIsNeedTips without changing the application list or its count
	/// label.
	/// </summary>
	public void HideNews()
	{
		LabelApplyNews.parent.gameObject.SetActive(false);
		LabelToogleApplyTips.parent.gameObject.SetActive(false);
		GameApp.GuildSystem.mIsNeedTips = false;
	}
	
	/// <summary>
	/// Opens the member function menu at the clicked icon's position. The callback removes only
	/// that clicked icon, then repositions the medal and contribution tables; the world boss table
	/// is not repositioned here.
	/// </summary>
	private void OnclickFunction(GuildMemberRankIcon icon)
	{
		GuildController GuildUI = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
		GuildUI.GuildFunction.InitInfo(icon.transform.position, icon.mMember, GameApp.GuildSystem.MyGuild, ()=>
		{
			if(mMemberRankIcons.Remove(icon))
			{
				icon.transform.parent = null;
				GameObject.Destroy(icon.gameObject);
			}
			
			TableRankMedal.enabled = true;
			TableRankContribute.enabled = true;
			TableRankMedal.Reposition();
			TableRankContribute.Reposition();
		});
	}

	private void OnclickSearch()
	{
		GuildController GuildUI = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
		GuildUI.GuildSearchInfo.OpenGuildSearch(true);
	}

	private void OnclickSetting()
	{
		// Opens the members window with MyGuild as its argument.
		GameApp.GameGui.OpenUI(EUiPanel.GuildMembers, null, GameApp.GuildSystem.MyGuild);
	}
	private void OnclickBattle()
	{
        // The guild map is loaded first if it is absent, and then the curtain map opens with
        // BattleType 18.
        if (GameApp.GuildSystem.UnionActivityControl.Map == null)
        {
            GameApp.GuildSystem.UnionActivityControl.LoadGuildMap();
        }

		XTable xTable = new XTable();
		xTable["BattleType"] = 18;
		GameApp.GameGui.OpenUI(EUiPanel.CurtainMap, xTable);
	}
	
	private void OnclickDomainBattle()
	{
		// Declaring needs at least GuildWarMinPlayerNumber members. Below that, a localized notice
		// with the required number is shown and nothing is sent.
		if(GameApp.GuildSystem.MyGuild.Members.Count<CommonSettings.GuildConfigs.GuildWarMinPlayerNumber)
		{
			NoEnoughPlayerObj.gameObject.SetActive(true);
			NoEnoughPlayer.SetKey("Guild_ApplyNeedMorePlayer", CommonSettings.GuildConfigs.GuildWarMinPlayerNumber.ToString());
			return;
		}
		else
		{
			// The callback redraws the activity and hides ReadyOneButton whether isSuccess is true
			// or false.
			GameApp.GuildSystem.CheckGuildActivityDeclare((bool isSuccess)=>
			{
				InitActivity();	
				ReadyOneButton.SetActive(false);
			});
		}
	}
	
	
	private void OnclickClose()
	{
		GameApp.GameGui.CloseUI(EUiPanel.Guild);
	}

	/// <summary>
	/// NGUI raises onChange on both checking and unchecking, so each toggle handler acts only when
	/// its toggle is now on.
	/// </summary>
	private void OnChangeActivity()
	{
		if(ToggleActivity.value)
		{
			InitActivity();
		}
	}

    private void OnclickReplayList()
    {
        // The three replay queries, one for each guild id held by the fail list panel, go out only
        // on the first click after Start. The Guild window closes on every click.
        if(DoOnceSymbol==true)
        { 
            GuildBattleFailListController panel = (GuildBattleFailListController)GameApp.GameGui.GetUI(EUiPanel.GuildBattleFailList);
            GameApp.GuildSystem.CheckReplayListPlayerInfo(panel.Guild1Info.GuildID, 0);
            GameApp.GuildSystem.CheckReplayListPlayerInfo(panel.Guild2Info.GuildID, 0);
            GameApp.GuildSystem.CheckReplayListPlayerInfo(panel.Guild3Info.GuildID, 0);
            DoOnceSymbol=false;
        }
        GameApp.GameGui.CloseUI(EUiPanel.Guild);

    }
	/// <summary>
	/// Switching to the tech tab redraws each icon before repositioning.
	/// </summary>
	private void OnChangeTech()
	{
		if(ToggleTech.value)
		{
			foreach (GuildTechnologyIcon icon in mTechnologyIcons.Values)
			{
				icon.UpdateIcon();
			}
			TableTchnology.Reposition();
		}
	}
	
	private void OnChangeMembers()
	{
		if(ToggleMembers.value)
		{
			TableRankMedal.enabled = true;
			TableRankContribute.enabled = true;
			TableRankWorldBoss.enabled = true;
			TableRankMedal.Reposition();
			TableRankContribute.Reposition();
			TableRankWorldBoss.Reposition();
		}
	}
	private void OnChangeWorldBoss()
	{
		if(ToggleWorldBoss.value)
		{
			TableRankWorldBoss.enabled = true;
			TableRankWorldBoss.Reposition();
		}
	}
	private void OnChangeRankMedal()
	{
		if(ToggleRankMedal.value)
		{
			TableRankMedal.enabled = true;
			TableRankMedal.Reposition();
		}
	}
	private void OnChangeRankContribute()
	{
		if(ToggleRankContribute.value)
		{
			TableRankContribute.enabled = true;
			TableRankContribute.Reposition();
		}
	}


    #region 联盟挑战排行

    /// <summary>
    /// Rebuilds the challenge ranking from the event's list in the order given: the first entry is
    /// labelled 1, the second 2, and so on, with no sorting here. A null list leaves the table
    /// unchanged.
    /// </summary>
    private void OnGetGuildChallengeRanks(List<GuildInternalChallengeRankInfo> ranks)
    {
        if (null == ranks)
            return;
        // Releases every shown entry. ReleaseMemberChallengeRankInfo removes each one from
        // m_challengeRanks, which is what ends this loop.
        while (m_challengeRanks.Count > 0)
            ReleaseMemberChallengeRankInfo(m_challengeRanks[0]);
        for (int i = 0; i < ranks.Count; i++)
        {
            GuildInternalChallengeRankInfo rank = ranks[i];
            // Each ranked playerId must be in MyGuild.Members, because the row's name, level, flag
            // and position come from there.
            GuildMember member = GameApp.GuildSystem.MyGuild.Members[rank.playerId];
            GuildMemberChallengeRankInfo newRankInfo = CreateMemberChallengeRankInfO();
            newRankInfo.name = "rank_" + i.ToString();
            newRankInfo.playerId = rank.playerId;
            //player info.
            GuiController.SetUILabelContent(newRankInfo.rankLabel, (i + 1).ToString());
            GuiController.SetUILabelContent(newRankInfo.levelLabel, member.PlayerLevel.ToString());
            GuiController.SetUISpriteName(newRankInfo.countryFlagSprite, GameApp.GetCountryName(member.CountryFlag));
            GuildPositionTemplate ptemplate = GuildPositionTemplate.PositionDic[member.PositionType];
            // The position icon's sprite name is "pos" plus the numeric position type, for example
            // "pos2" for value 2.
            GuiController.SetUISpriteName(newRankInfo.directionIconSprite, "pos" + (int)ptemplate.PositionType);
            GuiController.SetUILabelContent(newRankInfo.nameLabel, member.PlayerName);
            //challenge info.
            GuiController.SetUILabelContent(newRankInfo.battleNumLabel, rank.battleCount.ToString());
            // Rates are shown as given with a % sign appended; no scaling is done here.
            GuiController.SetUILabelContent(newRankInfo.attackPercentLabel, rank.attackRate.ToString() + "%");
            GuiController.SetUILabelContent(newRankInfo.defencePercentLabel, rank.defenceRate.ToString() + "%");
            GuiController.SetUILabelContent(newRankInfo.battlePointLabel, rank.score.ToString());

            // The member action button is hidden on the player's own row, and only other rows get
            // the click handler.
            bool hasAbourtButton = (rank.playerId != GameApp.GameWorld.PlayerTown.PlayerId);
            newRankInfo.abourtButton.gameObject.SetActive(hasAbourtButton);
            if (hasAbourtButton)
            {
                newRankInfo.abourtHandler = this.OnClickRankAbourtButton;
            }
        }
        // The table is found on the template's parent, where every clone is placed.
        UITable uiTable = challengeRankInfoTemplate.CachedTransform.parent.GetComponent<UITable>();
        if (null != uiTable)
        {
            uiTable.sorting = UITable.Sorting.None;  //如果这里不去reset，以后push的时候会再次自动排序在后边.
            uiTable.Reposition();
        }
    }

    /// <summary>
    /// Opens the member function menu for that row's player at the row's position. When the menu's
    /// callback runs, the row goes back to the pool.
    /// </summary>
    private void OnClickRankAbourtButton(GuildMemberChallengeRankInfo rankInfo)
    {
        GuildController GuildUI = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        GuildMember member = GameApp.GuildSystem.MyGuild.Members[rankInfo.playerId];
        GuildUI.GuildFunction.InitInfo(rankInfo.CachedTransform.position, member, GameApp.GuildSystem.MyGuild, () =>
        {
            this.ReleaseMemberChallengeRankInfo(rankInfo);
        });
    }

    /// <summary>
    /// Takes the oldest pooled entry if there is one, otherwise clones the template under its
    /// parent with its scale. Either way, the entry is activated and added to m_challengeRanks.
    /// </summary>
    private GuildMemberChallengeRankInfo CreateMemberChallengeRankInfO()
    {
        GuildMemberChallengeRankInfo rankInfo = null;
        if (m_unusedRanks.Count > 0)
        {
            rankInfo = m_unusedRanks[0];
            m_unusedRanks.RemoveAt(0);
        }
        if (null == rankInfo)
        {
            rankInfo = GameObject.Instantiate(challengeRankInfoTemplate, challengeRankInfoTemplate.transform.position, Quaternion.identity);
            rankInfo.CachedTransform.parent = challengeRankInfoTemplate.CachedTransform.parent;
            rankInfo.CachedTransform.localScale = challengeRankInfoTemplate.CachedTransform.localScale;
        }
        rankInfo.gameObject.SetActive(true);
        m_challengeRanks.Add(rankInfo);
        return rankInfo;
    }

    /// <summary>
    /// Removes the entry from the active list. While the pool holds fewer than
    /// MAX_RANK_CACHED_COUNT (7) entries, it is reset, hidden and pooled; once the pool is full it
    /// is destroyed. Releasing 10 entries into an empty pool keeps 7 and destroys 3.
    /// </summary>
    private void ReleaseMemberChallengeRankInfo(GuildMemberChallengeRankInfo info)
    {
        if (null == info)
            return;
        if (m_challengeRanks.Contains(info))
            m_challengeRanks.Remove(info);
        if (m_unusedRanks.Count >= MAX_RANK_CACHED_COUNT)
        {
            GameObject.Destroy(info.gameObject);
        }
        else
        {
            info.Reset();
            info.gameObject.SetActive(false);
            m_unusedRanks.Add(info);
        }
    }
    #endregion

}
