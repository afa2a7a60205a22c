/*
 * Drives a champion panel whose Share button appears on each show and hides after a successful
 * share. On Kakao channels it also hides at once on click.
 */
using UnityEngine;

public class ChampionController : GuiController
{
    public UIButton ButtonShare;

    void Start()
    {
        ButtonShare.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnclickShare)));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        ButtonShare.gameObject.SetActive(true);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        // Besides reporting the close, hiding also asks the GUI to close the Champion panel.
        GameApp.GameGui.CloseUI(EUiPanel.Champion);
    }

    void OnclickShare()
    {
        if (CommonSettings.IsKakaoChannel)
        {
            ButtonShare.gameObject.SetActive(false);
        }

        GameApp.ActivitiesSystem.Share(EShareType.Champion, string.Empty, (bool result) =>
        {
            if(result)
            {
                ButtonShare.gameObject.SetActive(false);
            }
        });
    }
}
