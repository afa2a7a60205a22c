/*
 * Lock panel: its quit button exits the application, and Back closes the panel, reporting it
 * handled.
 */
using UnityEngine;

public class AccountLockController : GuiController
{
	public UIButton ButtonQuit;

	void Start () 
	{
		ButtonQuit.onClick.Add(new EventDelegate(OnlickQuit));
	}
	
	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.AccountLock);
		return true;
	}
	
	private void OnlickQuit()
	{
		Application.Quit();
	}
}
