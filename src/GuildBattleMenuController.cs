/*
 * Runs the guild battle menu: four guild icons with scores, an army counter, countdown labels, and
 * buttons to leave, train troops, open battle details or request replays. BeforeShow fills the
 * icons once per show. PresentData is called with the elapsed time; it refreshes the labels from
 * the player town and UnionActivityControl, and fires a server refresh after every 10 seconds of
 * accumulated time. Button handlers are wired once in Start, and the four battle buttons share one
 * handler.
 */
using UnityEngine;
using System.Collections.Generic;
public class GuildBattleMenuController : GuiController {

	public UIButton ButtonReturn;
	public UILabel LabelArmyNumber;
	public UILabel LabelEndTime;
	public UILabel LabelCanJoinBattleTime;
	public UILabel LabelFailCount;
	public UIButton LabelAddArmy;
	public UIButton ButtonReplayList;
	public GuildBattleMenuIcon GuildBattleMenuIcon_1;
	public GuildBattleMenuIcon GuildBattleMenuIcon_2;
	public GuildBattleMenuIcon GuildBattleMenuIcon_3;
	public GuildBattleMenuIcon GuildBattleMenuIcon_4;

	public UIButton GuildBattle1;
	public UIButton GuildBattle2;
	public UIButton GuildBattle3;
	public UIButton GuildBattle4;

