/*
 * Full-screen network error prompt. On show it picks a tip from the Type attribute and turns off
 * reconnection through GameWorld.mIsCanReconnect; its button reloads the level.
 */
using UnityEngine;

public class NetErrorController : GuiController
{
    public UIButton ReConnect;
    public UILocalize Tips;
    int mType;

    public NetErrorController()
    {

    }

    // Use this for initialization
    public void Start()
    {
        ReConnect.onClick.Add(new EventDelegate(OnClickReConnect));
    }

    //comm-------------------------------------------
    #region 外围

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(this.gameObject);
        // A missing Type counts as 1. Only 1 and 2 set a tip key; any other value leaves Tips on
        // its previous key.
        if (!Attribute.Contains("Type"))
        {
            mType = 1;
        }
        else
        {
            mType = Attribute.Int("Type");
        }
        if(mType == 1)
        {
            Tips.SetKey("NetworkError");
        }
        else if(mType == 2)
        {
            Tips.SetKey("NetTimeOut");
        }
        // Cleared on every show, whatever the type.
        GameWorld.mIsCanReconnect = false;

    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(this.gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.NetError);
        return true;
    }
    #endregion
    //comm-------------------------------------------

    public void OnClickReConnect()
    {
        //重连
        GameApp.ReloadLevel();
    }
}
