/*
 * Drives the startup loading screen and its login choices. Each frame, Update rebuilds the
 * progress bar from the connection stage (0.1, 0.2 or 0.3) plus resource progress times 0.6. When
 * the bar reaches 0.9 with the UI scene loaded, it starts config setup and account login once.
 * Start finds or loads the UIPanel scene and sets mUILoaded, while Awake and OnEnable bind
 * buttons, logos and a random tip. Once the bar is 1.0 and the current town is initialised, the
 * screen disables and destroys itself, and OnDisable closes the loading scene.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 只做进度条显示
/// </summary>
public class LoadingController : MonoBehaviour
{
    public UILabel LabelLog;

    public UISlider Progress;

    public GameObject Tips;

    public UILocalize LabelLoadingState;

    public UILabel LabelVersion;

    /// <summary>
    /// When true, Update writes the login state and log text to LabelLog every frame.
    /// </summary>
    public bool OpenLog = true;

    /// <summary>
    /// Set when the config and login step starts, so Update runs that step only one time.
    /// </summary>
    private bool mLoadindFinish;

    /// <summary>
    /// Timers for resource loading and connecting; each is set to -1 once its stage is done, so its
    /// rounding block runs once.
    /// </summary>
    private float mLoadResourceTime;
    private float mConnectedTime;

    public LoadingController()
    {
        mLoadindFinish = false;
    }

    void OnEnable()
    {
        GameApp.GameWorld.SetLoginLog(global::ELoginState.CreateConnect, string.Empty);

        LabelVersion.text = CommonSettings.ClientVer;
        this.Progress.value = 0;
        GameApp.PlayMusic("Music_Home", true);
        GameApp.GameWorld.mLoadingState = ELodingState.Createconnection;

        // Next excludes its upper bound, so one tip child from 0 to childCount-1 is switched on.
        int index = Tips.transform.childCount;
        Tips.transform.GetChild(new System.Random().Next(0, index)).gameObject.SetActive(true);

        ServersMaintenaceYes.onClick.Add(new EventDelegate(this.OnServersMaintenaceYes));
        ServersMaintenaceCancel.onClick.Add(new EventDelegate(this.OnServersMaintenaceCancel));
        UpdateYes.onClick.Add(new EventDelegate(this.OnUpdateYes));
        Close.onClick.Add(new EventDelegate(this.OnClose));

        ObjLogin.SetActive(false);

        GameApp.msInstance.StartCheckConfigVersion();

        ButtonLoginQQ.onClick.Add(new EventDelegate(OnclickLoginQQ));
        ButtonLoginWX.onClick.Add(new EventDelegate(OnclickLoginWX));

        // Outside this channel, picks a localised logo sprite per language and hides the logo for
        // the group listed with English. Languages not listed keep the sprite set in the scene.
        if (CommonSettings.ServerType != EChannelType.Android_Tencent_China)
        {
            UISprite logo = ObjLogoChina.GetComponent<UISprite>();
            switch (GameApp.msLanguage)
            {
                case LanguageType.Chinese:
                case LanguageType.Chinese_Taiwan:
                case LanguageType.Chinese_Hongkong:
                    logo.spriteName = "LogoName";
                    break;
                case LanguageType.English:
                case LanguageType.German:
                case LanguageType.Spanish:
                case LanguageType.Italian:
                case LanguageType.Dutch:
                case LanguageType.Turkey:
                    ObjLogoChina.gameObject.SetActive(false);
                    break;
                case LanguageType.French:
                    logo.spriteName = "LogoName3";
                    break;
                case LanguageType.Japanese:
                    logo.spriteName = "LogoName5";
                    break;
                case LanguageType.Korean:
                    logo.spriteName = "LogoName6";
                    break;
                case LanguageType.Portuguese:
                    logo.spriteName = "LogoName4";
                    break;
                case LanguageType.Russian:
                    logo.spriteName = "LogoName2";
                    break;
                case LanguageType.Thai:
                    logo.spriteName = "LogoName7";
                    break;
            }
        }

        //国内渠道需要 营业执照
        Licence.SetActive(CommonSettings.ServerType == EChannelType.Android_Tencent_China || CommonSettings.ServerType == EChannelType.IOS_Tencent);
        LicenceTable.Reposition();
    }

    void Awake()
    {
        // Awake runs before OnEnable. These handlers are assigned, replacing any earlier onClick
        // on the same listener, and the optional EULA controls are null-checked.
        UIEventListener.Get(this.KakaoLogin.gameObject).onClick = OnclickKakaoLogin;
        UIEventListener.Get(this.KakaoGuestLogin.gameObject).onClick = OnclickKakaoGuestLogin;
        if (null != this.kakaoEulaButton1)
        {
            UIEventListener.Get(this.kakaoEulaButton1.gameObject).onClick = OnClickKakaoEula1;
        }

        if (null != this.kakaoEulaButton2)
        {
            UIEventListener.Get(this.kakaoEulaButton2.gameObject).onClick = OnClickKakaoEula2;
        }

        if (null != this.eulaClose1)
        {
            // Each close button only hides its own EULA page.
            UIEventListener.Get(this.eulaClose1.gameObject).onClick = delegate(GameObject o) {
                if (null != this.kakaoEulaObject1)
                {
                    this.kakaoEulaObject1.SetActive(false);
                }
            };
        }

        if (null != this.eulaClose2)
        {
            UIEventListener.Get(this.eulaClose2.gameObject).onClick = delegate(GameObject o)
            {
                if (null != this.kakaoEulaObject2)
                {
                    this.kakaoEulaObject2.SetActive(false);
                }
            };
        }

        bool isKakao = CommonSettings.IsKakaoChannel;
        if (null != this.mcSubLogo)
        {
            mcSubLogo.SetActive(!isKakao);
        }

        if (null != this.mcLogo)
        {
            // The logo texture is loaded from Resources according to the channel flag, and the
            // sub-logo shows only when the flag is off.
            string logoPath = isKakao ? "Gui/Keep/logo_kakao" : "Gui/Keep/logo";
            mcLogo.mainTexture = Resources.Load<Texture2D>(logoPath);
        }

        GuiController.SetUILabelContent(this.feedbackMail, Localization.Get("LoadingUI_Feedback"));
        UIEventListener.Get(this.feedbackMail.gameObject).onClick = OnclickFeedback;

        ObjLoginSelf.SetActive(false);
        m_button_guest.onClick.Add(new EventDelegate(OnclickGuest));
        m_button_facebook.onClick.Add(new EventDelegate(OnclickFacebook));
        m_button_gp.onClick.Add(new EventDelegate(OnclickGooglePlay));
        m_button_gc.onClick.Add(new EventDelegate(OnclickGameCenter));
        // m_button_gp shows unless CommonSettings.CloseGp is set, and m_button_gc is always hidden
        // here.
        m_button_gp.gameObject.SetActive(CommonSettings.CloseGp ? false : true);
        m_button_gc.gameObject.SetActive(false);
    }

    private bool mUILoaded;

    IEnumerator Start()
    {
        // If the panel already sits under UI Root, it is initialised at once; otherwise the
        // UIPanel scene is loaded additively.
        var uipanel = GameObject.Find("UI Root/UIPanel");
        if (null != uipanel)
        {
            InitUIPanel();
            mUILoaded = true;
            yield break;
        }
        mUILoaded = false;

        AsyncOperation op = Application.LoadLevelAdditiveAsync("UIPanel");
        // Polls once per frame until loading completes, then waits one more frame before searching
        // for the object.
        while (op.isDone == false)
        {
            yield return null;
        }
        yield return null;

        uipanel = GameObject.Find("UIPanel");
        if (null == uipanel)
        {
            // mUILoaded stays false here, so the config and login step in Update never starts.
            Debug.LogError("Can NOT find UIPanel in scene UIPanel.unity.");
            yield break;
        }


        // Moves the loaded panel under this screen's parent, with a fixed offset and unit scale.
        uipanel.transform.parent = this.transform.parent;
        uipanel.transform.localPosition = new Vector3(-2, -5, 0.0f);
        uipanel.transform.localScale = new Vector3(1, 1, 1);
        uipanel.name = "UIPanel";

        InitUIPanel();
        mUILoaded = true;
    }

    /// <summary>
    /// Sets the GAController flags and hands main menu and guild info references to
    /// UnionActivityControl and to ObjStory on GetNGController; the casts need GetUI to return
    /// those panel types.
    /// </summary>
    void InitUIPanel()
    {
        if (GAController.Instance.IsShowLogo == false)
        {
            GAController.Instance.IsShowLogo = true;
        }

        if (GAController.Instance.IsStartLoading == false)
        {
            GAController.Instance.IsStartLoading = true;
        }

        MainMenuController _mainMenuController = (MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu);
        UnionActivityControl.Instance.UIActivityBattleIn = _mainMenuController.ButtonGuildisDoing.gameObject;

        GuildInfoConroller guildInfo = (GuildInfoConroller)GameApp.GameGui.GetUI(EUiPanel.GuildInfo);
        UnionActivityControl.Instance.NearUi = guildInfo.Infos;
        UnionActivityControl.Instance.FarUi = guildInfo.Info;
        UnionActivityControl.Instance.Uiparent = guildInfo.gameObject.transform;

        GameApp.msInstance.GetNGController().ObjStory = _mainMenuController.StoryObj;
    }

    void Update()
    {
        // Nothing updates until the client exists.
        if (GameApp.Client == null)
        {
            return;
        }

        float dTime = Time.deltaTime;

        LabelLoadingState.SetKey(GameApp.GameWorld.mLoadingState.ToString());

        if (this.OpenLog)
        {
            LabelLog.text = string.Format("{0} : {1}", GameApp.GameWorld.mLoginState.ToString(), GameApp.GameWorld.mLoginLogs);
        }

        // The bar is rebuilt from zero each frame, from the current stage and resource progress.
        this.Progress.value = 0;

        const float LoadingRate = 0.6f;

        // Resource time accumulates until ResLoader reports exactly 1.0. The value is then rounded
        // up to the next multiple of 3 seconds, capped at 30; e.g. 7.4s gives (7/3+1)*3 = 9.
        if (GameApp.ResLoader.Progress != 1.0f)
        {
            mLoadResourceTime += dTime;
        }
        else if (mLoadResourceTime >= 0)
        {
            int sectime = ((int)mLoadResourceTime / 3 + 1) * 3;
            sectime = sectime > 30 ? 30 : sectime;

            mLoadResourceTime = -1;
        }

        // Connecting gives 0.1, and connected overrides it with 0.2, or with 0.3 in the later
        // loading states.
        if (GameApp.Client.IsConnecting())
        {
            this.Progress.value = 0.1f;
            mConnectedTime += dTime;
        }
        if (GameApp.Client.IsConnected())
        {
            Progress.value = 0.2f;
            if (mConnectedTime >= 0)
            {
                int sectime = ((int)mConnectedTime / 3 + 1) * 3;
                sectime = sectime > 30 ? 30 : sectime;

                mConnectedTime = -1;
            }

            
            // The first connected frame moves the state to CheckVersion and returns before
            // resource progress is added.
            if (GameApp.GameWorld.mLoadingState == ELodingState.Createconnection)
            {
                MCLog.ReportLogin(EReportLogin.ConnGate, 1, 1, string.Empty);
                GameApp.GameWorld.mLoadingState = ELodingState.CheckVersion;
                return;
            }
            else if (GameApp.GameWorld.mLoadingState == ELodingState.LoadResources || GameApp.GameWorld.mLoadingState == ELodingState.CheckAccount || GameApp.GameWorld.mLoadingState == ELodingState.Finished)
            {
                Progress.value = 0.3f;
            }
        }
        else
        {
            // When not connected, the bar stays at 0 or 0.1 this frame.
            return;
        }

        // Example: connected in LoadResources (0.3) with resources complete (1.0 × 0.6) gives 0.9,
        // the value tested below, while resource progress of 0.5 gives 0.6. The 0.2 base tops out
        // at 0.8, so it cannot reach the trigger.
        Progress.value += GameApp.ResLoader.Progress * LoadingRate;

        // Needs the 0.9 total, the UI scene loaded and the step not yet started. It then sets
        // CheckAccount, initialises template and net config and logs in, and a nonzero result code
        // shows the self-login panel.
        if (!mLoadindFinish && XMath.RealEqual(this.Progress.value, 0.9f) && mUILoaded)
        {
            GameApp.PrintTime("结束检查并下载配置文件");

            GameApp.GameWorld.mLoadingState = ELodingState.CheckAccount;

            mLoadindFinish = true;

            GameApp.msInstance.InitTemplateConfig();
            GameApp.msInstance.InitNetConfig();

            //登录验证
            GameApp.AccountSystem.LoginAccountSelf((code) =>
            {
                if (code == 0)
                {
                    Progress.value += 0.1f;
                }
                else
                {
                    ObjLoginSelf.SetActive(true);
                }
            });
        }
        // In the Finished state, the 0.3 base plus full resources gives 0.9, which is raised to
        // 1.0 in the same frame.
        if (XMath.RealEqual(this.Progress.value, 0.9f) && GameApp.GameWorld.mLoadingState == ELodingState.Finished)
        {
            this.Progress.value += 0.1f;
        }
        // The screen removes itself only when the bar is 1.0 and the current town reports its init
        // is over.
        if (XMath.RealEqual(this.Progress.value, 1.0f) && GameApp.GameWorld.CurrentTown != null && GameApp.GameWorld.CurrentTown.mIsInitOver)
        {
            this.gameObject.SetActive(false);
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Sets the end-loading flag once and closes the loading scene when the app and its scene
    /// control exist.
    /// </summary>
    void OnDisable()
    {
        if (GAController.Instance.IsEndLoading == false)
        {
            GAController.Instance.IsEndLoading = true;
        }

        if (null != GameApp.msInstance && GameApp.msInstance.LoadingSceneControl != null)
        {
            GameApp.msInstance.LoadingSceneControl.CloseScene();
        }
    }

    public GameObject WindowObj;
    public GameObject UpdateObj;
    public GameObject ServersMaintenace;
    public GameObject UpdateWords;
    public GameObject ServersMaintenaceWords;
    public UIButton ServersMaintenaceYes;
    public UIButton ServersMaintenaceCancel;
    public UIButton UpdateYes;
    public UIButton Close;
    public UILabel MaintenaceCode;
    public  string UpdateUrl = string.Empty;

    /// <summary>
    /// Both maintenance buttons and Close quit the application.
    /// </summary>
    public void OnServersMaintenaceYes()
    {
        Application.Quit();
    }

    public void OnServersMaintenaceCancel()
    {
        Application.Quit();
        WindowObj.SetActive(false);
    }

    public void OnUpdateYes()
    {
        Application.OpenURL(UpdateUrl);
    }

    public void OnClose()
    {
        Application.Quit();
        WindowObj.SetActive(false);
    }

    /// <summary>
    /// Shows the shared window in maintenance mode, hides the update parts and writes the given
    /// text to MaintenaceCode.
    /// </summary>
    public void ShowServerMaintain(string str)
    {
        GameApp.GameGui.LoadingController.WindowObj.SetActive(true);
        GameApp.GameGui.LoadingController.ServersMaintenace.SetActive(true);
        GameApp.GameGui.LoadingController.UpdateObj.SetActive(false);
        GameApp.GameGui.LoadingController.ServersMaintenaceWords.SetActive(true);
        GameApp.GameGui.LoadingController.UpdateWords.SetActive(false);
        MaintenaceCode.text = str;
    }

    /// <summary>
    /// Shows the shared window in update mode and stores the url that OnUpdateYes opens.
    /// </summary>
    public void ShowNewClientVersion(string url)
    {
        GameApp.GameGui.LoadingController.WindowObj.SetActive(true);
        GameApp.GameGui.LoadingController.ServersMaintenace.SetActive(false);
        GameApp.GameGui.LoadingController.UpdateObj.SetActive(true);
        GameApp.GameGui.LoadingController.ServersMaintenaceWords.SetActive(false);
        GameApp.GameGui.LoadingController.UpdateWords.SetActive(true);
        GameApp.GameGui.LoadingController.UpdateUrl = url;
    }

    //第三方登录选项
    public GameObject ObjLogin;
    public UIButton ButtonLoginQQ;
    public UIButton ButtonLoginWX;
    public GameObject ObjLogoChina;
    public GameObject ObjLoginSelf;

    public UIButton m_button_guest;
    public UIButton m_button_gp;
    public UIButton m_button_facebook;
    public UIButton m_button_gc;
    public UILabel feedbackMail;

    public GameObject KakaoObj;
    public UIButton KakaoLogin;
    public UIButton KakaoGuestLogin;
    public UIToggle KakaoTerms1;
    public UIToggle KakaoTerms2;

    public UIButton kakaoEulaButton1;
    public UIButton kakaoEulaButton2;
    public GameObject kakaoEulaObject1;
    public UILabel eulaTitle1;
    public UILabel eulaContent1;
    public UIButton eulaClose1;
    public GameObject kakaoEulaObject2;
    public UILabel eulaTitle2;
    public UILabel eulaContent2;
    public UIButton eulaClose2;

    public UITexture mcLogo;
    public GameObject mcSubLogo;

    public GameObject Licence;
    public UITable LicenceTable;                    //营业执照区，开启关闭时重新排列

    public void ShowLoginView()
    {
        UnityEngine.Debug.Log("ShowLoginView");
        ObjLogin.SetActive(true);
    }

    public void HiddenLoginView()
    {
        UnityEngine.Debug.Log("HiddenLoginView");
        ObjLogin.SetActive(false);
    }

    private void OnclickLoginQQ()
    {
        UnityEngine.Debug.Log("OnclickLoginQQ");
    }

    private void OnclickLoginWX()
    {
    }

    /// <summary>
    /// Any nonzero saved IsAgreeTerms pre-checks both term toggles. The guest button is hidden for
    /// the two channel types named here and shown otherwise, while the login button always shows.
    /// </summary>
    public void ShowKakaoLoginView()
    {
        KakaoObj.SetActive(true);
        bool isAgress = LocalSaved.Instance.IsAgreeTerms == 0 ? false : true;

        KakaoTerms1.gameObject.SetActive(true);
        KakaoTerms2.gameObject.SetActive(true);
        KakaoTerms1.value = isAgress;
        KakaoTerms2.value = isAgress;

        if (CommonSettings.ServerType == EChannelType.Android_Google_Kakao || CommonSettings.ServerType == EChannelType.Android_Onestroe_Kakao)
        {
            KakaoGuestLogin.gameObject.SetActive(false);
            KakaoLogin.gameObject.SetActive(true);
        }
        else
        {
            KakaoGuestLogin.gameObject.SetActive(true);
            KakaoLogin.gameObject.SetActive(true);
        }
    }

    public void HideKakaoLoginView()
    {
        KakaoObj.SetActive(false);
    }

    private void OnclickKakaoLogin(GameObject go)
    {

        if (!CheckAgressTerms())
        {
            return;
        }
    }

    private void OnclickKakaoGuestLogin(GameObject go)
    {

        if (!CheckAgressTerms())
        {
            return;
        }
        // With the terms accepted, opens a two-button window whose text comes from a localisation
        // key.
        XTable xtable = new XTable();
        xtable["Key"] = "Kakao_ykdl_Tip";
        GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, xtable, delegate()
        {
        });
    }

    /// <summary>
    /// Passes if the saved IsAgreeTerms is exactly 1 or both toggles are checked; otherwise shows
    /// the terms alert and returns false.
    /// </summary>
    private bool CheckAgressTerms()
    {
        if (LocalSaved.Instance.IsAgreeTerms == 1)
        {
            return true;
        }

        if (KakaoTerms1.value && KakaoTerms2.value)
        {
            return true;
        }

        ShowTermsAlart();
        return false;
    }

    private void ShowTermsAlart()
    {
        XTable xtable = new XTable();
        xtable["Msg"] = "Kakao_TIP_wqxy";
        GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, xtable);
    }

    /// <summary>
    /// The two EULA pages are exclusive: opening one hides the other.
    /// </summary>
    private void OnClickKakaoEula1(GameObject go)
    {
        if (null != this.kakaoEulaObject1)
        {
            this.kakaoEulaObject1.SetActive(true);
        }

        if (null != this.kakaoEulaObject2)
        {
            this.kakaoEulaObject2.SetActive(false);
        }
    }

    private void OnClickKakaoEula2(GameObject go)
    {
        if (null != this.kakaoEulaObject1)
        {
            this.kakaoEulaObject1.SetActive(false);
        }

        if (null != this.kakaoEulaObject2)
        {
            this.kakaoEulaObject2.SetActive(true);
        }
    }

    private void OnclickFeedback(GameObject go)
    {
        GameApp.GameGui.OpenUI(EUiPanel.Feedback);
    }

    /// <summary>
    /// Each sign-in button stores its AccountType before logging in: 0 here, 1 for
    /// m_button_facebook, 2 for m_button_gp and 3 for m_button_gc. Success raises the bar by 0.1
    /// and saves LocalSaved, and failure shows ObjLoginSelf again.
    /// </summary>
    private void OnclickGuest()
    {
        LocalSaved.Instance.AccountType = 0;
        ObjLoginSelf.SetActive(false);
        GameApp.AccountSystem.LoginAccountSelf((code) =>
        {
            if (code == 0)
            {
                Progress.value += 0.1f;
                LocalSaved.Instance.SavedFile();
            }
            else
            {
                ObjLoginSelf.SetActive(true);
            }
        });
    }

    private void OnclickFacebook()
    {
        LocalSaved.Instance.AccountType = 1;
        ObjLoginSelf.SetActive(false);
        GameApp.AccountSystem.LoginAccountSelf((code) =>
        {
            if (code == 0)
            {
                Progress.value += 0.1f;
                LocalSaved.Instance.SavedFile();
            }
            else
            {
                ObjLoginSelf.SetActive(true);
            }
        });
    }

    private void OnclickGooglePlay()
    {
        LocalSaved.Instance.AccountType = 2;
        ObjLoginSelf.SetActive(false);
        GameApp.AccountSystem.LoginAccountSelf((code) =>
        {
            if (code == 0)
            {
                Progress.value += 0.1f;
                LocalSaved.Instance.SavedFile();
            }
            else
            {
                ObjLoginSelf.SetActive(true);
            }
        });
    }

    private void OnclickGameCenter()
    {
        LocalSaved.Instance.AccountType = 3;
        ObjLoginSelf.SetActive(false);
        GameApp.AccountSystem.LoginAccountSelf((code) =>
        {
            if (code == 0)
            {
                Progress.value += 0.1f;
                LocalSaved.Instance.SavedFile();
            }
            else
            {
                ObjLoginSelf.SetActive(true);
            }
        });
    }
}
