/*
 * Shows a login tip whose text key is the name of the EThirdLoginTips value passed in the "Res"
 * attribute. OK runs the OnClickYes callback and Cancel runs OnClickNo, and Cancel or back closes
 * the panel.
 */
using UnityEngine;

public class WindowLoginTipsController : GuiController
{
	public UILocalize LocalizeTips;
	public UIButton ButtonOk;
	public UIButton ButtonCancel;

	EThirdLoginTips mTipsType;
	void Start()
	{
		ButtonOk.onClick.Add (new EventDelegate (OnclickOk));
		ButtonCancel.onClick.Add (new EventDelegate (OnclickCancel));
	}

	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(gameObject);

		mTipsType = (EThirdLoginTips)Attribute.Int("Res");
		LocalizeTips.SetKey(mTipsType.ToString());

		if (mTipsType == EThirdLoginTips.BindNotice_WithName)
		{
			if(Attribute.Contains("Info"))
			{
				string name = Attribute.String("Info");
				// For BindNotice_WithName with an "Info" string, the key is set again with the
				// name as an argument, which replaces the plain text set above.
				LocalizeTips.SetKey (mTipsType.ToString(), name);
			}
		}
	}
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
	}
	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.WindowLoginTips);
		return true;
	}

	void OnclickOk()
	{
		if (OnClickYes != null)
		{
			OnClickYes();
			// The callback is cleared after one call, so a second tap on OK does nothing.
			OnClickYes = null;
		}
	}
	void OnclickCancel()
	{
		if (OnClickNo != null)
		{
			OnClickNo();
			OnClickNo = null;
		}

		GameApp.GameGui.CloseUI(EUiPanel.WindowLoginTips);
	}
}
