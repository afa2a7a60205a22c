/*
 * Shows a one-button notice whose localized text key comes from the "Key" attribute; OK only
 * deactivates the panel, while the back action closes it through the GUI manager.
 */
using UnityEngine;
using System;

public class GuildOneButtonController : GuiController
{
    public UILocalize LocalizeTips;
    public UIButton ButtonOK;

    private void Start()
    {
        ButtonOK.onClick.Add(new EventDelegate(OnclickOK));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        string key = Attribute.String("Key");
        LocalizeTips.SetKey(key);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.GuildOneButton);
        return true;
    }

    private void OnclickOK()
    {
        gameObject.SetActive(false);
    }
}
