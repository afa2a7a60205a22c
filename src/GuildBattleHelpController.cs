/*
 * Help panel that closes itself when ButtonIn is clicked, or through ReturnBack by closing the
 * GuildBattleHelp panel.
 */
using UnityEngine;

public class GuildBattleHelpController : GuiController
{
    public UIButton ButtonIn;

    void Start()
    {
        ButtonIn.onClick.Add(new EventDelegate(OnclickIn));
    }



    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.GuildBattleHelp);
        return true;
    }
    
    

    private void OnclickIn()
    {
        GameApp.GameGui.CloseUI(gameObject);
    }


}
