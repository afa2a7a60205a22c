using UnityEngine;

public class GuildJoinController : GuiController {

	public UILocalize Info;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Registers with the GUI as open and activates itself in case it was inactive.
	/// </summary>
	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(gameObject);
		gameObject.SetActive(true);
	}
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
	}
	/// <summary>
	/// Back closes this panel and reports the back action as handled.
	/// </summary>
	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.GuildJoin);
		return true;
	}
}
