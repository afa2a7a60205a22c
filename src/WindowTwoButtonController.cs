/*
 * Shows a two-button confirmation whose text and Yes behaviour depend on an integer "Type"
 * attribute, which defaults to 0. BeforeShow takes the "Key" attribute as the text, and types 1 to
 * 9 replace it with fixed keys. OnclickYes either quits or runs OnClickYes and/or OnClickYesXT,
 * then clears both callbacks and closes. No acts only for type 2.
 */
using UnityEngine;

public class WindowTwoButtonController : GuiController
{
	public UIButton ButtonYes;
	public UIButton ButtonNo;
	public UIButton ButtonClose;
	public UIButton Black;
	public UILocalize LocalizeText;
	// 0 事件驱动  1 退出游戏  2 更新客户端
	private int mType;
	void Start()
	{
		ButtonYes.onClick.Add (new EventDelegate (OnclickYes));
		ButtonNo.onClick.Add (new EventDelegate (OnclickNo));
		LocalizeText.gameObject.SetActive (true);
	}
	
	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(gameObject);

		mType = 0;
		if (Attribute.Contains("Type"))
		{
			mType = Attribute.Int("Type");
		}

		string key = string.Empty;
		if (Attribute.Contains("Key"))
		{
			key = Attribute.String("Key");
		}
  
		switch (mType)
		{
		case 1:
			key = "QuitGame";
			break;
		case 2:
			key = "TextNewUpdata";
			break;
		case 3:
			key = "TextCancelUp";
			break;
		case 4:
			key = "TextCancelBuilt";
			break;
		case 5:
			key = "TextBuyShield";
			break;
		case 6:
			key = "textQuitBattle";
			break;
		case 7:
			key = "TextSureBuyWorker";
			break;
        case 8:
            key = "MailUI_ConfirmGetResAttach";
            break;
        case 9:
            key = "Prepare_DeleteInfo";
            break;
		}
		
		LocalizeText.SetKey(key);
	}
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
		GameApp.GameGui.CloseUI(EUiPanel.WindowTwoButton);
	}
	public override bool ReturnBack()
	{
		OnclickNo();
		GameApp.GameGui.CloseUI(EUiPanel.WindowTwoButton);
		return true;
	}

	void OnclickYes()
	{
		switch (mType)
		{
		case 1:
			Application.Quit();
			break;
		case 2:
            // Type 2 passes the window's Attribute to OnClickYesXT and does not call OnClickYes.
            if (OnClickYesXT != null)
            {
                OnClickYesXT(Attribute);
            }
			break;
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
        case 8:
			if (OnClickYes != null)
			{
				OnClickYes();
			}
			break;
		// The default covers 0, 9 and any unlisted type, and calls OnClickYesXT before OnClickYes
		// when both are set.
		default:
            if(OnClickYesXT != null)
            {
                OnClickYesXT(Attribute);
            }
            if (OnClickYes != null)
            {
                OnClickYes();
            }
			break;
		}
		OnClickYes = null;
        OnClickYesXT = null;

		GameApp.GameGui.CloseUI(EUiPanel.WindowTwoButton);
	}
	void OnclickNo()
	{
		// Declining an update with type 2 quits. For other types nothing happens here, which is
		// why ReturnBack closes the window itself.
		if(mType == 2)
		{
            Application.Quit();
		}
	}
}
