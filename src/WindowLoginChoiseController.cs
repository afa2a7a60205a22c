/*
 * Presents a login choice with GC, GP and quest buttons, whose clicks are wired in Start. GC and
 * GP both report through the OnClickYes callback and the quest button through OnClickNo, and each
 * click then closes the WindowLoginChoise panel. BeforeShow and BeforeHidden register and
 * unregister the window with GameGui.
 */
using UnityEngine;

public class WindowLoginChoiseController : GuiController
{
	public UILocalize LocalizeText;

	public UIButton ButtonGC;
	public UIButton ButtonGP;
	public UIButton ButtonQuest;

	void Start()
	{
		ButtonGC.onClick.Add (new EventDelegate (OnclickGC));
		ButtonGP.onClick.Add (new EventDelegate (OnclickGP));
		ButtonQuest.onClick.Add (new EventDelegate (OnclickQuest));
	}

	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(gameObject);

		ButtonGC.gameObject.SetActive(false);        
        ButtonGP.gameObject.SetActive(false);
        
        // This overrides the earlier false on ButtonGP, so only ButtonGC ends up hidden.
        ButtonGP.gameObject.SetActive(true);
	}
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
	}
	public override bool ReturnBack()
	{
		return true;
	}

	void OnclickGC()
	{
		if (OnClickYes != null)
		{
			OnClickYes();	
		}
		
        GameApp.GameGui.CloseUI(EUiPanel.WindowLoginChoise);
	}

    void OnclickGP()
	{
		if (OnClickYes != null)
		{
			OnClickYes();	
		}
        GameApp.GameGui.CloseUI(EUiPanel.WindowLoginChoise);
	}
	void OnclickQuest()
	{
		if (OnClickNo != null)
		{
			OnClickNo();	
		}
		GameApp.GameGui.CloseUI(EUiPanel.WindowLoginChoise);
	}
}
