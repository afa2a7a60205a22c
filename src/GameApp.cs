using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using Sproto;
using LitJson;
using System.Text;

#if UNITY_IOS
using ReplayKitBinding;
#endif
#if !UNITY_IOS
#endif

// GameApp作为游戏主程序，负责管理游戏的所有系统
public partial class GameApp : MonoBehaviour
{
    public static GameApp msInstance = null;
    public static LanguageType msLanguage = LanguageType.English; 

    #region Member Variables

    // GameDelegate对象负责和外部系统交互，交互的控制权在外部交互系统
    private static GameDelegate msGameDelegate = null;

    // 引擎输入控制
    private static XInput msInput = null;

    // 内核系统控制器
    private static Dictionary<string, KernelSystem> msKernelSystems = null;

    // 游戏整体状态
    private static EGameState msGameState = EGameState.Initial;

    private static List<XTable> msMessages = null;

    private static NetClientImpl msClient = null;

    private static XTable msGameTips = null;

    private static int msGameSystemTime = 0;

    private static ResLoader msResLoader = null;

    private static WWWFileHandle msWWWFileHandle = null;

    private static Pay msPay = null;

    private static FireBaseController msFBController = null;

    private int mPauseTime;

    private float mCollectTime;

    public bool mIsLogin;

    public LodingSceneControl LoadingSceneControl;

    public static string VersionInfo;

    private AssetBundle mABCastle;

    private WindowAnnouncements mWindowAnnouncements;

    private float mUnloadAssetTime = 300f;

    private static Dictionary<EBundleName, AssetBundle> msBundles = new Dictionary<EBundleName, AssetBundle>();

    public static string mIP = string.Empty;

    public static int mPort = 0;

    private static string mClientAddress = string.Empty;

    
#pragma warning disable 0414
    [Obsolete("Version 1.3.1.1 discard", true)]
    private static string mApkSign = "3BDDDA8049B1B9AB9CBC281D2BA78BCD";
#pragma warning restore

    public static bool mIsNewVersion = false;

    public static bool mIsReplayKit = false;

    public static bool isStrictLogin = false;

    private static String iosDeviceToken = String.Empty;

    private static ELuaFileName mCurrentLuaFileName = ELuaFileName.None;

    private static AudioSource msSourceMusic = null;

    private static Dictionary<string, float> msSounds = new Dictionary<string, float>();

    private static AudioSource msSourceSound = null;

    private static bool mIsJump = false;

    public static string PushChannelURI = string.Empty;

    private GameApp()
    {
    }

    private uint tssGameId
    {
        get
        {
            if (CommonSettings.ServerType == EChannelType.Android_Tencent_China)
            {
                return 1060;
            }
            else if (CommonSettings.IsKakaoChannel)
            {
                return 1060;
            }
            else
            {
                return 1060;
            }
        }
    }

    public static XInput Input
    {
        get
        {
            return msInput;
        }
    }

    public static AccountSystem AccountSystem
    {
        get
        {
            return msKernelSystems[typeof(AccountSystem).Name] as AccountSystem;
        }
    }

    public static RankSystem RankSystem
    {
        get
        {
            return msKernelSystems[typeof(RankSystem).Name] as RankSystem;
        }
    }

    public static AchievementSystem AchievementSystem
    {
        get
        {
            return msKernelSystems[typeof(AchievementSystem).Name] as AchievementSystem;
        }
    }

    public static DailyQuestSystem DailyQuestSystem
    {
        get
        {
            return msKernelSystems[typeof(DailyQuestSystem).Name] as DailyQuestSystem;
        }
    }

    public static TaskSystem TaskSystem
    {
        get
        {
            return msKernelSystems[typeof(TaskSystem).Name] as TaskSystem;
        }
    }

    public static FriendSystem FriendSystem
    {
        get
        {
            return msKernelSystems[typeof(FriendSystem).Name] as FriendSystem;
        }
    }

    public static ReplaySystem ReplaySystem
    {
        get
        {
            return msKernelSystems[typeof(ReplaySystem).Name] as ReplaySystem;
        }
    }

    public static MailSystem MailSystem
    {
        get
        {
            return msKernelSystems[typeof(MailSystem).Name] as MailSystem;
        }
    }

    public static GameGui GameGui
    {
        get
        {
            return msKernelSystems[typeof(GameGui).Name] as GameGui;
        }
    }

    public static GameWorld GameWorld
    {
        get
        {
            return msKernelSystems[typeof(GameWorld).Name] as GameWorld;
        }
    }

