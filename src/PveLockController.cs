/*
 * Shows the notice for a locked PVE level, worded from the number in the level template's Data
 * text, and on OK marks the level through UnlockUnBattleLevel and closes.
 */
using UnityEngine;

/// <summary>
/// 没通过章节时点击后面查看的锁定界面
/// </summary>
public class PveLockController : GuiController
{

    public UILocalize LabelLevel;           //解锁需要通过的关数

    public UIButton ButtonOk;               //确定
    public UILabel LabelShareReward;

    private LevelTemplate mLevelTemplate;   //界面对应关数

    void Start()
    {
        ButtonOk.onClick.Add(new EventDelegate(OnclickOk));
    }


    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        GameApp.GuildSystem.PveLevelManager.CloseRayHit();
        int templateId = Attribute.Int("templateId");
        mLevelTemplate = LevelTemplate.GetTemplate(templateId);
        // int.Parse throws if Data is not an integer. For example, Data "5" with palace level 6
        // uses Map_UnlockStage_Passed, and with palace level 4 uses UnlockPVE; either way the raw
        // Data text is the key argument.
        int dataNum = int.Parse(mLevelTemplate.Data);
        if (GameApp.GameWorld.PlayerTown.PalaceLevel >= dataNum)
        {
            LabelLevel.SetKey("Map_UnlockStage_Passed", mLevelTemplate.Data);   //地图上新解锁的章节
        }
        else
        {
            LabelLevel.SetKey("UnlockPVE", mLevelTemplate.Data);
        }
    }
    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        GameApp.GuildSystem.PveLevelManager.StartRayHit();
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.PveLock);
        return true;
    }

    private void OnclickOk()
    {
        // The level is marked by its template id before the panel is closed.
        GameApp.GameWorld.PlayerTown.mNpcManager.UnlockUnBattleLevel(mLevelTemplate.TemplateID);
        GameApp.GameGui.CloseUI(EUiPanel.PveLock);
    }
}
