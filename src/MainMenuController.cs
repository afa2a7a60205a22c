/*
 * Drives the main menu HUD. Start wires every button to a handler and caches the number-animation
 * components that sit beside the resource labels. BeforeShow and BeforeHidden bracket each time
 * the menu is shown. PresentData, given elapsed seconds, refreshes badges, timers, platform
 * sign-in widgets and a rotating event notice from the current town and the game systems, then
 * calls UpdateData for the resource bars of the player's own town. A coroutine keyed by name
 * offers a guild to join after a delay, and RePositionActity lays out the activity tables again
 * when their visibility changes.
 */
using System.Collections;
using SprotoType;
using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

/// <summary>
/// Start uses most public references without a null check, so a missing one throws
/// NullReferenceException. Only guildJoinInvitation, KakaoGuest, KakaoFriend and KakaoObj are
/// checked before use.
/// </summary>
public class MainMenuController : GuiController
{
    public UIInput InputSearchTarget;

    public UIButton ButtonSearchTarget;

    public UIButton ButtonNpcTools;

    public UIInput InputPayPackage;

    public UIButton BUttonPayPackage;

    public UIInput InputGMCommand;

    public UIButton ButtonGMCommand;

    public UIButton ButtonShoot;

    public UIButton ButtonBattlePrepare;
    public GameObject ObjBattlePrepareTips;

    public UIButton ButtonGuild;

    public UIButton ButtonAchievement;

    public UIButton ButtonShop;

    public UIButton ButtonShield;

    public UIButton ButtonBuild;

    public UIButton ButtonMail;

    public UIButton ButtonSetting;

    public UIButton ButtonRank;

    public UIButton ButtonBattle;

    public UILabel NewValue;

    public UIButton ButtonHeroSummon;
    public GameObject ObjHeroSummonFreeTips;


    public UISlider ExpSlider;

    public UILabel ExpValue;

    public UITexture FaceIcon;

    public UILabel Level;

    public UILabel PlayerName;

    public UILabel MedalValue;

    public UISprite MedalDan;

    public UILabel ShieldValue;

    public UILabel CrystalValue;

    public UILabel BloodValue;

    public UISlider GoldSlider;

    public UILabel GoldValue;

    public UIButton ButtonGoldAdd;

    public UISlider MeatSlider;

    public UILabel MeatValue;

    public UIButton ButtonMeatAdd;

    public UIButton ButtonCrystalBackground;

    public UIButton ButtonCrystalAdd;

    public UILabel BuilderValue;

    public UILabel GoldMaxValue;

    public UILabel GoldPerHourValue;

    public UILabel MeatMaxValue;

    public UILabel MeatPerHourValue;

    public UILabel FirstPayTimeLeft;

    public UILabel ExpMaxValue;

    public GameObject AchievementNew;

    public UILabel AchievementNewPoint;

    public GameObject MailNew;

    public UILabel MailNewPoint;

    #region NPC
    public GameObject NPCcrystalTips;

    #endregion

    public UIButton ButtonTrainNumber;

    public UILabel LabelTrainNumber;

    public GameObject ObjGuildTips;

    public UIButton ButtonTest;

    public UIButton ButtonTest2;

    public UIButton ButtonGuildisDoing;

    public UIGrid TableActivityTips;
    public UIButton ButtonFirstPay;

    public GameObject ActivityTable1;

    public GameObject ActivityTable2;

    public UIButton ButtonLevelPay;

    public UILabel TimeLevelPay;

    public GameObject Light;

    public GameObject StoryObj;

    public UISprite CountryFlag;

    public UISprite VipIcon;

    public UILabel VipLabel;

    /// <summary>
    /// Last medal rank seen by this menu. CheckMedalDanLevelChange compares the current rank
    /// against it to decide whether to open the rank-up tips.
    /// </summary>
    public int MedalDanBeforeLevel;
    int MedalDanCurrentLevel;

    public MainMenuTaskTips TaskTips;

    /// <summary>
    /// Last visibility of ActivityTable1 seen by RePositionActity, so the tips grid is repositioned
    /// only when this changes.
    /// </summary>
    bool mActivityTable1Visible;

    bool mActivityTable2Visible;

    // Google Play Games Button
    public UIButton ButtonGPGSSignIn;

    public GameObject ObjGPGSSigned;

    public UIButton ButtonGPGSAchivement;

    public UIButton ButtonGPGSRank;

    // Game Center Button
    public UIButton buttonGameCenterSignIn;

    public GameObject objGameCenterSigned;

    public UIButton buttonGameCenterAchivement;

    public UIButton buttonGameCenterRank;

    public UITexture TextureEvent;

    public UILabel LabelEventTime;

    /// <summary>
    /// Set by OnEventLoadOver. Until it is set, PresentData skips the event notice rotation
    /// entirely.
    /// </summary>
    bool mIsEventLoadOver;

    /// <summary>
    /// Seconds left before the next notice is shown. It starts at 0, so the first eligible refresh
    /// picks a notice at once.
    /// </summary>
    float mEventChangeTime;

    /// <summary>
    /// Starts at -1 so that the first increment in PresentData selects index 0.
    /// </summary>
    int mEventCurrentShow = -1;

    /// <summary>
    /// The notice currently on display. Each refresh reads its texture, countdown flag and end
    /// time.
    /// </summary>
    ActivityNotice mNotice;

    /// <summary>
    /// Taken from the parent of each value label in Start. Where one is null, UpdateData writes the
    /// label and slider directly instead.
    /// </summary>
    NumberTrance nt_crystal;
    NumberTrance nt_blood;
    NumberTrance nt_meat;
    NumberTrance nt_gold;
    NumberTrance nt_exp;
    NumberTrance nt_whiteIronMineral;

    public GameObject TestButton;

    //the free crystal button
    public UIButton freeCrystalButton;

    public GuildJoinInvitation guildJoinInvitation;

    /// <summary>
    /// Set once the Facebook picture has been applied, so the face texture is not assigned again on
    /// later refreshes.
    /// </summary>
    bool mIsLoadIcon;

    #region kakao
    public GameObject KakaoObj;
    public UIButton KakaoGuest;
    public UIButton KakaoFriend;
    public UILabel NewKaKaoWarLog;
    #endregion