    public static BattleSystem BattleSystem
    {
        get
        {
            return msKernelSystems[typeof(BattleSystem).Name] as BattleSystem;
        }
    }

    public static ActivitiesSystem ActivitiesSystem
    {
        get
        {
            return msKernelSystems[typeof(ActivitiesSystem).Name] as ActivitiesSystem;
        }
    }

    public static ShopSystem ShopSystem
    {
        get
        {
            return msKernelSystems[typeof(ShopSystem).Name] as ShopSystem;
        }
    }

    public static GuildSystem GuildSystem
    {
        get
        {
            return msKernelSystems[typeof(GuildSystem).Name] as GuildSystem;
        }
    }

    public static ChatSystem ChatSystem
    {
        get
        {
            return msKernelSystems[typeof(ChatSystem).Name] as ChatSystem;
        }
    }

    public static HeroSystem HeroSystem
    {
        get
        {
            return msKernelSystems[typeof(HeroSystem).Name] as HeroSystem;
        }
    }

    public static SignSystem SignSystem
    {
        get
        {
            return msKernelSystems[typeof(SignSystem).Name] as SignSystem;
        }
    }

    public static ItemSystem ItemSystem
    {
        get
        {
            return msKernelSystems[typeof(ItemSystem).Name] as ItemSystem;
        }
    }

    public static MedalDanSystem MedalDanSystem
    {
        get
        {
            return msKernelSystems[typeof(MedalDanSystem).Name] as MedalDanSystem;
        }
    }

    public static BlackMarketSystem BlackMarketSystem
    {
        get
        {
            return msKernelSystems[typeof(BlackMarketSystem).Name] as BlackMarketSystem;
        }
    }

    public static OrnamentSystem OrnamentSystem
    {
        get
        {
            return msKernelSystems[typeof(OrnamentSystem).Name] as OrnamentSystem;
        }
    }

    public static GMSystem GMSystem
    {
        get
        {
            return msKernelSystems[typeof(GMSystem).Name] as GMSystem;
        }
    }

    public static MagicBeanSystem MagicBeanSystem
    {
        get
        {
            return msKernelSystems[typeof(MagicBeanSystem).Name] as MagicBeanSystem;
        }  
    }

    public static TechSystem TechSystem
    {
        get
        {
            return msKernelSystems[typeof(TechSystem).Name] as TechSystem;
        }
    }

    public static FormationSystem FormationSystem
    {
        get
        {
            return msKernelSystems[typeof(FormationSystem).Name] as FormationSystem;
        }
    }

    public static NetClientImpl Client
    {
        get
        {
            return msClient;
        }

        set
        {
            msClient = value;
        }
    }

    public static ResLoader ResLoader
    {
        get
        {
            return msResLoader;
        }
    }

