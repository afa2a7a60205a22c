/*
 * Drives the settings panel. Start wires each button, slider and toggle to a handler. BeforeShow
 * reloads their state from LocalSaved and GameApp each time the panel opens, and the handlers
 * write changes back to LocalSaved, saving with SavedFile, or send requests to the server. Two
 * hidden panels, one for a server address and one for replay playback, open only after ten taps on
 * their entry buttons; times and replayTimes count the taps and PresentData checks them.
 * CheckIsLegal checks gift codes locally under a waiting panel before SendExchangeCode sends them,
 * and RefreshBindButtons settles which account bind and unbind buttons show.
 */
using SprotoType;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class SettingController : GuiController
{
    /// <summary>
    /// Counts taps on EnterChangeView; once it reaches 10, PresentData shows View. BeforeHidden
    /// resets it to 0.
    /// </summary>
    public int times;
    public UIButton EnterChangeView;
    public UILabel Info;
    public GameObject View;
    public UIButton ClickOK;
    /// <summary>
    /// Tap counter for EnterReplayView and ReplayView; BeforeShow and BeforeHidden both reset it to
    /// 0.
    /// </summary>
    public int replayTimes;
    public UIButton EnterReplayView;
    public UILabel ReplayId;
    public GameObject ReplayView;
    public UIButton ClickPlay;
    public UIButton ButtonLanguage;
    public UISprite SpriteLanguage;
    public UILocalize LocalizeLanguage;
    public GameObject ObjLanguageRoot;
    public UISlider MusicSlider;
    public UISlider SoundSlider;
    public UIButton ButtonFBLogin;
    public UIButton ButtonFBLogout;
    public UIButton ButtonGPGSLogin;
    public UIButton ButtonGPGSLogout;
    public UIButton ButtonGameCenterLogin;
    public UIButton ButtonGameCenterLogout;
    public UIButton ButtonBackLogin;
    public UIButton ButtonPrivacyPolicy;
    public UILabel LabelPrivacyPolicy;
    public UIToggle ToggleNotifications;
    public GameObject ObjNotificationsOff;
    public UIButton ButtonRename;
    public UILabel LabelPlayerName;
    public UILabel LabelPlayerId;
    public UILabel LabelOpenId;
    public UILabel LabelWPPlayerId;
    public GameObject WinPhoneToOpen;
    public GameObject AndroidToOpen;
    public UIButton BattleFxButton;
    public UIToggle ToggleNoChat;
    public UIInput InputGiftCertificates;
    public UIButton ButtonGiftCertificates;
    public GameObject ButtonCertificate;
    public GameObject ObjPrivacyPolicy;
    public UISprite CountryFlag;
    public GameObject HideCountry;
    public UILabel DataVersion;
    public UILabel DeployVersion;
    public UILabel VersionInfo;
    public UILabel ClientVerInfo;
    public UILabel ConfigVerInfo;
    /// <summary>
    /// Set on the first BeforeShow, so the version labels are parsed only once per controller
    /// instance.
    /// </summary>
    public bool DoOnce;
    public UIButton replayKitButton;
    public GameObject ObjLanguageChinese;

    /// <summary>
    /// Reset to 0 in each BeforeShow.
    /// </summary>
    private int kakaoDebugTimes;
    public UIButton CountryFlagButton;
    public GameObject CountryListObj;
    public GameObject WindowTwoButton;
    public UIButton ComfireButton;
    /// <summary>
    /// Country number that the confirm button applies; OnClickComfireButton compares it with the
    /// saved flag.
    /// </summary>
    public int FlagCountryNumber;
    public GameObject Sign7DayObj;

    public UIButton KakaoDelete;
    public GameObject KakaoID;
    public UILabel KakaoIDLabel;
    public UIButton ConfirmDeleteKakao;
    public UIButton KakaoDebugButton;
    public UIButton KakaoLogoutButton;

    public UILocalize Policy;
    public UILocalize KakaoPolicy;

    void Start()
    {
		// While this is false, the replay kit button is hidden and its click handler is not added.
		bool isShowReplayKitButton = false;

		if (null != replayKitButton) {
			replayKitButton.gameObject.SetActive (isShowReplayKitButton);
		}

		if (isShowReplayKitButton && null != replayKitButton) {
			replayKitButton.onClick.Add (new EventDelegate (OnClickReplayButton));
		}
		
        // The WP_WFK channel shows the WinPhoneToOpen group, and every other channel shows
        // AndroidToOpen instead.
        if (CommonSettings.ServerType == EChannelType.WP_WFK)
        {
            WinPhoneToOpen.SetActive(true);
            AndroidToOpen.SetActive(false);
        }
        else
        {
            WinPhoneToOpen.SetActive(false);
            AndroidToOpen.SetActive(true);
        }

        ButtonLanguage.onClick.Add(new EventDelegate(OnclickLanguage));
        ButtonFBLogin.onClick.Add(new EventDelegate(OnclickFBLogin));
        ButtonFBLogout.onClick.Add(new EventDelegate(OnclickFBLogout));
        ButtonGPGSLogin.onClick.Add(new EventDelegate(OnclickGPGSLogin));
        ButtonGPGSLogout.onClick.Add(new EventDelegate(OnclickGPGSLogout));
        ButtonGameCenterLogin.onClick.Add(new EventDelegate(OnclickGCLogin));
        ButtonGameCenterLogout.onClick.Add(new EventDelegate(OnclickGCLogout));
        ButtonBackLogin.onClick.Add(new EventDelegate(OnclickBackLogin));
        ButtonPrivacyPolicy.onClick.Add(new EventDelegate(OnclickPrivacyPolicy));
        ToggleNotifications.onChange.Add(new EventDelegate(OnchangeNotifications));
        ButtonRename.onClick.Add(new EventDelegate(OnclickRename));
        BattleFxButton.onClick.Add(new EventDelegate(OnclickButton));
        MusicSlider.onChange.Add(new EventDelegate(OnchangeMusic));
        SoundSlider.onChange.Add(new EventDelegate(OnchangeSound));
        CountryFlagButton.onClick.Add(new EventDelegate(OnClickCountryFlagButton));
        ComfireButton.onClick.Add(new EventDelegate(OnClickComfireButton));
        Sign7DayObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnclickSign7Day));

        // Passing true also finds buttons on inactive children, so the gift button is found even
        // when hidden. Only the first button whose name matches "ButtonGift", ignoring case, is
        // shown or hidden by GameApp.EnableGameCDKey.
        UIButton[] tmpButtons = this.GetComponentsInChildren<UIButton>(true);
        if (tmpButtons != null && tmpButtons.Length > 0)
        {
            for (int i = 0; i < tmpButtons.Length; i++)
            {
                if (string.Equals(tmpButtons[i].gameObject.name, "ButtonGift", StringComparison.OrdinalIgnoreCase))
                {
                    tmpButtons[i].gameObject.SetActive(GameApp.EnableGameCDKey);
                    break;
                }
            }
        }
        
        ButtonGiftCertificates.onClick.Add(new EventDelegate(OnclickGiftCertificates));

		// On the Kakao channel the open id row, which is the label's parent, is hidden.
		if (null != LabelOpenId) {
			LabelOpenId.gameObject.transform.parent.gameObject.SetActive (!CommonSettings.IsKakaoChannel);
		}

        // Sets the battle effect toggle from the saved value before the player can click it.
        UpdateShowBattleEffect();

        times = 0;
        EnterChangeView.onClick.Add(new EventDelegate(OnShowChangeView));
        ClickOK.onClick.Add(new EventDelegate(OnChangeIpInfo));


        replayTimes = 0;
        EnterReplayView.onClick.Add(new EventDelegate(OnShowReplayView));
        ClickPlay.onClick.Add(new EventDelegate(OnReplay));
        ToggleNoChat.onChange.Add(new EventDelegate(OnChangeNoChat));

        //设置当前的语言
        SpriteLanguage.spriteName = "Language_" + (int)GameApp.msLanguage;
        // Collects every language option, inactive ones included. The first loop handles only the
        // first Chinese entry and then stops.
        LanguageChange[] tmpObjs = ObjLanguageRoot.GetComponentsInChildren<LanguageChange>(true);
        for(int i = 0; i < tmpObjs.Length; ++i)
        {
            if(tmpObjs[i].Type == LanguageType.Chinese)
            {
                // Simplified Chinese is offered only on the Android_Tencent_China and IOS_Tencent
                // channels, where its collider is also enabled so it can be tapped; on every other
                // channel the option is hidden.
                if (CommonSettings.ServerType == EChannelType.Android_Tencent_China || CommonSettings.ServerType == EChannelType.IOS_Tencent)
                {
                    //打开简体中文选项
                    tmpObjs[i].gameObject.SetActive(true);
                    BoxCollider tmpBoxCollider = tmpObjs[i].GetComponent<BoxCollider>();
                    if(null != tmpBoxCollider)
                    {
                        tmpBoxCollider.enabled = true;
                    }
                }
                else
                {
                    //关闭简体中文选项
                    tmpObjs[i].gameObject.SetActive(false);
                }
                break;
            }
        }

        // Turns on the toggle for the current language and turns all others off; each option is
        // expected to carry a UIToggle.
        foreach (var o in tmpObjs)
        {
            if (o.Type == GameApp.msLanguage)
            {
                o.GetComponent<UIToggle>().Set(true);
            }
            else
            {
                o.GetComponent<UIToggle>().Set(false);
            }
        }
    }

    /// <summary>
    /// Runs each time the panel opens and pulls every control's state back from saved data, so
    /// changes made elsewhere show up.
    /// </summary>
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);

        // Volumes are stored as 0 to 100 and the sliders use 0 to 1, so a saved 80 sets the slider
        // to 0.8.
        MusicSlider.value = LocalSaved.Instance.MusicVolume / 100.0f;
        SoundSlider.value = LocalSaved.Instance.SoundVolume / 100.0f;
        UpdatePush();
        UpdateReplaySetting();
        UpdateShowBattleEffect();
        ButtonRename.gameObject.SetActive(true);

        LabelPlayerName.text = GameApp.GameWorld.PlayerTown.NickName;
        LabelPlayerId.text = GameApp.GameWorld.PlayerTown.PlayerId + "";
        LabelWPPlayerId.text = GameApp.GameWorld.PlayerTown.PlayerId + "";
		LabelOpenId.text = GameApp.AccountSystem.OpenId;

        CountryFlag.spriteName = GameApp.GetCountryName(LocalSaved.Instance.Flag);

        // The seven-day sign-in entry is hidden only when that sign-in is closed and the progress
        // is at least 7; otherwise it keeps its current state.
        if (GameApp.SignSystem.IsCloseSign7Day && GameApp.SignSystem.ProcessGetID7Day >= 7)
        {
            Sign7DayObj.SetActive(false);
        }

        // For country number 156, HideCountry is shown; for any other number, the ChangeView tap
        // counter restarts.
        if (GameApp.GameWorld.PlayerTown.CountryNumber == 156)
        {
            HideCountry.SetActive(true);
        }
        else
        {
            times = 0;
        }

        View.SetActive(false);
        replayTimes = 0;
        ReplayView.SetActive(false);

        ToggleNoChat.Set(GameApp.ChatSystem.mIsCloseWorldChat);

        // All Google Play and Game Center buttons start hidden, and RefreshBindButtons at the end
        // decides which of them to show.
        ButtonGPGSLogout.gameObject.SetActive(false);
        ButtonGPGSLogin.gameObject.SetActive(false);
        ButtonGameCenterLogin.gameObject.SetActive(false);
        ButtonGameCenterLogout.gameObject.SetActive(false);

        if (!DoOnce)
        {
            DoOnce = true;
            // Each of the first three lines of VersionInfo must hold a colon. The label gets the
            // text after the first colon, up to any second one, so "Data:12" gives "12". A missing
            // line or colon throws here.
            DataVersion.text = GameApp.VersionInfo.Split('\n')[0].Split(':')[1];
            DeployVersion.text = GameApp.VersionInfo.Split('\n')[1].Split(':')[1];
            VersionInfo.text = GameApp.VersionInfo.Split('\n')[2].Split(':')[1];
            ClientVerInfo.text = CommonSettings.ClientVer;
            ConfigVerInfo.text = CommonSettings.ConfigVer;
        }
        // The toggle is on when IsOpenPush is 0 and off for any other value.
        ToggleNotifications.Set(LocalSaved.Instance.IsOpenPush == 0 ? true : false);
        // The rename prompt opens once. On the Tencent China channel it opens only for a player
        // who has never renamed, with an empty default name; on the Kakao channel it opens
        // regardless of renames. Setting TipsRename to 1 and saving keeps it from opening again.
        if (GameApp.AccountSystem.ChangeNameNum == 0 
            && CommonSettings.ServerType == EChannelType.Android_Tencent_China
            && LocalSaved.Instance.TipsRename == 0)
        {
            XTable tmpInputName = new XTable();
            tmpInputName["DefaultName"] = string.Empty;
            GameApp.GameGui.OpenUI(EUiPanel.InputUserName, tmpInputName);

            LocalSaved.Instance.TipsRename = 1;
            LocalSaved.Instance.SavedFile();
        }
        else if (CommonSettings.IsKakaoChannel &&
            LocalSaved.Instance.TipsRename == 0)
        {
            XTable tmpInputName = new XTable();
            GameApp.GameGui.OpenUI(EUiPanel.InputUserName, tmpInputName);

            LocalSaved.Instance.TipsRename = 1;
            LocalSaved.Instance.SavedFile();
        }

        // The Kakao delete and logout buttons show only on that channel and only for non-guest
        // accounts.
        KakaoDelete.gameObject.SetActive(CommonSettings.IsKakaoChannel && !GameApp.AccountSystem.IsGuest);
        KakaoLogoutButton.gameObject.SetActive(CommonSettings.IsKakaoChannel && !GameApp.AccountSystem.IsGuest);
        kakaoDebugTimes = 0;

        // Exactly one of the two privacy policy labels is visible, chosen by the Kakao channel
        // flag.
        KakaoPolicy.gameObject.SetActive(CommonSettings.IsKakaoChannel);
        Policy.gameObject.SetActive(!CommonSettings.IsKakaoChannel);

        RefreshBindButtons();
    }

    /// <summary>
    /// Checks the tap counters each time it runs. A hidden panel, once shown, stays up until
    /// BeforeHidden or BeforeShow deactivates it.
    /// </summary>
    public override void PresentData(float elapsed)
    {
        if (times >= 10)
        {
            View.SetActive(true);
        }

        if (replayTimes >= 10)
        {
            ReplayView.SetActive(true);
        }

        // Outside the Kakao channel, the Kakao id row is kept hidden.
        if (CommonSettings.IsKakaoChannel)
        {
        }
        else if(KakaoID != null)
        {
            KakaoID.SetActive(false);
        }
    }

    /// <summary>
    /// Resets both counters, so the hidden panels need ten fresh taps after the settings panel
    /// reopens.
    /// </summary>
    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        times = 0;
        View.SetActive(false);
        replayTimes = 0;
        ReplayView.SetActive(false);
    }

    /// <summary>
    /// Closes through the GUI manager and reports the back action as handled.
    /// </summary>
    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Setting);
        return true;
    }

    public void OnFlagButton()
    {
    }
    
    public void OnclickLanguage()
    {
        ObjLanguageRoot.SetActive(true);
    }

    private void OnclickSign7Day()
    {
        GameApp.GameGui.OpenUI(EUiPanel.DailyCheckIn7);
    }

    public void OnclickPrivacyPolicy()
    {
        Application.OpenURL(CommonSettings.PrivacyPolicyURL);
    }

    /// <summary>
    /// The toggle's on state is saved as IsOpenPush 0 and its off state as 1. The value is saved
    /// first; then the push binding is sent and the off marker refreshed.
    /// </summary>
    void OnchangeNotifications()
    {
        LocalSaved.Instance.IsOpenPush = ToggleNotifications.value ? 0 : 1;
        LocalSaved.Instance.SavedFile();

        GameApp.msInstance.SendPushBind();

        UpdatePush();
    }

    /// <summary>
    /// Flips IsNativeReplayEnable between 0 and 1 through GameApp.
    /// </summary>
    void OnClickReplayButton()
    {
        GameApp.msInstance.SetReplay((LocalSaved.Instance.IsNativeReplayEnable == 0) ? 1 : 0);
    }

    /// <summary>
    /// Fills the privacy label only when the reply carries a Content entry; otherwise the label
    /// keeps its text.
    /// </summary>
    private void ResponsePrivacyPolicy(string res, XTable message)
    {
        if (message.Contains("Content"))
        {
            LabelPrivacyPolicy.text = message.String("Content");
        }
    }

    private void OnclickRename()
    {
        GameApp.GameGui.OpenUI(EUiPanel.InputUserName);
    }

    /// <summary>
    /// Toggle on means battle optimization on and IsStartBattleEffect 0. UpdateShowBattleEffect
    /// reads the same mapping back, so the two must change together.
    /// </summary>
    private void OnclickButton()
    {
        if (BattleFxButton.GetComponent<UIToggle>().value)
        {
            BattleExpand.Instance.IsOptimization = true;
            LocalSaved.Instance.IsStartBattleEffect = 0;
        }
        else
        {
            BattleExpand.Instance.IsOptimization = false;
            LocalSaved.Instance.IsStartBattleEffect = 1;
        }

        LocalSaved.Instance.SavedFile();
    }

    private void OnChangeNoChat()
    {
        GameApp.ChatSystem.WorldChatControll(ToggleNoChat.value);
    }

    private void OnchangeMusic()
    {
        GameApp.SetMusicVolume(MusicSlider.value);
    }

    private void OnchangeSound()
    {
        GameApp.SetSoundVolume(SoundSlider.value);
    }

    /// <summary>
    /// The country list opens only while FlagChangeTime is 0 or -1. Any other value, such as the 1
    /// written after a confirmed change, shows the FlagChangeUI_Failed message instead.
    /// </summary>
    private void OnClickCountryFlagButton()
    {
        if (GameApp.GameWorld.PlayerTown.FlagChangeTime == 0 || GameApp.GameWorld.PlayerTown.FlagChangeTime == -1)
        {
            if (!CountryListObj.activeSelf)
            {
                CountryListObj.SetActive(true);
            }
        }
        else
        {
            XTable tmpTable = new XTable();
            tmpTable["Key"] = "FlagChangeUI_Failed";
            GameApp.GameGui.OpenUI(EUiPanel.GuildOneButton, tmpTable);
        }
    }

    private void OnClickComfireButton()
    {
        // Picking the flag that is already saved does nothing, and the list and the two-button
        // window stay open.
        if (FlagCountryNumber != LocalSaved.Instance.Flag)
        {
            LocalSaved.Instance.Flag = FlagCountryNumber;
            LocalSaved.Instance.SavedFile();

            // HideCountry follows the town's CountryNumber, not the newly chosen flag.
            if (GameApp.GameWorld.PlayerTown.CountryNumber == 156)
            {
                HideCountry.SetActive(true);
            }
            else
            {
                HideCountry.SetActive(false);
            }
            CountryFlag.spriteName = GameApp.GetCountryName(FlagCountryNumber);
            SprotoType.UpdateCountry.request tmpRequest = new SprotoType.UpdateCountry.request();
            tmpRequest.country = FlagCountryNumber;
            tmpRequest.update_type = 2;
            // Marks the change as used at once, so a further tap on the flag button shows the
            // failure message.
            GameApp.GameWorld.PlayerTown.FlagChangeTime = 1;
            GameApp.SendToServer(tmpRequest, Protocol.UpdateCountry.Tag);
            if (CountryListObj.activeSelf)
            {
                CountryListObj.SetActive(false);
            }
            if (WindowTwoButton.activeSelf)
            {
                WindowTwoButton.SetActive(false);
            }
        }
    }

    private void OnShowChangeView()
    {
        times++;
    }

    private void OnShowReplayView()
    {
        replayTimes++;
    }

    /// <summary>
    /// Applies the address from the hidden panel. It clears the account and the local saves, stores
    /// Info's text as the IP, saves, and reloads the level so the game starts again with that
    /// address.
    /// </summary>
    private void OnChangeIpInfo()
    {
        GameApp.AccountSystem.Clear();//切换服务器，退出账号
        LocalSaved.Instance.Clear();
        LocalSaved.Instance.IP = Info.text;
        LocalSaved.Instance.SavedFile();
        GameApp.IP = string.Empty; // the start reads the address anew, from LocalSaved.IP
        GameApp.ReloadLevel();
    }

    private void OnReplay()
    {
        // Logs the typed id before asking the replay system for that replay.
        Debug.Log("ReplayId.text:" + ReplayId.text);
        GameApp.ReplaySystem.RequestReplay(ReplayId.text);
    }

    /// <summary>
    /// ObjNotificationsOff is active when IsOpenPush is 0 and inactive for any other value.
    /// </summary>
    private void UpdatePush()
    {
        if (LocalSaved.Instance.IsOpenPush == 0)
        {
            ObjNotificationsOff.SetActive(true);
        }
        else
        {
            ObjNotificationsOff.SetActive(false);
        }
    }

    private void UpdateReplaySetting()
    {
        // The toggle is on when IsNativeReplayEnable is 0; without the button, nothing changes.
        if (null != replayKitButton)
        {
            replayKitButton.GetComponent<UIToggle>().value = (LocalSaved.Instance.IsNativeReplayEnable == 0);
        }
    }

    /// <summary>
    /// The inverse of OnclickButton: IsStartBattleEffect 0 turns both the toggle and optimization
    /// on, and any other value turns both off.
    /// </summary>
    private void UpdateShowBattleEffect()
    {
        if (LocalSaved.Instance.IsStartBattleEffect == 0)
        {
            BattleFxButton.GetComponent<UIToggle>().value = true;
            BattleExpand.Instance.IsOptimization = true;
        }
        else
        {
            BattleFxButton.GetComponent<UIToggle>().value = false;
            BattleExpand.Instance.IsOptimization = false;
        }
    }

    private void OnclickGiftCertificates()
    {
        CheckIsLegal();
    }

    /// <summary>
    /// Sends the code unchanged; CheckIsLegal passes it in already lowercased.
    /// </summary>
    public void SendExchangeCode(string Code)
    {
        SprotoType.ClaimCdkey.request cdkeyrequest = new SprotoType.ClaimCdkey.request();
        cdkeyrequest.cdkey = Code;
        GameApp.SendToServer(cdkeyrequest, Protocol.ClaimCdkey.Tag);
    }

    /// <summary>
    /// 确认输入合法
    /// </summary>
    public void CheckIsLegal()
    {
        // The waiting panel stays open while a valid code is sent. For each rejected code, Wait
        // closes it after two seconds and shows GiftCodeRet1.
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
        //长度判断
        if (InputGiftCertificates.value == string.Empty)
        {
            StartCoroutine(Wait());
            return;
        }
        else if (InputGiftCertificates.value.Length < 8 || InputGiftCertificates.value.Length > 12)
        {
            StartCoroutine(Wait());
            return;
        }

        //小写
        string ConvertStr = InputGiftCertificates.value.ToLower();
        // Length was checked in characters, but the scan below runs over UTF-8 bytes. Any
        // non-ASCII character yields bytes above 0x7F, which fail the range test.
        byte[] CheckStr = Encoding.UTF8.GetBytes(ConvertStr);

        // Because of the lowercasing, upper and lower case O and L are both rejected. The range
        // test leaves only a to z and 2 to 9, so 0 and 1 are refused too. For example, "abcd2345"
        // passes, while "abcd1234" fails on the 1.
        for (int i = 0; i < CheckStr.Length; i++)
        {
            //O和L判断
            if (CheckStr[i] == 0x6C || CheckStr[i] == 0x6F)// 'o','l'
            {
                StartCoroutine(Wait());
                return;
            }

            //判断范围
            if ((CheckStr[i] < 'a' || CheckStr[i] > 'z') && (CheckStr[i] < '2' || CheckStr[i] > '9'))
            {
                StartCoroutine(Wait());
                return;
            }
        }

        SendExchangeCode(ConvertStr);
    }

    /// <summary>
    /// Closes the waiting panel and shows the given localisation key in a one-button window.
    /// </summary>
    public void Tips(string keyWords)
    {
        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
        XTable tmpTable = new XTable();
        tmpTable["Key"] = keyWords;
        GameApp.GameGui.OpenUI(EUiPanel.GuildOneButton, tmpTable);
    }

    /*
     readCarryToInt('2') -> 26, ..., readCarryToInt('9') -> 33,
        readCarryToInt('a') -> 0, ..., readCarryToInt('z') -> 25.
     */
    public int read_carry_to_int(byte ch)
    {
        // Any byte outside 2 to 9 and a to z also yields 0, the same as 'a'.
        int ret = 0;

        if ('2' <= ch && ch <= '9')
        {
            ret = (ch - '2' + 26);
        }
        else if ('a' <= ch && ch <= 'z')
        {
            ret = (ch - 'a');
        }

        return ret;
    }

    /// <summary>
    /// Holds the waiting panel for two seconds, then closes it and shows the rejection tip through
    /// Tips.
    /// </summary>
    public IEnumerator Wait()
    {
        yield return new WaitForSeconds(2);
        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
        Tips("GiftCodeRet1");
    }

    public void OnclickFBLogin()
    {
         // The callback maps bind results to messages. Code 0 is success: it opens the success
         // window and refreshes the buttons. Codes -1 to -4 each pick an error key. Every path
         // ends by opening the window with the table, so any other code shows it with no Msg.
         GameApp.AccountSystem.BindFackBook(new Action<int>((int code) =>
                {
                    XTable table = new XTable();

                    if (code == 0)
                    {
                        table["Msg"] = "Bind_Tip_1";
                        GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
                        RefreshBindButtons();
                    }
                    else if (code == -1)
                    {
                        table["Msg"] = "Bind_Tip_2";
                    }
                    else if (code == -2)
                    {
                        table["Msg"] = "Bind_Tip_3";
                    }
                    else if (code == -3)
                    {
                        table["Msg"] = "Bind_Tip_4";
                    }
                    else if (code == -4)
                    {
                        table["Msg"] = "Bind_Tip_5";
                    }
                    GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
                }));
    }

    /// <summary>
    /// The flag is cleared and saved before RefreshBindButtons, which reads LoginFB to choose the
    /// visible button.
    /// </summary>
    public void OnclickFBLogout()
    {
        LocalSaved.Instance.LoginFB = 0;
        LocalSaved.Instance.SavedFile();
        FBController.Logout();
        RefreshBindButtons();
    }

    public void OnclickGPGSLogin()
    {
         // Same pattern as the Facebook bind, but codes -1, -3 and -4 use the Google Play error
         // keys.
         GameApp.AccountSystem.BindGooglePlay(new Action<int>((int code) =>
                {
                    XTable table = new XTable();

                    if (code == 0)
                    {
                        table["Msg"] = "Bind_Tip_1";
                        GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
                        RefreshBindButtons();
                    }
                    else if (code == -1)
                    {
                        table["Msg"] = "Bind_Tip_6";
                    }
                    else if (code == -2)
                    {
                        table["Msg"] = "Bind_Tip_3";
                    }
                    else if (code == -3)
                    {
                        table["Msg"] = "Bind_Tip_7";
                    }
                    else if (code == -4)
                    {
                        table["Msg"] = "Bind_Tip_8";
                    }
                    GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
                }));
    }

    /// <summary>
    /// Clears and saves LoginGP before refreshing, as the Facebook logout does.
    /// </summary>
    public void OnclickGPGSLogout()
    {
        LocalSaved.Instance.LoginGP = 0;
        LocalSaved.Instance.SavedFile();
        ThridManager.Ins.GPLogout();
        RefreshBindButtons();
    }

    public void OnclickGCLogin()
    {
        // Uses the same message keys as the Google Play bind for every code.
        GameApp.AccountSystem.BindGameCenter(new Action<int>((int code) =>
                {
                    XTable table = new XTable();

                    if (code == 0)
                    {
                        table["Msg"] = "Bind_Tip_1";
                        GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
                        RefreshBindButtons();
                    }
                    else if (code == -1)
                    {
                        table["Msg"] = "Bind_Tip_6";
                    }
                    else if (code == -2)
                    {
                        table["Msg"] = "Bind_Tip_3";
                    }
                    else if (code == -3)
                    {
                        table["Msg"] = "Bind_Tip_7";
                    }
                    else if (code == -4)
                    {
                        table["Msg"] = "Bind_Tip_8";
                    }
                    GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
                }));
    }


    public void OnclickGCLogout()
    {
    }

    /// <summary>
    /// AccountType 1 always shows the Facebook logout, and 2 always shows the Google Play logout.
    /// For other types, each pair follows its saved login flag, where 0 shows the login button.
    /// Game Center buttons are always hidden, and CloseGp hides the Google Play pair as well.
    /// </summary>
    private void RefreshBindButtons()
    {
        {
            if (LocalSaved.Instance.AccountType == 1)
            {
                ButtonFBLogin.gameObject.SetActive(false);
                ButtonFBLogout.gameObject.SetActive(true);
            }
            else
            {
				ButtonFBLogin.gameObject.SetActive(LocalSaved.Instance.LoginFB == 0);
				ButtonFBLogout.gameObject.SetActive(!(LocalSaved.Instance.LoginFB == 0));
            }
        }
        {
            if (LocalSaved.Instance.AccountType == 2)
            {
                ButtonGPGSLogin.gameObject.SetActive(false);
                ButtonGPGSLogout.gameObject.SetActive(true);
            }
            else
            {
				ButtonGPGSLogin.gameObject.SetActive(LocalSaved.Instance.LoginGP == 0);
				ButtonGPGSLogout.gameObject.SetActive(!(LocalSaved.Instance.LoginGP == 0));
            }
        }

		{
			ButtonGameCenterLogin.gameObject.SetActive(false);
			ButtonGameCenterLogout.gameObject.SetActive(false);
		}
        
        if(CommonSettings.CloseGp)
        {
            ButtonGPGSLogin.gameObject.SetActive(false);
            ButtonGPGSLogout.gameObject.SetActive(false);
            ButtonGameCenterLogin.gameObject.SetActive(false);
            ButtonGameCenterLogout.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the saved login info, then reloads the level so login starts over.
    /// </summary>
    private void OnclickBackLogin()
    {
        GameApp.AccountSystem.ClearLoginInfo();
        GameApp.ReloadLevel();
    }
}
