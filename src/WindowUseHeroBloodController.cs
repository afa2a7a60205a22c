/*
 * Bare confirmation window: showing and hiding report to GameGui, and Yes runs the OnClickYes
 * callback, then closes the WindowUseHeroBlood panel.
 */
using UnityEngine;

public class WindowUseHeroBloodController : GuiController
{
    public UIButton ButtonYes;

    private void Start()
    {
        ButtonYes.onClick.Add(new EventDelegate(OnclickYes));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        GameApp.GameGui.CloseUI(EUiPanel.WindowUseHeroBlood);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.WindowUseHeroBlood);
        return true;
    }

    private void OnclickYes()
    {
        // The callback runs before the close, so it sees the window still open.
        if(OnClickYes != null)
            OnClickYes();
        GameApp.GameGui.CloseUI(EUiPanel.WindowUseHeroBlood);
    }
}