    //阵型
    public UIButton ButtonFormation;
    public UILabel LabelWhiteIronMineral;
    public UIButton FormationButton;

    /// <summary>
    /// Cleared by BeforeHidden and read by BeforeShow when deciding whether to reveal the rank
    /// button.
    /// </summary>
    bool isFristIn = true;

    void Start()
    {
        // The platform sign-in widgets start hidden. PresentData then decides their visibility
        // from the server type and login state on every refresh.
        ObjGPGSSigned.gameObject.SetActive(false);
        ButtonGPGSSignIn.gameObject.SetActive(false);

        objGameCenterSigned.gameObject.SetActive(false);
        buttonGameCenterSignIn.gameObject.SetActive(false);

        ButtonGPGSSignIn.onClick.Add(new EventDelegate(OnclickGPGSSignIn));
        ButtonGPGSAchivement.onClick.Add(new EventDelegate(OnclickGPGSAchi));
        ButtonGPGSRank.onClick.Add(new EventDelegate(OnclickGPGSRank));

        buttonGameCenterSignIn.onClick.Add(new EventDelegate(OnClickGameCenterSignIn));
        buttonGameCenterAchivement.onClick.Add(new EventDelegate(OnClickGameCenterAchivement));
        buttonGameCenterRank.onClick.Add(new EventDelegate(OnClickGameCenterRank));

        // Each button gets one handler. Shop, crystal, gold and meat all open the Build panel with
        // BuildType 1.
        ButtonAchievement.onClick.Add(new EventDelegate(OnclickAchievement));
        ButtonShoot.onClick.Add(new EventDelegate(OnclickShot));
        ButtonBattlePrepare.onClick.Add(new EventDelegate(OnclickBattlePrepare));
        ButtonSearchTarget.onClick.Add(new EventDelegate(OnclickSearchTarget));
        BUttonPayPackage.onClick.Add(new EventDelegate(OnclickPayPackage));
        ButtonGMCommand.onClick.Add(new EventDelegate(OnClickGMCommand));

        ButtonGuild.onClick.Add(new EventDelegate(OnclickGuild));

        ButtonShop.onClick.Add(new EventDelegate(OnclickShop));

        ButtonShield.onClick.Add(new EventDelegate(OnclickShield));

        ButtonNpcTools.onClick.Add(new EventDelegate(OnClickNpc));

        ButtonBuild.onClick.Add(new EventDelegate(OnClickBuilder));

        ButtonRank.onClick.Add(new EventDelegate(OnClickRank));
        ButtonMail.onClick.Add(new EventDelegate(OnClickSystemMail));
        // The new-mail badge is itself clickable and opens the Mail panel, while ButtonMail opens
        // the sent-mail panel.
        MailNew.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnclickMail));
        ButtonSetting.onClick.Add(new EventDelegate(OnclickSetting));
        VipIcon.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnclickVip));

        ButtonBattle.onClick.Add(new EventDelegate(OnClickBattle));
        ButtonCrystalBackground.onClick.Add(new EventDelegate(OnclickCrystal));
        ButtonCrystalAdd.onClick.Add(new EventDelegate(OnclickCrystal));

        ButtonTrainNumber.onClick.Add(new EventDelegate(OnclickTrainNumber));

        ButtonTest.onClick.Add(new EventDelegate(OnclickTest));
        ButtonTest2.onClick.Add(new EventDelegate(OnclickTest2));

        ButtonGoldAdd.onClick.Add(new EventDelegate(OnclickGoldAdd));

        ButtonMeatAdd.onClick.Add(new EventDelegate(OnclickMeatAdd));

        ButtonHeroSummon.onClick.Add(new EventDelegate(OnclickHeroSummon));

        freeCrystalButton.onClick.Add(new EventDelegate(OnClickGetFreeCrystalButton));

        ButtonFormation.onClick.Add(new EventDelegate(OnclickFormation));

		ButtonFormation.gameObject.SetActive (true);//阵型放开

        TextureEvent.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnclickEvent));
        TextureEvent.gameObject.SetActive(false);

        // GetComponent returns null when the parent has no NumberTrance, and UpdateData falls back
        // to plain label writes in that case.
        nt_crystal = CrystalValue.transform.parent.GetComponent<NumberTrance>();
        nt_blood = BloodValue.transform.parent.GetComponent<NumberTrance>();
		nt_whiteIronMineral = LabelWhiteIronMineral.transform.parent.GetComponent<NumberTrance>();
        nt_meat = MeatValue.transform.parent.GetComponent<NumberTrance>();
        nt_gold = GoldValue.transform.parent.GetComponent<NumberTrance>();
        nt_exp = ExpValue.transform.parent.GetComponent<NumberTrance>();
        
        // A player already in a guild keeps the guild button hidden until the guild asked for here
        // is loaded (the guild system reports loading is over).
        if (GameApp.GameWorld.PlayerTown.PalaceLevel >= GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.GuildIcon) && GameApp.GameWorld.PlayerTown.GuildId != 0)
        {
            ButtonGuild.gameObject.SetActive(false);
            GameApp.GuildSystem.ActionLoadingOver += LoadingGuildOver;
            GameApp.GuildSystem.QueryMyGuild();
        }

        ButtonGuildisDoing.onClick.Add(new EventDelegate(OnclickInGuildBattle));
        ObjBattlePrepareTips.SetActive(false);

        ButtonLevelPay.onClick.Add(new EventDelegate(OnclickLevelPay));
        ButtonFirstPay.onClick.Add(new EventDelegate(OnclickFirstPay));

        // The invitation popup is optional. Its buttons are wired only when it is assigned.
        if(null != guildJoinInvitation) {
            guildJoinInvitation.confirmButton.onClick.Add(new EventDelegate(OnClickGuildJoinInviteConfirmButton));
            guildJoinInvitation.cancelButton.onClick.Add(new EventDelegate(OnClickGuildJoinInviteCancelButton));
        }

        if(KakaoGuest) {
            KakaoGuest.onClick.Add(new EventDelegate(OnClickKakaoGuest));
        }

        if(KakaoFriend) {
            KakaoFriend.onClick.Add(new EventDelegate(OnClickKakaoFriend));
        }

        // The Kakao group is shown only on the Kakao channel.
        bool active = CommonSettings.IsKakaoChannel;
        if(KakaoObj != null) {
            KakaoObj.SetActive(active);
        }

        UpdateLoginStatus();

        CheckButtonShow();
    }

    /// <summary>
    /// Coroutine that waits 6 seconds and then reveals the rank button.
    /// </summary>
    public IEnumerator ShowRankIcon()
    {
        yield return new WaitForSeconds(6.0f);
        ButtonRank.gameObject.SetActive(true);
    }

    int MedalDanCurrentShow;

    /// <summary>
    /// True until the first BeforeShow, which records the baseline medal rank without showing any
    /// rank-up tips.
    /// </summary>
    bool DoOnce = true;

    public override void BeforeShow()
    {
        // The rank button is revealed only when it is hidden and isFristIn is already false, which
        // means BeforeHidden has run at least once.
        if (ButtonRank.gameObject.activeSelf == false)
        {
            if (isFristIn == false)
            {
                ButtonRank.gameObject.SetActive(true);
                isFristIn = false;
            }
        }

        // The first show only records the baseline rank. Later shows compare against it. For
        // example, with a baseline of 3 and a medal count that now maps to rank 4, MedalGradeTips
        // opens and the baseline becomes 4.
        if (DoOnce == false)
        {
            CheckMedalDanLevelChange();
        }
        else
        {
            MedalDanBeforeLevel = GameApp.MedalDanSystem.GetMedalDanInfo(GameApp.GameWorld.PlayerTown.Medal);
            MedalDanCurrentLevel = MedalDanBeforeLevel;
            DoOnce = false;
        }

        // Registers this menu as opened and opens the chat panel alongside it.
        GameApp.GameGui.OpenedUI(gameObject);
        GameApp.GameGui.OpenUI(EUiPanel.Chat);

        freeCrystalButton.gameObject.SetActive(GameWorld.CouldGetFreeCrystal());
        // Restarts the 30-second guild recommendation timer if the recommendation conditions
        // currently hold.
        CheckGuildRecommend();
    }

    float UpdateTimeMedalDan = 1f;

    /// <summary>
    /// Starts true so that the first RePositionActity call repositions the tips grid.
    /// </summary>
    bool mActivityDirty = true;

    /// <summary>
    /// Everything below, including UpdateData, runs only while a current town exists. Several
    /// fields come from CurrentTown, while some limits come from PlayerTown.
    /// </summary>
    public override void PresentData(float elapsed)
    {
        // These guild callbacks are invoked and then cleared, so each one runs on a single refresh
        // only.
        if (GameApp.GuildSystem.ShowBattleStartView != null)
        {
            GameApp.GuildSystem.ShowBattleStartView();
            GameApp.GuildSystem.ShowBattleStartView = null;
        }

        if (GameApp.GuildSystem.ShowBattleEndReward != null)
        {
            GameApp.GuildSystem.ShowBattleEndReward();
            GameApp.GuildSystem.ShowBattleEndReward = null;
        }


        if (GameApp.GameWorld.CurrentTown != null)
        {
            Town currentTown = GameApp.GameWorld.CurrentTown;

            // The badge parent is hidden when the count is 0.
            if (currentTown.NewValue == 0)
            {
                NewValue.parent.gameObject.SetActive(false);
            }
            else
            {
                NewValue.parent.gameObject.SetActive(true);
                NewValue.text = currentTown.NewValue.ToString();
            }

            Level.text = currentTown.PlayerLevel.ToString();
            PlayerName.text = currentTown.NickName;
            MedalValue.text = currentTown.Medal.ToString();
            MedalDan.atlas = GameGui.NGUIBig2;
            // The sprite name is built from the rank number, so rank 5 gives "medal5".
            MedalDan.spriteName = "medal" + GameApp.MedalDanSystem.GetMedalDanInfo(GameApp.GameWorld.CurrentTown.Medal);
            ExpMaxValue.text = GameWorld.GetExpMaxByLevelUp(currentTown.PlayerLevel).ToString();

            CountryFlag.spriteName = GameApp.GetCountryName(LocalSaved.Instance.Flag);

            // Shows the two worker counts separated by a slash, such as "2/5".
            BuilderValue.text = currentTown.WorkerNumber + "/" + currentTown.WorkerMaxNumber;
            GoldMaxValue.text = currentTown.GoldMax.ToString();
            GoldPerHourValue.text = currentTown.ProductGoldHour.ToString();
            MeatMaxValue.text = currentTown.MeatMax.ToString();
            MeatPerHourValue.text = currentTown.ProductMeatHour.ToString();

            //vip
            if(GameApp.GameWorld.PlayerTown.PalaceLevel >= CommonSettings.VipConfig.OpenPalaceLevel) {
                SetVipActive(true);
                VipLabel.text = "VIP" + currentTown.VIPLevel;

                // Without an enabled month card the icon switches to a gray atlas, and it switches
                // back when a card is enabled. The name check keeps each refresh from converting
                // an atlas that is already converted.
                if(MonthCardManager.Ins.IsEnableCards()) {
                    if(VipIcon.atlas.name.Contains("Gray")) {
                        VipIcon.atlas = GameGui.AtlasBack(VipIcon.atlas);
                    }
                }
                else {
                    if(!VipIcon.atlas.name.Contains("Gray")) {
                        VipIcon.atlas = GameGui.AtlasToGray(VipIcon.atlas);
                    }
                }
            }
            else {
                SetVipActive(false);
            }

            //保护罩
            if (currentTown.mProtectTimeLeft > 0)
            {
                ShieldValue.text = GameWorld.GetTimeString((int)(currentTown.mProtectTimeLeft), false);
            }
            else
            {
                ShieldValue.text = Localization.Get("None");
            }

            #region Achievement
            // The badge sums pending points from three systems. For example, 1 achievement, 2 task
            // and 0 daily points show "3".
            int allPoints = GameApp.AchievementSystem.mUnReceivePoint + GameApp.TaskSystem.mFinishPoint + GameApp.DailyQuestSystem.mFinishPoint;
            if (allPoints > 0)
            {
                AchievementNew.SetActive(true);
                AchievementNewPoint.text = allPoints.ToString();
            }
            else
            {
                AchievementNew.SetActive(false);
            }
            #endregion

            if (TaskTips != null)
            {
                TaskTips.PlayAnimation(elapsed);
            }

            // For example, 2 attack, 0 defense and 1 system mail make 3. An unclaimed daily reward
            // adds 1, giving 4.
            int mailMaxNumber = GameApp.MailSystem.mAttackNewMails + GameApp.MailSystem.mDefenseNewMails + GameApp.MailSystem.mSystemNewMails;
            if(GameApp.GameWorld.mDaily.mIsGet == false) {
                mailMaxNumber++;
            }
            if (mailMaxNumber > 0)
            {
                MailNew.SetActive(true);
                MailNewPoint.text = (mailMaxNumber).ToString();
            }
            else
            {
                MailNew.SetActive(false);
            }


            // The pay package badge shows while the package is active and NG is not running. It is
            // hidden only if it is currently active, so no redundant SetActive runs on each
            // refresh.
            if (GameApp.ActivitiesSystem.mPayPackageActive && !NGController.mIsNGing)
            {
                FirstPayTimeLeft.parent.gameObject.SetActive(true);
                FirstPayTimeLeft.parent.GetComponent<UISprite>().spriteName = GameApp.ActivitiesSystem.mPayPackageTemplate.VPImage_Small;
                FirstPayTimeLeft.text = GameWorld.GetTimeString(GameApp.ActivitiesSystem.mPayPackageTimeLeft, false);
                
            }
            else if (FirstPayTimeLeft.parent.gameObject.activeInHierarchy)
            {
                FirstPayTimeLeft.parent.gameObject.SetActive(false);
            }

            // The level package button and ActivityTable1 are shown and hidden together, with the
            // remaining time shown on the button.
            if (GameApp.ActivitiesSystem.LevelPackage.IsPackageValid && !NGController.mIsNGing)
            {
                ButtonLevelPay.gameObject.SetActive(true);
                ActivityTable1.gameObject.SetActive(true);
                TimeLevelPay.text = GameWorld.GetTimeString(GameApp.ActivitiesSystem.LevelPackage.TimeLeft, false);
            }
            else if (ActivityTable1.activeInHierarchy)
            {
                ButtonLevelPay.gameObject.SetActive(false);
                ActivityTable1.gameObject.SetActive(false);
            }

            // Runs after the table children are toggled so the layout uses this refresh's
            // visibility.
            RePositionActity();

            // The training button appears once at least one barracks exists. The label reads
            // population over capacity, with capacity taken from the player's own town.
            List<Barracks> Barracks = currentTown.Barracks;
            if (Barracks.Count > 0)
            {
                ButtonTrainNumber.gameObject.SetActive(true);
                LabelTrainNumber.text = currentTown.MonsterPopula + "/" + GameApp.GameWorld.PlayerTown.MaxCapacityPopulation;
            }

            else if (ButtonTrainNumber.gameObject.activeInHierarchy)
            {
                ButtonTrainNumber.gameObject.SetActive(false);
            }

            if (!mIsLoadIcon && FBController.mMe != null && FBController.mMe.mFBPicture != null)
            {
                FaceIcon.mainTexture = FBController.mMe.mFBPicture;
                mIsLoadIcon = true;
            }

            // Toggled only when the tip's state differs from the guild system flag.
            if (ObjGuildTips.activeInHierarchy != GameApp.GuildSystem.mIsNeedTips)
            {
                ObjGuildTips.SetActive(GameApp.GuildSystem.mIsNeedTips);
            }
            // gp
            if (CommonSettings.ServerType != EChannelType.Self_Android && CommonSettings.ServerType != EChannelType.Self_Ios || CommonSettings.CloseGp)
            {
                // Because && binds tighter than ||, the GP and Game Center widgets are hidden when
                // the server type is neither self channel, or whenever CloseGp is set.
                ButtonGPGSSignIn.gameObject.SetActive(false);
                ObjGPGSSigned.SetActive(false);

                buttonGameCenterSignIn.gameObject.SetActive(false);
                objGameCenterSigned.SetActive(false);

            }
            else
            {
                // The GP sign-in button and the signed marker are shown exclusively of each other.
                if (ThridManager.Ins.GPIsLogin == true)
                {
                    ButtonGPGSSignIn.gameObject.SetActive(false);
                    ObjGPGSSigned.SetActive(true);
                }
                else
                {
                    ButtonGPGSSignIn.gameObject.SetActive(true);
                    ObjGPGSSigned.SetActive(false);
                }

                // Game Center widgets are only switched to the signed state here. Nothing in this
                // refresh shows the Game Center sign-in button.
                if (ThridManager.Ins.GCIsLogin == true)
                {
                    buttonGameCenterSignIn.gameObject.SetActive(false);
                    objGameCenterSigned.SetActive(true);
                }
            }
        // The free-summon tip shows when any of the three summon key types has a count above 0.
        bool canSummon = GameApp.ItemSystem.GetResource (ECurrencyType.SummonKey_1) > 0 ||
        GameApp.ItemSystem.GetResource (ECurrencyType.SummonKey_2) > 0 ||
        GameApp.ItemSystem.GetResource (ECurrencyType.SummonKey_3) > 0;
            ObjHeroSummonFreeTips.gameObject.SetActive (canSummon);

            // Once notices are loaded, each one stays for 30 seconds and the index wraps around.
            // With 3 notices the order is 0, 1, 2, 0, and so on.
            if(mIsEventLoadOver && GameApp.ActivitiesSystem.ActivityInfo.Data.Count > 0) {
                //每隔一段时间循环显示
                mEventChangeTime -= elapsed;
                if(mEventChangeTime <= 0) {
                    mEventChangeTime = 30f;
                    mEventCurrentShow++;
                    if(mEventCurrentShow >= GameApp.ActivitiesSystem.ActivityInfo.Data.Count) {
                        mEventCurrentShow = 0;
                    }

                    mNotice = GameApp.ActivitiesSystem.ActivityInfo.Data[mEventCurrentShow];

                    TextureEvent.mainTexture = mNotice.TextureSmall;
                    // If the small texture is not loaded yet, a callback is registered that
                    // applies it when loading finishes.
                    if(mNotice.TextureSmall == null) {
                        mNotice.ActionLoadSmall = delegate () {
                            TextureEvent.mainTexture = mNotice.TextureSmall;
                        };
                    }

                    // The countdown label is visible only when the notice's CountdownVisible value
                    // is 1.
                    LabelEventTime.gameObject.SetActive(mNotice.CountdownVisible == 1);
                }

                // In the last half second of each 30-second slot, the light is shown and EventOut
                // is played, with Play called again on every refresh in that window.
                if(mEventChangeTime < 0.5f) {
                    Light.gameObject.SetActive(true);
                    Light.GetComponent<Animation>().Play("EventOut");
                }

                // Picks up a texture that finished loading after the notice was selected, in case
                // the callback did not set it.
                if(TextureEvent.mainTexture == null && mNotice.TextureSmall != null) {
                    TextureEvent.mainTexture = mNotice.TextureSmall;
                }
                if(mNotice.CountdownVisible == 1) {
                    // Once the end time has passed the label is emptied. Otherwise the remaining
                    // seconds are formatted.
                    if(mNotice.EndTime - GameApp.GameSystemTime < 0) {
                        LabelEventTime.text = string.Empty;
                    }
                    else {
                        LabelEventTime.text = GameWorld.GetTimeString(mNotice.EndTime - GameApp.GameSystemTime, false);
                    }
                }
            }

        // Resource bars always reflect the player's own town, even while CurrentTown is a
        // different town.
        UpdateData();

        #region 免费水晶按钮状态

        // Overrides the visibility set in BeforeShow, so the button also stays hidden while NG is
        // running.
        freeCrystalButton.gameObject.SetActive(!NGController.mIsNGing&&GameWorld.CouldGetFreeCrystal());

        #endregion
        //登录状态
        UpdateLoginStatus();
        // On the Kakao channel, the badge shows the count of new friend war-log mails and is
        // hidden at 0.
        if(CommonSettings.IsKakaoChannel) {
            NewKaKaoWarLog.gameObject.SetActive(GameApp.MailSystem.mFriendWarLogNewMails > 0);
            NewKaKaoWarLog.text = GameApp.MailSystem.mFriendWarLogNewMails.ToString();
        }
        }
    }

    /// <summary>
    /// For each resource, the cached NumberTrance is used when present, and otherwise the label and
    /// slider are written directly. Slider values are stock divided by maximum as a float, so 1500
    /// meat of 3000 gives 0.5.
    /// </summary>
    public void UpdateData()
    {
        // Reads PlayerTown rather than CurrentTown, unlike most of PresentData.
        if (GameApp.GameWorld.PlayerTown != null)
        {
            Town currentTown = GameApp.GameWorld.PlayerTown;

            if (nt_crystal == null)
            {
                CrystalValue.text = currentTown.CrystalNumber.ToString();
            }
            else
            {
                nt_crystal.SetLabel(currentTown.CrystalNumber);
            }

            if (nt_blood == null)
            {
                BloodValue.text = currentTown.Blood1.ToString();
            }
            else
            {
                nt_blood.SetLabel(currentTown.Blood1);
            }
            
			if (nt_whiteIronMineral == null)
			{
				// White iron comes from the item system rather than the town.
				LabelWhiteIronMineral.text = GameApp.ItemSystem.GetResource(ECurrencyType.WhiteIronMineral).ToString();
			}
			else
			{
				nt_whiteIronMineral.SetLabel(GameApp.ItemSystem.GetResource(ECurrencyType.WhiteIronMineral));
			}
            
            if (nt_meat == null)
            {
                MeatSlider.value = currentTown.MeatStockTotal / (float)currentTown.MeatMax;
                MeatValue.text = currentTown.MeatStockTotal.ToString();
            }
            else
            {
                nt_meat.SetLabel(currentTown.MeatStockTotal);
                nt_meat.SetSlider(currentTown.MeatStockTotal / (float)currentTown.MeatMax);
            }

            if (nt_gold == null)
            {
                GoldSlider.value = currentTown.GoldStockTotal / (float)currentTown.GoldMax;
                GoldValue.text = currentTown.GoldStockTotal.ToString();
            }
            else
            {
                nt_gold.SetSlider(currentTown.GoldStockTotal / (float)currentTown.GoldMax);
                nt_gold.SetLabel(currentTown.GoldStockTotal);
            }

            if (nt_exp == null)
            {
                // Experience fills against the maximum for the current level. For example, 400 of
                // 1000 gives 0.4.
                ExpSlider.value = currentTown.ExpNumber / (float)GameWorld.GetExpMaxByLevelUp(currentTown.PlayerLevel);
                ExpValue.text = currentTown.ExpNumber.ToString();
            }
            else
            {
                nt_exp.SetSlider(currentTown.ExpNumber / (float)GameWorld.GetExpMaxByLevelUp(currentTown.PlayerLevel));
                nt_exp.SetLabel(currentTown.ExpNumber);
            }
        }
    }

    /// <summary>
    /// Marks that the menu has been shown before, deregisters it, hides the invitation, and stops
    /// any pending recommendation so it cannot fire while the menu is hidden.
    /// </summary>
    public override void BeforeHidden()
    {
        isFristIn = false;
        GameApp.GameGui.ClosedUI(gameObject);
        if (null != guildJoinInvitation)
            guildJoinInvitation.gameObject.SetActive (false);
        StopCoroutine ("GuildRecommendProcess");
    }

    /// <summary>
    /// Opens the two-button window with Type 1 and always returns true.
    /// </summary>
    public override bool ReturnBack()
	{
        XTable data = new XTable();
        data["Type"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, data);
        return true;
    }

    /// <summary>
    /// ActivityTable2 is active when any of its three buttons is active. ActivityTable2 is
    /// repositioned on every call while active, but the outer tips grid is repositioned only when
    /// either table's visibility has flipped since the last call.
    /// </summary>
    void RePositionActity()
    {
        ActivityTable2.gameObject.SetActive(ButtonFirstPay.gameObject.activeSelf || TextureEvent.gameObject.activeSelf || ButtonGuildisDoing.gameObject.activeSelf);

        if (ActivityTable1.activeInHierarchy != mActivityTable1Visible)
        {
            mActivityDirty = true;
            mActivityTable1Visible = ActivityTable1.activeInHierarchy;
        }

        if (ActivityTable2.activeInHierarchy != mActivityTable2Visible)
        {
            mActivityDirty = true;
            mActivityTable2Visible = ActivityTable2.activeInHierarchy;
        }

        if (ActivityTable2.activeInHierarchy)
            ActivityTable2.GetComponent<UITable>().Reposition();

        if (mActivityDirty)
        {
            mActivityDirty = false;
            TableActivityTips.Reposition();
        }
    }

    /// <summary>
    /// Stops the timer before starting it, so only one recommendation timer runs. It is started by
    /// name so that StopCoroutine with the same string can stop it.
    /// </summary>
    public void CheckGuildRecommend()
    {
        if(CouldShowGuildRecommend()) {
            StopCoroutine("GuildRecommendProcess");
            StartCoroutine("GuildRecommendProcess");
        }
    }

    public void StopGuildRecommend()
    {
        StopCoroutine("GuildRecommendProcess");
        if(null != guildJoinInvitation)
            guildJoinInvitation.gameObject.SetActive(false);
    }

    /// <summary>
    /// On the Kakao channel, the guest bind button is shown only for guest accounts.
    /// </summary>
    public void UpdateLoginStatus()
    {
        bool isKakao = CommonSettings.IsKakaoChannel;
        if(isKakao) {
            if(null != KakaoGuest) {
                KakaoGuest.gameObject.SetActive(GameApp.AccountSystem.IsGuest);
            }
        }
    }

    /// <summary>
    /// Requires the guild icon palace level, the global recommend flag, at most 10 refusals,
    /// viewing the player's own town, and no guild. The eleventh refusal therefore stops further
    /// offers.
    /// </summary>
    bool CouldShowGuildRecommend()
    {
        return GameApp.GameWorld.PlayerTown.PalaceLevel >= GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.GuildIcon)
            && GameApp.CouldRecommendGuild && GameApp.RefuseGuildRecommendCount <= 10 && GameApp.GameWorld.IsPlayersTown && GameApp.GameWorld.CurrentTown.GuildId == 0;
    }

    /// <summary>
    /// The conditions are checked again after the 30-second wait, because the player may have
    /// joined a guild or changed town meanwhile.
    /// </summary>
    IEnumerator GuildRecommendProcess()
    {
        yield return new WaitForSeconds(30f);

        if(CouldShowGuildRecommend()) {
            GameApp.GuildSystem.GetRecommendGuilds(OnGetRecommendGuilds);
        }
    }

    /// <summary>
    /// Returns without change if the list is null or empty, or if the conditions no longer hold.
    /// Otherwise it turns off further offers and stores the first guild's id for the confirm
    /// button.
    /// </summary>
    void OnGetRecommendGuilds(System.Collections.Generic.List<GuildBase> lst)
    {
        if(null == lst || lst.Count == 0 || !CouldShowGuildRecommend())
            return;

        GameApp.CouldRecommendGuild = false;

        if(null != guildJoinInvitation) {
            guildJoinInvitation.gameObject.SetActive(true);
        }

        guildJoinInvitation.guildId = lst[0].GuildId;

        // Picks a randomly numbered localized content text and fills in the first guild's name.
        string key = "GuildInventionPOP_Content" + NGUITools.RandomRange(1, 4);
        string txt = string.Format(Localization.Get(key), lst[0].Name);
        SetUILabelContent(guildJoinInvitation.descLabel, txt);
    }

    /// <summary>
    /// The search cost depends on palace level. With enough gold the search starts directly.
    /// Otherwise the crystal window opens with SureSearchTarget as its continuation.
    /// </summary>
    void OnclickSearchTarget()
    {
        int cost = GameWorld.FindMachCost(GameApp.GameWorld.PlayerTown.PalaceLevel);
        if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Gold, cost))
        {
            SureSearchTarget();
        }
        else
        {
            XTable xTable = new XTable();
            xTable["Type"] = 1;
            xTable["Gold"] = cost;
            xTable["Action"] = 1;
            xTable["TemplateId"] = 0;
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, xTable, SureSearchTarget);
        }
    }

    /// <summary>
    /// The input is parsed as a player id. Non-numeric text does nothing.
    /// </summary>
    void SureSearchTarget()
    {
        int number = 0;
        if (int.TryParse(InputSearchTarget.value, out number))
        {
            XTable xTable = new XTable();
            xTable["BattleType"] = 1;
            xTable["PlayerId"] = number;
            GameApp.GameGui.OpenUI(EUiPanel.Curtain, xTable);
        }
    }

    /// <summary>
    /// Sends the raw text of the GM input field to the server.
    /// </summary>
    void OnClickGMCommand()
    {
        GameApp.SendToServer(new GmDebug.request() { args = InputGMCommand.value }, Protocol.GmDebug.Tag);
    }

    /// <summary>
    /// The typed package key must exist in PayTemplate.PackageList. Otherwise a NoMoreGold tip is
    /// shown.
    /// </summary>
    void OnclickPayPackage()
    {
        if (PayTemplate.PackageList.ContainsKey(InputPayPackage.value))
        {
            GameApp.ActivitiesSystem.SetGiftPackage(InputPayPackage.value);
        }
        else
        {
            GameApp.GameGui.AddTips(ETipsType.NoMoreGold);
        }
    }

    /// <summary>
    /// Only a rise in rank opens the tips, but the baseline always follows the current rank. For
    /// example, falling from 4 to 3 stores 3 silently, and climbing back to 4 later opens the tips
    /// again.
    /// </summary>
    void CheckMedalDanLevelChange()
    {
        MedalDanCurrentLevel = GameApp.MedalDanSystem.GetMedalDanInfo(GameApp.GameWorld.PlayerTown.Medal);
        if (MedalDanCurrentLevel > MedalDanBeforeLevel)
        {
            MedalDanBeforeLevel = MedalDanCurrentLevel;
            GameApp.GameGui.OpenUI(EUiPanel.MedalGradeTips);
        }
        else
        {
            MedalDanBeforeLevel = MedalDanCurrentLevel;
        }
    }

    /// <summary>
    /// Assigning null removes every subscriber to ActionLoadingOver, not only this handler.
    /// </summary>
    void LoadingGuildOver()
    {
        ButtonGuild.gameObject.SetActive(true);
        GameApp.GuildSystem.ActionLoadingOver = null;
    }

    /// <summary>
    /// The PVE map is loaded on first use before the map curtain opens.
    /// </summary>
    void OnClickBattle()
    {
        XTable xTable = new XTable();
        if (GameApp.GuildSystem.PveLevelManager.Map == null)
            GameApp.GuildSystem.PveLevelManager.LoadPvelevelMap();
        xTable["BattleType"] = (int)EBattleType.PveLevel;
        GameApp.GameGui.OpenUI(EUiPanel.CurtainMap, xTable);
    }

    void OnclickGuild()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Guild);
    }

    void OnClickNpc()
    {
        GameApp.GameGui.OpenUI(EUiPanel.NpcTool);
    }

    void OnclickShop()
    {
        XTable data = new XTable();
        data["BuildType"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.Build, data);
    }

    /// <summary>
    /// The shield button opens the Build panel with BuildType 5, while the shop button uses 1.
    /// </summary>
    void OnclickShield()
    {
        XTable data = new XTable();
        data["BuildType"] = 5;
        GameApp.GameGui.OpenUI(EUiPanel.Build, data);
    }

    void OnClickSystemMail()
    {
        GameApp.GameGui.OpenUI(EUiPanel.SentMail);
    }

    void OnclickMail()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Mail);
    }

    void OnclickSetting()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Setting);
    }

    void OnclickVip()
    {
        GameApp.GameGui.OpenUI(EUiPanel.VIP);
    }

    void OnClickBuilder()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Builder);
    }

    void OnClickRank()
    {
        XTable data = new XTable();
        data["Type"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.Rank,data);
    }

    void OnclickCrystal()
    {
        XTable data = new XTable();
        data["BuildType"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.Build, data);
    }

    void OnclickGoldAdd()
    {
        Debug.Log("OnclickGoldAdd");
        XTable data = new XTable();
        data["BuildType"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.Build, data);
    }

    void OnclickMeatAdd()
    {
        XTable data = new XTable();
        data["BuildType"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.Build, data);
    }

    /// <summary>
    /// Selects the first barracks, then opens battle prepare in train mode.
    /// </summary>
    void OnclickTrainNumber()
    {
        if (GameApp.GameWorld.PlayerTown.Barracks.Count > 0)
        {
            Barracks b = GameApp.GameWorld.PlayerTown.Barracks[0];
            GameApp.GameGui.SetCholiseFacilityActive(b);
            GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.Train, 0);
        }
    }

    /// <summary>
    /// Opens the curtain with BattleType 9 and the Test flag set.
    /// </summary>
    void OnclickTest()
    {
        XTable data = new XTable();
        data["BattleType"] = 9;
        data["Test"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, data);
    }

    /// <summary>
    /// Plays the story scene in place of the menu, and restores the menu, dynamic panel, chat and
    /// home music when playback ends.
    /// </summary>
    void OnclickTest2()
    {
		#region 班师宴
		GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
        GameApp.GameGui.CloseDynamicPanel();

        bool openChat = false;

        // Remembers whether chat was open so that it can be reopened after the story.
        if(GameApp.GameGui.GetUI(EUiPanel.Chat).gameObject.activeInHierarchy) {
            openChat = true;
            GameApp.GameGui.CloseUI(EUiPanel.Chat);
        }

        GameApp.StopMusic();

        // Kept where the story's skip button stops it.
        StartScene s = GameApp.msInstance.GetNGController().mStartScene = StartScene.LoadScene(true);
        s.mActionPlayOver = delegate()
        {
            Debug.Log("Over!!!");
			
			GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
			GameApp.GameGui.OpenDynamicPanel();

            if(openChat) {
                GameApp.GameGui.OpenUI(EUiPanel.Chat);
            }

			GameApp.PlayMusic("Music_Home", true);
			
        };
		#endregion
    }

    /// <summary>
    /// Asks the hero system for the summon animation info.
    /// </summary>
    void OnclickHeroSummon()
    {
        GameApp.HeroSystem.QuerySummonAnimationInfo(); 
    }

	/// <summary>
	/// The guild map is loaded on first use before the map curtain opens with the union activity
	/// type.
	/// </summary>
	void OnclickInGuildBattle()
	{
        if (GameApp.GuildSystem.UnionActivityControl.Map == null)
            GameApp.GuildSystem.UnionActivityControl.LoadGuildMap();

		XTable xTable = new XTable();
		xTable["BattleType"] = (int)EBattleType.UnionActivity;
		GameApp.GameGui.OpenUI(EUiPanel.CurtainMap, xTable);
	}

    /// <summary>
    /// Both pay buttons open the FirstPay panel. The level package passes its template with type 2,
    /// and first pay passes the pay package template with type 1.
    /// </summary>
    void OnclickLevelPay()
    {
        XTable xTable = new XTable();
        xTable["pay"] = GameApp.ActivitiesSystem.LevelPackage.PayTemplate;
        xTable["type"] = 2;
        GameApp.GameGui.OpenUI(EUiPanel.FirstPay, xTable);
    }

    void OnclickFirstPay()
    {
        XTable xTable = new XTable();
        xTable["pay"] = GameApp.ActivitiesSystem.mPayPackageTemplate;
        xTable["type"] = 1;
        GameApp.GameGui.OpenUI(EUiPanel.FirstPay,xTable);
    }

    void OnclickEvent()
    {
        GameApp.GameGui.OpenUI(EUiPanel.Event);
    }

    /// <summary>
    /// Enables the notice rotation in PresentData and shows the event texture, which
    /// ActivityTable2's visibility then takes into account.
    /// </summary>
    public void OnEventLoadOver()
    {
        mIsEventLoadOver = true;
        TextureEvent.gameObject.SetActive(true);
    }

    /// <summary>
    /// VipIcon is toggled only while VipLabel or VipIcon itself is active. After it is hidden, it
    /// returns only if VipLabel is active.
    /// </summary>
    void SetVipActive(bool symbol)
    {
        if(VipLabel.gameObject.activeSelf) {
            VipIcon.gameObject.SetActive(symbol);
        }
        if(VipIcon.gameObject.activeSelf) {
            VipIcon.gameObject.SetActive(symbol);
        }
    }

    void OnclickBattlePrepare()
    {
        GameApp.GameGui.OpenUI(EUiPanel.BattlePrepare);
    }

    //the free crystal button
	void OnClickGetFreeCrystalButton()
    {
        // Eligibility is checked again at click time before the ad is played.
        if (GameWorld.CouldGetFreeCrystal())
            GameWorld.PlayAd(1);
    }

    void OnclickAchievement()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("Tips", AchievementNew.activeInHierarchy ? "1" : "0");
        data.Add("PalaceLevel", GameApp.GameWorld.PlayerTown.PalaceLevel.ToString("00"));
        GameApp.GameGui.OpenUI(EUiPanel.Achievement);
    }

    /// <summary>
    /// Captures the screen asynchronously. A null capture is logged and dropped. Otherwise the
    /// image is uploaded under a name built from Time.time, such as "ScreenShoot12.5.png".
    /// </summary>
    public void OnclickShot()
    {
        Debug.Log("OnclickShot");
        GameApp.msInstance.CaptureScreen((data) =>
        {
            if (data == null)
            {
                Debug.LogError("Capture screen image is null.");
                return;
            }
            FBController.UploadImage(data, "ScreenShoot" + (Time.time) + ".png");
        });
    }


    /// <summary>
    /// Closes the menu and chat before opening the formation panel.
    /// </summary>
    void OnclickFormation()
    {
        GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
        GameApp.GameGui.CloseUI(EUiPanel.Chat);
        GameApp.GameGui.OpenUI(EUiPanel.Formation);
    }

    /// <summary>
    /// Result code 0 means success. Codes -1 to -4 each select a message key, and the one-button
    /// window opens with whatever message was set.
    /// </summary>
    void OnclickGPGSSignIn()
    {
        GameApp.AccountSystem.BindGooglePlay((code) =>
        {
            XTable data = new XTable();
            if (code == 0)
            {
                data["Msg"] = "Bind_Tip_1";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, data);
            }
            else if (code == -1)
            {
                data["Msg"] = "Bind_Tip_6";
            }
            else if (code == -2)
            {
                data["Msg"] = "Bind_Tip_3";
            }
            else if (code == -3)
            {
                data["Msg"] = "Bind_Tip_7";
            }
            else if (code == -4)
            {
                data["Msg"] = "Bind_Tip_8";
            }
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, data);
        });
    }

    /// <summary>
    /// When signed in, the achievement view is shown. Otherwise the sign-in flow starts instead.
    /// </summary>
    void OnclickGPGSAchi()
    {
        if (ThridManager.Ins.GPIsLogin)
            GPGSController.ShowAchievementTotal();
        else
            OnclickGPGSSignIn();
    }

    /// <summary>
    /// When signed in, the leaderboard is shown. Otherwise the sign-in flow starts instead.
    /// </summary>
    void OnclickGPGSRank()
    {
        if (ThridManager.Ins.GPIsLogin)
            GPGSController.ShowLeaderboardOne();
        else
            OnclickGPGSSignIn();
    }

    /// <summary>
    /// Uses the same code-to-message mapping as the GP sign-in.
    /// </summary>
    void OnClickGameCenterSignIn()
    {
        GameApp.AccountSystem.BindGameCenter((code) =>
        {
            XTable data = new XTable();
            if (code == 0)
            {
                data["Msg"] = "Bind_Tip_1";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, data);
            }
            else if (code == -1)
            {
                data["Msg"] = "Bind_Tip_6";
            }
            else if (code == -2)
            {
                data["Msg"] = "Bind_Tip_3";
            }
            else if (code == -3)
            {
                data["Msg"] = "Bind_Tip_7";
            }
            else if (code == -4)
            {
                data["Msg"] = "Bind_Tip_8";
            }
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, data);
        });
    }

    /// <summary>
    /// If not logged in, this starts the Game Center sign-in instead.
    /// </summary>
    void OnClickGameCenterAchivement()
    {
        if (ThridManager.Ins.GCIsLogin)
            GPGSController.ShowAchievementTotal();
        else
            OnClickGameCenterSignIn();
    }

    void OnClickGameCenterRank()
    {
        if (ThridManager.Ins.GCIsLogin)
            GPGSController.ShowLeaderboardOne();
        else
            OnClickGameCenterSignIn();
    }
    /// <summary>
    /// Hides the invitation, stops further offers, joins the stored guild and reports result type 1
    /// to the server.
    /// </summary>
    void OnClickGuildJoinInviteConfirmButton()
    {
        if (null != guildJoinInvitation)
            guildJoinInvitation.gameObject.SetActive (false);
        GameApp.CouldRecommendGuild = false;
        GameApp.GuildSystem.JoinGuild(guildJoinInvitation.guildId, null);
        GameApp.SendToServer (new GuildRecommendResult.request{rtype = 1},Protocol.GuildRecommendResult.Tag);
    }

    /// <summary>
    /// Counts a refusal toward the limit in CouldShowGuildRecommend and reports result type 2.
    /// </summary>
    void OnClickGuildJoinInviteCancelButton()
    {
        if (null != guildJoinInvitation)
            guildJoinInvitation.gameObject.SetActive (false);
        GameApp.CouldRecommendGuild = false;
        ++GameApp.RefuseGuildRecommendCount;
        GameApp.SendToServer (new GuildRecommendResult.request{rtype = 2},Protocol.GuildRecommendResult.Tag);
    }

    /// <summary>
    /// Starts binding the account to the Kakao channel.
    /// </summary>
    void OnClickKakaoGuest() {
        GameApp.AccountSystem.BindChannel("Kakao");
    }

    void OnClickKakaoFriend() {
    }

    void SetKakaoIcon(Texture2D texture)
    {
        FaceIcon.mainTexture = texture;
    }

    /// <summary>
    /// The formation button is visible only when formation slot 0 is unlocked.
    /// </summary>
    public void CheckButtonShow() {
        FormationButton.gameObject.SetActive(GameApp.FormationSystem.IsUnlocked(0));
    }
}
