/*
 * Fills one battle-report panel from a MailLog and handles its replay, revenge and share buttons.
 * InitInfo must run first: it stores the mail, hooks the button handlers, writes the labels and
 * stars, and rebuilds the unit icons by cloning a hidden template. UpdateInfo reads the same
 * stored mail to refresh the elapsed-time label and button visibility, so it can be called again
 * later. The click handlers also act on that mail, and sharing changes its Share flag and saves
 * the mail list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MailNormalInfo : MonoBehaviour
{
    public void InitInfo(MailLog mail)
    {
        // Every other method reads this stored mail, so it has to be set before anything else
        // runs.
        this.mMail = mail;
        if (this.ButtonReplay != null)
        {
            this.ButtonReplay.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnClickReplay)));
        }
        if (this.ButtonRevenge != null)
        {
            this.ButtonRevenge.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnClickRevenge)));
        }
        if (this.ButtonShare != null)
        {
            this.ButtonShare.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnClickShare)));
        }
        this.CombatProgress.text = this.mMail.DestroyPartion.ToString() + "%";
        this.InitStar(this.mMail.Star);
        // A Result of 0 hides TextWin and leaves TextLose; any other value hides TextLose. Neither
        // object is set active here, and mail types other than Defense and Attack touch neither.
        if (this.mMail.Type == EMailType.Defense)
        {
            if (this.mMail.Result == 0)
            {
                this.TextWin.SetActive(false);
            }
            else
            {
                this.TextLose.SetActive(false);
            }
        }
        else if (this.mMail.Type == EMailType.Attack)
        {
            if (this.mMail.Result == 0)
            {
                this.TextWin.SetActive(false);
                this.CombatProgress.text = this.mMail.DestroyPartion.ToString() + "%";
            }
            else
            {
                this.TextLose.SetActive(false);
                this.CombatProgress.text = this.mMail.DestroyPartion.ToString() + "%";
            }
        }
        this.LevelValue.text = mail.EnemyLevel.ToString() + string.Empty;
        this.UpdateInfo();
        this.GoldValue.text = this.mMail.AwardGold.ToString() + string.Empty;
        this.MeatValue.text = this.mMail.AwardMeat.ToString() + string.Empty;
        // Values of zero or less are shown as they are (-5 gives "-5", 0 gives "0"). Positive
        // values get a plus sign, so 12 gives "+12".
        this.MedalValue.text = ((this.mMail.AwardMedal <= 0) ? (this.mMail.AwardMedal.ToString() + string.Empty) : ("+" + this.mMail.AwardMedal));
        this.Name.text = this.mMail.EnemyName;
        this.CountryFlag.spriteName = GameApp.GetCountryName(this.mMail.CountryFlag);
        // The white-iron reward shows only if AwardItems has an entry under that resource's
        // template ID. Otherwise its label is hidden, not shown as zero.
        int key = GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.WhiteIronMineral).TemplateID;
        if (this.mMail.AwardItems.ContainsKey(key))
        {
            this.MarcasiteValue.gameObject.SetActive(true);
            this.MarcasiteValue.text = this.mMail.AwardItems[key].ToString();
        }
        else
        {
            this.MarcasiteValue.gameObject.SetActive(false);
        }
        // The template icon stays hidden and is used only as the source for clones. Clearing first
        // removes icons left by an earlier InitInfo call, so they are not stacked twice.
        this.IconModel.gameObject.SetActive(false);
        this.ClearIconList();
        foreach (MailBattleUnit mailBattleUnit in this.mMail.mBattleUnits)
        {
            ECombatUnitType mUnitType = mailBattleUnit.mUnitType;
            int templateId = mailBattleUnit.GetTemplateId();
            int mFightNumber = mailBattleUnit.mFightNumber;
            int loseNumber = mailBattleUnit.mLoseNumber;
            UIAtlas atlas = null;
            string unitFace = string.Empty;
            int unitShowLevel = 0;
            ConsumablesTemplate consumablesTemplate = null;
            // Magic and Item units get a lose count of -1 in place of their real one. Unit types
            // not listed here keep an empty face and level 0.
            if (mUnitType == ECombatUnitType.Magic)
            {
                unitFace = MagicTemplate.GetTemplate(templateId).Face;
                unitShowLevel = MagicTemplate.GetTemplate(templateId).Level;
                loseNumber = -1;
            }
            else if (mUnitType == ECombatUnitType.Monster)
            {
                unitFace = MonsterTemplate.GetTemplate(templateId).ExtendTemplate.Face;
                unitShowLevel = MonsterTemplate.GetTemplate(templateId).Level;
            }
            else if (mUnitType == ECombatUnitType.Item)
            {
                consumablesTemplate = ConsumablesTemplate.GetTemplate(templateId);
                unitFace = consumablesTemplate.Icon;
                loseNumber = -1;
            }
            else if (mUnitType == ECombatUnitType.Hero)
            {
                unitFace = MonsterTemplate.GetTemplate(templateId).ExtendTemplate.Face;
                unitShowLevel = MonsterTemplate.GetTemplate(templateId).Level;
                atlas = GameGui.GetAtlas(12);
            }
            else if (mUnitType == ECombatUnitType.Dragon)
            {
                // The dragon face is fixed. The level comes from scanning every template of Type 4
                // whose Level equals the unit's level; the last match wins, and with no match the
                // level stays 0.
                unitFace = "SummonDragon";
                foreach (ExtendFacilityTemplate extendFacilityTemplate in ExtendFacilityTemplate.msTemplates.Values)
                {
                    if (extendFacilityTemplate.Type == 4 && extendFacilityTemplate.Level == mailBattleUnit.mLevel)
                    {
                        unitShowLevel = extendFacilityTemplate.ShowLevel;
                    }
                }
            }
            // Each clone is created at the template's position, reparented under the same parent
            // and given the same scale, so the table can arrange it with the others.
            MailArmyIcon mailArmyIcon = UnityEngine.Object.Instantiate<MailArmyIcon>(this.IconModel, this.IconModel.transform.position, Quaternion.identity);
            mailArmyIcon.transform.parent = this.IconModel.transform.parent;
            mailArmyIcon.transform.localScale = this.IconModel.transform.localScale;
            mailArmyIcon.gameObject.SetActive(true);
            mailArmyIcon.InitInfo(unitFace, mFightNumber.ToString(), loseNumber, unitShowLevel, consumablesTemplate, atlas);
            this.mIconList.Add(mailArmyIcon);
        }
        // An attached item adds one more icon with an empty count. If no template is found for the
        // ID, no icon is added.
        if (this.mMail.ItemId > 0)
        {
            ConsumablesTemplate template = ConsumablesTemplate.GetTemplate(this.mMail.ItemId);
            if (template != null)
            {
                MailArmyIcon mailArmyIcon2 = UnityEngine.Object.Instantiate<MailArmyIcon>(this.IconModel, this.IconModel.transform.position, Quaternion.identity);
                mailArmyIcon2.transform.parent = this.IconModel.transform.parent;
                mailArmyIcon2.transform.localScale = this.IconModel.transform.localScale;
                mailArmyIcon2.gameObject.SetActive(true);
                mailArmyIcon2.InitInfo(template.Icon, string.Empty, 0, 0, null, null);
                this.mIconList.Add(mailArmyIcon2);
            }
        }
        // The table lays out the newly added icons.
        this.TableArmy.Reposition();
    }

    public void UpdateInfo()
    {
        // The label shows the time since the battle, taken as current game time minus BattleTime.
        this.TextTimeLeft.text = GameWorld.GetTimeString(GameApp.GameSystemTime - this.mMail.BattleTime, false);
        this.CountryFlag.spriteName = GameApp.GetCountryName(this.mMail.CountryFlag);
        if (this.mMail.Type == EMailType.Defense)
        {
            // When 604800 or more has passed on the game clock, all three buttons and the revenge
            // tips are hidden. Before that, each control follows the mail's own flags.
            if (GameApp.GameSystemTime - this.mMail.BattleTime >= 604800)
            {
                this.ButtonRevenge.gameObject.SetActive(false);
                this.ButtonReplay.gameObject.SetActive(false);
                this.ButtonShare.gameObject.SetActive(false);
                this.ObjRevengeTips.SetActive(false);
            }
            else
            {
                // Share and Revenge show only when their flag is exactly 1, and the tips show only
                // when Revenge is 0. Replay shows only when the mail's Version string equals the
                // client version.
                this.ButtonShare.gameObject.SetActive(this.mMail.Share == 1);
                this.ButtonRevenge.gameObject.SetActive(this.mMail.Revenge == 1);
                this.ObjRevengeTips.SetActive(this.mMail.Revenge == 0);
                this.ButtonReplay.gameObject.SetActive(this.mMail.Version.Equals(CommonSettings.ClientVer));
            }
        }
        else if (this.mMail.Type == EMailType.Attack)
        {
            if (GameApp.GameSystemTime - this.mMail.BattleTime >= 604800)
            {
                this.ButtonReplay.gameObject.SetActive(false);
                this.ButtonShare.gameObject.SetActive(false);
            }
            else
            {
                this.ButtonShare.gameObject.SetActive(this.mMail.Share == 1);
                this.ButtonReplay.gameObject.SetActive(this.mMail.Version.Equals(CommonSettings.ClientVer));
            }
            // Attack reports never offer revenge, so that button and the tips are always hidden
            // here.
            if (this.ButtonRevenge != null)
            {
                this.ButtonRevenge.gameObject.SetActive(false);
            }
            if (this.ObjRevengeTips != null)
            {
                this.ObjRevengeTips.SetActive(false);
            }
        }
        // An empty ReplayId is checked last and overrides the choices above, hiding Replay and
        // Share whatever the flags say.
        if (this.mMail.ReplayId.Length == 0)
        {
            this.ButtonReplay.gameObject.SetActive(false);
            this.ButtonShare.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each star is set on or off on its own. For example, 2 turns on Star1 and Star2 and turns off
    /// Star3, values above 3 show all three, and 0 or less shows none.
    /// </summary>
    private void InitStar(int number)
    {
        if (number >= 3)
        {
            this.Star3.SetActive(true);
        }
        else
        {
            this.Star3.SetActive(false);
        }
        if (number >= 2)
        {
            this.Star2.SetActive(true);
        }
        else
        {
            this.Star2.SetActive(false);
        }
        if (number >= 1)
        {
            this.Star1.SetActive(true);
        }
        else
        {
            this.Star1.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys the GameObjects of the cloned icons and then empties the list, so that the
    /// references do not outlive them.
    /// </summary>
    private void ClearIconList()
    {
        foreach (MailArmyIcon mailArmyIcon in this.mIconList)
        {
            UnityEngine.Object.Destroy(mailArmyIcon.gameObject);
        }
        this.mIconList.Clear();
    }

    private void OnClickReplay()
    {
        if (this.mMail.ReplayId.Length != 0)
        {
            GameApp.ReplaySystem.RequestReplay(this.mMail.ReplayId);
        }
    }

    private void OnClickShare()
    {
        // Sharing needs a guild. On success, the share button is hidden, Share is set to 0 and the
        // mails are saved, so a later UpdateInfo keeps the button hidden.
        if (GameApp.GameWorld.PlayerTown.GuildId != 0)
        {
            GameApp.ChatSystem.SendGuildChat(EMessageType.Share, string.Empty, new string[]
            {
                this.mMail.ReplayId
            });
            this.ButtonShare.gameObject.SetActive(false);
            this.mMail.Share = 0;
            GameApp.MailSystem.SaveMails();
        }
        else
        {
            GameApp.GuildSystem.Tips("ShareReplayFailed");
        }
    }

    private void OnClickRevenge()
    {
        Debug.Log("Onclick Revenge!");
        // While ProtectStartTime is nonzero, this opens a window and passes this same method as
        // its yes callback, so confirming runs these checks again.
        if (GameApp.GameWorld.PlayerTown.ProtectStartTime != 0)
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowShieldIsActive, null, new OnClickYes(this.OnClickRevenge));
        }
        else if (GameApp.GameWorld.PlayerTown.MonsterPopula == 0 && GameApp.GameWorld.PlayerTown.GetBattleHero().Count == 0)
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowNoMonster, null);
        }
        else
        {
            GameApp.GameWorld.RequestRevenge(this.mMail.Id, this.mMail.EnemyId);
        }
    }

    public UILabel CombatProgress;

    public GameObject Star1;

    public GameObject Star2;

    public GameObject Star3;

    public GameObject TextLose;

    public GameObject TextWin;

    public UILabel TextTimeLeft;

    public GameObject ObjRevengeTips;

    public UIButton ButtonReplay;

    public UIButton ButtonRevenge;

    public UIButton ButtonShare;

    public UILabel GoldValue;

    public UILabel MeatValue;

    public UILabel LevelValue;

    public UILabel MedalValue;

    public UILabel Name;

    public UITable TableArmy;

    /// <summary>
    /// This is the hidden template that every army icon is cloned from.
    /// </summary>
    public MailArmyIcon IconModel;

    public MailLog mMail;

    public UISprite CountryFlag;

    public UILabel MarcasiteValue;

    /// <summary>
    /// Holds the icons this panel created, so that ClearIconList can destroy them before a rebuild.
    /// </summary>
    private List<MailArmyIcon> mIconList = new List<MailArmyIcon>();
}
