/*
 * Shows a four-guild battle start panel. Each time the panel is shown, it fills four icons from
 * the shared guild activity data. Pressing fight prepares the guild battle map, asks for lord war
 * info and shows the map when that call's callback runs. On the first visit it also opens the help
 * panel, then closes this panel.
 */
using UnityEngine;

public class GuildBattleBeginController : GuiController {

	public UIButton ButtonFight;
	
	public GuildBattleMenuIcon GuildIcon_1;
	public GuildBattleMenuIcon GuildIcon_2;
	public GuildBattleMenuIcon GuildIcon_3;
	public GuildBattleMenuIcon GuildIcon_4;
	
	public void Start () {
		// Start registers the click handler, so the fight button gets OnclickFight once for this
		// component.
		ButtonFight.onClick.Add (new EventDelegate (OnclickFight));
	}
	
	/// <summary>
	/// The icons are refilled on every show, so they reflect the current GuildActivityInfo rather
	/// than the data from the first display.
	/// </summary>
	public override void BeforeShow () {
		ShowGuildInfo ();
	}
	
	public override bool ReturnBack() {
		GameApp.GameGui.CloseUI (EUiPanel.GuildBattleBegin);
		return true;
	}	
	
	private void OnclickFight()
	{
		// The map is loaded only if absent, so it is ready before the callback below shows it.
		if(GameApp.GuildSystem.UnionActivityControl.Map == null)
		{
			GameApp.GuildSystem.UnionActivityControl.LoadGuildMap();
		}
		// Showing the map is deferred until CheckLordWarInfo invokes this callback for the current
		// BattleId.
		GameApp.GuildSystem.CheckLordWarInfo(GameApp.GuildSystem.UnionActivityControl.BattleId ,()=>{
			GameApp.GuildSystem.UnionActivityControl.ShowUnionActivityMap();
		});
		// IsFirstIn is cleared after opening help, so later fights skip the help panel.
		if(GameApp.GuildSystem.UnionActivityControl.IsFirstIn)
		{
            GameApp.GameGui.OpenUI(EUiPanel.GuildBattleHelp);
			GameApp.GuildSystem.UnionActivityControl.IsFirstIn = false;
		}
		GameApp.GameGui.CloseUI (EUiPanel.GuildBattleBegin);
	}
	
	public void ShowGuildInfo()
	{
		GuildActivityInfo Info = GameApp.GuildSystem.GuildActivityInfo;
		// Slots 1 to 4 take their guild ids from OrientationIdToGuildID[0] to [3]. Each id must
		// have entries in UnionInfo, GuildIdToNameDic and AllGuild.
		GuildIcon_1.InitInfo (Info.UnionInfo[Info.OrientationIdToGuildID[0]], 
		                       Info.GuildIdToNameDic[Info.OrientationIdToGuildID[0]], 
		                      Info.AllGuild[Info.OrientationIdToGuildID[0]].GuildBase.BannerArr, 
		                      Info.AllGuild[Info.OrientationIdToGuildID[0]].GuildBase.CountryFlag);
		GuildIcon_2.InitInfo (Info.UnionInfo[Info.OrientationIdToGuildID[1]], 
		                       Info.GuildIdToNameDic[Info.OrientationIdToGuildID[1]], 
		                      Info.AllGuild[Info.OrientationIdToGuildID[1]].GuildBase.BannerArr, 
		                      Info.AllGuild[Info.OrientationIdToGuildID[1]].GuildBase.CountryFlag);
		GuildIcon_3.InitInfo (Info.UnionInfo[Info.OrientationIdToGuildID[2]], 
		                       Info.GuildIdToNameDic[Info.OrientationIdToGuildID[2]], 
		                      Info.AllGuild[Info.OrientationIdToGuildID[2]].GuildBase.BannerArr, 
		                      Info.AllGuild[Info.OrientationIdToGuildID[2]].GuildBase.CountryFlag);
		GuildIcon_4.InitInfo (Info.UnionInfo[Info.OrientationIdToGuildID[3]], 
		                       Info.GuildIdToNameDic[Info.OrientationIdToGuildID[3]], 
		                      Info.AllGuild[Info.OrientationIdToGuildID[3]].GuildBase.BannerArr, 
		                      Info.AllGuild[Info.OrientationIdToGuildID[3]].GuildBase.CountryFlag);
	}
	
}
