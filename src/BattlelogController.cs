/*
 * Rebuilds a battle log list each time the panel is shown, one row per entry of the mail system's
 * MailsPop list, and totals the medals those battles awarded.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattlelogController : GuiController
{
    public UILabel MedalCount;
    public UITable TableLog;
    public BattlelogIcon BattlelogIconModel;

    List<BattlelogIcon> mIcons = new List<BattlelogIcon>();
    
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        // The template row stays hidden and rows from the previous show are destroyed, so rows do
        // not accumulate across shows.
        BattlelogIconModel.gameObject.SetActive(false);
        foreach(BattlelogIcon icon in mIcons)
        {
            GameObject.Destroy(icon.gameObject);
        }
        mIcons.Clear();
        List<MailLog> dataSource = GameApp.MailSystem.MailsPop;

        int total = 0;
        foreach(MailLog data in dataSource)
        {
            BattlelogIcon icon =  GameObject.Instantiate(BattlelogIconModel, BattlelogIconModel.transform.position, Quaternion.identity);
            icon.transform.parent = BattlelogIconModel.transform.parent;
            icon.transform.localScale = BattlelogIconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            // Time is shown as the elapsed span from the battle to the current game system time.
            icon.InitInfo(data.EnemyLevel, data.EnemyName, GameWorld.GetTimeString(GameApp.GameSystemTime - data.BattleTime, false), data.CountryFlag);

            total += data.AwardMedal;
            mIcons.Add(icon);
        }
        // A plus sign is added only for positive totals: 15 shows +15, 0 shows 0 and -3 shows -3.
        MedalCount.text = (total > 0 ? "+" : string.Empty) + total;
        TableLog.Reposition();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Battlelog);
        return true;
    }
}
