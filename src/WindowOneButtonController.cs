/*
 * Shows a one-button message whose text and OK behaviour are chosen by an integer "Type"
 * attribute. Without "Type", the type is 0 and the text comes from the "Key" attribute. BeforeShow
 * maps the type to a localization key, may then show an error code, and may replace the text with
 * a "Msg" key. OnclickYes, which the back action also runs, branches on the same stored mType:
 * some types reload the level or quit the application, and others run OnClickYes and close the
 * window.
 */
using UnityEngine;

public class WindowOneButtonController : GuiController
{
	public UIButton ButtonYes;
	public UILocalize LocalizeContent;
	public UILabel LabelCode;

	/// <summary>
	/// Set in BeforeShow and read in OnclickYes, so the button acts on the type from the latest
	/// show.
	/// </summary>
	private int mType;
	void Start()
	{
		ButtonYes.onClick.Add (new EventDelegate (OnclickYes));
	}

	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(gameObject);
		
		if (Attribute.Contains("Type"))
		{
			mType = Attribute.Int("Type");
            
            Debug.Log("Windows One Button : " + mType);
		}
		else
		{
			mType = 0;
			string key = Attribute.String("Key");
			LocalizeContent.SetKey(key);
		}

		// The code row is hidden on every show and is reopened below only when a "Code" or
		// "OopsCode" attribute exists.
		LabelCode.transform.parent.gameObject.SetActive(false);
		// Types not listed in this chain, such as 8 or 9, set no key here when a "Type" attribute
		// was given.
		if (mType == -1)
		{
			LocalizeContent.SetKey("Accountnumberisinvalid");
		}
		else if (mType == -2)
		{
			LocalizeContent.SetKey("TextBeAttacked");
		}
		else if (mType == -3)
		{
			LocalizeContent.SetKey("AccountCodeWrong");
		}
		else if (mType == -4)
		{
			LocalizeContent.SetKey("AccountLocked");
		}
		else if (mType == -5)
		{
			LocalizeContent.SetKey("BeClicked");
		}
		else if (mType == -6)
		{
			LocalizeContent.SetKey("ServersMaintenace");
		}
		else if (mType == -7)
		{
			LocalizeContent.SetKey("COTUI_BeenKicked");
		}
		else if (mType == 1)
		{
			LocalizeContent.SetKey("TextCanotSearch");
		}
		else if (mType == 2)
		{
			LocalizeContent.SetKey("NotSameOfData");
		}
		else if (mType == 3)
		{
			LocalizeContent.SetKey("ServersMaintenace");
		}
		else if (mType == 4)
		{
			LocalizeContent.SetKey("TextNoAction");
		}
		else if (mType == 5)
		{
			LocalizeContent.SetKey("TextReplayBroken");
		}
		else if (mType == 6)
		{
			LocalizeContent.SetKey("TextNewAccountError");
		}
		else if (mType == 7)
		{
			LocalizeContent.SetKey("TextGPAccountError");
		}
        else if (mType == 100)
        {
            LocalizeContent.SetKey("TextMidasError");
        }
        else if (mType == 101)
        {
            LocalizeContent.SetKey("TextQuestIn");
        }
        else if (mType == 102)
        {
            LocalizeContent.SetKey("PromoCodeFailed");
        }
        else if (mType == 103)
        {
            LocalizeContent.SetKey("PromoCodeSuccess");
        }
        else if (mType == 104)
        {
            LocalizeContent.SetKey("TextQuestInBind");
        }
        else if (mType == 201)
        {
            LocalizeContent.SetKey("COTUI_Notice");
        }
        else if (mType == 202)
        {
            LocalizeContent.SetKey("COTUI_BeenKicked");
        }
        else if (mType == 203)
        {
            LocalizeContent.SetKey("TextLoginExpire");
        }
        else if (mType == 1001)
        {
            LocalizeContent.SetKey("Notice_ServerError");
        }
        else if (mType == 1002)
        {
            LocalizeContent.SetKey("LoginUI_BindError");
        }
		
