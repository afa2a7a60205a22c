/*
 * Share dialog with four buttons that forward to the OnClickYes and OnClickNo callbacks inherited
 * from GuiController. ButtonQQ and ButtonWX call OnClickYes; their Zone variants call OnClickNo.
 * Hiding the dialog also closes its panel through GameGui.
 */
using UnityEngine;

public class WindowChinaShareController : GuiController
{
	public UIButton ButtonQQ;
	public UIButton ButtonQQZone;
	public UIButton ButtonWX;
	public UIButton ButtonWXZone;
    void Start()
	{
		ButtonQQ.onClick.Add(new EventDelegate(OnclickQQ));
		ButtonQQZone.onClick.Add(new EventDelegate(OnclickQQZone));
		ButtonWX.onClick.Add(new EventDelegate(OnclickWX));
		ButtonWXZone.onClick.Add(new EventDelegate(OnclickWXZone));
	}
	
	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(gameObject);
	}
	
	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(gameObject);
		GameApp.GameGui.CloseUI(EUiPanel.WindowChinaShare);
    }
	
	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.WindowChinaShare);
        return true;
	}

    /// <summary>
    /// Each handler does nothing when its callback is unset.
    /// </summary>
    private void OnclickQQ()
    {
        if (OnClickYes != null)
        {
            OnClickYes();
        }
    }

    private void OnclickQQZone()
    {
        if (OnClickNo != null)
        {
            OnClickNo();
        }
    }

    private void OnclickWX()
    {
        if (OnClickYes != null)
        {
            OnClickYes();
        }
    }

    private void OnclickWXZone()
    {
        if (OnClickNo != null)
        {
            OnClickNo();
        }
    }
}
