/*
 * Runs the battle HUD: it picks which panels, labels and unit, magic and item icons to show for
 * each battle type, keeps them updated every frame, and handles the player's go-home, next-target,
 * speed and item buttons. Start subscribes OnStart and OnFinish to the Fight and Finish battle
 * stages. BeforeShow resets the panel and calls InitReady, which hides everything and dispatches
 * to one InitReady* method per battle type. PresentData then calls an update routine chosen by
 * mCombatState and the battle type. OnStart switches to Fighting. OnFinish, after a three-second
 * Invoke delay, opens the end panel. Most methods read and write the shared mBattleSettlement and
 * GameApp.BattleSystem.Assist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CombatController : GuiController
{
    /// <summary>
    /// Clones of DefenseHeroIconModel, one for each hero wave, laid along the defense progress bar.
    /// InitReadyNpcInfo destroys and clears them before it builds new ones.
    /// </summary>
    private List<CombatDefenseHeroIcon> mDefenseHeroIcons = new List<CombatDefenseHeroIcon>();
    public UITable LeftTopInfoTable;
    public UILabel PlayerName;
    public UILabel LabelGuildName;
    public UILabel Level;
    public UILabel LabelDomainBattleScore;
    public UILabel GoldValue;
    public UILabel MeatValue;
    public UILabel LabelBloodGetValue;
    public UILabel LabelLeagueGetValue;
    public UILabel LabelGuildGetValue;
    public UILabel MedalValue;
    public UILabel MedalLoseValue;
    public UISlider TimeSlider;
    public UILabel TextBattleTime;
    public UILabel TextReadyTime;
    public UILabel Time;
    public GameObject TopLeft;
    public GameObject ObjTextGetResource;
    public GameObject TopRight;
    public UISlider GoldMySlider;
    public UILabel GoldMyValue;
    public UISlider MeatMySlider;
    public UILabel MeatMyValue;
    public UIButton ButtonNext;
    public UILabel NextValue;
    public GameObject Soldier;
    public GameObject Magic;
    public UISprite CountryFlag;
    public UILabel MedalNumber;
    public UIButton ButtonItem;
    public UILabel LabelItem;
    public UISprite OldMedal;
    public UIGrid GetRewardGrid;
    public UISlider NPCDefenseProgress;
    public CombatDefenseHeroIcon DefenseHeroIconModel;
    public Animation OneWaveEnemy;
    public UILabel LabelMonsterMax;
    public UITable IconTable;
    /// <summary>
    /// Wave senders that are fed the fight timer. InitReadyNpcInfo takes them from the player's
    /// NpcManager for the defense types, and InitReadyNGAttack builds them from the AutoSender
    /// attribute. UpdateNGAttackFighting skips a null list; UpdateNPCFighting has no null check.
    /// </summary>
    private List<HandfulNpc> mHandfulNpcs;
    /// <summary>
    /// Clones of CombatButtonIconModel, one per monster unit. InitReadyCombatUnitIcon rebuilds
    /// them, and lock rules, default choice and the send count all read them.
    /// </summary>
    private List<CombatButtonIcon> ButtonIcons = new List<CombatButtonIcon>();
    /// <summary>
    /// Clones of CombatButtonHeroIconModel, one per non-monster unit. They are rebuilt with
    /// ButtonIcons and locked by the NoHero rules.
    /// </summary>
    private List<CombatButtonHeroIcon> ButtonHeroIcons = new List<CombatButtonHeroIcon>();
    /// <summary>
    /// Clones of CombatMagicIconModel, one per unlocked magic. InitReadyCombatMagicIcon rebuilds
    /// them, and the NoMagic rules lock them.
    /// </summary>
    private List<CombatMagicIcon> MagicIcons = new List<CombatMagicIcon>();
    /// <summary>
    /// BeforeShow sets this to false and OnlickAttack sets it to true. Until then the wave senders
    /// in UpdateNPCFighting and UpdateNGAttackFighting are not advanced.
    /// </summary>
    private bool mIsCanSendMonster = false;
    /// <summary>
    /// The Fight stage, looked up on first need and cleared by ShowCombatEnd. UpdateNPCFighting
    /// returns early while it is still null.
    /// </summary>
    private BattleStage mFightingStage;
    /// <summary>
    /// Seconds added to the Fight timer before it reaches the wave senders. It pulls the next
    /// pending wave forward when the field is empty. It starts at 0 in InitReadyNpcInfo.
    /// </summary>
    private float mSkipStartTime;
    /// <summary>
    /// The latest wave end time, found as the largest mStartTime + mNumbers * mIntervalTime. It is
    /// the denominator for the defense progress bar and for the positions of the hero icons.
    /// </summary>
    private float mSentMonsterLastTime;
    /// <summary>
    /// The last value read from mBattleSettlement.mMonsterMax. UpdateNPCAttackFighting compares the
    /// old and new values to see the deploy cap fall from positive to zero.
    /// </summary>
    private int mMonsterMax;
    /// <summary>
    /// Cooldown in seconds before the next palace-damaged tip may show. It is reduced by the
    /// elapsed time passed to UpdateNPCFighting.
    /// </summary>
    private float mPalaceTipsTime;
    /// <summary>
    /// Set by OnPalaceDamaged and cleared when the tip is shown, so a burst of damage gives one tip
    /// per cooldown.
    /// </summary>
    private bool mIsNeedPalaceTips = false;
    /// <summary>
    /// True while the field has been found empty and a skip has already been computed, so the skip
    /// is not recomputed every frame. It goes back to false once side B has survivors again.
    /// </summary>
    private bool mIsSkip;
    public UIButton ButtonAttack;
    public UIButton ButtonGoHome;
    public GameObject CombatProgress;
    public GameObject WorldBossScore;
    public UILabel WorldBossScoreLabel;
    public UILabel ProgressValue;
    public UISprite ProgressStar1;
    public UISprite ProgressStar2;
    public UISprite ProgressStar3;
    public UISlider PalaceBlood;
    public UITable TableIcons;
    public CombatButtonIcon CombatButtonIconModel;
    public UITable TableMagicRoot;
    public UITable TableMagics;
    public CombatMagicIcon CombatMagicIconModel;
    public UILabel MagicPoints;
    public CombatButtonHeroIcon CombatButtonHeroIconModel;
    public Animation AnimationFightTips;
    public UILabel MagicPointsAdd;
    public CombatButtonItemIcon CombatButtonItemIconModel;
    public CombatButtonDragonIcon DragonIcon;
    public UISlider BossHpSlider;
    public UILabel BossHpPercent;
    public UILocalize BossHpInfo;

    /// <summary>
    /// Ready lasts until the Fight stage fires OnStart. Fighting runs the per-type updates. Finish
    /// is set by ShowCombatEnd, and PresentData then does nothing.
    /// </summary>
    private enum ECombatState
    {
        Ready,
        Fighting,
        Finish
    }

    /// <summary>
    /// The town shown as the opponent; its name, flag, level, medals and facilities fill the ready
    /// panels.
    /// </summary>
    private Town mDefenseTown;
    /// <summary>
    /// The settlement of the player's own battle context. It is shared with the battle system for
    /// completeness, stars, the deploy cap, attack targets and magic points.
    /// </summary>
    private BattleSettlement mBattleSettlement;
    private ECombatState mCombatState;
    /// <summary>
    /// The number of stars currently shown. UpdateStar compares it with StarGrade so that only
    /// stars that changed are animated.
    /// </summary>
    private int mStarNumber;
    /// <summary>
    /// Makes the star-out animations for a quit battle play a single time.
    /// </summary>
    private bool mIsPlayQuit;
    /// <summary>
    /// Snapshot of the player's meat, gold and Marcasite stock and capacity taken at ready time.
    /// UpdateResourceAmount adds the looted share to these bases.
    /// </summary>
    private int mMeatMyValue;
    private int mMeatMyValueMax;
    private int mGoldMyValue;
    private int mGoldMyValueMax;
    private int mMarcasiteMyValue;
    /// <summary>
    /// Countdown to the next in-battle save. InitReady sets it to 5 and UpdateFighting reloads it
    /// from the BattleSaveInterval config.
    /// </summary>
    private float mSaveServerTimeLeft;
    private float mNGAttackSendTimeLeft;
    private int mSaveServerTime = 30;
    public UIButton Speed;
    public GameObject SpeedUpEffect;
    public GameObject KakaoLoot;
    public UILabel KakaoHeart;
    public UILabel KakaoCrystal;
    public UILabel KakaoHeroPiece;
    public UILabel MarcasiteValue;
    public UILabel MarcasiteMyValue;

    /// <summary>
    /// Runs once per component. It wires the buttons and hooks OnStart and OnFinish to the OnInit
    /// events of the Fight and Finish stages, which is how this panel learns that the battle has
    /// moved on.
    /// </summary>
    private void Start()
    {
        ButtonGoHome.onClick.Add(new EventDelegate(OnlickGoHome));
        ButtonAttack.onClick.Add(new EventDelegate(OnlickAttack));
        ButtonNext.onClick.Add(new EventDelegate(OnclickNext));
        GameApp.BattleSystem.FindStage(BattleStageNames.Fight).OnInit += OnStart;
        GameApp.BattleSystem.FindStage(BattleStageNames.Finish).OnInit += OnFinish;
        Speed.onClick.Add(new EventDelegate(OnSpeed));
        ButtonItem.onClick.Add(new EventDelegate(OnclickItem));
    }

    /// <summary>
    /// Runs each time the panel is shown. Nothing is set up unless the battle context already has a
    /// settlement. The order matters: the icon templates are hidden and both battle fields are set
    /// before InitReady, and the per-type overrides come after it.
    /// </summary>
    public override void BeforeShow()
    {
        if (GameApp.BattleSystem.Context.Settlement != null)
        {
          
            if(GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
            {
                GoldValue.text = "0";
                MeatValue.text = "0";
                MarcasiteValue.text = "0";
                WorldBossScoreLabel.text = "0";
                if(BossHpSlider != null)
                {
                    BossHpSlider.gameObject.SetActive(true);
                    // BossHp is read on a 0–10000 scale. For example, 7500 gives a slider value of
                    // 0.75 and the text "75%".
                    float hp = GameApp.ActivitiesSystem.ChallengeWorldBoss.BossHp;
                    BossHpSlider.value = hp / 10000;
                    BossHpPercent.text = string.Format("{0}%", hp / 100);
                    double hpReward = GameApp.ActivitiesSystem.ChallengeWorldBoss.HpRewardAdd;
                    BossHpInfo.SetKey("WorldBoss_HPRewardPercent", new object[] { ((int)hpReward).ToString() });
                    // Paired with the unsubscribe in BeforeHidden, which removes it only when the
                    // battle type is WorldBoss.
                    GlobalEvent.PalaceDestoryed += OnPalaceDestory;
                }
            }
            else
            {
                if(BossHpSlider != null)
                {
                    BossHpSlider.gameObject.SetActive(false);
                }
            }
            // The speed button and its glow start hidden at ready time; OnSpeed uses the glow's
            // active state as the speed flag.
            SpeedUpEffect.SetActive(false);
            Speed.gameObject.SetActive(false);
            GameApp.GameGui.OpenedUI(gameObject);
            GameApp.PlayMusic("Music_Combat_planning", true);
            // While NGController.mIsNGing is set, the go-home button is not switched on here and
            // keeps whatever state it already had.
            if(!NGController.mIsNGing)
            {
                ButtonGoHome.gameObject.SetActive(true);
            }
            // The models are only templates for Instantiate, so they stay hidden and only their
            // clones show.
            CombatButtonIconModel.gameObject.SetActive(false);
            CombatMagicIconModel.gameObject.SetActive(false);
            CombatButtonHeroIconModel.gameObject.SetActive(false);
            CombatButtonItemIconModel.gameObject.SetActive(false);
            MagicPointsAdd.transform.parent.gameObject.SetActive(false);
            // Both fields must be set before InitReady, because every InitReady* method reads
            // mDefenseTown and mBattleSettlement.
            mDefenseTown = GameApp.GameWorld.CurrentTown;
            mBattleSettlement = GameApp.BattleSystem.Context.MyTown.BattleSettlement;
            mIsCanSendMonster = false;
            InitReady();

            // A Type attribute of 1 hides the next-target button after InitReady may have shown
            // it.
            if (Attribute.Contains("Type"))
            {
                int type = Attribute.Int("Type", new object[0]);
                if (type == 1)
                {
                    ButtonNext.gameObject.SetActive(false);
                }
            }

            // These run after InitReady, so they override the buttons that the InitReady* methods
            // switched on.
            if (mBattleSettlement.BattleType == EBattleType.GuildInternalChallenge || mBattleSettlement.BattleType == EBattleType.AttackFriend)
            {
                ButtonNext.gameObject.SetActive(false);
            }
            if (mBattleSettlement.BattleType == EBattleType.WorldBoss)
            {
                WorldBossScore.SetActive(true);
                CombatProgress.SetActive(false);
            }
            else
            {
                WorldBossScore.SetActive(false);
                CombatProgress.SetActive(true);
            }
            // Disabling and re-enabling the table before Reposition makes NGUI lay it out again
            // for the children whose visibility just changed.
            TableMagicRoot.enabled = false;
            TableMagicRoot.enabled = true;
            TableMagicRoot.Reposition();
            LeftTopInfoTable.enabled = false;
            LeftTopInfoTable.enabled = true;
            LeftTopInfoTable.Reposition();

            // A guild internal challenge shows no item button, no resource-gain text and no medal
            // gain.
            if (mBattleSettlement.BattleType == EBattleType.GuildInternalChallenge)
            {
                if (null != ButtonItem)
                {
                    ButtonItem.gameObject.SetActive(false);
                }
                ObjTextGetResource.SetActive(false);
                MedalValue.cachedTransform.parent.gameObject.SetActive(false);
            }
            if (mBattleSettlement.BattleType == EBattleType.CastleIntrude ||
                mBattleSettlement.BattleType == EBattleType.ChallengeJim ||
                mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam)
            {
                ObjTextGetResource.SetActive(false);
            }
            // Repositioned last so the reward grid packs only the entries left active by the steps
            // above.
            GetRewardGrid.Reposition();
        }
    }

    /// <summary>
    /// Called every frame with the elapsed time. In Ready, only the types listed show the
    /// countdown. NGAttack starts fighting at once, and NPC, defense and replay battles have no
    /// countdown.
    /// </summary>
    public override void PresentData(float elapsed)
    {
        switch (mCombatState)
        {
            case ECombatState.Ready:
                if (mBattleSettlement.BattleType == EBattleType.Online
                    || mBattleSettlement.BattleType == EBattleType.CastleIntrude
                    || mBattleSettlement.BattleType == EBattleType.DomainBattle
                    || mBattleSettlement.BattleType == EBattleType.ChallengeJim
                    || mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam
                    || mBattleSettlement.BattleType == EBattleType.GuildInternalChallenge
                    || mBattleSettlement.BattleType == EBattleType.WorldBoss
                    || mBattleSettlement.BattleType == EBattleType.AttackFriend
                    )
                {
                    UpdateReady();
                }
                break;
            case ECombatState.Fighting:
                if (mBattleSettlement.BattleType == EBattleType.Online
                      || mBattleSettlement.BattleType == EBattleType.CastleIntrude
                      || mBattleSettlement.BattleType == EBattleType.DomainBattle
                      || mBattleSettlement.BattleType == EBattleType.ChallengeJim
                      || mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam
                      || mBattleSettlement.BattleType == EBattleType.GuildInternalChallenge
                      || mBattleSettlement.BattleType == EBattleType.WorldBoss
                       || mBattleSettlement.BattleType == EBattleType.AttackFriend 
                      )
                {
                    // Timed battles against another town or a boss. The fight countdown, progress,
                    // stars, loot and periodic saves are all handled in UpdateFighting.
                    UpdateFighting();
                }
                else if (mBattleSettlement.BattleType == EBattleType.NGDefense || mBattleSettlement.BattleType == EBattleType.NpcDefense)
                {
                    // Defense battles drive the enemy waves themselves and show progress as waves
                    // over time.
                    UpdateNPCFighting(elapsed);
                }
                else if (mBattleSettlement.BattleType == EBattleType.NpcAttack)
                {
                    UpdateNPCAttackFighting();
                }
                else if (mBattleSettlement.BattleType == EBattleType.NGAttack)
                {
                    UpdateNGAttackFighting(elapsed);
                }

                // Runs for every battle type while fighting, including types with no update branch
                // above.
                MagicPointsAdd.text = mBattleSettlement.MagicPointAdd.ToString();
                break;
            case ECombatState.Finish:
                break;
        }
    }

    /// <summary>
    /// Re-enables the three star sprites. The next InitReady hides them again through
    /// HiddenAllGameObject, and UpdateStar reactivates them as stars are earned.
    /// </summary>
    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        ProgressStar1.gameObject.SetActive(true);
        ProgressStar2.gameObject.SetActive(true);
        ProgressStar3.gameObject.SetActive(true);
        if(mBattleSettlement != null && mBattleSettlement.BattleType== EBattleType.WorldBoss)
        {
            GlobalEvent.PalaceDestoryed -= OnPalaceDestory;
        }
    }

    /// <summary>
    /// Handles the back key and always reports it as consumed. When the curtain panel is open, the
    /// key goes to that panel; otherwise it opens the go-home confirmation.
    /// </summary>
    public override bool ReturnBack()
    {
        if (!GameApp.GameGui.GetUI(EUiPanel.Curtain).IsOpen)
        {
            this.OnlickGoHome();
        }
        else
        {
            GameApp.GameGui.GetUI(EUiPanel.Curtain).ReturnBack();
        }
        return true;
    }

    /// <summary>
    /// Selects the first monster icon that is not a Pumpkin and still has units. Failing that, it
    /// selects the first hero icon with units. It switches every other toggle off and reports the
    /// choice to the battle assistant. When nothing qualifies in an NGAttack battle, the scene's
    /// HelpPoint object is hidden.
    /// </summary>
    public void SetDefaultChoisedMonster()
    {
        CombatButtonIcon monsterButtonIcon = null;
        foreach (CombatButtonIcon buttonIcon in ButtonIcons)
        {
            if (monsterButtonIcon == null
                && buttonIcon.mMonster.MonsterTemplate.MonsterType != EMonsterType.Pumpkin
                && buttonIcon.mMonster.Count > 0)
            {
                monsterButtonIcon = buttonIcon;
                break;
            }
        }

        CombatButtonHeroIcon heroButtinIcon = null;
        if (monsterButtonIcon == null)
        {
            foreach (CombatButtonHeroIcon buttonIcon in ButtonHeroIcons)
            {
                if (heroButtinIcon == null && buttonIcon.mHero.Count > 0)
                {
                    heroButtinIcon = buttonIcon;
                    break;
                }
            }
        }
        // Both loops run even when only one of the two was chosen, so the toggles of the other
        // kind are all switched off.
        if (monsterButtonIcon != null || heroButtinIcon != null)
        {
            foreach (CombatButtonIcon buttonIcon in ButtonIcons)
            {
                if (buttonIcon == monsterButtonIcon)
                {
                    buttonIcon.GetComponent<UIToggle>().Set(true);
                    this.OnclickButtonIcon(ECombatUnitType.Monster, buttonIcon.mMonster.MonsterTemplate, null);
                }
                else
                {
                    buttonIcon.GetComponent<UIToggle>().Set(false);
                }
            }

            foreach (CombatButtonHeroIcon buttonIcon in ButtonHeroIcons)
            {
                if (buttonIcon == heroButtinIcon)
                {
                    buttonIcon.GetComponent<UIToggle>().Set(true);
                    this.OnclickButtonIcon(ECombatUnitType.Hero, buttonIcon.mHero.MonsterTemplate, null);
                }
                else
                {
                    buttonIcon.GetComponent<UIToggle>().Set(false);
                }
            }
        }
        else if (mBattleSettlement.BattleType == EBattleType.NGAttack)
        {
            // GameObject.Find with a path returns null when the object is absent, which the check
            // below allows for.
            GameObject point = GameObject.Find("UI Root/UIPanel/HelpPoint");
            if (point != null)
            {
                point.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the consumable chosen for this battle as an item icon. Guild internal challenges and
    /// friend attacks never show it. The separate item button is hidden whenever a consumable
    /// template is set, even if the template has no units.
    /// </summary>
    public void AddItem()
    {
        if (mBattleSettlement.BattleType == EBattleType.GuildInternalChallenge)
        {
            CombatButtonItemIconModel.gameObject.SetActive(false);
            return;
        }
        if (mBattleSettlement.BattleType == EBattleType.AttackFriend)
        {
            CombatButtonItemIconModel.gameObject.SetActive(false);
            return;
        }
        if (mBattleSettlement.UseConsumablesTemplate != null)
        {
            if (mBattleSettlement.UseConsumablesTemplate.Units.Count > 0)
            {
                CombatButtonItemIconModel.gameObject.SetActive(true);
                // Clicking the icon calls OnclickButtonItemIcon, which sets item mode. Choosing
                // any unit or magic clears that mode again.
                CombatButtonItemIconModel.InitInfo(mBattleSettlement.UseConsumablesTemplate, new Action(OnclickButtonItemIcon));
                TableIcons.Reposition();
            }
            ButtonItem.gameObject.SetActive(false);
        }
    }

    public void ShowMagicAdd()
    {
        // Reveals the parent group of the bonus label. During Fighting, PresentData keeps its text
        // current.
        MagicPointsAdd.transform.parent.gameObject.SetActive(true);
        MagicPointsAdd.text = mBattleSettlement.MagicPointAdd.ToString();
    }

    public void UsedItem()
    {
        CombatButtonItemIconModel.Used();
    }

    /// <summary>
    /// Resets the HUD for a new battle. The deploy cap is set to -1 first, which means no limit
    /// until a NumberMax rule sets one. HiddenAllGameObject then switches off every optional panel,
    /// so each InitReady* method only has to switch on its own. Replay matches no init method and
    /// leaves the panel in that hidden state.
    /// </summary>
    private void InitReady()
    {
        mBattleSettlement.mMonsterMax = -1;
        mCombatState = ECombatState.Ready;
        HiddenAllGameObject();

        switch (mBattleSettlement.BattleType)
        {
            case EBattleType.NGAttack:
                InitReadyNGAttack();
                break;
            case EBattleType.Online:
                InitReadyOnlineInfo();
                break;
            case EBattleType.CastleIntrude:
            case EBattleType.ChallengeJim:
            case EBattleType.ChallengeHeroSam:
            case EBattleType.WorldBoss:
                InitReadyCastleIntrudeInfo();
                break;
            case EBattleType.NpcDefense:
            case EBattleType.NGDefense:
                InitReadyNpcInfo();
                break;
            case EBattleType.Replay:
                break;
            case EBattleType.NpcAttack:
                InitReadyNpcAttackInfo();
                break;
            case EBattleType.DomainBattle:
                InitReadyDomainBattleInfo();
                break;
            case EBattleType.GuildInternalChallenge:
                InitReadyGuildInternalChallengeInfo();
                break;
            case EBattleType.AttackFriend:
                InitReadyAttackFriendIntrudeInfo();
                break;
        }

        // The first save therefore comes about 5 seconds into UpdateFighting, and later intervals
        // come from config.
        mSaveServerTimeLeft = 5;
        //If there are items to use
        if(GameApp.ItemSystem.mItems.Count > 0 && mBattleSettlement.BattleType != EBattleType.NpcDefense && mBattleSettlement.BattleType != EBattleType.NGDefense)
        {
            // The button appears when the player owns any item and the battle is not a defense.
            // Its label counts only consumable stacks: for example, stacks of 3 and 4 show "7".
            ButtonItem.gameObject.SetActive(true);
            int itemCount = 0;
            foreach(Item i in GameApp.ItemSystem.GetList(EItemType.Consumable).Values)
            {
                itemCount += i.mCount;
            }
            LabelItem.text = itemCount.ToString();
        }
        else
        {
            ButtonItem.gameObject.SetActive(false);
        }
        // Kept hidden until UpdateReady shows it in the last 11 seconds of the countdown.
        AnimationFightTips.gameObject.SetActive(false);
    }

    /// <summary>
    /// Puts the HUD into a baseline state. The blood-gain group is the one panel switched on here;
    /// later init methods hide it per type. The country flag, guild name and magic panel are not
    /// touched and are set by each init method.
    /// </summary>
    private void HiddenAllGameObject()
    {
        LabelBloodGetValue.transform.parent.gameObject.SetActive(true);
        Soldier.SetActive(false);
        LabelDomainBattleScore.transform.parent.gameObject.SetActive(false);
        TimeSlider.gameObject.SetActive(false);
        ButtonAttack.gameObject.SetActive(false);
        ButtonNext.gameObject.SetActive(false);
        LabelMonsterMax.transform.parent.gameObject.SetActive(false);
        GoldMySlider.gameObject.SetActive(false);
        MeatMySlider.gameObject.SetActive(false);
        MarcasiteMyValue.transform.parent.gameObject.SetActive(false);
        TextReadyTime.gameObject.SetActive(false);
        TextBattleTime.gameObject.SetActive(false);
        NPCDefenseProgress.gameObject.SetActive(false);

        TopLeft.SetActive(false);
        ObjTextGetResource.SetActive(false);
        MedalValue.transform.parent.gameObject.SetActive(false);
        this.Level.gameObject.SetActive(false);
        this.NPCDefenseProgress.gameObject.SetActive(false);
        MeatValue.transform.parent.gameObject.SetActive(false);
        GoldValue.transform.parent.gameObject.SetActive(false);
        MarcasiteValue.transform.parent.gameObject.SetActive(false);
        this.MedalValue.transform.parent.gameObject.SetActive(false);
        this.MedalLoseValue.transform.parent.gameObject.SetActive(false);
        this.LabelLeagueGetValue.transform.parent.gameObject.SetActive(false);
        this.LabelGuildGetValue.transform.parent.gameObject.SetActive(false);
        TopRight.SetActive(false);
        ProgressStar1.gameObject.SetActive(false);
        ProgressStar2.gameObject.SetActive(false);
        ProgressStar3.gameObject.SetActive(false);

        KakaoLoot.SetActive(false);
    }

    /// <summary>
    /// Ready panel for DomainBattle, with the opponent's identity and the ready countdown. The
    /// league and guild score labels replace the meat and gold gains.
    /// </summary>
    private void InitReadyDomainBattleInfo()
    {
        IconTable.transform.localPosition = new Vector3(-10, 2, 0);
        PlayerName.text = mDefenseTown.NickName;
        LabelGuildName.text = mDefenseTown.GuildName;
        CountryFlag.gameObject.SetActive(true);
        CountryFlag.spriteName = GameApp.GetCountryName(mDefenseTown.CountryFlag);
        MedalNumber.transform.parent.gameObject.SetActive(false);
        ProgressValue.text = "0%";
        Level.gameObject.SetActive(true);
        LabelGuildName.gameObject.SetActive(false);
        Level.text = mDefenseTown.PlayerLevel + string.Empty;
        Soldier.SetActive(true);
        TimeSlider.gameObject.SetActive(true);
        TextReadyTime.gameObject.SetActive(true);
        TopLeft.SetActive(true);
        TopRight.SetActive(true);
        InitReadyCombatUnitIcon();
        InitReadyCombatMagicIcon();
        InitDefaultChoise();
        ObjTextGetResource.SetActive(true);
        if (mBattleSettlement.BattleType == EBattleType.DomainBattle)
        {
            MeatValue.transform.parent.gameObject.SetActive(false);
            GoldValue.transform.parent.gameObject.SetActive(false);
            LabelLeagueGetValue.transform.parent.gameObject.SetActive(true);
            LabelGuildGetValue.transform.parent.gameObject.SetActive(true);

            // Both InvokeFunction results are unboxed as double, so the config functions must
            // return doubles. The ceiling depends on the player's and the opponent's palace
            // levels.
            double a = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetPVPBSCelling.ToString(), new object[]
			{
				GameApp.GameWorld.PlayerTown.PalaceLevel,
				GameApp.GameWorld.CurrentTown.PalaceLevel
			});
            double adjust = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetPVPBSAdjustRatio.ToString(), new object[0]);
            // The upper bound is the ceiling of ceiling × ratio. For example, 12.0 × 1.25 gives
            // "0~15". The lower bound is always 0 here.
            this.LabelBloodGetValue.text = "0~" + (int)Math.Ceiling(a * adjust);
            if (Attribute.Contains("CanGetScore"))
            {
                // Both labels show the same CanGetScore attribute. They keep their previous text
                // when the attribute is missing.
                this.LabelLeagueGetValue.text = Attribute.Int("CanGetScore", new object[0]).ToString();
                this.LabelGuildGetValue.text = Attribute.Int("CanGetScore", new object[0]).ToString();
            }
        }
    }

    /// <summary>
    /// Ready panel for NpcAttack. It has no countdown or timer, and it applies the current NPC
    /// level's rules to the icons. The icon lists must exist before the rules run, because the No*
    /// rules lock existing icons. The default choice runs last, so it skips anything the rules
    /// locked.
    /// </summary>
    private void InitReadyNpcAttackInfo()
    {
        IconTable.transform.localPosition = new Vector3(-10, 2, 0);
        PlayerName.text = mDefenseTown.NickName;
        CountryFlag.gameObject.SetActive(false);
        LabelGuildName.gameObject.SetActive(false);
        Level.text = mDefenseTown.PlayerLevel + string.Empty;
        Soldier.SetActive(true);
        MedalNumber.transform.parent.gameObject.SetActive(false);
        TopRight.SetActive(true);
        TopLeft.SetActive(true);
        UpdateStar(mBattleSettlement.StarGrade);
        InitReadyCombatUnitIcon();
        InitReadyCombatMagicIcon();

        LevelTemplate cn = GameApp.GameWorld.PlayerTown.mNpcManager.mCurrentLevel;
        List<Rule> list = NpcManager.GetRulesDic(cn.TemplateID);
        foreach (Rule rule in list)
        {
            switch (rule.AttackRuleType)
            {
                case NpcAttackRuleType.NumberMax:
                    LabelMonsterMax.transform.parent.gameObject.SetActive(true);
                    // The cap is stored in the settlement, where the battle system can reduce it,
                    // and mirrored in mMonsterMax so that UpdateNPCAttackFighting can see it reach
                    // zero.
                    mBattleSettlement.mMonsterMax = rule.Values[0];
                    mMonsterMax = mBattleSettlement.mMonsterMax;
                    LabelMonsterMax.text = mMonsterMax + string.Empty;
                    break;
                case NpcAttackRuleType.NoHero:
                    List<EHeroType> heroTypes = new List<EHeroType>();
                    // Each rule value is an enum number: hero types here, then magic types and
                    // monster types in the two cases below.
                    foreach (int type in rule.Values)
                    {
                        heroTypes.Add((EHeroType)type);
                    }
                    foreach (CombatButtonHeroIcon icon in ButtonHeroIcons)
                    {
                        if (heroTypes.Contains(icon.mHero.MonsterTemplate.HeroType))
                        {
                            icon.SetLock(true);
                        }
                    }
                    break;
                case NpcAttackRuleType.NoMagic:
                    List<EMagicType> magicTypes = new List<EMagicType>();
                    foreach (int type in rule.Values)
                    {
                        magicTypes.Add((EMagicType)type);
                    }
                    foreach (CombatMagicIcon icon in MagicIcons)
                    {
                        if (magicTypes.Contains(icon.mMagicTemplate.MagicType))
                        {
                            icon.SetLock(true);
                        }
                    }
                    break;
                case NpcAttackRuleType.NoMonster:
                    List<EMonsterType> monsterTypes = new List<EMonsterType>();
                    foreach (int type in rule.Values)
                    {
                        monsterTypes.Add((EMonsterType)type);
                    }
                    foreach (CombatButtonIcon icon in ButtonIcons)
                    {
                        if (monsterTypes.Contains(icon.mMonster.MonsterTemplate.MonsterType))
                        {
                            icon.SetLock(true);
                        }
                    }
                    break;
            }
        }
        //Refresh the teams that can be deployed
        GameApp.BattleSystem.Assist.mCanSendMonsterCount = 0; 
        // The sum covers unlocked monster icons only. For example, unlocked stacks of 5 and 3 plus
        // a locked stack of 10 give 8.
        foreach (CombatButtonIcon icon in ButtonIcons)
        {
            if (!icon.mIsLock)
            {
                GameApp.BattleSystem.Assist.mCanSendMonsterCount += icon.mMonster.Count;
                Debug.Log("Add:" + icon.mMonster.Count);
            }
        }

        InitDefaultChoise();
    }

    /// <summary>
    /// Shared ready panel for CastleIntrude, ChallengeJim, ChallengeHeroSam and WorldBoss. The
    /// blood-gain group is hidden for every one of these except ChallengeJim. WorldBoss also shows
    /// the meat and gold gains and puts "??" in place of a level.
    /// </summary>
    private void InitReadyCastleIntrudeInfo()
    {
        IconTable.transform.localPosition = new Vector3(-10, 2, 0);
        PlayerName.text = mDefenseTown.NickName;
        CountryFlag.gameObject.SetActive(false);
        LabelGuildName.gameObject.SetActive(false);
        Level.text = mDefenseTown.PlayerLevel + string.Empty;
        ProgressValue.text = "0%";
        if (mBattleSettlement.BattleType == EBattleType.WorldBoss)
        {
            LabelBloodGetValue.transform.parent.gameObject.SetActive(false);
            MeatValue.transform.parent.gameObject.SetActive(true);
            GoldValue.transform.parent.gameObject.SetActive(true);
            Level.text = "??";
        }
        else if (mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam)
        {
            LabelBloodGetValue.transform.parent.gameObject.SetActive(false);
        }
        else if (mBattleSettlement.BattleType == EBattleType.CastleIntrude)
        {
            LabelBloodGetValue.transform.parent.gameObject.SetActive(false);
        }
        ObjTextGetResource.SetActive(true);
        MedalNumber.transform.parent.gameObject.SetActive(false);
        Soldier.SetActive(true);
        TimeSlider.gameObject.SetActive(true);
        TextReadyTime.gameObject.SetActive(true);
        TopLeft.SetActive(true);
        Level.gameObject.SetActive(true);
        TopRight.SetActive(true);
        InitReadyCombatUnitIcon();
        InitReadyCombatMagicIcon();
        InitDefaultChoise();
    }

    /// <summary>
    /// NGAttack has no ready phase: after the panel is set up, this method starts the battle and
    /// calls OnStart directly. While LocalSaved.Instance.LNG is below 2, the icon table is moved,
    /// and during NGController.mIsNGing all unit icons are hidden.
    /// </summary>
    private void InitReadyNGAttack()
    {
        PlayerName.text = mDefenseTown.NickName;
        CountryFlag.gameObject.SetActive(true);
        CountryFlag.spriteName = GameApp.GetCountryName(mDefenseTown.CountryFlag);
        LabelGuildName.text = mDefenseTown.GuildName;
        Level.text = mDefenseTown.PlayerLevel + string.Empty;
        MedalNumber.transform.parent.gameObject.SetActive(false);
        ProgressValue.text = "0%";
        Soldier.SetActive(true);
        TopLeft.SetActive(true);
        Level.gameObject.SetActive(true);
        TopRight.SetActive(true);
        InitReadyCombatUnitIcon();
        InitReadyCombatMagicIcon();
        if (LocalSaved.Instance.LNG < 2)
        {
            IconTable.transform.localPosition = new Vector3(122, 150, 0);
            if(NGController.mIsNGing)
            {
                foreach(CombatButtonHeroIcon icon in ButtonHeroIcons)
                {
                    icon.gameObject.SetActive(false);
                }
                foreach(CombatButtonIcon icon in ButtonIcons)
                {
                    icon.gameObject.SetActive(false);
                }
            }
        }
        InitDefaultChoise();

        //Get the automatic firing list
        if (Attribute.Contains("AutoSender"))
        {
            // AutoSender holds entries separated by semicolons, and each entry becomes one
            // HandfulNpc. A trailing ';' gives an empty final entry that is still passed on. An
            // empty attribute leaves mHandfulNpcs as it was.
            string autoSender = Attribute.String("AutoSender", new object[0]);
            if (autoSender.Length > 0)
            {
                mHandfulNpcs = new List<HandfulNpc>();
                string[] ss = autoSender.Split(";".ToCharArray());
                for (var i = 0; i < ss.Length; i++)
                {
                    HandfulNpc npc = new HandfulNpc(ss[i],null);
                    mHandfulNpcs.Add(npc);
                }
            }
        }
        // OnlickAttack must come first: it sets mIsCanSendMonster, and OnStart then moves to
        // Fighting.
        OnlickAttack();
        OnStart();
    }

    /// <summary>
    /// Ready panel for Online raids. It shows the opponent's medals and medal rank icon, the loot
    /// and medal gain or loss, the player's own resource bars, and the cost of searching for the
    /// next target.
    /// </summary>
    private void InitReadyOnlineInfo()
    {
        IconTable.transform.localPosition = new Vector3(-10, 2, 0);
        PlayerName.text = mDefenseTown.NickName;
        bool isGuild = mDefenseTown.GuildId != 0 && !string.IsNullOrEmpty(mDefenseTown.GuildName);
        isGuild = false;
        if (null != LabelGuildName)
        {
            LabelGuildName.cachedGameObject.SetActive(isGuild);
        }
        if (isGuild)
        {
            LabelGuildName.text = mDefenseTown.GuildName;
        }
        CountryFlag.gameObject.SetActive(true);
        CountryFlag.spriteName = GameApp.GetCountryName(mDefenseTown.CountryFlag);
        MedalNumber.transform.parent.gameObject.SetActive(true);
        MedalNumber.text = mDefenseTown.Medal + string.Empty;
        OldMedal.atlas = GameGui.NGUIBig2;
        OldMedal.spriteName = "medal" + GameApp.MedalDanSystem.GetMedalDanInfo(mDefenseTown.Medal);
        Level.text = mDefenseTown.PlayerLevel + string.Empty;
        ProgressValue.text = "0%";
        Soldier.SetActive(true);
        TimeSlider.gameObject.SetActive(true);
        ButtonNext.gameObject.SetActive(true);
        MeatValue.transform.parent.gameObject.SetActive(true);
        GoldValue.transform.parent.gameObject.SetActive(true);
        MarcasiteValue.transform.parent.gameObject.SetActive(true);
        GoldMySlider.gameObject.SetActive(true);
        MeatMySlider.gameObject.SetActive(true);
        MarcasiteMyValue.transform.parent.gameObject.SetActive(true);
        // The search cost depends on the player's palace level. The label turns ColorLess when
        // gold is short, and OnclickNext makes the same check again on click.
        int mach = GameWorld.FindMachCost(GameApp.GameWorld.PlayerTown.PalaceLevel);
        NextValue.text = mach + string.Empty;
        NextValue.color = GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Gold, mach) ? Color.white : CommonSettings.ColorLess;
        TextReadyTime.gameObject.SetActive(true);
        TopLeft.SetActive(true);
        Level.gameObject.SetActive(true);
        ObjTextGetResource.SetActive(true);
        MedalValue.transform.parent.gameObject.SetActive(true);
        MedalLoseValue.transform.parent.gameObject.SetActive(true);
        TopRight.SetActive(true);
        InitReadyCombatUnitIcon();
        InitReadyCombatMagicIcon();
        InitDefaultChoise();

        // The base values for the player's resource bars; UpdateResourceAmount adds the looted
        // share to them.
        Town town = GameApp.GameWorld.PlayerTown;
        mMeatMyValue = town.MeatStockTotal;
        mMeatMyValueMax = town.MeatMax;
        mGoldMyValue = town.GoldStockTotal;
        mGoldMyValueMax = town.GoldMax;
        mMarcasiteMyValue = town.WhiteIronMineral;

        //Add statistics unit
        foreach (Facility fac in mDefenseTown.Facilities.Values)
        {
            // Only palace, mine, storage and alchemy buildings are registered, keyed by
            // FacilityId. UpdateResourceAmount sums loot over exactly this set.
            if (fac.FacilityTemplate.FacilityCase == EFacilityCase.Building)
            {
                if (fac.FacilityTemplate.BuildType == EBuildingType.Palace || fac.FacilityTemplate.BuildType == EBuildingType.GoldMine ||
                     fac.FacilityTemplate.BuildType == EBuildingType.MeatMine || fac.FacilityTemplate.BuildType == EBuildingType.GoldStorage ||
                     fac.FacilityTemplate.BuildType == EBuildingType.MeatStorage || fac.FacilityTemplate.BuildType == EBuildingType.AlchemyRoom)
                {
                    mBattleSettlement.mAttackTargets.Add(fac.FacilityId, fac.GameObject.GetComponent<AttackTarget>());
                }
            }
        }
         
        if(mBattleSettlement.BattleType ==  EBattleType.Online){
             int addMedal = 0;
             int subMedal = 0;

             // The addMedal output of the call with 3 fills the gain label. The addMedal output of
             // the call with 0 fills the loss label below it.
             GameWorld.MedalCount(3,GameApp.GameWorld.PlayerTown.Medal, GameApp.GameWorld.CurrentTown.Medal,out addMedal, out subMedal);

             MedalValue.text = addMedal + string.Empty;
             GameWorld.MedalCount(0,GameApp.GameWorld.PlayerTown.Medal, GameApp.GameWorld.CurrentTown.Medal, out  addMedal, out  subMedal);
             
             MedalLoseValue.text = addMedal + string.Empty;
             UpdateResourceAmount();

            double a = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetPVPBSCelling.ToString(), new object[]
			{
				GameApp.GameWorld.PlayerTown.PalaceLevel,
				GameApp.GameWorld.CurrentTown.PalaceLevel
			});
            double b = (double)GameApp.InvokeFunction(EClientConfig_FuncName.GetPVPBSFloor.ToString(), new object[]
			{
				GameApp.GameWorld.PlayerTown.PalaceLevel,
				GameApp.GameWorld.CurrentTown.PalaceLevel
			});
            // Both bounds are rounded up. For example, a floor of 3.2 and a ceiling of 9.0 give
            // "4~9".
            this.LabelBloodGetValue.text = (int)Math.Ceiling(b) + "~" + (int)Math.Ceiling(a);
        }
    }

    /// <summary>
    /// Ready panel for the defense types, NpcDefense and NGDefense. Unit and magic icons are not
    /// built here; InitFighting builds them when the fight starts. The wave schedule comes from the
    /// player's NpcManager. The progress bar and one icon per hero wave show that schedule.
    /// </summary>
    private void InitReadyNpcInfo()
    {
        LabelGuildName.gameObject.SetActive(false);
        MedalNumber.parent.gameObject.SetActive(false);
        IconTable.transform.localPosition = new Vector3(-10, 2, 0);

        foreach (CombatDefenseHeroIcon icon in mDefenseHeroIcons)
        {
            UnityEngine.Object.Destroy(icon.gameObject);
        }
        mDefenseHeroIcons.Clear();

        ButtonAttack.gameObject.SetActive(true);
        TopLeft.SetActive(true);
        Level.gameObject.SetActive(false);
        NPCDefenseProgress.gameObject.SetActive(true);
        NPCDefenseProgress.value = 0;
        this.Magic.SetActive(false);

        UpdateStar(mBattleSettlement.StarGrade);
        // The battle system reports defense rules through this callback, and each rule locks hero
        // or magic icons as they arrive.
        GameApp.BattleSystem.Assist.ruleAction = new DenfeseRules(UpdateNPCDefenseRules);
        mHandfulNpcs = GameApp.GameWorld.PlayerTown.mNpcManager.mHandfulNpcs;
        mSentMonsterLastTime = 0;
        mSkipStartTime = 0;
        // Starting with true means no skip is computed until side B has had survivors at least
        // once.
        mIsSkip = true;

        DefenseHeroIconModel.gameObject.SetActive(false);
        foreach (HandfulNpc npc in mHandfulNpcs)
        {
            // The end time of a wave is its start plus count × interval. For example, waves (start
            // 0, 5 × 2 s) and (start 20, 3 × 1 s) end at 10 and 23, so the last end time is 23.
            float sendMonsterTime = npc.mStartTime + npc.mNumbers * npc.mIntervalTime;
            if (sendMonsterTime > mSentMonsterLastTime)
            {
                mSentMonsterLastTime = sendMonsterTime;
            }
        }

        foreach (HandfulNpc npc in mHandfulNpcs)
        {
            if (npc.mTemplate.IsItHero == true)
            {
                CombatDefenseHeroIcon heroIcon = GameObject.Instantiate(
                        DefenseHeroIconModel,
                        DefenseHeroIconModel.transform.position,
                        Quaternion.identity);

                heroIcon.transform.parent = DefenseHeroIconModel.transform.parent;
                heroIcon.transform.localScale = DefenseHeroIconModel.transform.localScale;
                heroIcon.transform.localRotation = DefenseHeroIconModel.transform.localRotation;
                heroIcon.gameObject.SetActive(true);
                heroIcon.SetIcon(npc.mTemplate.ExtendTemplate.Face);
                // The x position maps the wave start onto a 360-unit track. For example, a start
                // of 11.5 s out of 23 s puts the icon at 180.
                heroIcon.transform.localPosition = new Vector3(npc.mStartTime / mSentMonsterLastTime * 360,
                    DefenseHeroIconModel.transform.localPosition.y, DefenseHeroIconModel.transform.localPosition.z);
                mDefenseHeroIcons.Add(heroIcon);
            }
        }
    }

    private void InitReadyReplay()
    {

    }

    /// <summary>
    /// Rebuilds the monster and hero icons from the player's army. Old clones are detached before
    /// Destroy. Unity destroys objects at the end of the frame, so Reposition would otherwise still
    /// lay them out.
    /// </summary>
    private void InitReadyCombatUnitIcon()
    {
        foreach (CombatButtonIcon icon in ButtonIcons)
        {
            icon.transform.parent = null;
            UnityEngine.Object.Destroy(icon.gameObject);
        }
        ButtonIcons.Clear();
        foreach (CombatButtonHeroIcon icon in ButtonHeroIcons)
        {
            icon.transform.parent = null;
            UnityEngine.Object.Destroy(icon.gameObject);
        }
        ButtonHeroIcons.Clear();

        List<CombatUnit> units = null;
        if (mBattleSettlement.BattleType == EBattleType.NGAttack || mBattleSettlement.BattleType == EBattleType.Online
            || mBattleSettlement.BattleType == EBattleType.NpcAttack || mBattleSettlement.BattleType == EBattleType.CastleIntrude
            || mBattleSettlement.BattleType == EBattleType.DomainBattle || mBattleSettlement.BattleType == EBattleType.ChallengeJim
            || mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam || mBattleSettlement.BattleType == EBattleType.GuildInternalChallenge
            || mBattleSettlement.BattleType == EBattleType.WorldBoss
            || mBattleSettlement.BattleType == EBattleType.AttackFriend
            )
        {
            // Attack types deploy the expedition army. The defense types and Replay take the
            // branch below and use the defense army.
            units = GameApp.BattleSystem.Context.MyTown.ExpeditionsArmy;
        }
        else
        {
            units = GameApp.BattleSystem.Context.MyTown.DefenseArmy;
            if (units == null || units.Count > 0)
            {
                Soldier.SetActive(true);
            }
        }

        foreach (CombatUnit unit in units)
        {
            // Monster units get a CombatButtonIcon; every other unit type is treated as a hero and
            // gets a CombatButtonHeroIcon.
            if (unit.CombatUnitType == ECombatUnitType.Monster)
            {
                CombatButtonIcon icon = GameObject.Instantiate(
                    CombatButtonIconModel,
                    CombatButtonIconModel.transform.position,
                    Quaternion.identity);

                icon.transform.parent = CombatButtonIconModel.transform.parent;
                icon.transform.localScale = CombatButtonIconModel.transform.localScale;
                icon.gameObject.SetActive(true);
                icon.Init(unit);
                icon.mdButtonIcon += OnclickButtonIcon;
                ButtonIcons.Add(icon);
            }
            else
            {
                CombatButtonHeroIcon icon = GameObject.Instantiate(
                    CombatButtonHeroIconModel,
                    CombatButtonHeroIconModel.transform.position,
                    Quaternion.identity);

                icon.transform.parent = CombatButtonHeroIconModel.transform.parent;
                icon.transform.localScale = CombatButtonHeroIconModel.transform.localScale;
                icon.gameObject.SetActive(true);
                icon.InitInfo(unit);
                icon.mButtonIcon += OnclickButtonIcon;
                ButtonHeroIcons.Add(icon);
            }
        }

        // icon of dragon
        DragonIcon.gameObject.SetActive(false);
        // The dragon icon is shown for every type except NpcDefense, and only when the player's
        // town has a dragon combat unit.
        if (DragonIcon != null && mBattleSettlement.BattleType != EBattleType.NpcDefense)
        {
            DragonCombatUnit dcu = GameApp.BattleSystem.Context.MyTown.GetDragonCombatUnit();
            if (dcu != null)
            {
                DragonIcon.Init(dcu);
                DragonIcon.gameObject.SetActive(true);
            }
        }

        TableIcons.enabled = true;
        TableIcons.Reposition();
    }

    /// <summary>
    /// Selects the first unlocked monster icon, or the first unlocked hero icon when every monster
    /// is locked, and reports it as the chosen unit. When everything is locked, nothing is
    /// selected. Unlike SetDefaultChoisedMonster, it does not look at unit counts.
    /// </summary>
    private void InitDefaultChoise()
    {
        bool isNeedInit = false;
        foreach (CombatButtonIcon icon in ButtonIcons)
        {
            if (!icon.mIsLock)
            {
                icon.GetComponent<UIToggle>().Set(true);
                Debug.Log("InitDefaultChoise :" + icon.mMonster.MonsterTemplate.MonsterType);
                OnclickButtonIcon(ECombatUnitType.Monster, icon.mMonster.MonsterTemplate, null);
                isNeedInit = true;
                break;
            }
        }
        if (!isNeedInit)
        {
            foreach (CombatButtonHeroIcon icon in ButtonHeroIcons)
            {
                if (!icon.mIsLock)
                {
                    icon.GetComponent<UIToggle>().Set(true);
                    OnclickButtonIcon(ECombatUnitType.Hero, icon.mHero.MonsterTemplate, null);
                    isNeedInit = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the magic icons from the unlocked magic list of the player's magic room. The whole
    /// magic panel is hidden when there is no room or its level is 0. The points label shows
    /// current and maximum points.
    /// </summary>
    private void InitReadyCombatMagicIcon()
    {
        foreach (CombatMagicIcon icon in MagicIcons)
        {
            icon.transform.parent = null;
            UnityEngine.Object.Destroy(icon.gameObject);
        }
        MagicIcons.Clear();

        MagicRoom room = GameApp.BattleSystem.Context.MyTown.MagicRoom;
        if (room != null && room.FacilityTemplate.Level > 0)
        {
            this.Magic.SetActive(true);
            MagicPoints.text = mBattleSettlement.MagicPoints + "/" + room.PointMaxNumber;

            List<MagicTemplate> magics = room.GetUnlockMagicList();
            foreach (MagicTemplate combatMagic in magics)
            {
                // In world boss battles, magic templates whose Type is 5 get no icon.
                if(GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss && combatMagic.Type == 5)
                {
                    continue;
                }
                CombatMagicIcon icon = GameObject.Instantiate(
                        CombatMagicIconModel,
                        CombatMagicIconModel.transform.position,
                        Quaternion.identity);

                icon.transform.parent = CombatMagicIconModel.transform.parent;
                icon.transform.localScale = CombatMagicIconModel.transform.localScale;
                icon.gameObject.SetActive(true);
                icon.Init(combatMagic);
                icon.mdButtonIcon += OnclickButtonIcon;
                MagicIcons.Add(icon);
            }

            TableMagics.enabled = true;
            TableMagics.Reposition();
        }
        else
        {
            this.Magic.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the ready countdown. For example, with a ready time of 30 and a Ready stage timer of
    /// 12, 18 seconds remain, the slider reads 0.6 and the text is GetTimeString(18). Once the time
    /// is used up, the last values stay on screen.
    /// </summary>
    private void UpdateReady()
    {
        float timeLeft = CommonSettings.BattleTimeReady - GameApp.BattleSystem.FindStage(BattleStageNames.Ready).Timer;
        float start = CommonSettings.BattleTimeReady;

        if (timeLeft > 0 && timeLeft < 0.5f)
        {
            // The next-target button disappears in the final half second, so a search cannot start
            // just as the fight begins.
            ButtonNext.gameObject.SetActive(false);
        }
        if (timeLeft > 0)
        {
            TimeSlider.value = timeLeft / start;
            Time.text = GameWorld.GetTimeString((int)(timeLeft));
            // Checking activeInHierarchy first makes the tips animation switch on a single time
            // rather than being set again every frame.
            if (timeLeft < 11 && !AnimationFightTips.gameObject.activeInHierarchy)
            {
                AnimationFightTips.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Ready panel for a guild internal challenge. It follows the Online layout, but it has no
    /// Marcasite and hides the medal gain and loss. BeforeShow then hides the next-target and item
    /// buttons and the resource text for this type.
    /// </summary>
    private void InitReadyGuildInternalChallengeInfo()
    {
        IconTable.transform.localPosition = new Vector3(-10, 2, 0);
        PlayerName.text = mDefenseTown.NickName;
        LabelGuildName.text = mDefenseTown.GuildName;
        CountryFlag.gameObject.SetActive(true);
        CountryFlag.spriteName = GameApp.GetCountryName(mDefenseTown.CountryFlag);
        MedalNumber.transform.parent.gameObject.SetActive(true);
        MedalNumber.text = mDefenseTown.Medal + string.Empty;
        OldMedal.atlas = GameGui.NGUIBig2;
        OldMedal.spriteName = "medal" + GameApp.MedalDanSystem.GetMedalDanInfo(mDefenseTown.Medal);
        Level.text = mDefenseTown.PlayerLevel + string.Empty;
        ProgressValue.text = "0%";
        Soldier.SetActive(true);
        TimeSlider.gameObject.SetActive(true);
        ButtonNext.gameObject.SetActive(true);
        MeatValue.transform.parent.gameObject.SetActive(true);
        GoldValue.transform.parent.gameObject.SetActive(true);
        GoldMySlider.gameObject.SetActive(true);
        MeatMySlider.gameObject.SetActive(true);
        int mach = GameWorld.FindMachCost(GameApp.GameWorld.PlayerTown.PalaceLevel);
        NextValue.text = mach + string.Empty;
        NextValue.color = GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Gold, mach) ? Color.white : CommonSettings.ColorLess;
        TextReadyTime.gameObject.SetActive(true);
        TopLeft.SetActive(true);
        Level.gameObject.SetActive(true);
        ObjTextGetResource.SetActive(true);
        MedalValue.transform.parent.gameObject.SetActive(false);
        MedalLoseValue.transform.parent.gameObject.SetActive(false);
        TopRight.SetActive(true);
        InitReadyCombatUnitIcon();
        InitReadyCombatMagicIcon();
        InitDefaultChoise();

        // There is no Marcasite snapshot here, so UpdateResourceAmount works from whatever
        // mMarcasiteMyValue already holds.
        Town town = GameApp.GameWorld.PlayerTown;
        mMeatMyValue = town.MeatStockTotal;
        mMeatMyValueMax = town.MeatMax;
        mGoldMyValue = town.GoldStockTotal;
        mGoldMyValueMax = town.GoldMax;

        //Add statistics unit
        foreach (Facility fac in mDefenseTown.Facilities.Values)
        {
            if (fac.FacilityTemplate.FacilityCase == EFacilityCase.Building)
            {
                if (fac.FacilityTemplate.BuildType == EBuildingType.Palace || fac.FacilityTemplate.BuildType == EBuildingType.GoldMine ||
                     fac.FacilityTemplate.BuildType == EBuildingType.MeatMine || fac.FacilityTemplate.BuildType == EBuildingType.GoldStorage ||
                     fac.FacilityTemplate.BuildType == EBuildingType.MeatStorage || fac.FacilityTemplate.BuildType == EBuildingType.AlchemyRoom)
                {
                    mBattleSettlement.mAttackTargets.Add(fac.FacilityId, fac.GameObject.GetComponent<AttackTarget>());
                }
            }
        }
        
        if(mBattleSettlement.BattleType == EBattleType.GuildInternalChallenge)
        {
            UpdateResourceAmount();
        }
    }

    /// <summary>
    /// Ready panel for friend attacks. It follows the Online layout but shows the loot panel in
    /// place of the resource-gain text, and the item button is hidden.
    /// </summary>
    private void InitReadyAttackFriendIntrudeInfo()
    {
        IconTable.transform.localPosition = new Vector3(-10, 2, 0);
        PlayerName.text = mDefenseTown.NickName;
        LabelGuildName.text = mDefenseTown.GuildName;
        CountryFlag.gameObject.SetActive(true);
        CountryFlag.spriteName = GameApp.GetCountryName(mDefenseTown.CountryFlag);
        MedalNumber.transform.parent.gameObject.SetActive(true);
        MedalNumber.text = mDefenseTown.Medal + string.Empty;
        OldMedal.atlas = GameGui.NGUIBig2;
        OldMedal.spriteName = "medal" + GameApp.MedalDanSystem.GetMedalDanInfo(mDefenseTown.Medal);
        Level.text = mDefenseTown.PlayerLevel + string.Empty;
        ProgressValue.text = "0%";
        Soldier.SetActive(true);
        TimeSlider.gameObject.SetActive(true);
        ButtonNext.gameObject.SetActive(true);
        MeatValue.transform.parent.gameObject.SetActive(true);
        GoldValue.transform.parent.gameObject.SetActive(true);
        GoldMySlider.gameObject.SetActive(true);
        MeatMySlider.gameObject.SetActive(true);
        int mach = GameWorld.FindMachCost(GameApp.GameWorld.PlayerTown.PalaceLevel);
        NextValue.text = mach + string.Empty;
        NextValue.color = GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Gold, mach) ? Color.white : CommonSettings.ColorLess;
        TextReadyTime.gameObject.SetActive(true);
        TopLeft.SetActive(true);
        Level.gameObject.SetActive(true);
        ObjTextGetResource.SetActive(true);
        MedalValue.transform.parent.gameObject.SetActive(false);
        MedalLoseValue.transform.parent.gameObject.SetActive(false);
        TopRight.SetActive(true);
        InitReadyCombatUnitIcon();
        InitReadyCombatMagicIcon();
        InitDefaultChoise();

        Town town = GameApp.GameWorld.PlayerTown;
        mMeatMyValue = town.MeatStockTotal;
        mMeatMyValueMax = town.MeatMax;
        mGoldMyValue = town.GoldStockTotal;
        mGoldMyValueMax = town.GoldMax;

        //Add statistics unit
        foreach (Facility fac in mDefenseTown.Facilities.Values)
        {
            if (fac.FacilityTemplate.FacilityCase == EFacilityCase.Building)
            {
                if (fac.FacilityTemplate.BuildType == EBuildingType.Palace || fac.FacilityTemplate.BuildType == EBuildingType.GoldMine ||
                     fac.FacilityTemplate.BuildType == EBuildingType.MeatMine || fac.FacilityTemplate.BuildType == EBuildingType.GoldStorage ||
                     fac.FacilityTemplate.BuildType == EBuildingType.MeatStorage || fac.FacilityTemplate.BuildType == EBuildingType.AlchemyRoom)
                {
                    mBattleSettlement.mAttackTargets.Add(fac.FacilityId, fac.GameObject.GetComponent<AttackTarget>());
                }
            }
        }
        
        if (null != ButtonItem)
        {
            ButtonItem.gameObject.SetActive(false);
        }
        ObjTextGetResource.SetActive(false);
        KakaoLoot.gameObject.SetActive(true);
        // The loot entries' grid is found through the parent chain of the crystal label and
        // repositioned after the panel is switched on.
        UIGrid grid = KakaoCrystal.transform.GetComponentInParent<UIGrid>();
        grid.Reposition();
        UpdateResourceAmount();
    }

    /// <summary>
    /// Runs when the Fight stage starts and sets up the fighting HUD for each type. The defense
    /// types build their unit and magic icons here and hook palace damage tips.
    /// GuildInternalChallenge, AttackFriend and Replay have no case, so they keep the planning
    /// music and their ready labels.
    /// </summary>
    private void InitFighting()
    {
        mIsNeedPalaceTips = false;
        switch (mBattleSettlement.BattleType)
        {
            case EBattleType.Online:
            case EBattleType.NGAttack:
            case EBattleType.CastleIntrude:
            case EBattleType.DomainBattle:
            case EBattleType.ChallengeJim:
            case EBattleType.ChallengeHeroSam:
            case EBattleType.WorldBoss:
                GameApp.PlayMusic("Music_Combat", true);
                ButtonNext.gameObject.SetActive(false);
                TextReadyTime.gameObject.SetActive(false);
                TextBattleTime.gameObject.SetActive(true);
                if (mBattleSettlement.BattleType == EBattleType.WorldBoss)
                {
                    CombatProgress.SetActive(false);
                    WorldBossScore.SetActive(true);
                }
                else
                {
                    CombatProgress.SetActive(true);
                    WorldBossScore.SetActive(false);
                }
                break;
            case EBattleType.NpcDefense:
            case EBattleType.NGDefense:
                GameApp.PlayMusic("Music_Defense", true);
                TopRight.SetActive(true);
                GoldMySlider.gameObject.SetActive(false);
                MeatMySlider.gameObject.SetActive(false);
                MarcasiteMyValue.transform.parent.gameObject.SetActive(false);
                ButtonAttack.gameObject.SetActive(false);
                InitReadyCombatMagicIcon();
                InitReadyCombatUnitIcon();
                InitDefaultChoise();
                mPalaceTipsTime = 0;
                // From here on, palace damage raises the tip flag that UpdateNPCFighting shows at
                // a limited rate.
                GameApp.BattleSystem.PalaceDamagedAction = OnPalaceDamaged;
                CombatProgress.SetActive(true);
                WorldBossScore.SetActive(false);
                break;
            case EBattleType.NpcAttack:
                GameApp.PlayMusic("Music_Combat", true);
                TopRight.SetActive(true);
                GoldMySlider.gameObject.SetActive(false);
                MeatMySlider.gameObject.SetActive(false);
                MarcasiteMyValue.transform.parent.gameObject.SetActive(false);
                ButtonAttack.gameObject.SetActive(false);
                CombatProgress.SetActive(true);
                WorldBossScore.SetActive(false);
                break;
        }

        // Runs for every battle type after the per-type setup, together with the relayout of the
        // magic table that follows.
        GameApp.GameWorld.CurrentTown.WorkerRun();
        TableMagicRoot.enabled = false;
        TableMagicRoot.enabled = true;
        TableMagicRoot.Reposition();
        // Hides the countdown tips when the ready phase ended before they finished.
        if (AnimationFightTips.gameObject.activeInHierarchy)
        {
            AnimationFightTips.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called by the battle system when the palace takes damage. It only sets the flag;
    /// UpdateNPCFighting decides when the tip actually shows.
    /// </summary>
    private void OnPalaceDamaged()
    {
        if (!mIsNeedPalaceTips)
        {
            mIsNeedPalaceTips = true;
        }
    }

    /// <summary>
    /// The per-frame update for timed battles. It shows the remaining fight time, completeness,
    /// stars and loot. On a timer it also saves the battle state through SaveBattleingInfo.
    /// </summary>
    private void UpdateFighting()
    {
        float timeLeft = CommonSettings.BattleTimeFight - GameApp.BattleSystem.FindStage(BattleStageNames.Fight).Timer;
        float start = CommonSettings.BattleTimeFight;
        if (timeLeft > 0)
        {
            TimeSlider.value = timeLeft / start;
            Time.text = GameWorld.GetTimeString((int)(timeLeft));
        }
        // Completeness must be recomputed before it is read by PalaceBlood, by the world boss
        // score and by UpdateStar.
        mBattleSettlement.UpdateComleteness();
        PalaceBlood.value = mBattleSettlement.BattleCompleteness;
        if (mBattleSettlement.BattleType == EBattleType.WorldBoss)
        {
            WorldBossScoreLabel.text = mBattleSettlement.GetWorldBossScore().ToString();
        }
        UpdateStar(mBattleSettlement.StarGrade);
        if(mBattleSettlement.BattleType != EBattleType.WorldBoss)
        {
            UpdateResourceAmount();
        }
        // mUpdateTime is inherited from GuiController. When the countdown drops below zero it is
        // reloaded with BattleSaveInterval, truncated to whole seconds.
        mSaveServerTimeLeft -= mUpdateTime;
        if (mSaveServerTimeLeft < 0)
        {
            double a = (double)GameApp.InvokeFunction("BattleSaveInterval");
            mSaveServerTimeLeft = (int)a;
            if (mBattleSettlement.BattleType == EBattleType.Online 
                || mBattleSettlement.BattleType == EBattleType.NpcAttack 
                || mBattleSettlement.BattleType == EBattleType.NpcDefense 
                || mBattleSettlement.BattleType == EBattleType.DomainBattle 
                || mBattleSettlement.BattleType == EBattleType.CastleIntrude 
                || mBattleSettlement.BattleType == EBattleType.ChallengeJim 
                || mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam 
                || mBattleSettlement.BattleType == EBattleType.GuildInternalChallenge
                || mBattleSettlement.BattleType == EBattleType.WorldBoss
                || mBattleSettlement.BattleType == EBattleType.AttackFriend
                )
            {
                mBattleSettlement.SaveBattleingInfo();
            }
        }

        // The magic room is read only while the magic panel is visible. InitReadyCombatMagicIcon
        // shows that panel only when the room exists.
        if (this.Magic.activeInHierarchy)
        {
            MagicRoom room = GameApp.BattleSystem.Context.MyTown.MagicRoom;
            MagicPoints.text = mBattleSettlement.MagicPoints + "/" + room.PointMaxNumber;
        }
    }

    /// <summary>
    /// NGAttack fighting has no timer or stars. Once the attack has begun, every auto-sender is
    /// advanced with the Fight stage time, and their tip output is ignored.
    /// </summary>
    private void UpdateNGAttackFighting(float elapsed)
    {
        mBattleSettlement.UpdateComleteness();
        PalaceBlood.value = mBattleSettlement.BattleCompleteness;
        if (mIsCanSendMonster)
        {
            if (mFightingStage == null)
            {
                mFightingStage = GameApp.BattleSystem.FindStage(BattleStageNames.Fight);
            }

            if(mHandfulNpcs != null)
            {
                foreach (HandfulNpc npc in mHandfulNpcs)
                {
                    string str = string.Empty;
                    npc.Update(mFightingStage.Timer, out str);
                }
            }
        }

        if (this.Magic != null && this.Magic.activeInHierarchy)
        {
            MagicRoom room = GameApp.BattleSystem.Context.MyTown.MagicRoom;
            MagicPoints.text = mBattleSettlement.MagicPoints + "/" + room.PointMaxNumber;
        }
    }

    /// <summary>
    /// Updates the percentage label and the star sprites. The percentage comes from integer
    /// division: a completeness of 0.4567 becomes 4567 / 100 = 45, shown as "45%". Defense types
    /// show the remainder instead, "55%".
    /// </summary>
    private void UpdateStar(int number)
    {
        if (mBattleSettlement.BattleType == EBattleType.NpcDefense || mBattleSettlement.BattleType == EBattleType.NGDefense)
        {
            ProgressValue.text = (100 - (((int)(mBattleSettlement.BattleCompleteness * 10000)) / 100)) + "%";
        }
        else
        {
            ProgressValue.text = (((int)(mBattleSettlement.BattleCompleteness * 10000)) / 100) + "%";
        }

        // When the battle has been quit, every visible star plays its out animation a single time,
        // whatever the grade.
        if (mBattleSettlement.IsQuit)
        {
            if (!mIsPlayQuit)
            {
                if (ProgressStar1.gameObject.activeInHierarchy)
                {
                    ProgressStar1.gameObject.GetComponent<Animation>().Play("Star1Out");
                }
                if (ProgressStar2.gameObject.activeInHierarchy)
                {
                    ProgressStar2.gameObject.GetComponent<Animation>().Play("Star2Out");
                }
                if (ProgressStar3.gameObject.activeInHierarchy)
                {
                    ProgressStar3.gameObject.GetComponent<Animation>().Play("Star3Out");
                }

                mIsPlayQuit = true;
            }
        }
        else
        {
            if (this.mStarNumber != number)
            {
                if (this.mStarNumber > number)
                {
                    // Losing stars plays the out animation from the old count down to number + 1.
                    // For example, going from 3 to 1 plays Star3Out and then Star2Out.
                    for (int i = mStarNumber - number; i > 0; i--)
                    {
                        int tempnumber = number + i;
                        if (tempnumber == 1)
                        {
                            ProgressStar1.gameObject.GetComponent<Animation>().Play("Star1Out");
                        }
                        else if (tempnumber == 2)
                        {
                            ProgressStar2.gameObject.GetComponent<Animation>().Play("Star2Out");
                        }
                        else if (tempnumber == 3)
                        {
                            ProgressStar3.gameObject.GetComponent<Animation>().Play("Star3Out");
                        }
                    }
                }
                else
                {
                    // Gaining stars activates stars mStarNumber + 1 through number. For example,
                    // going from 0 to 2 shows Star1 and Star2. Values above 3 match no sprite.
                    for (int i = 1; i <= number - mStarNumber; i++)
                    {
                        int tempnumber = mStarNumber + i;
                        if (tempnumber == 1)
                        {
                            this.ProgressStar1.gameObject.SetActive(true);
                        }
                        else if (tempnumber == 2)
                        {
                            this.ProgressStar2.gameObject.SetActive(true);
                        }
                        else if (tempnumber == 3)
                        {
                            this.ProgressStar3.gameObject.SetActive(true);
                        }
                    }
                }
                mStarNumber = number;
            }
        }
    }

    /// <summary>
    /// Per-frame update for defense battles. On the first frame after the attack starts it only
    /// caches the Fight stage, so waves begin advancing on the next frame. After that it advances
    /// every wave with the Fight time plus the skip offset and shows any wave tip. It also updates
    /// the progress bar, palace health, stars, magic points and the rate-limited damage tip.
    /// </summary>
    private void UpdateNPCFighting(float elapsed)
    {
        if (mIsCanSendMonster)
        {
            if (mFightingStage == null)
            {
                mFightingStage = GameApp.BattleSystem.FindStage(BattleStageNames.Fight);
            }
            else
            {
                string tips = string.Empty;

                int aliveMonsterCount = GameApp.BattleSystem.CensusSurvivalsCountForSideBInScene();
                if (aliveMonsterCount <= 0 && !mIsSkip)
                {
                    // 999 is the starting minimum, and it stays 999 when every wave has finished
                    // sending.
                    float minStartTime = 999;
                    for (var i = 0; i < mHandfulNpcs.Count; i++)
                    {
                        if (mHandfulNpcs[i].mIsSendOver == false)
                        {
                            if (mHandfulNpcs[i].mStartTime < minStartTime)
                            {
                                minStartTime = mHandfulNpcs[i].mStartTime;
                            }
                        }
                    }
                    // The offset moves the effective time to 3 seconds before the earliest pending
                    // wave. For example, with the timer at 12 and the next wave at 30, the offset
                    // is 15 and the wave starts 3 seconds later. It is clamped at 0 so time never
                    // goes backwards.
                    mSkipStartTime = minStartTime - mFightingStage.Timer - 3;
                    if (mSkipStartTime < 0)
                    {
                        mSkipStartTime = 0;
                    }
                    mIsSkip = true;
                }
                if (aliveMonsterCount > 0 && mIsSkip)
                {
                    mIsSkip = false;
                }
                foreach (HandfulNpc npc in mHandfulNpcs)
                {
                    string str = string.Empty;
                    // Each sender reports its tip key through str. When several report in one
                    // frame, the last non-empty key is the one shown.
                    npc.Update(mFightingStage.Timer + mSkipStartTime, out str);
                    if (str.Length > 0)
                    {
                        tips = str;
                    }
                }

                //Play the prompt effect
                if (tips.Length > 0)
                {
                    // The wave banner shows the localized tip key and plays its animation; a later
                    // frame hides it once the animation has stopped.
                    OneWaveEnemy.gameObject.SetActive(true);
                    OneWaveEnemy.GetComponentInChildren<UILocalize>().SetKey(tips);
                    OneWaveEnemy.Play();
                }
            }
        }

        // Everything below needs the Fight stage, so it waits until the stage has been cached.
        if (mFightingStage == null)
        {
            return;
        }

        // Progress runs on the same shifted time as the waves, so a skip moves the bar forward
        // too.
        NPCDefenseProgress.value = (mFightingStage.Timer + mSkipStartTime) / mSentMonsterLastTime;
        if (!OneWaveEnemy.isPlaying)
        {
            OneWaveEnemy.gameObject.SetActive(false);
        }
        mBattleSettlement.UpdateComleteness();
        // Shown inverted: the bar falls as the defender's palace is damaged.
        PalaceBlood.value = 1 - mBattleSettlement.BattleCompleteness;

        UpdateStar(mBattleSettlement.StarGrade);

        if (this.Magic.activeInHierarchy)
        {
            MagicRoom room = GameApp.BattleSystem.Context.MyTown.MagicRoom;
            MagicPoints.text = mBattleSettlement.MagicPoints + "/" + room.PointMaxNumber;
        }

        if (mIsNeedPalaceTips)
        {
            // The cooldown starts at 0, so the first damage shows a tip at once, and after that
            // tips come at most every 2 seconds. Damage during the cooldown keeps the flag set,
            // and its tip shows when the cooldown ends.
            if ((mPalaceTipsTime -= elapsed) <= 0)
            {
                GameApp.GameGui.AddTips(ETipsType.PalaceDamaged);
                mPalaceTipsTime = 2;
                mIsNeedPalaceTips = false;
            }
        }
    }

    /// <summary>
    /// Per-frame update for NpcAttack. It shows stars, magic points and the remaining deploy cap,
    /// and it locks every monster icon when the cap runs out.
    /// </summary>
    private void UpdateNPCAttackFighting()
    {
        mBattleSettlement.UpdateComleteness();
        UpdateStar(mBattleSettlement.StarGrade);
        if (this.Magic.activeInHierarchy)
        {
            MagicRoom room = GameApp.BattleSystem.Context.MyTown.MagicRoom;
            MagicPoints.text = mBattleSettlement.MagicPoints + "/" + room.PointMaxNumber;
        }
        //Trigger attack times limit
        if (mMonsterMax > 0 && mBattleSettlement.mMonsterMax == 0)
        {
            // This fires only when the cap falls from a positive value to zero. A cap of -1,
            // meaning no limit, never triggers it.
            foreach (CombatButtonIcon button in ButtonIcons)
            {
                button.SetLock(true);
            }
        }
        mMonsterMax = mBattleSettlement.mMonsterMax;
        // The label is left unchanged while the cap is -1.
        if (mMonsterMax >= 0)
        {
            LabelMonsterMax.text = mMonsterMax + string.Empty;
        }
    }

    /// <summary>
    /// Called by the battle system through Assist.ruleAction. Only the NoHero and NoMagic defense
    /// rules lock icons, and every other rule type is ignored here.
    /// </summary>
    private void UpdateNPCDefenseRules(Rule rule)
    {
        switch (rule.DefenseRuleType)
        {
            case NpcDefenseRuleType.NoHero:
                List<EHeroType> heroTypes = new List<EHeroType>();
                foreach (int type in rule.Values)
                {
                    heroTypes.Add((EHeroType)type);
                }
                foreach (CombatButtonHeroIcon icon in ButtonHeroIcons)
                {
                    if (heroTypes.Contains(icon.mHero.MonsterTemplate.HeroType))
                    {
                        icon.SetLock(true);
                    }
                }
                break;
            case NpcDefenseRuleType.NoMagic:
                List<EMagicType> magicTypes = new List<EMagicType>();
                foreach (int type in rule.Values)
                {
                    magicTypes.Add((EMagicType)type);
                }
                foreach (CombatMagicIcon icon in MagicIcons)
                {
                    if (magicTypes.Contains(icon.mMagicTemplate.MagicType))
                    {
                        icon.SetLock(true);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Works out the loot display from the registered attack targets. For each target, the value is
    /// amount × ratio. The part kept by the opponent is that value × HealthPercent, and the rest is
    /// added to the player. For example, 1000 gold with ratio 0.5 and health 0.6 leaves 300 with
    /// the opponent and adds 200 to the player. Meat and gold are capped at the player's maximum;
    /// Marcasite is not capped.
    /// </summary>
    private void UpdateResourceAmount()
    {
        float addMeat = 0;
        float addGold = 0;
        float subMeat = 0;
        float subGold = 0;

        int myAddWitheIron = 0;
        int mySubWitheIron = 0;

        foreach (AttackTarget target in mBattleSettlement.mAttackTargets.Values)
        {
            float nowGold = target.GoldAmount * target.GoldRatio;
            float yourGold = target.GoldAmount * target.GoldRatio * target.HealthPercent;

            float nowMeat = target.MeatAmount * target.MeatRatio;
            float yourMeat = target.MeatAmount * target.MeatRatio * target.HealthPercent;

            addGold = addGold + yourGold;
            addMeat = addMeat + yourMeat;

            subGold = subGold + (nowGold - yourGold);
            subMeat = subMeat + (nowMeat - yourMeat);

            if (target.MarcasiteAmout > 0)
            {
                int marcasiteNow = target.MarcasiteAmout;
                // The Marcasite left with the opponent is rounded up, so the player gains the
                // rounded-down remainder. For example, 7 at 50% health leaves 4 and gives 3.
                int marcasiteY = (int)System.Math.Ceiling(marcasiteNow * target.HealthPercent);

                myAddWitheIron += marcasiteY;
                mySubWitheIron += (marcasiteNow - marcasiteY);
            }
        }

        GoldValue.text = ((int)addGold) + string.Empty;
        MeatValue.text = ((int)addMeat) + string.Empty;

        //Complete resource updates
        float meatckeckout = (mMeatMyValue + subMeat > mMeatMyValueMax) ? mMeatMyValueMax : (mMeatMyValue + subMeat);
        // Each total is clamped to its capacity. For example, a stock of 900, a gain of 200 and a
        // maximum of 1000 show 1000 and a full bar.
        float m_gold_checkOut = (mGoldMyValue + subGold > mGoldMyValueMax) ? mGoldMyValueMax : (mGoldMyValue +
            subGold);
        // When the label's parent has a NumberTrance component, the bar and label changes go
        // through it; otherwise the slider and text are set directly.
        NumberTrance numberAddGold = MeatMyValue.transform.parent.GetComponent<NumberTrance>();

        if (numberAddGold == null)
        {
            MeatMySlider.value = meatckeckout / mMeatMyValueMax;
            MeatMyValue.text = ((int)meatckeckout) + string.Empty;
        }
        else
        {
            numberAddGold.SetSlider(meatckeckout / mMeatMyValueMax);
            numberAddGold.SetLabel((int)meatckeckout);
        }

        NumberTrance addgold = GoldMyValue.transform.parent.GetComponent<NumberTrance>();
        if (addgold == null)
        {
            GoldMySlider.value = m_gold_checkOut / mGoldMyValueMax;
            GoldMyValue.text = ((int)m_gold_checkOut) + string.Empty;
        }
        else
        {
            addgold.SetSlider(m_gold_checkOut / mGoldMyValueMax);
            addgold.SetLabel((int)m_gold_checkOut);
        }

        //Complete updated credit
        MarcasiteValue.text = myAddWitheIron.ToString();
        // Looted Marcasite is added to the snapshot taken at ready time, not to the live stock.
        int marcasite_mysub = mMarcasiteMyValue + mySubWitheIron;

        NumberTrance numberAddWitheIron = MarcasiteMyValue.transform.parent.GetComponent<NumberTrance>();
        if (numberAddWitheIron == null)
        {
            MarcasiteMyValue.text = marcasite_mysub + string.Empty;
        }
        else
        {
            numberAddWitheIron.SetLabel(marcasite_mysub);
        }
    }

    /// <summary>
    /// Hides the countdown slider once the result panel is about to open.
    /// </summary>
    private void InitFinish()
    {
        TimeSlider.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handler for the Fight stage's OnInit, also called directly by InitReadyNGAttack. It does
    /// nothing after a voluntary quit. Online battles also send the start-of-war message with the
    /// settlement's CurrentRID.
    /// </summary>
    private void OnStart()
    {
        if (!GameApp.BattleSystem.Context.VoluntarilyQuit)
        {
            mCombatState = ECombatState.Fighting;
            InitFighting();
            if (mBattleSettlement.BattleType == EBattleType.Online)
            {
                GameApp.GameWorld.SendStartWar(mBattleSettlement.CurrentRID);
            }
        }
    }

    /// <summary>
    /// Handler for the Finish stage's OnInit. It shows the final completeness, stars and world boss
    /// score and records the remaining fight time in the settlement. It then either closes at once
    /// or opens the end panel after a delay.
    /// </summary>
    private void OnFinish()
    {
        ButtonGoHome.gameObject.SetActive(false);
        GameApp.GameGui.CloseUI(EUiPanel.WindowTwoButton);
        mBattleSettlement.UpdateComleteness();
        if (mBattleSettlement.BattleType == EBattleType.WorldBoss)
        {
            WorldBossScoreLabel.text = mBattleSettlement.GetWorldBossScore().ToString();
        }
        ProgressValue.text = (((int)(mBattleSettlement.BattleCompleteness * 10000)) / 100) + string.Empty + "%";
        UpdateStar(mBattleSettlement.StarGrade);

        mBattleSettlement.BattleTimeLeft = CommonSettings.BattleTimeFight - GameApp.BattleSystem.FindStage(BattleStageNames.Fight).Timer;

        //Passive defense failure, direct exit battlefield
        if (!GameApp.BattleSystem.CurrentStage.Context.IsStarted)
        {
            // A battle that never started is confirmed and the combat panel is closed at once,
            // with no end panel.
            GameApp.BattleSystem.ConfirmBattleResult();
            GameApp.GameGui.CloseUI(EUiPanel.Combat);
            return;
        }

        if(mBattleSettlement.StarGrade >= 1 && GameApp.BattleSystem.Context.MyTown.BattleSettlement.BattleType == EBattleType.NGDefense)
        {
            GameApp.GameWorld.CurrentTown.WorkerHappy();
        }
        // Invoke finds the method by its name string, so renaming ShowCombatEnd would silently
        // stop the end panel from opening.
        Invoke("ShowCombatEnd", 3);
    }

    /// <summary>
    /// Runs three seconds after OnFinish. Switching to Finish stops all per-frame HUD updates, and
    /// clearing the cached stage means the next battle looks it up again.
    /// </summary>
    private void ShowCombatEnd()
    {
        GameApp.StopMusic();
        mCombatState = ECombatState.Finish;
        mFightingStage = null;
        InitFinish();
        GameApp.GameGui.OpenUI(EUiPanel.CombatEnd);
    }

    /// <summary>
    /// Speed goes back to normal before the confirmation dialog opens. SureGoHome runs only if the
    /// player confirms.
    /// </summary>
    private void OnlickGoHome()
    {
        GameApp.NormalSpeed();
        XTable xTable = new XTable();
        xTable["Type"] = 6;
        GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, xTable, SureGoHome);
    }

    /// <summary>
    /// Leaves the battle after confirmation. Input is turned off and dragon, cleanup and
    /// boss-effect objects are removed. Then, for each battle type, it exits the battle system,
    /// sends any leave or end message and, when the battle had not started, opens the curtain panel
    /// with that type's BackType.
    /// </summary>
    private void SureGoHome()
    {
        GameApp.BattleSystem.Assist.mIsCanCheckInput = false;

        EBattleType mybattleType =  GameApp.BattleSystem.Context.MyTown.BattleSettlement.BattleType;

        BattleExpand.Instance.ClearDragon();
        BattleExpand.Instance.ClearNeedDestoryObj();
        if(BattleExpand.Instance.WorldBossBornEffect != null)
        {
            GameObject.Destroy(BattleExpand.Instance.WorldBossBornEffect);
        }

        switch (mybattleType)
        {
            case EBattleType.Online:
            case EBattleType.NGAttack:
                if (GameApp.BattleSystem.Context.IsStarted)
                {
                    GameApp.BattleSystem.ExitBattle();
                }
                else
                {
                    GameApp.BattleSystem.ExitBattle();
                    GameApp.GameWorld.SendLeaveCastle(GameApp.GameWorld.CurrentTown.PlayerId);
                    XTable xTable = new XTable();
                    xTable["BattleType"] = 3;
                    xTable["BackType"] = 1;
                    GameApp.GameGui.OpenUI(EUiPanel.Curtain, xTable);
                }

                break;
            case EBattleType.GuildInternalChallenge:
                // The end message reports whether the player's town reached at least one star,
                // after the current state has been saved.
                bool isStart = GameApp.GameWorld.PlayerTown.BattleSettlement.StarGrade >= 1;
                mBattleSettlement.SaveBattleingInfo();
                GameApp.GuildSystem.SendGuildInternalChallengeEnd(isStart);

                if (GameApp.BattleSystem.Context.IsStarted)
                {
                    GameApp.BattleSystem.ExitBattle();
                }
                else
                {
                    GameApp.BattleSystem.ExitBattle();
                    XTable xTable = new XTable();
                    xTable["BattleType"] = 3;
                    xTable["BackType"] = 1;
                    GameApp.GameGui.OpenUI(EUiPanel.Curtain, xTable);
                }

                break;
            case EBattleType.NpcAttack:
            case EBattleType.NpcDefense:
            case EBattleType.NGDefense:
            case EBattleType.CastleIntrude:
            case EBattleType.DomainBattle:
            case EBattleType.ChallengeJim:
            case EBattleType.ChallengeHeroSam:
            case EBattleType.WorldBoss:
                if(mybattleType == EBattleType.WorldBoss)
                {
                    GameApp.ActivitiesSystem.ChallengeWorldBoss.EndWar();
                }
                
                if (GameApp.BattleSystem.Context.IsStarted)
                {
                    // Marking IsQuit before exiting makes UpdateStar play the star-out animations.
                    GameApp.BattleSystem.Context.MyTown.BattleSettlement.IsQuit = true;
                    GameApp.BattleSystem.ExitBattle();
                }
                else
                {
                    GameApp.BattleSystem.ExitBattle();
                    XTable xTable = new XTable();
                    xTable["BattleType"] = 3;
                    // Within this case, only NGDefense falls through to BackType 1.
                    if (mBattleSettlement.BattleType == EBattleType.NpcAttack ||
                        mBattleSettlement.BattleType == EBattleType.NpcDefense || mBattleSettlement.BattleType == EBattleType.CastleIntrude || mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam || mBattleSettlement.BattleType == EBattleType.ChallengeJim || mBattleSettlement.BattleType == EBattleType.WorldBoss)
                    {
                        xTable["BackType"] = 2;
                    }
                    else if (mBattleSettlement.BattleType == EBattleType.DomainBattle)
                    {
                        xTable["BackType"] = 3;
                    }
                    else
                    {
                        xTable["BackType"] = 1;
                    }
                    GameApp.GameGui.OpenUI(EUiPanel.Curtain, xTable);

                    if(mBattleSettlement.BattleType == EBattleType.WorldBoss)
                    {
                        // For an unstarted world boss battle, the settlement's type is reset to
                        // None after the curtain opens.
                        mBattleSettlement.BattleType = EBattleType.None;
                    }
                }

                break;
            case EBattleType.AttackFriend:
                mBattleSettlement.SaveBattleingInfo();

                if (GameApp.BattleSystem.Context.IsStarted)
                {
                    GameApp.BattleSystem.ExitBattle();
                }
                else
                {
                    GameApp.BattleSystem.ExitBattle();
                    XTable xTable = new XTable();
                    xTable["BattleType"] = 3;
                    xTable["BackType"] = 1;
                    GameApp.GameGui.OpenUI(EUiPanel.Curtain, xTable);
                }

                break;
        }
    }

    /// <summary>
    /// Starts the battle and the facility animations. Setting mIsCanSendMonster lets the defense
    /// and NGAttack waves start advancing.
    /// </summary>
    private void OnlickAttack()
    {
        GameApp.BattleSystem.StartBattle();
        GameApp.BattleSystem.SetFacilityAnimation();
        mIsCanSendMonster = true;
    }

    /// <summary>
    /// Toggles between double and normal speed, using the visibility of the speed glow as the only
    /// record of the current speed.
    /// </summary>
    private void OnSpeed()
    {
        if (!SpeedUpEffect.activeSelf)
        {
            SpeedUpEffect.SetActive(true);
            GameApp.DoubleSpeed();
        }
        else
        {
            SpeedUpEffect.SetActive(false);
            GameApp.NormalSpeed();
        }
    }

    /// <summary>
    /// Ignored once fighting has begun. When the player has enough gold for the search cost, the
    /// search starts at once; otherwise a crystal purchase dialog opens with the cost and SureFind
    /// as its confirm callback.
    /// </summary>
    private void OnclickNext()
    {
        if (mCombatState == ECombatState.Fighting)
        {
            return; //Just in case
        }
        int mach = GameWorld.FindMachCost(GameApp.GameWorld.PlayerTown.PalaceLevel);
        if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Gold, mach))
        {
            SureFind();
        }
        else
        {
            XTable xTable = new XTable();
            xTable["Type"] = 1;
            xTable["Gold"] = mach;
            xTable["Action"] = 1;
            xTable["TemplateId"] = 0;
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, xTable, SureFind);
        }
    }

    /// <summary>
    /// Searches for another target. With a current stage that has not started, the stage is exited
    /// before leaving the castle, and nothing happens once the battle has started. With no current
    /// stage, it leaves the castle and opens the search curtain directly.
    /// </summary>
    private void SureFind()
    {
        if (GameApp.BattleSystem.CurrentStage != null)
        {
            if (!GameApp.BattleSystem.CurrentStage.Context.IsStarted)
            {
                Debug.Log("ExitBattle !");
                GameApp.BattleSystem.ExitBattle();
                GameApp.GameWorld.SendLeaveCastle(GameApp.GameWorld.CurrentTown.PlayerId);
                XTable xTable = new XTable();
                xTable["BattleType"] = 1;
                GameApp.GameGui.OpenUI(EUiPanel.Curtain, xTable);
            }
        }
        else
        {
            GameApp.GameWorld.SendLeaveCastle(GameApp.GameWorld.CurrentTown.PlayerId);
            XTable xTable = new XTable();
            xTable["BattleType"] = 1;
            GameApp.GameGui.OpenUI(EUiPanel.Curtain, xTable);
        }
    }

    /// <summary>
    /// Shared click handler for the unit, hero and magic icons and for the default-choice routines.
    /// Choosing anything ends item mode before the assistant records the new choice.
    /// </summary>
    public void OnclickButtonIcon(ECombatUnitType type, MonsterTemplate monsterT, MagicTemplate magicT)
    {
        GameApp.BattleSystem.Assist.mIsChoiseItem = false;
        GameApp.BattleSystem.Assist.SetChoseCombatUnit(type, monsterT, magicT);
    }

    public void OnclickButtonItemIcon()
    {
        // Puts the assistant into item mode. The next OnclickButtonIcon call clears it.
        GameApp.BattleSystem.Assist.mIsChoiseItem = true;
    }

    /// <summary>
    /// Opens the combat item panel with hasUse set to 1.
    /// </summary>
    private void OnclickItem()
    {
        XTable xTable = new XTable();
        xTable["hasUse"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.CombatPlus, xTable);
    }

    /// <summary>
    /// Subscribed only for world boss battles. When the palace is destroyed, the Animation on the
    /// parent of the boss health bar is enabled and plays BossHpBar.
    /// </summary>
    private void OnPalaceDestory()
    {
        if(BossHpSlider != null && BossHpSlider.transform.parent.GetComponent<Animation>() != null)
        {
            Animation ani = BossHpSlider.transform.parent.GetComponent<Animation>();
            ani.enabled = true;
            ani.Play("BossHpBar");
        }
    }
}
