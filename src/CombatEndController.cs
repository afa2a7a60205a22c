/*
 * Builds the post-battle result panel from the town's BattleSettlement and handles the ways out of
 * it. BeforeShow captures the settlement and calls the town's EndForBattle. InitInfoes then picks
 * the rewards, progress text, win or loss visuals, used unit and spell icons and hero icons
 * according to BattleType. Icons are cloned from hidden template objects into UI tables and kept
 * in lists, so ClearIcons or the next InitReward can destroy them. Heroes whose icon setup reports
 * a level-up are queued, and each OK press pops the next one into a popup. Leaving goes through
 * OnclickGoHome or StartReplay, which both open the Curtain panel and clear the icons.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CombatEndController : GuiController
{
    public GameObject ObjWinPanel;
    public GameObject ObjLosePanel;
    public GameObject ObjWinTitle;
    public GameObject ObjLoseTitle;
    public UIButton ButtonGoHome;
    public UIButton ButtonReplay;
    public UITable TabelRewards;
    public PveBattleRewardIcon RewardModel;
    public UITable TabelRewardsAdd;
    public PveBattleRewardIcon RewardModelAdd;
    public GameObject TextAttackTroops;
    public GameObject TextDefenseTroops;
    public UITable TableHero;
    public CombatEndHeroIcon HeroIconModel;
    public GameObject LabelHero;
    public UITable TableMonster;
    public CombatEndUnitIcon MonsterIconModel;
    public UILabel CombatProgress;
    public GameObject Star1;
    public GameObject Star2;
    public GameObject Star3;
    public GameObject TextDefeat;
    public GameObject TextVictory;
    public UIButton ButtonShare;
    public UILabel LabelShareReward;
    public GameObject ObjNewbieGuideTips;
    public GameObject BossTitle;
    public GameObject Title;
    public GameObject BossWin;
    public GameObject BossLose;
    public Animation AnimationHeroLevelUp;
    public Transform PhotoCenter;
    /// <summary>
    /// Hero model shown in the level-up popup. OpenLevelUp destroys any existing one before
    /// spawning another, and dismissing the popup destroys it, so at most one lives at a time.
    /// </summary>
    private GameObject PhotoModel;
    public GameObject UpGradeFx;
    public UIButton ButtonOk;
    public UILocalize LocalizeName;
    public UISprite SpriteSkill;
    public UITable TableEProperty;
    public UILabel LabelEHealth;
    public UILabel LabelEHealthAdd;
    public UILabel LabelEDamage;
    public UILabel LabelEDamageAdd;
    public UILabel LabelEMagicDamage;
    public UILabel LabelEMagicDamageAdd;
    public UILabel LabelEDefense;
    public UILabel LabelEDefenseAdd;
    public UILabel LabelEMagicDefense;
    public UILabel LabelEMagicDefenseAdd;
    public UILocalize LocalizeERange;
    public UILocalize LocalizeEReload;
    public UILocalize LocalizeEFavoriteTarget;
    public UILocalize LocalizeEDamageType;
    public GameObject textGet;
    public GameObject medalGet;
    /// <summary>
    /// Holds both normal reward icons and the bonus icons made by InitRewardIconAdd, even though
    /// they sit in different tables. InitReward destroys every entry before rebuilding.
    /// </summary>
    private List<PveBattleRewardIcon> mRewardsList = new List<PveBattleRewardIcon>();
    private BattleSettlement mBattleSettlement;
    /// <summary>
    /// Holds both expedition unit icons and spell-usage icons from InitMonsterIcon; it is emptied
    /// only by ClearIcons.
    /// </summary>
    private List<CombatEndUnitIcon> mLoseCombatUnitList;
    /// <summary>
    /// Hero icons from InitHeroesIcon; emptied only by ClearIcons.
    /// </summary>
    private List<CombatEndHeroIcon> mHeroList;
    /// <summary>
    /// Seconds left before PresentData sends Online and Replay battles home automatically;
    /// BeforeShow sets it to 20 on each showing.
    /// </summary>
    private float mCloseTimeLeft;
    /// <summary>
    /// Set by InitInfoes; OnclickGoHome reads it to decide whether to call RateEject.
    /// </summary>
    private bool mIsWin;
    /// <summary>
    /// Localized level title used as share text. InitShareButton fills it only for NpcAttack or
    /// NpcDefense with at least one star; otherwise it keeps its previous value.
    /// </summary>
    private string mLevelName = string.Empty;
    /// <summary>
    /// Queue of hero templates waiting for the level-up popup, filled in InitHeroesIcon and
    /// consumed front-first by OpenLevelUp.
    /// </summary>
    private List<MonsterTemplate> mLevelUpList = new List<MonsterTemplate>();

    /// <summary>
    /// Both icon lists must exist before ClearIcons or any Init method runs.
    /// </summary>
    public CombatEndController()
    {
        this.mLoseCombatUnitList = new List<CombatEndUnitIcon>();
        this.mHeroList = new List<CombatEndHeroIcon>();
    }

    /// <summary>
    /// Destroys every unit, spell and hero icon and empties both lists. Both exit paths call it, so
    /// a later showing does not append onto old icons.
    /// </summary>
    private void ClearIcons()
    {
        using (List<CombatEndUnitIcon>.Enumerator lostEnumerator = this.mLoseCombatUnitList.GetEnumerator())
        {
            while (lostEnumerator.MoveNext())
            {
                CombatEndUnitIcon lostIcon = lostEnumerator.Current;
                // Unity's Destroy only takes effect at the end of the frame. Unparenting first
                // removes the icon from its table at once, so a Reposition in the same frame no
                // longer counts it.
                lostIcon.transform.parent = null;
                UnityEngine.Object.Destroy(lostIcon.gameObject);
            }
        }
        this.mLoseCombatUnitList.Clear();
        using (List<CombatEndHeroIcon>.Enumerator heroEnumerator = this.mHeroList.GetEnumerator())
        {
            while (heroEnumerator.MoveNext())
            {
                CombatEndHeroIcon heroIcon = heroEnumerator.Current;
                heroIcon.transform.parent = null;
                UnityEngine.Object.Destroy(heroIcon.gameObject);
            }
        }
        this.mHeroList.Clear();
    }

    /// <summary>
    /// BeforeShow calls this after InitShareButton and before InitInfoes. The share check therefore
    /// reads the settlement before EndForBattle runs, and the reward display reads it afterwards.
    /// </summary>
    private void CountResult()
    {
        GameApp.BattleSystem.Context.MyTown.EndForBattle();
    }

    /// <summary>
    /// While the hero level-up popup is active, the back action behaves like the popup's OK button:
    /// it dismisses the popup and shows the next queued hero. Otherwise it acts as Go Home. It
    /// returns true on both paths.
    /// </summary>
    public override bool ReturnBack()
    {
        if (this.AnimationHeroLevelUp.gameObject.activeInHierarchy)
        {
            this.OnclickLevelUpOk();
        }
        else
        {
            this.OnclickGoHome();
        }
        return true;
    }

    /// <summary>
    /// Prepares the panel on each showing. The order matters: InitShareButton and InitInfoes both
    /// read mBattleSettlement, which is captured here first.
    /// </summary>
    public override void BeforeShow()
    {
        GameApp.NormalSpeed();
        GameApp.GameGui.OpenedUI(base.gameObject);
        // The Alert panel is closed and its controller cleared before results are built.
        // OnclickGoHome, OnclickShare and StartReplay reopen it.
        GameApp.GameGui.CloseUI(EUiPanel.Alert);
        
        AlertController controller = GameApp.GameGui.GetUI(EUiPanel.Alert) as AlertController;
        controller.Clear();
        // Every later step in this class reads this reference, so it must be taken before
        // InitShareButton and InitInfoes.
        this.mBattleSettlement = GameApp.BattleSystem.Context.MyTown.BattleSettlement;
        // The resource caption is optional in the layout, hence the null check. It is hidden for
        // GuildInternalChallenge and AttackFriend.
        if (null != this.textGet)
        {
            this.textGet.SetActive((this.mBattleSettlement.BattleType != EBattleType.GuildInternalChallenge) && (this.mBattleSettlement.BattleType != EBattleType.AttackFriend));
        }
        // The medal caption is hidden for the same two types plus WorldBoss.
        if (null != this.medalGet)
        {
            this.medalGet.SetActive((((this.mBattleSettlement.BattleType != EBattleType.GuildInternalChallenge) && (this.mBattleSettlement.BattleType != EBattleType.WorldBoss)) && (this.mBattleSettlement.BattleType != EBattleType.AttackFriend)));
        }
        this.InitShareButton();
        this.CountResult();
        this.InitInfoes();
        // The combat UI is closed only after the result content has been built.
        GameApp.GameGui.CloseUI(EUiPanel.Combat);
        // Restarts the auto-close countdown on every showing; PresentData acts on it only for
        // Online and Replay.
        this.mCloseTimeLeft = 20f;
        // Replay is offered unless a newbie guide is running or the battle is CastleIntrude,
        // ChallengeJim or ChallengeHeroSam.
        if ((NGController.mIsNGing || (this.mBattleSettlement.BattleType == EBattleType.CastleIntrude)) || ((this.mBattleSettlement.BattleType == EBattleType.ChallengeJim) || (this.mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam)))
        {
            this.ButtonReplay.gameObject.SetActive(false);
        }
        else
        {
            this.ButtonReplay.gameObject.SetActive(true);
        }
        // For NGAttack with LNG equal to 1, the guide tip is shown and Replay is hidden,
        // overriding the choice made just above.
        if (this.mBattleSettlement.BattleType == EBattleType.NGAttack && LocalSaved.Instance.LNG == 1)
        {
            this.ObjNewbieGuideTips.SetActive(true);
            this.ButtonReplay.gameObject.SetActive(false);
        }
        else
        {
            this.ObjNewbieGuideTips.SetActive(false);
        }
    }

    /// <summary>
    /// Unity calls Start once, so each button gets its handler only once even though BeforeShow
    /// runs on every showing.
    /// </summary>
    private void Start()
    {
        this.ButtonGoHome.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickGoHome)));
        this.ButtonReplay.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickReplay)));
        this.ButtonShare.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickShare)));
        this.ButtonOk.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickLevelUpOk)));
    }

    public override void PresentData(float elapsed)
    {
        this.mCloseTimeLeft -= elapsed;
        // Example: with 20 seconds set, updates of 0.5 seconds reach zero on the fortieth call.
        // From then on only Online and Replay battles are sent home; other types wait for the
        // player.
        if (this.mCloseTimeLeft <= 0f)
        {
            if ((this.mBattleSettlement.BattleType == EBattleType.Online) || (this.mBattleSettlement.BattleType == EBattleType.Replay))
            {
                this.OnclickGoHome();
            }
        }
    }

    /// <summary>
    /// Builds hero icons and queues level-ups. NpcDefense takes heroes from the player's defense
    /// army. The types listed in the second condition take them from the settlement's expedition
    /// army. Any other type returns early without touching the hero table or the level-up popup.
    /// </summary>
    private void InitHeroesIcon()
    {
        // The template stays hidden; only its clones are shown.
        this.HeroIconModel.gameObject.SetActive(false);
        // The queue is reset so heroes from an earlier showing are not popped again.
        this.mLevelUpList.Clear();
        if (this.mBattleSettlement.BattleType == EBattleType.NpcDefense)
        {
            using (List<CombatUnit>.Enumerator defenseEnumerator = GameApp.GameWorld.PlayerTown.DefenseArmy.GetEnumerator())
            {
                while (defenseEnumerator.MoveNext())
                {
                    CombatEndHeroIcon ins;
                    CombatUnit defender = defenseEnumerator.Current;
                    if (defender.CombatUnitType != ECombatUnitType.Hero)
                    {
                        continue;
                    }
                    // Only heroes whose HeroType is a key in the town's Heroes dictionary get an
                    // icon.
                    if (!GameApp.GameWorld.PlayerTown.Heroes.ContainsKey(defender.MonsterTemplate.HeroType))
                    {
                        continue;
                    }
                    // Clones are created at the template's position and placed under the same
                    // parent, so the table lays them out next to each other.
                    ins = UnityEngine.Object.Instantiate<CombatEndHeroIcon>(this.HeroIconModel, this.HeroIconModel.transform.position, Quaternion.identity);
                    ins.transform.parent = this.HeroIconModel.transform.parent;
                    // Assigning transform.parent keeps the world scale, so the template's local
                    // scale is copied to match the other cells.
                    ins.transform.localScale = this.HeroIconModel.transform.localScale;
                    // A true result from InitHeroIcon puts this hero on the level-up queue.
                    if (ins.InitHeroIcon(defender))
                    {
                        this.mLevelUpList.Add(defender.MonsterTemplate);
                    }
                    ins.gameObject.SetActive(true);
                    this.mHeroList.Add(ins);
                }
            }
        }
        else if ((((((this.mBattleSettlement.BattleType != EBattleType.NpcAttack) && (this.mBattleSettlement.BattleType != EBattleType.Online)) && ((this.mBattleSettlement.BattleType != EBattleType.CastleIntrude) && (this.mBattleSettlement.BattleType != EBattleType.DomainBattle))) && (((this.mBattleSettlement.BattleType != EBattleType.ChallengeJim) && (this.mBattleSettlement.BattleType != EBattleType.ChallengeHeroSam)) && (this.mBattleSettlement.BattleType != EBattleType.GuildInternalChallenge))) && ((this.mBattleSettlement.BattleType != EBattleType.WorldBoss) && (this.mBattleSettlement.BattleType != EBattleType.AttackFriend))))
        {
            // Types missing from the list above, such as NGAttack, NGDefense and Replay, return
            // here. LabelHero, the hero table and the level-up popup stay as they were.
            return;
        }
        else
        {
            // With no hero entry the label is hidden, and the method returns before the table
            // visibility and OpenLevelUp steps.
            if (!this.mBattleSettlement.ExpeditionsArmy.ContainsKey(ECombatUnitType.Hero))
            {
                this.LabelHero.SetActive(false);
                return;
            }
            this.LabelHero.SetActive(true);
            // The loop over all keys acts only on the Hero key, so it visits the same hero
            // dictionary that the ContainsKey check found.
            Dictionary<ECombatUnitType, Dictionary<int, CombatUnit>>.KeyCollection collection = this.mBattleSettlement.ExpeditionsArmy.Keys;
            foreach (ECombatUnitType type in collection)
            {
                if (type == ECombatUnitType.Hero)
                {
                    Dictionary<int, CombatUnit> dictionary = this.mBattleSettlement.ExpeditionsArmy[type];
                    foreach (CombatUnit unit in dictionary.Values)
                    {
                        CombatEndHeroIcon unitIns = UnityEngine.Object.Instantiate<CombatEndHeroIcon>(this.HeroIconModel, this.HeroIconModel.transform.position, Quaternion.identity);
                        unitIns.transform.parent = this.HeroIconModel.transform.parent;
                        unitIns.transform.localScale = this.HeroIconModel.transform.localScale;
                        if (unitIns.InitHeroIcon(unit))
                        {
                            this.mLevelUpList.Add(unit.MonsterTemplate);
                        }
                        unitIns.gameObject.SetActive(true);
                        this.mHeroList.Add(unitIns);
                    }
                }
            }
        }
        // The table's parent holds the hero section, so it is hidden when no hero icon was
        // created.
        if (this.mHeroList.Count == 0)
        {
            this.TableHero.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            this.TableHero.transform.parent.gameObject.SetActive(true);
        }
        this.TableHero.Reposition();
        // Opens the popup for the first queued hero, if any; later ones follow on each OK press.
        this.OpenLevelUp();
    }

    /// <summary>
    /// Fills the progress text, rewards, title, win or loss state and stars from the settlement by
    /// BattleType, then builds the unit and hero icons.
    /// </summary>
    private void InitInfoes()
    {
        int grade = 0;
        grade = this.mBattleSettlement.StarGrade;
        if ((this.mBattleSettlement.BattleType == EBattleType.NpcDefense) || (this.mBattleSettlement.BattleType == EBattleType.NGDefense))
        {
            // Defense shows 100 minus the completeness percent. Integer division happens before
            // the subtraction: completeness 0.4567 gives 4567, then 45, so the label shows 55%.
            this.CombatProgress.text = (100 - ((int)(this.mBattleSettlement.BattleCompleteness * 10000f)) / 100) + "%";
            NpcReward reward = GameApp.GameWorld.PlayerTown.mNpcManager.mReward;
            this.InitReward(reward, -1);
            this.TextAttackTroops.SetActive(false);
            this.TextDefenseTroops.SetActive(true);
        }
        else if ((this.mBattleSettlement.BattleType == EBattleType.NGAttack) || (this.mBattleSettlement.BattleType == EBattleType.Online))
        {
            // Completeness is truncated to a whole percent: 0.4567 becomes 4567, then 45, shown as
            // 45%.
            this.CombatProgress.text = ((int)(this.mBattleSettlement.BattleCompleteness * 10000f)) / 100 + "%";
            this.TextAttackTroops.SetActive(true);
            this.TextDefenseTroops.SetActive(false);
            // The reward is assembled from the settlement's acquired values; the bonus fields are
            // filled only for Online.
            NpcReward attackReward = new NpcReward();
            attackReward.mGold = this.mBattleSettlement.AcquireGold;
            if (this.mBattleSettlement.BattleType == EBattleType.Online)
            {
                // The completeness passed here is truncated to two decimals: 0.4567 times 100 is
                // 45.67, cast to 45, and divided by 100.0 gives 0.45.
                attackReward.mGoldAdd = GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Gold, ((int)(this.mBattleSettlement.BattleCompleteness * 100f) / 100.0f));
            }
            attackReward.mMeat = this.mBattleSettlement.AcquireMeat;
            if (this.mBattleSettlement.BattleType == EBattleType.Online)
            {
                attackReward.mMeatAdd = GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Meat, ((int)(this.mBattleSettlement.BattleCompleteness * 100f) / 100.0f));
            }
            attackReward.mMedal = this.mBattleSettlement.AttackMedal;
            attackReward.mBoold_1 = this.mBattleSettlement.AttackBlood1;
            if (this.mBattleSettlement.BattleType == EBattleType.Online)
            {
                attackReward.mBoold_1Add = GameApp.MedalDanSystem.GetResourceAdd(ECurrencyType.Blood1, ((int)(this.mBattleSettlement.BattleCompleteness * 100f) / 100.0f));
            }
            attackReward.mBoold_2 = this.mBattleSettlement.AttackBlood2;
            attackReward.mBoold_3 = this.mBattleSettlement.AttackBlood3;
            attackReward.mBoold_4 = this.mBattleSettlement.AttackBlood4;
            attackReward.mSpirit = this.mBattleSettlement.AttackSpirite;
            attackReward.mActivity_Point = this.mBattleSettlement.AttackActivityPoint;
            // Each looted item id is added with its count from the settlement's mLootItems.
            if (this.mBattleSettlement.mLootItems.Count > 0)
            {
                using (Dictionary<int, int>.KeyCollection.Enumerator lootEnumerator = this.mBattleSettlement.mLootItems.Keys.GetEnumerator())
                {
                    while (lootEnumerator.MoveNext())
                    {
                        int itemId = lootEnumerator.Current;
                        attackReward.AddItemNew(itemId, this.mBattleSettlement.mLootItems[itemId]);
                    }
                }
            }
            this.InitReward(attackReward, -1);
        }
        else if (((this.mBattleSettlement.BattleType == EBattleType.CastleIntrude) || (this.mBattleSettlement.BattleType == EBattleType.ChallengeJim)) || (this.mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam))
        {
            this.CombatProgress.text = ((int)(this.mBattleSettlement.BattleCompleteness * 10000f)) / 100 + "%";
            this.TextAttackTroops.SetActive(true);
            this.TextDefenseTroops.SetActive(false);
            // These activity types show the reward object stored by their activity rather than the
            // settlement's values.
            NpcReward npcReward = null;
            if (this.mBattleSettlement.BattleType == EBattleType.CastleIntrude)
            {
                npcReward = GameApp.ActivitiesSystem.CastleIntrude.mReward;
            }
            else if (this.mBattleSettlement.BattleType == EBattleType.ChallengeJim)
            {
                npcReward = GameApp.ActivitiesSystem.ChallengeJim.mReward;
            }
            else if (this.mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam)
            {
                npcReward = GameApp.ActivitiesSystem.SamHeroTreasure.mReward;
            }
            this.InitReward(npcReward, -1);
        }
        else if (this.mBattleSettlement.BattleType == EBattleType.NpcAttack)
        {
            this.CombatProgress.text = (((int)(this.mBattleSettlement.BattleCompleteness * 10000f)) / 100) + "%";
            this.TextAttackTroops.SetActive(true);
            this.TextDefenseTroops.SetActive(false);
            // Only a three-star NpcAttack shows the level reward. Otherwise an empty reward is
            // passed, so no icon is created and both reward tables end up hidden.
            if (this.mBattleSettlement.StarGrade == 3)
            {
                NpcReward reward3 = GameApp.GameWorld.PlayerTown.mNpcManager.mReward;
                this.InitReward(reward3, -1);
            }
            else
            {
                this.InitReward(new NpcReward(), -1);
            }
        }
        else if (this.mBattleSettlement.BattleType == EBattleType.DomainBattle)
        {
            this.CombatProgress.text = ((int)(this.mBattleSettlement.BattleCompleteness * 10000f)) / 100 + "%";
            this.TextAttackTroops.SetActive(true);
            this.TextDefenseTroops.SetActive(false);
            // DomainBattle shows only the first blood value and the activity points.
            NpcReward reward5 = new NpcReward();
            reward5.mBoold_1 = this.mBattleSettlement.AttackBlood1;
            reward5.mActivity_Point = this.mBattleSettlement.AttackActivityPoint;
            this.InitReward(reward5, -1);
        }
        else if (this.mBattleSettlement.BattleType == EBattleType.WorldBoss)
        {
            // WorldBoss sets no progress text.
            this.TextAttackTroops.SetActive(true);
            this.TextDefenseTroops.SetActive(false);
            NpcReward reward6 = new NpcReward();
            // Gold and meat pass through the world boss activity's Reward before display.
            reward6.mGold = GameApp.ActivitiesSystem.ChallengeWorldBoss.Reward(this.mBattleSettlement.AcquireGold);
            reward6.mMeat = GameApp.ActivitiesSystem.ChallengeWorldBoss.Reward(this.mBattleSettlement.AcquireMeat);
            // The boss score is passed separately; that adds the extra score icon in InitReward.
            this.InitReward(reward6, this.mBattleSettlement.GetWorldBossScore());
        }
        else if (this.mBattleSettlement.BattleType == EBattleType.GuildInternalChallenge)
        {
            // GuildInternalChallenge shows no progress text and an empty reward.
            this.TextAttackTroops.SetActive(true);
            this.TextDefenseTroops.SetActive(false);
            this.InitReward(new NpcReward(), -1);
        }
        else if (this.mBattleSettlement.BattleType == EBattleType.AttackFriend)
        {
            this.CombatProgress.text = ((int)(this.mBattleSettlement.BattleCompleteness * 10000f)) / 100 + "%";
            this.TextAttackTroops.SetActive(true);
            this.TextDefenseTroops.SetActive(false);
            this.InitReward(new NpcReward(), -1);
        }
        // Battle types that match none of the branches above, such as Replay, leave CombatProgress
        // and the reward icons as they were before this showing.
        if (this.mBattleSettlement.BattleType == EBattleType.WorldBoss)
        {
            this.Title.SetActive(false);
            this.BossTitle.SetActive(true);
        }
        else
        {
            this.Title.SetActive(true);
            this.BossTitle.SetActive(false);
        }
        if (this.mBattleSettlement.BattleType == EBattleType.WorldBoss)
        {
            // For WorldBoss the win flag comes from the battle system's IsWorldBossAIStart instead
            // of the star grade, and the boss win and lose panels follow it.
            this.mIsWin = GameApp.BattleSystem.IsWorldBossAIStart;
            this.BossWin.SetActive(this.mIsWin);
            this.BossLose.SetActive(!this.mIsWin);
        }
        else
        {
            // Elsewhere a win needs at least one star and no quit. For example, StarGrade 2 with
            // IsQuit true counts as a loss and shows zero stars.
            this.mIsWin = (grade > 0) && !this.mBattleSettlement.IsQuit;
        }
        if (this.mIsWin)
        {
            GameApp.PlaySound("Music/Music_Winner");
            this.TextDefeat.SetActive(false);
            this.TextVictory.SetActive(true);
            this.ObjWinPanel.SetActive(true);
            this.ObjLosePanel.SetActive(false);
            this.ObjWinTitle.SetActive(true);
            this.ObjLoseTitle.SetActive(false);
            this.InitStar(grade);
        }
        else
        {
            GameApp.PlaySound("Music/Music_Lost");
            this.InitStar(0);
            this.TextDefeat.SetActive(true);
            this.TextVictory.SetActive(false);
            this.ObjWinPanel.SetActive(false);
            this.ObjLosePanel.SetActive(true);
            this.ObjWinTitle.SetActive(false);
            this.ObjLoseTitle.SetActive(true);
        }
        // Unit icons are built first. InitHeroesIcon runs last and may open the level-up popup on
        // top of everything built so far.
        this.InitMonsterIcon();
        this.InitHeroesIcon();
    }

    /// <summary>
    /// Adds one icon per non-hero unit in the expedition army, then one per spell template used,
    /// all in the same table. Icons are appended, never replaced here; only ClearIcons empties the
    /// list.
    /// </summary>
    private void InitMonsterIcon()
    {
        this.MonsterIconModel.gameObject.SetActive(false);
        // Every unit type except Hero gets icons here; heroes are handled by InitHeroesIcon.
        Dictionary<ECombatUnitType, Dictionary<int, CombatUnit>>.KeyCollection mKeyCollection = this.mBattleSettlement.ExpeditionsArmy.Keys;
        foreach (ECombatUnitType combatUnitType in mKeyCollection)
        {
            if (combatUnitType != ECombatUnitType.Hero)
            {
                Dictionary<int, CombatUnit> expeditionsMonsterArmy = this.mBattleSettlement.ExpeditionsArmy[combatUnitType];
                foreach (CombatUnit unit in expeditionsMonsterArmy.Values)
                {
                    CombatEndUnitIcon unitIns = UnityEngine.Object.Instantiate<CombatEndUnitIcon>(this.MonsterIconModel, this.MonsterIconModel.transform.position, Quaternion.identity);
                    unitIns.transform.parent = this.MonsterIconModel.transform.parent;
                    unitIns.transform.localScale = this.MonsterIconModel.transform.localScale;
                    unitIns.InitUnitIcon(unit);
                    unitIns.gameObject.SetActive(true);
                    this.mLoseCombatUnitList.Add(unitIns);
                }            
            }
        }               
        // Spell-usage icons are skipped for NpcDefense. Other types show each entry of
        // MagicUsedCount with its count through the template-and-count overload of InitUnitIcon.
        if (this.mBattleSettlement.BattleType != EBattleType.NpcDefense)
        {
            Dictionary<MagicTemplate, int>.KeyCollection magicKeyCollection = this.mBattleSettlement.MagicUsedCount.Keys;
            foreach(MagicTemplate template in magicKeyCollection)
            {
                CombatEndUnitIcon unitIns = UnityEngine.Object.Instantiate<CombatEndUnitIcon>(this.MonsterIconModel, this.MonsterIconModel.transform.position, Quaternion.identity);
                unitIns.transform.parent = this.MonsterIconModel.transform.parent;
                unitIns.transform.localScale = this.MonsterIconModel.transform.localScale;
                unitIns.InitUnitIcon(template, this.mBattleSettlement.MagicUsedCount[template]);
                unitIns.gameObject.SetActive(true);
                this.mLoseCombatUnitList.Add(unitIns);
            }
        }
        this.TableMonster.Reposition();
    }

    /// <summary>
    /// Rebuilds the reward tables from an NpcReward. A field produces an icon only when it is
    /// non-zero, and the order of the checks below is the order of the icons. The bonus fields for
    /// gold, meat and first blood go to the separate bonus table through InitRewardIconAdd.
    /// </summary>
    private void InitReward(NpcReward reward, int bossScore = -1)
    {
        // Both templates are hidden; only their clones are shown.
        this.RewardModel.gameObject.SetActive(false);
        this.RewardModelAdd.gameObject.SetActive(false);
        // Old icons are unparented before Destroy so the same-frame Reposition at the end does not
        // lay them out.
        foreach (PveBattleRewardIcon icon in this.mRewardsList)
        {
            icon.transform.parent = null;
            UnityEngine.Object.Destroy(icon.gameObject);
        }
        this.mRewardsList.Clear();
        if (reward.mCrystal != 0)
        {
            PveBattleRewardIcon crystalIcon = this.InitRewardIcon("Crystal", reward.mCrystal, null);
            if (crystalIcon != null)
            {
                this.mRewardsList.Add(crystalIcon);
            }
        }
        if (reward.mGold != 0)
        {
            PveBattleRewardIcon goldIcon = this.InitRewardIcon("Gold", reward.mGold, null);
            if (goldIcon != null)
            {
                this.mRewardsList.Add(goldIcon);
            }
        }
        // Bonus icons are also added to mRewardsList, so the next call destroys them along with
        // the rest.
        if (reward.mGoldAdd != 0)
        {
            PveBattleRewardIcon goldAddIcon = this.InitRewardIconAdd("Gold", reward.mGoldAdd);
            if (goldAddIcon != null)
            {
                this.mRewardsList.Add(goldAddIcon);
            }
        }
        if (reward.mMeat != 0)
        {
            PveBattleRewardIcon meatIcon = this.InitRewardIcon("Meat", reward.mMeat, null);
            if (meatIcon != null)
            {
                this.mRewardsList.Add(meatIcon);
            }
        }
        if (reward.mMeatAdd != 0)
        {
            PveBattleRewardIcon meatAddIcon = this.InitRewardIconAdd("Meat", reward.mMeatAdd);
            if (meatAddIcon != null)
            {
                this.mRewardsList.Add(meatAddIcon);
            }
        }
        if (reward.mPlayerExp != 0)
        {
            PveBattleRewardIcon expIcon = this.InitRewardIcon("Level", reward.mPlayerExp, null);
            if (expIcon != null)
            {
                this.mRewardsList.Add(expIcon);
            }
        }
        if (reward.mHeroExp != 0)
        {
            PveBattleRewardIcon heroExpIcon = this.InitRewardIcon("HeroExp", reward.mHeroExp, null);
            if (heroExpIcon != null)
            {
                this.mRewardsList.Add(heroExpIcon);
            }
        }
        if (reward.mBoold_1 != 0)
        {
            PveBattleRewardIcon blood1Icon = this.InitRewardIcon("Blood1", reward.mBoold_1, null);
            if (blood1Icon != null)
            {
                this.mRewardsList.Add(blood1Icon);
            }
        }
        if (reward.mBoold_1Add != 0)
        {
            PveBattleRewardIcon blood1AddIcon = this.InitRewardIconAdd("Blood1", reward.mBoold_1Add);
            if (blood1AddIcon != null)
            {
                this.mRewardsList.Add(blood1AddIcon);
            }
        }
        if (reward.mBoold_2 != 0)
        {
            PveBattleRewardIcon blood2Icon = this.InitRewardIcon("Blood2", reward.mBoold_2, null);
            if (blood2Icon != null)
            {
                this.mRewardsList.Add(blood2Icon);
            }
        }
        if (reward.mBoold_3 != 0)
        {
            PveBattleRewardIcon blood3Icon = this.InitRewardIcon("Blood3", reward.mBoold_3, null);
            if (blood3Icon != null)
            {
                this.mRewardsList.Add(blood3Icon);
            }
        }
        if (reward.mBoold_4 != 0)
        {
            PveBattleRewardIcon blood4Icon = this.InitRewardIcon("Blood4", reward.mBoold_4, null);
            if (blood4Icon != null)
            {
                this.mRewardsList.Add(blood4Icon);
            }
        }
        if (reward.mSpirit != 0)
        {
            PveBattleRewardIcon spiritIcon = this.InitRewardIcon("Spirit", reward.mSpirit, null);
            if (spiritIcon != null)
            {
                this.mRewardsList.Add(spiritIcon);
            }
        }
        if (reward.mMedal != 0)
        {
            PveBattleRewardIcon medalIcon = this.InitRewardIcon("medal", reward.mMedal, null);
            if (medalIcon != null)
            {
                this.mRewardsList.Add(medalIcon);
            }
        }
        if (reward.mHeroPiece != 0)
        {
            PveBattleRewardIcon heroPieceIcon = this.InitRewardIcon("HeroPiece", reward.mHeroPiece, null);
            if (heroPieceIcon != null)
            {
                this.mRewardsList.Add(heroPieceIcon);
            }
        }
        if (reward.mActivity_Point != 0)
        {
            // Activity points use the sprite and atlas of that currency's item template rather
            // than a fixed sprite name.
            ClientItemTemplate template = GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Activity_Point);
            PveBattleRewardIcon activityPointIcon = this.InitRewardIcon(template.SmallIcon, reward.mActivity_Point, template.Atlas);
            if (activityPointIcon != null)
            {
                this.mRewardsList.Add(activityPointIcon);
            }
        }
        // A value of -1 means no score. Only the WorldBoss branch of InitInfoes passes anything
        // other than the default.
        if (bossScore != -1)
        {
            PveBattleRewardIcon bossScoreIcon = this.InitRewardIcon("WorldBossPoint", bossScore, GameGui.GetAtlas(7));
            if (bossScoreIcon != null)
            {
                this.mRewardsList.Add(bossScoreIcon);
            }
        }
        if (reward.mSpeederBuilding_1 != 0)
        {
            PveBattleRewardIcon speedup1Icon = this.InitRewardIcon("BuildSpeedy_1", reward.mSpeederBuilding_1, GameGui.GetAtlas(5));
            if (speedup1Icon != null)
            {
                this.mRewardsList.Add(speedup1Icon);
            }
        }
        if (reward.mSpeederBuilding_2 != 0)
        {
            PveBattleRewardIcon speedup2Icon = this.InitRewardIcon("BuildSpeedy_2", reward.mSpeederBuilding_2, GameGui.GetAtlas(5));
            if (speedup2Icon != null)
            {
                this.mRewardsList.Add(speedup2Icon);
            }
        }
        if (reward.mSpeederBuilding_3 != 0)
        {
            PveBattleRewardIcon speedup3Icon = this.InitRewardIcon("BuildSpeedy_3", reward.mSpeederBuilding_3, GameGui.GetAtlas(5));
            if (speedup3Icon != null)
            {
                this.mRewardsList.Add(speedup3Icon);
            }
        }
        if (reward.mHeart != 0)
        {
            PveBattleRewardIcon heartIcon = this.InitRewardIcon("Heart", reward.mHeart, null);
            if (heartIcon != null)
            {
                this.mRewardsList.Add(heartIcon);
            }
        }
        // Each item template gets its own icon with its small icon, atlas and count.
        if (reward.mItems.Count > 0)
        {
            Dictionary<ClientItemTemplate, int>.KeyCollection collection = reward.mItems.Keys;
            foreach (ClientItemTemplate itemTemplate in collection)
            {
                Debug.Log("Init Reward:" + itemTemplate.TemplateID + " _ " + itemTemplate.AtlasName);
                PveBattleRewardIcon itemIcon = this.InitRewardIcon(itemTemplate.SmallIcon,  reward.mItems[itemTemplate], itemTemplate.Atlas);
                if (itemIcon != null)
                {
                    this.mRewardsList.Add(itemIcon);
                }
            }
        }
        // The count includes bonus icons, so a reward with only bonus values still shows the main
        // table's parent.
        if (this.mRewardsList.Count == 0)
        {
            this.TabelRewards.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            this.TabelRewards.transform.parent.gameObject.SetActive(true);
        }
        // The bonus table is shown only when at least one of the three bonus fields is non-zero;
        // InitInfoes sets them only for Online battles.
        if (((reward.mBoold_1Add == 0) && (reward.mGoldAdd == 0)) && (reward.mMeatAdd == 0))
        {
            this.TabelRewardsAdd.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            this.TabelRewardsAdd.transform.parent.gameObject.SetActive(true);
        }
        this.TabelRewards.Reposition();
        this.TabelRewardsAdd.Reposition();
    }

    /// <summary>
    /// Clones the reward template, sets its sprite and count, and returns it active; it never
    /// returns null. When atlas is null, the template's own atlas stays.
    /// </summary>
    private PveBattleRewardIcon InitRewardIcon(string icons, int number, UIAtlas atlas = null)
    {
        PveBattleRewardIcon ins = UnityEngine.Object.Instantiate<PveBattleRewardIcon>(this.RewardModel, this.RewardModel.transform.position, Quaternion.identity);
        ins.transform.parent = this.RewardModel.transform.parent;
        ins.transform.localScale = this.RewardModel.transform.localScale;
        if (atlas != null)
        {
            ins.SpriteIcon.atlas = atlas;
        }
        ins.SpriteIcon.spriteName = icons;
        // Any sprite name containing HeroExp is replaced: by HeroExp2 when the language is
        // Chinese, and by HeroExp otherwise.
        if (ins.SpriteIcon.spriteName.Contains("HeroExp"))
        {
            if (GameApp.msLanguage == LanguageType.Chinese)
            {
                ins.SpriteIcon.spriteName = "HeroExp2";
            }
            else
            {
                ins.SpriteIcon.spriteName = "HeroExp";
            }
        }
        // Concatenating with an empty string turns the count into its decimal text; 1500 becomes
        // "1500".
        ins.LabelNumber.text = number + string.Empty;
        ins.gameObject.SetActive(true);
        return ins;
    }

    /// <summary>
    /// Works like InitRewardIcon but clones the bonus template, keeps that template's atlas, and
    /// returns null for a zero count.
    /// </summary>
    private PveBattleRewardIcon InitRewardIconAdd(string icons, int number)
    {
        if (number != 0)
        {
            PveBattleRewardIcon ins = UnityEngine.Object.Instantiate<PveBattleRewardIcon>(this.RewardModelAdd, this.RewardModelAdd.transform.position, Quaternion.identity);
            ins.transform.parent = this.RewardModelAdd.transform.parent;
            ins.transform.localScale = this.RewardModelAdd.transform.localScale;
            ins.SpriteIcon.spriteName = icons;
            ins.LabelNumber.text = number + string.Empty;
            ins.gameObject.SetActive(true);
            return ins;
        }
        return null;
    }

    /// <summary>
    /// Decides whether the share button shows and which crystal reward it names. The button is
    /// hidden when sharing is off, when the player quit an NpcAttack, NpcDefense or DomainBattle,
    /// when no star was earned, and for any type other than Online, NpcAttack and NpcDefense.
    /// </summary>
    private void InitShareButton()
    {
        if (!CommonSettings.IsOpenShare)
        {
            this.ButtonShare.gameObject.SetActive(false);
        }
        else if (this.mBattleSettlement.IsQuit && ((this.mBattleSettlement.BattleType == EBattleType.NpcAttack) || (this.mBattleSettlement.BattleType == EBattleType.NpcDefense) || (this.mBattleSettlement.BattleType == EBattleType.DomainBattle)))
        {
            this.ButtonShare.gameObject.SetActive(false);
        }
        else if (this.mBattleSettlement.StarGrade > 0)
        {
            if (this.mBattleSettlement.BattleType == EBattleType.Online || this.mBattleSettlement.BattleType == EBattleType.NpcAttack || this.mBattleSettlement.BattleType == EBattleType.NpcDefense)
            {
                if (this.mBattleSettlement.BattleType == EBattleType.Online)
                {
                    // Online needs a positive SharePVPBattle count.
                    if (GameApp.ActivitiesSystem.SharePVPBattle > 0)
                    {
                        this.ButtonShare.gameObject.SetActive(true);
                        // The label shows the crystal amount of share template 1; PVE attack and
                        // defense use templates 2 and 3.
                        this.LabelShareReward.text = SocialShareTemplate.GetTemplate(1).Crystal + string.Empty;
                    }
                    else
                    {
                        this.ButtonShare.gameObject.SetActive(false);
                    }
                }
                else if (this.mBattleSettlement.BattleType == EBattleType.NpcAttack)
                {
                    // PVE sharing is offered only for a level above the highest one recorded in
                    // SharePVEMaxId.
                    if (GameApp.GameWorld.PlayerTown.mNpcManager.mCurrentLevel.TemplateID > GameApp.ActivitiesSystem.SharePVEMaxId)
                    {
                        ButtonShare.gameObject.SetActive(true);
                        this.LabelShareReward.text = SocialShareTemplate.GetTemplate(2).Crystal + string.Empty;
                    }
                    else
                    {
                        this.ButtonShare.gameObject.SetActive(false);
                    }
                }
                else if (this.mBattleSettlement.BattleType == EBattleType.NpcDefense)
                {
                    if (GameApp.GameWorld.PlayerTown.mNpcManager.mCurrentLevel.TemplateID > GameApp.ActivitiesSystem.SharePVEMaxId)
                    {
                        this.ButtonShare.gameObject.SetActive(true);
                        this.LabelShareReward.text = SocialShareTemplate.GetTemplate(3).Crystal + string.Empty;
                    }
                    else
                    {
                        this.ButtonShare.gameObject.SetActive(false);
                    }
                }
                // The record is raised when the button is evaluated, not when the player shares.
                // With SharePVEMaxId 10 and level 12, the button shows and the record becomes 12.
                // Finishing level 12 again gives 12 > 12 false, so the button stays hidden.
                if (this.mBattleSettlement.BattleType == EBattleType.NpcAttack || this.mBattleSettlement.BattleType == EBattleType.NpcDefense)
                {
                    LevelTemplate level = GameApp.GameWorld.PlayerTown.mNpcManager.mCurrentLevel;
                    if (level.TemplateID > GameApp.ActivitiesSystem.SharePVEMaxId)
                    {
                        GameApp.ActivitiesSystem.SharePVEMaxId = level.TemplateID;
                    }
                    // The key built from Levels[0] yields a localized format string, and
                    // AppendFormat inserts Levels[1] into its {0} placeholder.
                    string levelName = Localization.Get(LevelTemplate.LevelNameKey(level.Levels[0]));
                    StringBuilder builder = new StringBuilder();
                    levelName = builder.AppendFormat(levelName, level.Levels[1]).ToString();
                    this.mLevelName = levelName;
                }
                // Returning here skips the hide below for the three share types.
                return;
            }
            this.ButtonShare.gameObject.SetActive(false);
        }
        else
        {
            this.ButtonShare.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the first number stars: 2 shows Star1 and Star2. Values above 3 show all three, and 0
    /// or less shows none.
    /// </summary>
    private void InitStar(int number)
    {
        if (number >= 1)
        {
            this.Star1.SetActive(true);
        }
        else
        {
            this.Star1.SetActive(false);
        }
        if (number >= 2)
        {
            this.Star2.SetActive(true);
        }
        else
        {
            this.Star2.SetActive(false);
        }
        if (number >= 3)
        {
            this.Star3.SetActive(true);
        }
        else
        {
            this.Star3.SetActive(false);
        }
    }

    /// <summary>
    /// Leaves the result screen for the home flow. It clears battle leftovers and opens the Curtain
    /// panel with a back type chosen by battle type. It then destroys the icons and, on a win,
    /// calls RateEject.
    /// </summary>
    private void OnclickGoHome()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Alert);
        BattleExpand.Instance.ClearDragon();
        BattleExpand.Instance.ClearNeedDestoryObj();
        if (BattleExpand.Instance.WorldBossBornEffect != null)
        {
            UnityEngine.Object.Destroy(BattleExpand.Instance.WorldBossBornEffect);
        }
        // The context may be null here, hence the check before marking it not started.
        if (GameApp.BattleSystem.Context != null)
        {
            GameApp.BattleSystem.Context.IsStarted = false;
        }
        XTable args = new XTable();
        args["BattleType"] = 4;
        // Back type is 2 for NpcAttack, NpcDefense, CastleIntrude, ChallengeJim, ChallengeHeroSam
        // and WorldBoss, 3 for DomainBattle, and 1 for the rest.
        if ((((this.mBattleSettlement.BattleType == EBattleType.NpcAttack) || (this.mBattleSettlement.BattleType == EBattleType.NpcDefense)) || (((this.mBattleSettlement.BattleType == EBattleType.CastleIntrude) || (this.mBattleSettlement.BattleType == EBattleType.ChallengeJim)) || (this.mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam))) || (this.mBattleSettlement.BattleType == EBattleType.WorldBoss))
        {
            args["BackType"] = 2;
        }
        else if (this.mBattleSettlement.BattleType == EBattleType.DomainBattle)
        {
            args["BackType"] = 3;
        }
        else
        {
            args["BackType"] = 1;
        }
        // A DomainBattle replay forces back type 3, whatever the settlement's own type is.
        if (GameApp.BattleSystem.ReplayBattleTpye == EBattleType.DomainBattle)
        {
            args["BackType"] = 3;
        }
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, args);
        // Icons are destroyed before leaving so the next showing starts empty.
        this.ClearIcons();
        if (this.mIsWin)
        {
            GameApp.GameWorld.PlayerTown.RateEject();
        }
        BattleExpand.Instance.ShakeCtl(true);
        // The shared settlement is reset to None after a WorldBoss, so later reads of it no longer
        // see WorldBoss.
        if (this.mBattleSettlement.BattleType == EBattleType.WorldBoss)
        {
            this.mBattleSettlement.BattleType = EBattleType.None;
        }
    }

    /// <summary>
    /// When the native recording bridge reports support and IsNativeReplayEnable is 0, the waiting
    /// panel blocks input until recording starts. The replay then begins only inside the recording
    /// callback, whose int argument is unused. Otherwise the replay starts at once.
    /// </summary>
    private void OnclickReplay()
    {
        if (iOSReplayKitBridge.IsNativeReplaySupported() && (LocalSaved.Instance.IsNativeReplayEnable == 0))
        {
            GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
            // The blocker is closed only after StartReplay has run inside the callback.
            iOSReplayKitBridge.StartNativeRecording(delegate(int x)
            {
                this.StartReplay();
                GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
                return;
            }, true);
        }
        else
        {
            this.StartReplay();
        }
    }

    /// <summary>
    /// Shares the result through the activities system. Only Online, NpcAttack and NpcDefense make
    /// a share call; other types just reopen the Alert panel.
    /// </summary>
    private void OnclickShare()
    {
        // When this channel flag is set, the button is hidden as soon as it is pressed, before the
        // share result is known.
        if (CommonSettings.IsKakaoChannel)
        {
            this.ButtonShare.gameObject.SetActive(false);
        }
        GameApp.GameGui.OpenUI(EUiPanel.Alert);
        if (this.mBattleSettlement.BattleType == EBattleType.Online)
        {
            // Online shares pass the town nickname and the acquired gold and meat; the callback
            // hides the button only on success.
            GameApp.ActivitiesSystem.Share(EShareType.PVPBattle, string.Empty,
                delegate(bool result)
                {
                    if (result)
                    {
                        ButtonShare.gameObject.SetActive(false);
                    }
                },
            GameApp.GameWorld.CurrentTown.NickName, this.mBattleSettlement.AcquireGold, this.mBattleSettlement.AcquireMeat);
        }
        else if (this.mBattleSettlement.BattleType == EBattleType.NpcAttack)
        {
            // PVE shares pass the level title stored by InitShareButton.
            GameApp.ActivitiesSystem.Share(EShareType.PVEAttack, string.Empty,
                delegate(bool result)
                {
                    if (result)
                    {
                        ButtonShare.gameObject.SetActive(false);
                    }
                },
            mLevelName);
        }
        else if (this.mBattleSettlement.BattleType == EBattleType.NpcDefense)
        {
            GameApp.ActivitiesSystem.Share(EShareType.PVEDefense, string.Empty,
                delegate(bool result)
                {
                    if (result)
                    {
                        ButtonShare.gameObject.SetActive(false);
                    }
                },
            mLevelName);
        }
    }

    /// <summary>
    /// Dismisses the current level-up popup and its model, then shows the next queued hero. When
    /// the queue is empty, the popup stays hidden.
    /// </summary>
    private void OnclickLevelUpOk()
    {
        this.AnimationHeroLevelUp.gameObject.SetActive(false);
        if (this.PhotoModel != null)
        {
            UnityEngine.Object.Destroy(this.PhotoModel);
        }
        this.OpenLevelUp();
    }

    /// <summary>
    /// Shows the level-up popup for the hero at the front of mLevelUpList and then removes it; an
    /// empty queue does nothing. The stats show the current template's values and the gain to
    /// LevelNextMonsterTemplate.
    /// </summary>
    private void OpenLevelUp()
    {
        if (this.mLevelUpList.Count != 0)
        {
            MonsterTemplate templateLast = this.mLevelUpList[0];
            if (this.PhotoModel != null)
            {
                UnityEngine.Object.Destroy(this.PhotoModel);
            }
            // The model is placed under PhotoCenter and given its position and local scale.
            this.PhotoModel = GameApp.InstantiatePrefab(templateLast.Model);
            this.PhotoModel.transform.parent = this.PhotoCenter;
            this.PhotoModel.transform.position = this.PhotoCenter.position;
            this.PhotoModel.transform.localScale = this.PhotoCenter.localScale;
            // AnimationController is removed, so the model is animated only through the Animation
            // calls below and in the coroutine.
            UnityEngine.Object.Destroy(this.PhotoModel.GetComponent<AnimationController>());
            // With BasedOnRenderers culling, Unity skips the animation while the model's renderers
            // are not visible.
            this.PhotoModel.GetComponent<Animation>().cullingType = AnimationCullingType.BasedOnRenderers;
            this.PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            this.PhotoModel.GetComponent<Animation>().PlayQueued("Stand", QueueMode.PlayNow);
            // A child named Character, if present, is hidden.
            Transform transform = this.PhotoModel.transform.FindChild("Character");
            if (transform != null)
            {
                transform.gameObject.SetActive(false);
            }
            // The coroutine switches the model to its victory animation after one second.
            base.StartCoroutine(this.WaitForVictoryAnimation());
            // PlayNow starts GetHeroIn immediately rather than after any clip already playing on
            // the popup.
            this.AnimationHeroLevelUp.gameObject.SetActive(true);
            this.AnimationHeroLevelUp.PlayQueued("GetHeroIn", QueueMode.PlayNow);
            MonsterTemplate templateNext = templateLast.LevelNextMonsterTemplate;
            this.LabelEHealth.text = templateLast.Health + string.Empty;
            // Example: Health 500 with a next-level Health of 560 shows 500 and +60.
            this.LabelEHealthAdd.text = "+" + (templateNext.Health - templateLast.Health);
            // JungleDrummer shows Healing with the Heal sprite in the damage slot; other heroes
            // show Damage with the PhysicalAttacks sprite. Both branches set the sprite because
            // the same row is reused for every queued hero.
            if (templateLast.HeroType == EHeroType.JungleDrummer)
            {
                this.LabelEDamage.parent.GetComponent<UISprite>().spriteName = "Heal";
                this.LabelEDamage.text = templateLast.Healing + string.Empty;
                this.LabelEDamageAdd.text = "+" + (templateNext.Healing - templateLast.Healing);
            }
            else
            {
                this.LabelEDamage.parent.GetComponent<UISprite>().spriteName = "PhysicalAttacks";
                this.LabelEDamage.text = templateLast.Damage + string.Empty;
                this.LabelEDamageAdd.text = "+" + (templateNext.Damage - templateLast.Damage);
            }
            // Range, reload, favorite target and damage type come from the next-level template,
            // while the name comes from the current one.
            this.LocalizeERange.SetKey(templateNext.RangeKey);
            this.LocalizeEReload.SetKey(templateNext.SpeedKey);
            this.LocalizeEFavoriteTarget.SetKey(templateNext.FavoriteTargetText);
            this.LocalizeEDamageType.SetKey(templateNext.ExtendTemplate.AttackTypeInfoKey);
            this.LocalizeName.SetKey(templateLast.ExtendTemplate.NameKey);
            this.TableEProperty.Reposition();
            // Removing the front entry lets the next call show the following hero.
            this.mLevelUpList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Starts the replay flow: it reopens Alert, opens the Curtain panel with battle type argument
    /// 8, and destroys the icons. For Online battles it also sends a request for the attack log.
    /// </summary>
    private void StartReplay()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Alert);
        XTable args = new XTable();
        args["BattleType"] = 8;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, args);
        this.ClearIcons();
        BattleExpand.Instance.ShakeCtl(true);
        if (this.mBattleSettlement.BattleType == EBattleType.Online)
        {
            GameApp.MailSystem.SendGetAttackLog();
        }
    }

    /// <summary>
    /// Waits one second, shows the upgrade effect, plays Victory for its full length, then returns
    /// the model to Stand.
    /// </summary>
    private IEnumerator WaitForVictoryAnimation()
    {
         yield return new WaitForSeconds(1f);
        this.UpGradeFx.SetActive(true);
         // OnclickLevelUpOk may destroy the model during a wait. Unity compares destroyed objects
         // equal to null, so these checks keep the coroutine from touching it.
         if (this.PhotoModel != null)
         {
             this.PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
             this.PhotoModel.GetComponent<Animation>().CrossFade("Victory");
             // Waiting the clip's length means Stand starts once Victory has finished.
             yield return new WaitForSeconds(this.PhotoModel.GetComponent<Animation>()["Victory"].length);
         }
         if (this.PhotoModel != null)
         {
             this.PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
             this.PhotoModel.GetComponent<Animation>().CrossFade("Stand");
         }
    }
}
