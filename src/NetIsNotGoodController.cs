/*
 * Checks the client connection on each PresentData call. It shows its two warning objects while
 * the client reports being disconnected and hides them once it reconnects.
 */
using UnityEngine;

public class NetIsNotGoodController : GuiController
{
	public GameObject ObjTips;
    public GameObject ObjText;
    bool mIsShow = false;

	public NetIsNotGoodController()
	{
		
	}
	
	//comm-------------------------------------------
	#region 外围
	public override void BeforeShow()
	{
        // Hidden on each show; the next PresentData call decides from the connection state.
        mIsShow = false;
		ObjTips.SetActive(false);
        ObjText.SetActive(false);
    }
    #endregion
	//comm-------------------------------------------
	
	public override void PresentData(float elapsed)
	{
        // mIsShow records what is on screen, so SetActive runs only when the state flips. A null
        // GameApp.Client changes nothing in either branch.
        if(mIsShow)
        {
            if (GameApp.Client != null && GameApp.Client.IsConnected())
            {
                ObjTips.SetActive(false);
                ObjText.SetActive(false);
                mIsShow = false;
            }
        }
        else
        {
            if (GameApp.Client != null && !GameApp.Client.IsConnected())
            {
                ObjTips.SetActive(true);
                ObjText.SetActive(true);
                mIsShow = true;
            }
        }
	}
	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.NetIsNotGood);
		return false;
	}
}