		if (Attribute.Contains("Code"))
		{
			LabelCode.transform.parent.gameObject.SetActive(true);
			// A "Code" takes precedence over an "OopsCode". Only the OopsCode value is wrapped in
			// parentheses, so a value x shows as "(x)".
			LabelCode.text = Attribute.Int("Code").ToString();
		}
		else if (Attribute.Contains("OopsCode"))
		{
			LabelCode.transform.parent.gameObject.SetActive(true);
			LabelCode.text = "(" + Attribute.String("OopsCode").ToString() + ")";
		}
		// Checked last, so a "Msg" key overrides both the type text and the "Key" text.
		if (Attribute.Contains("Msg"))
		{
			LocalizeContent.SetKey(Attribute.String("Msg"));
		}
	}
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
		GameApp.GameGui.CloseUI(EUiPanel.WindowOneButton);
	}
	public override bool ReturnBack()
	{
		OnclickYes();
		return true;
	}

	void OnclickYes()
	{
		GameApp.GameGui.mIsShowNetErrorView = true;
		
		// Types -1 and -3 clear the account system and LocalSaved slot 0 before reloading. Types
		// -2, -7, 2, 4, 202 and 1001 only reload.
		if(mType == -1 || mType == -3)
		{
			GameApp.AccountSystem.Clear();

			LocalSaved.Instance.Clear(0);
			
			GameApp.ReloadLevel();
		}
		else if (mType == -2)
		{
			GameApp.ReloadLevel();
		}
		else if (mType == -7)
		{
			GameApp.ReloadLevel();
		}
		else if (mType == 1)
		{
			GameApp.GameGui.CloseUI(EUiPanel.WindowOneButton);
            // The PVE menu is reopened only when neither it nor the guild battle menu is open, so
            // it is not opened alongside the guild battle screen.
            if(!GameApp.GameGui.IsOpenUi(EUiPanel.PveMenu) && !GameApp.GameGui.IsOpenUi(EUiPanel.GuildBattleMenu))
            {
                GameApp.GameGui.OpenUI(EUiPanel.PveMenu);
            }
            
			if(OnClickYes != null)
			{
				OnClickYes();
			}
		}
		else if (mType == 2)
		{
			GameApp.ReloadLevel();
		}
		else if (mType == 3)
		{
			Application.Quit();
		}
		else if (mType == 4)
		{
			GameApp.ReloadLevel();
		}
		else if (mType == 5)
		{
			GameApp.GameGui.CloseUI(EUiPanel.WindowOneButton);
		}
		else if ( mType == 6 )
		{
			Application.Quit();
		}
		else if ( mType == 7 )
		{
			Application.Quit();
		}
        else if (mType == 100)
        {
            Application.Quit();
        }
        else if (mType == 201)
        {
            GameApp.GameGui.CloseUI(EUiPanel.WindowOneButton);
        }
        else if (mType == 202)
        {
            GameApp.ReloadLevel();
        }
        else if (mType == 1001)
        {
            GameApp.ReloadLevel();
        }
        else if (mType == 8 || mType == 9)
        {
            GameApp.GameGui.CloseUI(EUiPanel.WindowOneButton);
        }
		else if(mType == 0)
		{
			if (OnClickYes != null)
			{
				OnClickYes();
			}
			GameApp.GameGui.CloseUI(EUiPanel.WindowOneButton);
		}
		else
		{
			// Any other type, such as -4, -5, -6, 101 or 203, runs the callback and closes, the
			// same as type 0.
			if (OnClickYes != null)
			{
				OnClickYes();
			}
			GameApp.GameGui.CloseUI(EUiPanel.WindowOneButton);
		}

		// The callback is cleared after every branch, so a later show of this window needs a new
		// one assigned.
		OnClickYes = null;
	}
}
