/*
 * Handles the OK button of a no-monster notice. If the player town has at least one barracks, it
 * leaves the PVE and guild battle screens for the main menu and opens training preparation on the
 * first barracks. With no barracks it only closes the notice.
 */
using UnityEngine;

public class WindowNoMonsterController : GuiController
{
	public UIButton ButtonOK;

	void Start()
	{
		ButtonOK.onClick.Add (new EventDelegate (OnclickOK));
	}

	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(gameObject);
	}
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
	}
	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.WindowNoMonster);
		return true;
	}

	void OnclickOK()
	{
		if (GameApp.GameWorld.PlayerTown.Barracks.Count > 0)
		{
			GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
			GameApp.GameGui.CloseUI(EUiPanel.GuildBattleMenu);
			GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
			GameApp.GuildSystem.PveLevelManager.HidePveLevel();
			GameApp.GuildSystem.UnionActivityControl.HideUnionActivityMap();
			
			GameApp.GameGui.OpenDynamicPanel();
			
			// Index 0 relies on the Count check above.
			Barracks barracks = GameApp.GameWorld.PlayerTown.Barracks[0];
			GameApp.GameGui.SetCholiseFacilityActive(barracks);
			
			GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.Train, 0);
		}
        
        GameApp.GameGui.CloseUI(EUiPanel.WindowNoMonster);
	}
}