	/// <summary>
	/// Seconds until the war's scores are refreshed (LordwarRefresh); reset to 10 on every show.
	/// </summary>
	public float UpdateTime = 10f;
	// Use this for initialization
	void Start () 
	{
		DoOnceSymbol = true;
		ButtonReturn.onClick.Add(new EventDelegate(OnclickReturn));
		LabelAddArmy.onClick.Add(new EventDelegate(OnclickAdd));
		GuildBattle1.onClick.Add(new EventDelegate(OnclickShow));
		GuildBattle2.onClick.Add(new EventDelegate(OnclickShow));
		GuildBattle3.onClick.Add(new EventDelegate(OnclickShow));
		GuildBattle4.onClick.Add(new EventDelegate(OnclickShow));
		ButtonReplayList.onClick.Add(new EventDelegate(OnclickReplayList));
	}
	public override void BeforeShow()
	{
		// Resetting here means the first timed refresh comes a full 10 seconds after each show.
		UpdateTime = 10f;
		GameApp.GameGui.OpenedUI(gameObject);
		UpdateShowInfo();
		GameApp.GameGui.OpenUI(EUiPanel.Chat);
		GameApp.GuildSystem.CheckReplayListGuildInfo();
	}
	public override void PresentData(float elapsed)
	{
		// A pending end-of-battle reward callback is run once and then cleared, so it never
		// repeats on later frames.
		if (GameApp.GuildSystem.ShowBattleEndReward != null)
		{
			GameApp.GuildSystem.ShowBattleEndReward();
			GameApp.GuildSystem.ShowBattleEndReward = null;
		}

		if (GameApp.GameWorld.PlayerTown != null)
		{
			List<Barracks> GBarracks = GameApp.GameWorld.PlayerTown.Barracks;
			// The population text only shows while the town has at least one barracks; with none,
			// the label is blanked.
			if (GBarracks.Count > 0)
			{
				LabelArmyNumber.text = GameApp.GameWorld.PlayerTown.MonsterPopula + "/" + GameApp.GameWorld.PlayerTown.MaxCapacityPopulation;
			}
			else
			{
				LabelArmyNumber.text = string.Empty;
			}
			// Remaining times are truncated to whole seconds by the int cast before formatting.
			LabelEndTime.text = GameWorld.GetTimeString((int)GameApp.GuildSystem.UnionActivityControl.GetBattleEndCountDownTime(), false);
			LabelCanJoinBattleTime.text = GameWorld.GetTimeString((int)GameApp.GuildSystem.UnionActivityControl.GetCanJoinBattleCDTime(), false);
			// The join-cooldown label is hidden while GetCanJoinBattleTime is zero or more and
			// shown while it is negative. The activeSelf checks skip SetActive when the state
			// already matches.
			if (GameApp.GuildSystem.UnionActivityControl.GetCanJoinBattleTime() >= 0)
			{
				if (LabelCanJoinBattleTime.gameObject.activeSelf != false)
				{
					LabelCanJoinBattleTime.gameObject.SetActive(false);
				}
			}
			else
			{
				if (LabelCanJoinBattleTime.gameObject.activeSelf != true)
				{
					LabelCanJoinBattleTime.gameObject.SetActive(true);
				}
			}
			LabelFailCount.text = GameApp.GuildSystem.UnionActivityControl.RemainTimes.ToString();
		}
		// The timer runs even without a player town. For example, with 0.5 seconds elapsed per
		// call, the refresh fires on the 20th call and the timer goes back to 10.
		UpdateTime -= elapsed;
		if (UpdateTime <= 0f)
		{
			UpdateTime = 10f;
			GameApp.GuildSystem.CheckLordWarRefresh(GameApp.GuildSystem.UnionActivityControl.BattleId);
		}
	}
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
	}
	public override bool ReturnBack()
	{
		OnclickReturn();
		return true;
	}
	private void OnclickReturn()
	{
		// The guild map is destroyed before the curtain transition, and the table tells the
		// transition to return to the guild single battle.
		GameApp.GuildSystem.UnionActivityControl.DestoryGuildMap();
		XTable table = new XTable();
		table["BattleType"] = (int)EBattleType.GuildSingleBattle;
		table["BackType"] = (int)ECurtainBackType.GuildSingleBattle;
		GameApp.GameGui.OpenUI(EUiPanel.CurtainMap,table);
	}
	private void OnclickShow()
	{	
		// Both the score request and the info request use the current BattleId, whichever of the
		// four buttons was pressed.
		GameApp.GuildSystem.CheckLordWarScore(GameApp.GuildSystem.UnionActivityControl.BattleId);
		GameApp.GuildSystem.CheckLordWarInfo(GameApp.GuildSystem.UnionActivityControl.BattleId);
	}
	/// <summary>
	/// Set in Start and cleared after the first replay-list click, so later clicks do nothing for
	/// the life of this object; showing the menu again does not reset it.
	/// </summary>
	private bool DoOnceSymbol;
	private void OnclickReplayList()
	{
		if(DoOnceSymbol)
		{
			// The replay requests read guild IDs from the fail-list panel's first three guild
			// entries, each with 0 as the second argument.
			GuildBattleFailListController GBFLC = (GuildBattleFailListController)GameApp.GameGui.GetUI(EUiPanel.GuildBattleFailList);
			GameApp.GuildSystem.CheckReplayListPlayerInfo(GBFLC.Guild1Info.GuildID,0);
			GameApp.GuildSystem.CheckReplayListPlayerInfo(GBFLC.Guild2Info.GuildID,0);
			GameApp.GuildSystem.CheckReplayListPlayerInfo(GBFLC.Guild3Info.GuildID,0);
			DoOnceSymbol = false;
		}
	}
	private void OnclickAdd()
	{
		if(GameApp.GameWorld.PlayerTown != null)
		{
			// With no monsters and no battle heroes, the no-monster window opens instead of
			// training.
			if(GameApp.GameWorld.PlayerTown.MonsterPopula == 0 && GameApp.GameWorld.PlayerTown.GetBattleHero().Count == 0)
			{
				GameApp.GameGui.OpenUI(EUiPanel.WindowNoMonster);
				return;
			}
			
			// Needs at least one barracks; with none, the tap does nothing.
			if(GameApp.GameWorld.PlayerTown.Barracks.Count == 0)
			{
				return;
			}
			// Training always targets the first barracks. The guild battle screens and maps are
			// then closed and the main menu is opened.
			Barracks GBarrack = GameApp.GameWorld.PlayerTown.Barracks[0];
			GameApp.GameGui.SetCholiseFacilityActive(GBarrack);
			GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.Train, 0);
			GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
			GameApp.GameGui.CloseUI(EUiPanel.GuildBattleMenu);
			GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
			GameApp.GuildSystem.PveLevelManager.HidePveLevel();
			GameApp.GuildSystem.UnionActivityControl.HideUnionActivityMap();
			GameApp.GameGui.OpenDynamicPanel();
		}
		
	}
	private void UpdateShowInfo()
	{
		GuildActivityInfo Gai = GameApp.GuildSystem.GuildActivityInfo;
		// Icons follow orientation slots 0 to 3, and each name comes from GuildIdToNameDic rather
		// than from the guild base.
		GuildBattleMenuIcon_1.InitInfo(Gai.UnionInfo[Gai.OrientationIdToGuildID[0]],Gai.GuildIdToNameDic[Gai.OrientationIdToGuildID[0]],
		                               Gai.AllGuild[Gai.OrientationIdToGuildID[0]].GuildBase.BannerArr,Gai.AllGuild[Gai.OrientationIdToGuildID[0]].GuildBase.CountryFlag);
		GuildBattleMenuIcon_2.InitInfo(Gai.UnionInfo[Gai.OrientationIdToGuildID[1]],Gai.GuildIdToNameDic[Gai.OrientationIdToGuildID[1]],
		                               Gai.AllGuild[Gai.OrientationIdToGuildID[1]].GuildBase.BannerArr,Gai.AllGuild[Gai.OrientationIdToGuildID[1]].GuildBase.CountryFlag);
		GuildBattleMenuIcon_3.InitInfo(Gai.UnionInfo[Gai.OrientationIdToGuildID[2]],Gai.GuildIdToNameDic[Gai.OrientationIdToGuildID[2]],
		                               Gai.AllGuild[Gai.OrientationIdToGuildID[2]].GuildBase.BannerArr,Gai.AllGuild[Gai.OrientationIdToGuildID[2]].GuildBase.CountryFlag);
		GuildBattleMenuIcon_4.InitInfo(Gai.UnionInfo[Gai.OrientationIdToGuildID[3]],Gai.GuildIdToNameDic[Gai.OrientationIdToGuildID[3]],
		                               Gai.AllGuild[Gai.OrientationIdToGuildID[3]].GuildBase.BannerArr,Gai.AllGuild[Gai.OrientationIdToGuildID[3]].GuildBase.CountryFlag);
	}
}
