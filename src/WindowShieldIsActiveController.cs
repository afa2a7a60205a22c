/*
 * Confirms dropping an active shield. Yes clears the town's protection, runs the OnClickYes
 * callback and closes, while No and the back action only close.
 */
using UnityEngine;

public class WindowShieldIsActiveController : GuiController
{
	public UIButton ButtonYes;
	public UIButton ButtonNo;
	void Start()
	{
		ButtonYes.onClick.Add (new EventDelegate (OnclickYes));
		ButtonNo.onClick.Add (new EventDelegate (OnclickNo));
	}

	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(gameObject);
	}
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
		GameApp.GameGui.CloseUI(EUiPanel.WindowShieldIsActive);
	}
	public override bool ReturnBack()
	{
		OnclickNo();
		return true;
	}
	
	void OnclickYes()
	{
        // Protection is cleared before the callback is invoked.
        GameApp.GameWorld.PlayerTown.ClearProtect();
		if (OnClickYes != null)
		{
			OnClickYes();
		}
		GameApp.GameGui.CloseUI(EUiPanel.WindowShieldIsActive);
	}
	void OnclickNo()
	{
		GameApp.GameGui.CloseUI(EUiPanel.WindowShieldIsActive);
	}
}
