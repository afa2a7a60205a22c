/*
 * Notice panel with one OK button that closes EUiPanel.FBLoginCancel. Showing and hiding report to
 * GameGui through OpenedUI and ClosedUI, and the back action closes the same panel.
 */
using UnityEngine;

public class FBLoginCancel : GuiController
{
	public UIButton ButtonOk;

	private void Start ()
	{
		ButtonOk.onClick.Add(new EventDelegate(OnclickOK));
	}

	public override void BeforeShow ()
	{
		GameApp.GameGui.OpenedUI (this.gameObject);
		
	}

	public override void BeforeHidden ()
	{
		GameApp.GameGui.ClosedUI (this.gameObject);
	}

	public override bool ReturnBack ()
	{
		GameApp.GameGui.CloseUI (EUiPanel.FBLoginCancel);
		return true;
	}

	private void OnclickOK ()
	{
		GameApp.GameGui.CloseUI (EUiPanel.FBLoginCancel);
	}

}
