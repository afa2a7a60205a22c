/*
 * Shows one player's entry in a replay list: level, country flag, name, and a row of unit icons
 * built from the combat log, with buttons to request the replay and share it to guild chat. Init
 * wires the buttons and converts each CombatUnit into a MailBattleUnit. InitIconInfo then clones
 * one icon per unit from the hidden model and repositions the table. The stored ReplayId is the
 * value the replay and share handlers send.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ReplayListPlayerInfo : MonoBehaviour
{

    public UILabel Level;
    public UISprite CountryFlag;
    public UILabel PlayerName;
    public UIButton ReplayIcon;
    public UIButton ShareIcon;
    public UIButton ReportIcon;
    public MailArmyIcon IconModel;

    public UITable Table;
    public string ReplayId;
    public int Uid;

    private List<MailArmyIcon> mIconList = new List<MailArmyIcon>();
    private List<MailBattleUnit> mBattleUnits = new List<MailBattleUnit>();

    void Start()
    {

    }

    void Update()
    {

    }

    public void Init(List<SprotoType.fight.CombatUnit> logs, int level, int countryId,
                    string playerName, string replayId, int uid)
    {
        // Listeners are added on every Init call, so calling Init twice on one object adds a
        // second copy of each.
        ReplayIcon.onClick.Add(new EventDelegate(OnClickReplayIcon));
        ShareIcon.onClick.Add(new EventDelegate(OnClickShare));
        ReportIcon.onClick.Add(new EventDelegate(OnClickReportIcon));

        this.Level.text = level.ToString();
        this.CountryFlag.spriteName = GameApp.GetCountryName(countryId);
        this.PlayerName.text = playerName;
        this.ReplayId = replayId;
        this.Uid = uid;
        
        foreach (SprotoType.fight.CombatUnit unit in logs)
        {
            MailBattleUnit battleUnit = new MailBattleUnit();
            battleUnit.mUnitType = (ECombatUnitType)((int)unit.combat_type);
            battleUnit.mType = (int)unit.unit_type;
            battleUnit.mLevel = (int)unit.level;
            // Normal and shadow units are merged: 10 units plus 4 shadow units fight as 14, and 2
            // dead plus 1 shadow dead count as 3 lost.
            battleUnit.mFightNumber = (int)unit.count + (int)unit.shadow_count;
            battleUnit.mLoseNumber = (int)unit.dead_count + (int)unit.shadow_dead_count;
            mBattleUnits.Add(battleUnit);
        }
        InitIconInfo();
    }

    private void InitIconInfo()
    {
        foreach (MailBattleUnit battleunit in mBattleUnits)
        {
            ECombatUnitType unitType = battleunit.mUnitType;
            int tempId = battleunit.GetTemplateId();
            int fightNum = battleunit.mFightNumber;
            int loseNum = battleunit.mLoseNumber;

            UIAtlas atlas = null;
            string Sprite = String.Empty;
            int starNum = 0;
            ConsumablesTemplate item = null;

            // Each unit type reads its sprite and star count from a different template. Magic and
            // item icons receive -1 in place of the logged loss count.
            if (unitType == ECombatUnitType.Magic)
            {
                Sprite = MagicTemplate.GetTemplate(tempId).Face;
                starNum = MagicTemplate.GetTemplate(tempId).Level;
                loseNum = -1;
            }
            else if (unitType == ECombatUnitType.Monster)
            {
                Sprite = MonsterTemplate.GetTemplate(tempId).ExtendTemplate.Face;
                starNum = MonsterTemplate.GetTemplate(tempId).Level;
            }
            else if (unitType == ECombatUnitType.Item)
            {
                item = ConsumablesTemplate.GetTemplate(tempId);
                Sprite = item.Icon;
                loseNum = -1;
            }
            else if (unitType == ECombatUnitType.Hero)
            {
                Sprite = MonsterTemplate.GetTemplate(tempId).ExtendTemplate.Face;
                starNum = MonsterTemplate.GetTemplate(tempId).Level;
                // Only heroes set an atlas; every other type passes null.
                atlas = GameGui.GetAtlas(12);
            }
            else if (unitType == ECombatUnitType.Dragon)
            {
                // Dragons use a fixed sprite name and take their star count from the logged level
                // instead of a template.
                Sprite = "SummonDragon";
                starNum = battleunit.mLevel;
            }
            // A unit type that matches none of the branches still gets an icon, with an empty
            // sprite name and zero stars. The model is hidden so that only the clones appear in
            // the table.
            IconModel.gameObject.SetActive(false);
            MailArmyIcon icon = UnityEngine.Object.Instantiate<MailArmyIcon>(IconModel, IconModel.transform.position, Quaternion.identity);
            icon.transform.parent = IconModel.transform.parent;
            icon.transform.localScale = IconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            icon.InitInfo(Sprite, fightNum.ToString(), loseNum, starNum, item, atlas);
            mIconList.Add(icon);
        }
        Table.Reposition();
    }

    private void OnClickReplayIcon()
    {
        // An empty replay id makes the button do nothing.
        if (ReplayId.Length > 0)
        {
            GameApp.ReplaySystem.RequestReplay(ReplayId);
        }
    }

    private void OnClickShare()
    {
        // Sharing needs a guild; with a GuildId of 0 a tip is shown instead. After a send, the
        // share button hides, so this row cannot share the same replay again.
        if (GameApp.GameWorld.PlayerTown.GuildId != 0)
        {
            GameApp.ChatSystem.SendGuildChat(EMessageType.Share, string.Empty, new string[] { ReplayId });
            ShareIcon.gameObject.SetActive(false);
        }
        else
        {
            GameApp.GuildSystem.Tips("ShareReplayFailed");
        }
    }

    public void OnClickReportIcon()
    {
    }
}
