/*
 * Opens the magic bean harvest panel when the collect button is pressed, but only while
 * GameWorld.IsVisitingTown is false.
 */
using UnityEngine;

public class MagicBeanHavestTipController : GuiController
{
    public UIButton CollectBt;

    void Awake()
    {
        UIEventListener.Get(this.CollectBt.gameObject).onClick = OnclickCollect;
    }

    private void OnclickCollect(GameObject go)
    {
        if (!GameApp.GameWorld.IsVisitingTown)
        {
            GameApp.GameGui.OpenUI(EUiPanel.MagicBeansHavest);
        }
    }
}