    public static int GameSystemTime
    {
        get
        {
            int _time = msGameSystemTime + (int)Time.realtimeSinceStartup;
            try
			{
                if (_time <= 0)
                {
                    throw new Exception( "Get game system time is invalid:" + _time);
                }
            }
			catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
            return _time;
        }

        set
        {
            try
            {
                int _time = value - (int)Time.realtimeSinceStartup;
                if (_time <= 0)
                {
                    throw new Exception("Set game system time is invalid:" + _time);
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
            msGameSystemTime = value - (int)Time.realtimeSinceStartup;
            GameWorld.mLastHandleTime = GameSystemTime;
        }
    }

    public static WWWFileHandle WWWFileHandle
    {
        get
        {
            return msWWWFileHandle;
        }
        set
        {
            msWWWFileHandle = value;
        }
    }

    public static Pay Pay
    {
        get
        {
            return msPay;
        }
        set
        {
            msPay = value;
        }
    }

    public static string IP
    {
        get { return mIP; }
        set { mIP = value; }
    }

    public static int Port
    {
        get { return mPort; }
        set { mPort = value; }
    }

    public static string ClientAddress
    {
        get { return mClientAddress; }
    }

    private static bool ms_enableFreeResourceFromAD = false;
    public static bool EnableFreeResourceFromAD
    {
        get { return ms_enableFreeResourceFromAD; }
        set { ms_enableFreeResourceFromAD = value; }
    }

    private static bool ms_enableKakaoFriend = false;
    public static bool EnableKakaoFriend
    {
        get { return ms_enableKakaoFriend; }
        set { ms_enableKakaoFriend = value; }
    }

    private static bool ms_enableGameCDKey = false;
    public static bool EnableGameCDKey
    {
        get { return ms_enableGameCDKey; }
        set { ms_enableGameCDKey = value; }
    }

    private static UInt16 ms_getFreeCrystalCount = 0;
    public static UInt16 GetFreeCrystalCount
    {
        get { return ms_getFreeCrystalCount; }
        set { ms_getFreeCrystalCount = value; }
    }

    private static UInt16 ms_getFreeEnergyCount = 0;
    public static UInt16 GetFreeEnergyCount
    {
        get { return ms_getFreeEnergyCount; }
        set { ms_getFreeEnergyCount = value; }
    }

    private static UInt16 ms_currentAdType = 0;
    public static UInt16 CurrentAdType
    {
        get { return ms_currentAdType; }
        set { ms_currentAdType = value; }
    }

    private static UInt16 ms_refuseGuildRecommendCount = 0;
    public static UInt16 RefuseGuildRecommendCount
    {
        get { return ms_refuseGuildRecommendCount; }
        set { ms_refuseGuildRecommendCount = value; }
    }

    private static bool ms_couldRecommendGuild = false;
    public static bool CouldRecommendGuild
    {
        get { return ms_couldRecommendGuild; }
        set { ms_couldRecommendGuild = value; }
    }

    private Action TickHandler = null;

    public static FireBaseController FireBaseController { get { return msFBController; } }    

    #endregion Member Variables

    #region Implicit Methods


    void Awake()
    {
        msInstance = null;
        msGameState = EGameState.Initial;

        // Create all system
        msKernelSystems = new Dictionary<string, KernelSystem>();
        msInput = new XInput();
        msKernelSystems[typeof(GameGui).Name] = new GameGui();
        msKernelSystems[typeof(AccountSystem).Name] = new AccountSystem();
        msKernelSystems[typeof(RankSystem).Name] = new RankSystem();
        msKernelSystems[typeof(AchievementSystem).Name] = new AchievementSystem();
        msKernelSystems[typeof(DailyQuestSystem).Name] = new DailyQuestSystem();
        msKernelSystems[typeof(ReplaySystem).Name] = new ReplaySystem();
        msKernelSystems[typeof(MailSystem).Name] = new MailSystem();
        msKernelSystems[typeof(GameWorld).Name] = new GameWorld();
        msKernelSystems[typeof(BattleSystem).Name] = new BattleSystem();
        msKernelSystems[typeof(ActivitiesSystem).Name] = new ActivitiesSystem();
        msKernelSystems[typeof(FriendSystem).Name] = new FriendSystem();
        msKernelSystems[typeof(TaskSystem).Name] = new TaskSystem();
        msKernelSystems[typeof(ShopSystem).Name] = new ShopSystem();
        msKernelSystems[typeof(GuildSystem).Name] = new GuildSystem();
        msKernelSystems[typeof(ChatSystem).Name] = new ChatSystem();
        msKernelSystems[typeof(HeroSystem).Name] = new HeroSystem();
        msKernelSystems[typeof(SignSystem).Name] = new SignSystem();
        msKernelSystems[typeof(ItemSystem).Name] = new ItemSystem();
        msKernelSystems[typeof(MedalDanSystem).Name] = new MedalDanSystem();
        msKernelSystems[typeof(BlackMarketSystem).Name] = new BlackMarketSystem();
        msKernelSystems[typeof(OrnamentSystem).Name] = new OrnamentSystem();
        msKernelSystems[typeof(GMSystem).Name] = new GMSystem();
        msKernelSystems[typeof(MagicBeanSystem).Name] = new MagicBeanSystem();
        msKernelSystems[typeof(TechSystem).Name] = new TechSystem();
        msKernelSystems[typeof(FormationSystem).Name] = new FormationSystem();

        msGameDelegate = new GameDelegate();
        XLuaHolder.Init();

        Application.LoadLevelAdditiveAsync("LoadingSD");
        CommonSettings.InitCommonSettings();
        if (!GAController.Instance.mIsCreateFile)
        {
            GAController.Instance.SaveFile();
        }

        msInstance = this;
		InitPush();
        msInput.Init();
        if (CommonSettings.ServerType == EChannelType.Self_Android
            || CommonSettings.ServerType == EChannelType.Self_Ios
            || CommonSettings.ServerType == EChannelType.PC)
        {
            ThridManager.Ins.initGooglePlay();
            FBController.Init();
        }

        MCLog.ReportLoginBegin(EReportLogin.LoginStart);

        LocalSaved.Instance.LoadFile();
        LoadLanguage();
        ReplaceUI.Replace();
        if (string.IsNullOrEmpty(mIP) || mPort == 0)
        {
            if (CommonSettings.ServerURL.Length > 0)
            {
                if (!NetClientImpl.GetIPAddressFromUrl(CommonSettings.ServerURL, out mIP))
                {
                    mIP = LocalSaved.Instance.IP;
                }
            }
            else
            {
                mIP = LocalSaved.Instance.IP;
            }

            mPort = CommonSettings.Port;
        }
        if (string.IsNullOrEmpty(mIP))
        {
            mIP = CommonSettings.IP;
            mPort = CommonSettings.Port;
        }
        else
        if (mIP.Contains("*"))
        {
            string[] str = mIP.Split('*');
            mIP = str[0];
            mPort = int.Parse(str[1]);
            if (str.Length > 2 && !string.IsNullOrEmpty(str[2]))
            {
                CommonSettings.ClientVer = str[2];
            }
        }

        // Create Net Client
        if (msClient != null)
        {
            msClient.CloseConnectionWithoutRetry();
        }
        msClient = new NetClientImpl();
        msClient.Initialize(mIP, mPort);

        InitMsgHandler();

        // Init all system
        foreach (var system in msKernelSystems.Values)
        {
            system.Init();
        }

        msResLoader = gameObject.GetComponent<ResLoader>();
        msWWWFileHandle = gameObject.GetComponent<WWWFileHandle>();
        msFBController = gameObject.GetComponent<FireBaseController>();
        msPay = gameObject.GetComponent<Pay>();
        InitAudio();


        ShowStartPage();
        SetSystemSetting();
        Time.timeScale = 1;
    }

    void Update()
    {
        if (msGameState == EGameState.Quiting)
        {
            return;
        }

        if ((mUnloadAssetTime -= Time.deltaTime) <= 0f)
        {
            if (GameGui.IsOpenUi(EUiPanel.MainMenu))
            {
                mUnloadAssetTime = 300f;
            }
            else
            {
                mUnloadAssetTime = 5f;
            }
        }

        msInput.Update(Time.deltaTime);
        foreach (var system in msKernelSystems.Values)
        {
            system.Update(Time.deltaTime);
        }

        if (msClient != null)
        {
            msClient.Update();
        }

        if (TickHandler != null)
        {
            TickHandler();
        }

        if (UnityEngine.Input.GetKeyDown(KeyCode.A))
        {
            OnApplicationPause(true);
        }
        else if (UnityEngine.Input.GetKeyDown(KeyCode.B))
        {
            OnApplicationPause(false);
        }
    }

    void OnApplicationPause(bool isPause)
    {
        Debug.Log("OnApplicationPause : " + isPause);
        if (!isPause)
        {
            if (GameSystemTime - mPauseTime < 0.5)
            {
                Debug.Log("time < 0.5");
            }
            else if (GameWorld.mIsPaying || GameWorld.mIsRate || FBController.isConnect || GPGSController.isConnect
                || mIsReplayKit || GameWorld.msPlayingAd || ThridManager.Ins.Purchasing)
            {
                Debug.Log(GameWorld.mIsPaying + "_" + GameWorld.mIsRate + "_" + FBController.isConnect + "_" + GPGSController.isConnect
                    + "_" + mIsReplayKit + "_" + GameWorld.msPlayingAd + "_" + ThridManager.Ins.Purchasing);
                GameWorld.mLastHandleTime = GameSystemTime;
                GameWorld.mIsPaying = false;
                GameWorld.mIsRate = false;
                FBController.isConnect = false;
                GPGSController.isConnect = false;
                mIsReplayKit = false;
                GameWorld.msPlayingAd = false;
                ThridManager.Ins.Purchasing = false;
                Debug.Log("Pause third ");
            }
            else if (GameSystemTime - mPauseTime > 10)
            {
                GameWorld.mIsCanReconnect = false;
                GameGui.ClearReconnect();
                mIP = string.Empty;
                mIsJump = false;
                Debug.LogError("time out ReloadLevel");
                ReloadLevel();
            }
        }
        else
        {
            if (msClient != null)
            {
                msClient.Update();
            }
            mPauseTime = GameSystemTime;
        }
    }

    public static void ResetReloadPoint()
    {
        GameWorld.mIsPaying = false;
        GameWorld.mIsRate = false;
        FBController.isConnect = false;
        GPGSController.isConnect = false;
        mIsReplayKit = false;
        GameWorld.msPlayingAd = false;
        ThridManager.Ins.Purchasing = false;
    }

    void OnDisable()
    {
        GameWorld.RemoveAdHandlers();
    }

    void OnDestroy()
    {
        Debug.Log("gAMEAPP DESTORY");
    }

    public void OnApplicationQuit()
    {
        Debug.Log("OnApplicationQuit");
        msGameState = EGameState.Quiting;
        if (BattleSystem.CurrentStage == null)
        {
            msClient.SendFlush();
        }
        msInput.Quit();

        // Quit all system in reverse order
        List<KernelSystem> systems = new List<KernelSystem>(msKernelSystems.Values);
        systems.Reverse();
        foreach (var system in systems)
        {
            system.Quit();
        }

        msResLoader.Quit();
        msClient.Finalize();
        Resources.UnloadUnusedAssets();
    }

    private void SetSystemSetting()
    {
        Application.targetFrameRate = 30;
        if (SystemInfo.systemMemorySize < 128 && SystemInfo.systemMemorySize >= 0)
        {
            QualitySettings.masterTextureLimit = 3;
        }
        else if (SystemInfo.systemMemorySize < 256 && SystemInfo.systemMemorySize >= 128)
        {
            QualitySettings.masterTextureLimit = 2;
        }
        else if (SystemInfo.systemMemorySize < 1024 && SystemInfo.systemMemorySize >= 256)
        {
            QualitySettings.masterTextureLimit = 1;
        }
        else
        {
            QualitySettings.masterTextureLimit = 0;
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        NormalSpeed();
    }

    #endregion Implicit Methods

    #region Interface Implementations

    public WindowAnnouncements WindowAnnouncements 
    {
        get 
        {
            if (mWindowAnnouncements == null)
            {
                mWindowAnnouncements = GameObject.Find("UI Root").transform.FindChild("UIPanel/WindowAnnouncements").GetComponent<WindowAnnouncements>();
            }
            return mWindowAnnouncements;
        }
    }
    private IEnumerator LoadNotice()
    {
        GameObject root = GameObject.Find("UI Root");
        while (root.transform.FindChild("UIPanel/WindowAnnouncements") == null)
        {
            yield return new WaitForSeconds(0.5f);
        }

        if (LocalSaved.Instance.NoticeDay != DateTime.Now.Day)
        {
            StringBuilder sb = new StringBuilder();
            string url = sb.AppendFormat(CommonSettings.NoticeURL, (int)msLanguage +"").ToString();
            Debug.Log("URL:" + url);
            MCLog.ReportLoginBegin(EReportLogin.GetNotice);
            msInstance.DownLoadText(url, delegate(string content)
            {
                Debug.Log("Content:" + content);
                MCLog.ReportLogin(EReportLogin.GetNotice, 1, 1, string.Empty);
                if (content.Length > 0)
                {
                    JsonData node = JsonMapper.ToObject(content);
                    if (node.ContainsKey("notices"))
                    {
                        JsonData tempNode = node["notices"];
                        CommonSettings.NoticeCDN = (string)node["root"];
                        if (tempNode.IsArray)
                        {
                            List<LoginNoticeInfo> loginNotices = new List<LoginNoticeInfo>();
                            for (int i = 0; i < tempNode.Count; i++)
                            {
                                JsonData subNode = tempNode[i];
                                LoginNoticeInfo info = JsonMapper.ToObject<LoginNoticeInfo>(subNode.ToJson());
                                if (info.channel == -1 && info.country == -1) {
                                    loginNotices.Add(info);
                                } else if (info.channel == -1 && info.country == LocalSaved.Instance.Flag) {
                                    loginNotices.Add(info);
                                } else if (info.channel == LocalSaved.Instance.PlatformLoginChannel && info.country == -1) {
                                    loginNotices.Add(info);
                                } else if (info.channel == LocalSaved.Instance.PlatformLoginChannel && info.country == LocalSaved.Instance.Flag) {
                                    loginNotices.Add(info);
                                }
                            }
                            if (loginNotices.Count > 0)
                            {
                                StartCoroutine(DownloadNotices(loginNotices));
                            }
                        }
                    }
                }
            });
        }
    }

    private IEnumerator DownloadNotices(List<LoginNoticeInfo> tipsNotices)
    {
        foreach (LoginNoticeInfo info in tipsNotices)
        {
            string url = string.Format("{0}{1}/{2}.txt", CommonSettings.NoticeCDN, info.notice_id, (int)msLanguage);
            Debug.Log("download url:" + url);
            msInstance.DownLoadTextCustom(url , delegate(string content,object obj)
            {
                LoginNoticeInfo loginNotice = (LoginNoticeInfo)obj;
                loginNotice.isLoad = true;
                loginNotice.content = content;
            }, info);
        }
        bool isLoadOver = false;
        while (!isLoadOver)
        {
            bool finishAll = true;
            foreach (LoginNoticeInfo notice in tipsNotices)
            {
                if (!notice.isLoad)
                {
                    finishAll = false;
                }
            }
            isLoadOver = finishAll;
            yield return new WaitForSeconds(0.5f);
        }

        this.WindowAnnouncements.InitInfo(tipsNotices);

    }
    #endregion Interface Implementations

    #region Other Methods

    /// <summary>
    /// 显示网络错误OK提示框，显示错误  
    /// </summary>
    private void OnNetError()
    {
        if (msClient.IsNetError() && GameWorld.mIsCanReconnect && GameGui.mIsShowNetErrorView)
        {
            GameGui.OpenUI(EUiPanel.NetError);
        }
    }

    private void OnGetClientAddress(string address)
    {
        mClientAddress = address;
    }

    private void OnNetPing()
    {
        SendPing();
    }
    public void ShowPalaceLevelUp(int level)
    {
        StartCoroutine(ShowPalaceLevelUpCor(level));
    }

    private IEnumerator ShowPalaceLevelUpCor(int level)
    {
        while (GameGui.IsOpenUi(EUiPanel.Curtain))
        {
            yield return new WaitForSeconds(0.2f);
        }
        XTable msg = new XTable();
        msg["level"] = level;

        GameGui.OpenUI(EUiPanel.LevelUP, msg);
        PlaySound("Music/Music_CastleLevelUP");
    }

    public static string GetGameTip(string gameTip)
    {
        return Localization.Get(gameTip);
    }

    public static GameObject InstantiatePrefab(string prfabPath)
    {
        UnityEngine.Object prefab = LoadPrefab(prfabPath);
        if (prefab != null)
        {
            return UnityEngine.Object.Instantiate(prefab) as GameObject;
        }
        return null;
    }

    public static GameObject InstantiatePrefab(string groupName, string prfabName, bool isAutoPlay = false)
    {
        UnityEngine.Object prefab = LoadPrefab(groupName, prfabName, isAutoPlay);
        if (prefab != null)
        {
            return UnityEngine.Object.Instantiate(prefab) as GameObject;
        }
        return null;
    }

    public static UnityEngine.Object LoadPrefab(string prfabPath)
    {
        int index = prfabPath.LastIndexOf('/');
        string groupName = prfabPath.Substring(0, index + 1);
        string prfabName = prfabPath.Substring(index + 1);
        return LoadPrefab(groupName, prfabName, false);
    }

    public static UnityEngine.Object LoadPrefab(string groupName, string prfabName, bool isAutoPlay = false)
    {
        if (string.IsNullOrEmpty(prfabName))
        {
            return null;
        }
        if (groupName[groupName.Length - 1] != '/')
        {
            groupName += "/";
        }
        UnityEngine.Object prefab = Resources.Load(groupName + prfabName);
        if (prefab != null && !isAutoPlay)
        {
            GameObject go = (GameObject)prefab;
            if (go.GetComponent<Animation>() != null)
            {
                go.GetComponent<Animation>().playAutomatically = false;
            }
            return go;
        }
        if (prefab != null && isAutoPlay)
        {
            GameObject go = (GameObject)prefab;
            if (go.GetComponent<Animation>() != null)
            {
                go.GetComponent<Animation>().playAutomatically = true;
            }
            return go;
        }
        return prefab;
    }

    public NGController GetNGController()
    {
        return gameObject.GetComponent<NGController>();
    }

    public static void Pause()
    {
        CommonSettings.Pause = true;
    }

    public static void Resume()
    {
        CommonSettings.Pause = false;
    }

    public static void DoubleSpeed()
    {
        Time.timeScale = 2f;
    }

    public static void TribleSpeed()
    {
        Time.timeScale = 3f;
    }

    public static void NormalSpeed()
    {
        Time.timeScale = 1f;
    }

    #region Audio

    private void InitAudio()
    {
        mSourceMusic.volume = LocalSaved.Instance.MusicVolume / 100f;
        mSourceSound.volume = LocalSaved.Instance.SoundVolume / 100f;
    }

    private static AudioSource mSourceMusic
    {
        get
        {
            if (msSourceMusic == null)
            {
                msSourceMusic = XUtility.FindOrCreateComponent<AudioSource>(msInstance.gameObject);
            }
            return msSourceMusic;
        }
    }

    public static void PlayMusic(string musicName, bool loop = true)
    {
        Debug.Log("PlayMusic : " + musicName);
        AudioClip clip = Resources.Load("Audio/Music/" + musicName) as AudioClip;
        if (clip != null)
        {
            mSourceMusic.loop = loop;
            mSourceMusic.clip = clip;
            mSourceMusic.Play();
        }
    }

    public static void SetMusicVolume(float volume)
    {
        mSourceMusic.volume = volume;
        LocalSaved.Instance.MusicVolume = (int)(volume * 100f);
        LocalSaved.Instance.SavedFile();
    }

    public static void StopMusic()
    {
        mSourceMusic.Stop();
    }

    private static AudioSource mSourceSound
    {
        get
        {
            if (msSourceSound == null)
            {
                GameObject soundObj = XUtility.FindGameObjectInChildren(msInstance.gameObject, "Sound");
                msSourceSound = XUtility.FindOrCreateComponent<AudioSource>(soundObj);
            }
            return msSourceSound;
        }
    }

    public static void PlaySound(string soundName)
    {
        AudioClip clip = Resources.Load("Audio/" + soundName) as AudioClip;
        if (clip != null)
        {
            float now = Time.realtimeSinceStartup;
            float lastTime = 0f;
            float interval = 0f;
            if (msSounds.TryGetValue(soundName, out lastTime))
            {
                interval = now - lastTime;
                if (interval > clip.length)
                {
                    msSounds[soundName] = now;
                    mSourceSound.PlayOneShot(clip);
                }
            }
            else
            {
                msSounds[soundName] = now;
                mSourceSound.PlayOneShot(clip);
            }
        }
    }

    public static void SetSoundVolume(float volume)
    {
        mSourceSound.volume = volume;
        LocalSaved.Instance.SoundVolume = (int)(volume * 100f);
        LocalSaved.Instance.SavedFile();
    }

    #endregion

    #region AssetBundle

    public static AssetBundle GetBundle(EBundleName name)
    {
        if (!msBundles.ContainsKey(name))
        {
            return null;
        }
        return msBundles[name];
    }

    public static AssetBundle GetBundle(string name)
    {
        name = name.Replace(".assetbundle", string.Empty);
        EBundleName bundleName = (EBundleName)Enum.Parse(typeof(EBundleName), name);
        if (!msBundles.ContainsKey(bundleName))
        {
            return null;
        }
        return msBundles[bundleName];
    }

    public static void SetBundle(string name, AssetBundle bundle)
    {
        name = name.Replace(".assetbundle", string.Empty);
        EBundleName bundleName = (EBundleName)Enum.Parse(typeof(EBundleName), name);
        if (!msBundles.ContainsKey(bundleName))
        {
            msBundles.Add(bundleName, bundle);
        }
    }

    #endregion

    public static string GetCountryName(int CountryId)
    {
        SettingController setting = (SettingController)GameGui.GetUI(EUiPanel.Setting);
        if (GameWorld.PlayerTown.CountryNumber == 156 && CountryId == 158)
        {
            return "AA";
        }
        if (GameWorld.PlayerTown.CountryNumber == 158 && CountryId == 158)
        {
            return "TW";
        }
        if (GameWorld.PlayerTown.CountryNumber != 156 && GameWorld.PlayerTown.CountryNumber != 158 && CountryId == 158)
        {
            return "TW";
        }
        return ((ECountryCode)CountryId).ToString();
    }

    public static int GetCountryId(string CountryName)
    {
        ECountryCode code = (ECountryCode)Enum.Parse(typeof(ECountryCode), CountryName);
        return (int)code;
    }

    #region Get/Set
        public static int ReplayIDHash(string key, int prime)
        {
            int h, i;
            char[] text = key.ToCharArray();

            h = key.Length;
            for (i = 0; i < key.Length; ++i)
                h = (h << 4) ^ (h >> 28) ^ text[i];
            return (h % prime);
        }


        public void SetReplay(int ret) {
            LocalSaved.Instance.IsNativeReplayEnable = ret;
            LocalSaved.Instance.SavedFile();
        }

    /// <summary>
    /// 截图
    /// </summary>
    /// <param name="_width"></param>
    /// <param name="_height"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    public Texture2D ScreenShot(int _width, int _height, out string path)
    {
        RenderTexture rt = new RenderTexture(_width, _height, 24);
        Color32[] pix = null;

        //准备好截图相关储存器!  
        int width = rt.width;
        int height = rt.height;
        Texture2D main = new Texture2D(width, height, TextureFormat.RGB24, false);

        Camera.main.targetTexture = rt;

        //这里的Render主要是因为截图中不出现UI才加上的  
        Camera.main.Render();

        RenderTexture.active = rt;
        main.ReadPixels(new Rect(0, 0, width, height), 0, 0);

            pix = main.GetPixels32();

        main.SetPixels32(pix);
        main.Apply();

        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(rt);
        path = string.Empty;
        return main;
    }
    
    #endregion

    #region 临时弹框方法


    /// <summary>
    /// 开启协程，等待Gui开启(用于弹框等...)
    /// </summary>
    /// <param name="msg"></param>
    public void StartTipsPromocode(XTable msg)
    {
        StartCoroutine(TipsPromocode(msg));
    }


    private IEnumerator TipsPromocode(XTable msg)
    {
        while (NGController.mIsNGing || GameWorld.PlayerTown == null)
        {
            yield return new WaitForSeconds(5);
        }
        GameGui.OpenUI(EUiPanel.WindowOneButton, msg);
    }

    private void OnGetIOSDeviceToken(string token) {
        if (String.IsNullOrEmpty(token))
        {
            Debug.Log("Empty ios device token...");
        }
        else
        {
            Debug.Log("Get ios device token: " + token);
        }
        iosDeviceToken = token;
    }

    public static int GetDeviceNetEnvironment()
    {
        string env = UtilsProxy.GetNetEnvironment();
        int ret = 0;
        //RECEIVED = 0:未知；1:WiFi;2:2G;3:3G;4:4G
        if (string.Equals(env, "wifi", StringComparison.InvariantCultureIgnoreCase))
        {
            ret = 1;
        }
        else if (string.Equals(env, "4g", StringComparison.InvariantCultureIgnoreCase))
        {
            ret = 4;
        }
        else if (string.Equals(env, "3g", StringComparison.InvariantCultureIgnoreCase))
        {
            ret = 3;
        }
        else if (string.Equals(env, "2g", StringComparison.InvariantCultureIgnoreCase))
        {
            ret = 2;
        }
        return ret;
    }


    #endregion

    #region 工具方法
    public bool ShouldOpenActivityAutomatically() {
        bool ret = false;
        if (string.IsNullOrEmpty(LocalSaved.Instance.ActivityAutomaticTime))
        {
            LocalSaved.Instance.ActivityAutomaticTime = DateTime.UtcNow.ToString("yyyy/MM/dd");
            LocalSaved.Instance.SavedFile();
            ret = true;
        }
        else
        {
            DateTime time = System.Convert.ToDateTime(LocalSaved.Instance.ActivityAutomaticTime);
            ret = DateTime.UtcNow.Date != time.Date;
            if (ret)
            {
                LocalSaved.Instance.ActivityAutomaticTime = DateTime.UtcNow.ToString("yyyy/MM/dd");
                LocalSaved.Instance.SavedFile();
            }

        }
        return ret;
    }

    public static void PrintTime(string key = "")
    {
        Debug.Log("------ " + key + " : " + Time.realtimeSinceStartup + " ---------");
    }

    public static void ScreenPrint(string msg)
    {
    }

    /// <summary>
    /// A statistics event: its code and one value. No statistics service is here, so the event is
    /// only written to the log.
    /// </summary>
    public static void SendEventAction(int eventId, int value)
    {
        MCLog.Log("EventAction " + eventId + ": " + value);
    }

    #endregion

    #region 协成回调（延迟调用）

    public void LateExcute(float times, Action action)
    {
        StartCoroutine(LateExcuteCoroutine(times, action));
    }

    private IEnumerator LateExcuteCoroutine(float times, Action action)
    {
        yield return new WaitForSeconds(times);
        if (action != null)
        {
            action();
        }
    }
    #endregion

    #region Capture ScreenShot
    
    public void CaptureScreen(Action<byte[]> onCapture)
    {
        StartCoroutine("CaptureScreenAfterRenderFrame", onCapture);
    }

    IEnumerator CaptureScreenAfterRenderFrame(Action<byte[]> onCapture)
    {
        yield return new WaitForEndOfFrame();
        try
        {
            Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0); //读取屏幕像素信息并存储为纹理数据，
            texture.Apply();
            if (onCapture != null)
            {
                onCapture(texture.EncodeToPNG());
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("Error when capture screen:" + ex.Message);
        }
        
    }

    #endregion

 

    public void OnTssUserLogin(string openId)
    {
        Debug.Log("tss login:" + openId);
    }

    public void StartTssUpdate()
    {
    }

    #endregion Other Methods
}
