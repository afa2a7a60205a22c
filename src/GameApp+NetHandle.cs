using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;
using Sproto;
using SprotoType;
using System.IO;
using System.Text;
using BestHTTP;
using UnityEngine.SceneManagement;
#if UNITY_IOS
using ReplayKitBinding;
#endif
#if !UNITY_IOS
#endif

/// <summary>
/// 网络相关的处理
/// </summary>
public partial class GameApp : MonoBehaviour
{
    #region Member Variable
    private bool isReceiveHttpCheckVersion;
    private bool isSuccessHttpCheckVersion;
    #endregion

    #region Member Function

    public static void SendServerXtable(MSerialize message, ECaslteProtoID id)
    {
        if (message != null && msClient != null)
        {
            msClient.Send(message, id);
        }
    }

    public static void SendToServer(Sproto.SprotoTypeBase obj, int id)
    {
        if (msClient != null)
        {
            if (obj != null)
            {
                Debug.Log(string.Format("<color=green>Send : " + obj.GetType() + "</color> {0}",
                    "(" + id + "," + Time.realtimeSinceStartup + "):" + obj.ToString()));
            }
            else
            {
                Debug.Log(string.Format("<color=green>Send : </color> {0}",
                    string.Format("({0}, {1}) without request data.", id, Time.realtimeSinceStartup)));
            }
            msClient.Send(obj, id);
        }
    }

    public void SendServerLater(Sproto.SprotoTypeBase obj, int id)
    {
        msInstance.StartCoroutine(SendServerIenumerator(obj, id));
    }

    public void SendServerLater(MSerialize message, ECaslteProtoID id)
    {
        msInstance.StartCoroutine(SendServer(message, id));
    }

    private IEnumerator SendServer(MSerialize message, ECaslteProtoID id)
    {
        while (msClient == null || !msClient.IsConnected())
        {
            yield return new WaitForSeconds(0.1f);
        }
        Debug.LogError("-->Send later " + id);
        SendServerXtable(message, id);
    }

    private IEnumerator SendServerIenumerator(Sproto.SprotoTypeBase obj, int id)
    {
        while (msClient == null || !msClient.IsConnected())
        {
            yield return new WaitForSeconds(0.1f);
        }
        Debug.LogError("-->Send later " + id);
        SendToServer(obj, id);
    }

    public void SendPing()
    {
        Debug.Log("<color=green>Ping</color>");
        SprotoType.Ping.request request = new SprotoType.Ping.request();
        request.timestamp = GameSystemTime;
        msClient.Send(request, Protocol.Ping.Tag);
    }

    public void ReceivePing(Sproto.SprotoTypeBase body)
    {
        SprotoType.Ping.response response = (SprotoType.Ping.response)body;
    }
    private void DelayPingHandler(Sproto.SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }
        SendToServer(body, Protocol.DelayPing.Tag);
    }

    [Obsolete("Version 1.3.1.1 discard this API", true)]
    private void CheckSignature()
    {
        if (!string.Equals(GameApp.mApkSign, UtilsProxy.GetSignature(), StringComparison.OrdinalIgnoreCase))
        {
            Application.Quit();
        }
    }

    public void StartReConnect()
    {
        StartCoroutine("ReConnect");
    }

    private IEnumerator ReConnect()
    {
        yield break;
    }

    public static void ReloadLevel()
    {
        msInstance.TickHandler = null;
        NetConnection.ResetReconnectStatistics();
        NetConnection.EnableMessageChecking(false);
        if (msClient != null)
        {
            msClient.CloseConnectionWithoutRetry();
            msClient.Finalize();
            msClient = null;
        }
        NGController.mIsNGing = false;
        NormalSpeed();
        SceneManager.LoadScene("Splash");
    }
    #endregion

    #region Download

    public void DownLoadImg(string imgURL, Action<Texture2D, object> action, int wight = 56, int height = 56, object obj = null)
    {
        if (imgURL.Length > 5)
        {
            Debug.Log("DownLoadImg ： " + imgURL);
            StartCoroutine(LoadImg(imgURL, action, wight, height, obj));
        }
    }

    private IEnumerator LoadImg(string urlIcon, Action<Texture2D, object> action, int wight, int height, object obj = null)
    {
        WWW url = new WWW(urlIcon);
        Texture2D texture = new Texture2D(wight, height);
        yield return url;
        url.LoadImageIntoTexture(texture);
        if (action != null)
        {
            action(texture, obj);
        }
    }

    public void DownLoadImg(string imgURL, Action<byte[], object> action, int wight = 56, int height = 56, object obj = null)
    {
        StartCoroutine(LoadImg(imgURL, action, wight, height, obj));
    }

    private IEnumerator LoadImg(string urlIcon, Action<byte[], object> action, int wight, int height, object obj = null)
    {
        WWW url = new WWW(urlIcon);
        yield return url;
        if (action != null)
        {
            action(url.bytes, obj);
        }
    }

    public void LoadLocalImg(string path, Action<Texture2D, Dictionary<string, object>> action, int wight, int height, Dictionary<string, object> objs)
    {
        StartCoroutine(ELoadLocalImg(path, action, wight, height, objs));
    }

    private IEnumerator ELoadLocalImg(string path, Action<Texture2D, Dictionary<string, object>> action, int wight, int height, Dictionary<string, object> objs)
    {
        byte[] bytes = null;
        bytes = File.ReadAllBytes(path);
        yield return null;
        Texture2D texture = new Texture2D(wight, height);
        texture.LoadImage(bytes);
        if (action != null)
        {
            action(texture, objs);
        }
    }

    public void DownLoadTextWWW(string textURL, Action<string> action)
    {
        StartCoroutine(LoadTextWWW(textURL, action));
    }

    private IEnumerator LoadTextWWW(string textURL, Action<string> action)
    {
        Debug.Log(textURL);
        if (string.IsNullOrEmpty(textURL))
        {
            yield break;
        }
        WWW url = new WWW(textURL);
        yield return url;
        if (action != null)
        {
            action(url.text);
            action = null;
        }
    }

    public void DownLoadTextCustom(string textURL, Action<string, object> action, object obj)
    {
        StartCoroutine(LoadText(textURL, null, null, action, obj));
    }

    public void DownLoadText(string textURL, Action<string> action, Action<int, string> actionError = null)
    {
        StartCoroutine(LoadText(textURL, action, actionError, null, null));
    }

    private IEnumerator LoadText(string textURL, Action<string> action, Action<int, string> actionError, Action<string, object> customAction = null, object obj = null)
    {
        Debug.Log("LoadText:" + textURL);
        if (string.IsNullOrEmpty(textURL))
        {
            yield break;
        }
        HTTPRequest request = new HTTPRequest(new Uri(textURL));
        request.Send();
        while (request.State < HTTPRequestStates.Finished)
        {
            yield return new WaitForSeconds(0.5f);
        }
        // A failed answer goes to actionError when the caller gave one; the others get an empty text.
        if (request.State == HTTPRequestStates.Finished && (request.Response.IsSuccess || actionError == null))
        {
            string text = string.Empty;
            if (request.Response.IsSuccess)
            {
                text = request.Response.DataAsText;
                if (string.IsNullOrEmpty(text))
                {
                    Debug.Log("not content.");
                }
            }
            if (action != null)
            {
                action(text);
                action = null;
            }
            if (customAction != null)
            {
                customAction(text, obj);
                customAction = null;
            }
        }
        else if (actionError != null)
        {
            // A request that got no answer (a connection error, a time-out) has no response: its state says why.
            actionError(request.Response != null ? request.Response.StatusCode : -1, request.Response != null ? request.Response.Message : request.State.ToString());
        }
    }

    public void DownLoadAsset(string AssertUrl, int Version, Action<AssetBundle> assetAction)
    {
        Debug.Log("地址：" + AssertUrl);
        StartCoroutine(LoadAsset(AssertUrl, Version, assetAction));
    }

    private IEnumerator LoadAsset(string Url, int Version, Action<AssetBundle> assetAction)
    {
        Debug.Log("开始下载");
        Debug.Log("Version+" + Version);
        WWW asset = WWW.LoadFromCacheOrDownload(Url, Version);
        yield return asset;
        Debug.Log("下载完成");
        AssetBundle assetBundle = asset.assetBundle;
        if (assetAction != null)
        {
            assetAction(assetBundle);
        }
    }

    private IEnumerator DownLoadAssetBundle(string url, string fileName)
    {
        WWW w = new WWW(url);
        yield return w;
        if (w.isDone)
        {
            byte[] bytes = w.bytes;
            int length = bytes.Length;
            CreateassetbundleFile(Application.persistentDataPath, fileName, bytes, length);
        }
    }

    private void CreateassetbundleFile(string path, string name, byte[] info, int length)
    {
        Stream stream;
        FileInfo fileInfo = new FileInfo(path + "//" + name);
        Debug.Log("CreateassetbundleFile:" + path + "//" + name);
        if (!fileInfo.Exists)
        {
            stream = fileInfo.Create();
            Debug.Log("Create:");
        }
        else
        {
            Debug.Log("Open:");
            return;
        }
        stream.Write(info, 0, length);
        stream.Close();
        stream.Dispose();
    }

    private IEnumerator LoadAssetbundleFromLocal(string path, string name)
    {
        print("file:///" + path + "/" + name);
        WWW w = new WWW("file:///" + path + "/" + name);
        yield return w;
        if (w.isDone)
        {
            mABCastle = UnityEngine.Object.Instantiate<AssetBundle>(w.assetBundle);
            Debug.Log("LoadAssetbundleFromLocal:" + mABCastle.LoadAllAssets().Length);
        }
    }

    #endregion

    #region For init game
    public static object InvokeFunction(string functionName, params object[] args)
    {
        if (mCurrentLuaFileName != ELuaFileName.ClientConfig)
        {
            mCurrentLuaFileName = ELuaFileName.ClientConfig;
            XLuaHolder.HoldString(msResLoader.GetLuaFile(ELuaFileName.ClientConfig + ".dat"), typeof(EClientConfig_FuncName));
        }
        return XLuaHolder.InvokeMember(functionName, args);
    }

    public void InitTemplateConfig()
    {
        PrintTime("开始加载配置文件");
        UserTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("UserTemplate.dat"));
        SkillTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("SkillTemplate.dat"));
        BuildTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("BuildTemplate.dat"));
        BuffTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("BuffTemplate.dat"));
        FacilityTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("FacilityTemplate.dat"));
        MonsterTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("MonsterTemplate.dat"));
        MonsterExtendTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("MonsterExtendTemplate.dat"));
        CastleTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("CastleTemplate.dat"));
        InvokeFunctionTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("InvokeFunctionTemplate.dat"));
        ShopTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("ShopTemplate.dat"));
        AttackTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("AttackTemplate.dat"));
        MagicTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("MagicTemplate.dat"));
        TechnologyTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("TechnologyTemplate.dat"));
        LevelTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("LevelTemplate.dat"));
        AchievementTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("AchievementTemplate.dat"));
        DailyQuestTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("DailyQuestTemplate.dat"));
        PassiveSkillTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("PassiveSkillTemplate.dat"));
        NPCCastleTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("NPCCastleTemplate.dat"));
        TaskTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("TaskTemplate.dat"));
        TaskGroupTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("TaskGroupTemplate.dat"));
        ExpeditionaryRewardTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("ExpeditionaryRewardTemplate.dat"));
        SocialShareTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("SocialShareTemplate.dat"));
        PayTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("PayTemplate.dat"));
        GuildBannerTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("GuildBannerTemplate.dat"));
        GuildTechTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("GuildTechTemplate.dat"));
        ColorTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("ColorTemplate.dat"));
        GuildPositionTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("GuildPositionTemplate.dat"));
        VIPTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("VIPTemplate.dat"));
        DailySignInRewardsTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("DailySignInRewardsTemplate.dat"));
        PlayerBuffTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("PlayerBuffTemplate.dat"));
        VIPPointProductTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("VIPPointProductTemplate.dat"));
        BoostTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("BoostTemplate.dat"));
        ConsumablesTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("ConsumablesTemplate.dat"));
        ClientItemTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("ClientItemTemplate.dat"));
        OrnamentTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("OrnamentTemplate.dat"));
        MedalDanTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("MedalDanTemplate.dat"));
        SummonAnimationTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("SummonAnimationTemplate.dat"));
        JimTreasureTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("JimTreasureTemplate.dat"));
        HeroAdventureTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("HeroAdventureTemplate.dat"));
        ExtendFacilityTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("ExtendFacilityTemplate.dat"));
        GameMasterTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("GameMasterTemplate.dat"));
        DirtyWordsTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("DirtyWordsTemplate.dat"));
        VideoADsTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("VideoADsTemplate.dat"));
        TechTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("TechTemplate.dat"));
        AlchemistTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("AlchemistTemplate.dat"));
        MonthCardTemplate.msInstance.LoadDataSheet(ResLoader.GetDataSheetFile("MonthCardTemplate.dat"));

        string localizationFile = "Localization_" + (int)msLanguage + ".txt";
        byte[] localizationData = msResLoader.GetRawData(localizationFile);
        if (localizationData != null)
        {
            ByteReader reader = new ByteReader(localizationData);
            Localization.LoadCSV(localizationData);
        }
        PrintTime("结束加载配置文件");
    }

    public void InitNetConfig()
    {
        object result = InvokeFunction(EClientConfig_FuncName.GetTableNetConfig.ToString());
        XTable netConfig = (XTable)result;
        if (netConfig != null && netConfig.Contains("PingTime") && netConfig.Contains("PingTimeout"))
        {
            float pingTime = netConfig.Float("PingTime");
            float pingTimeout = netConfig.Float("PingTimeout");
            Client.SetNetCheckingTime(pingTime, pingTimeout);
        }
    }

    private System.Collections.IEnumerator LoadLocalConfigVersion()
    {
        PrintTime("开始加载本地data_version");

        string uri = XFile.GetAssetURI("data_version" + ".lua", EStreamingAssetType.Lua);
        WWW www = new WWW(uri);
        yield return www;

        byte[] fileData = www.bytes;
        string str = Encoding.UTF8.GetString(fileData, 0, fileData.Length);
        mCurrentLuaFileName = ELuaFileName.DataVersion;
        XLuaHolder.HoldString(str, typeof(EDataVer_FuncName));
        CommonSettings.ConfigVer = (string)XLuaHolder.InvokeMember(EDataVer_FuncName.GetVersion.ToString());
		GameWorld.CheckDataFile();
        PrintTime("结束加载本地data_version");
    }
    
    public void StartCheckConfigVersion()
    {
        isReceiveHttpCheckVersion = false;
        isSuccessHttpCheckVersion = false;
        StartCoroutine(CheckConfigVersion());
    }

    private System.Collections.IEnumerator CheckConfigVersion()
    {
        PrintTime("开始http check_version");
        while (GameWorld.ConfigList == null)
        {
            yield return new WaitForSeconds(0.5f);
        }
        if(CommonSettings.CheckVersionUrl.Length==0)
        {
            GameWorld.SendVerDesc();
        }
        else
        {
            string checkUrlFinal = CommonSettings.CheckVersionUrl + "?";
            checkUrlFinal += "client_ver=" + CommonSettings.ClientVer;
            checkUrlFinal += "&lang=" + (int)msLanguage;
            checkUrlFinal += "&platform=" + CommonSettings.PlatFormString;
            checkUrlFinal += "&prerelease=" + (CommonSettings.IsPrePublish ? "1" : "0");
            checkUrlFinal += "&client_type=" + (int)CommonSettings.ServerType;
            checkUrlFinal += "&client_channel=" + (int)CommonSettings.ServerType;

            GameWorld.SetLoginLog(ELoginState.HttpCheckVersion, checkUrlFinal);         
            
            HttpCheckVersion(checkUrlFinal);
            yield return new WaitForSeconds(5);
            while (!isReceiveHttpCheckVersion)
            {
                if (!isSuccessHttpCheckVersion)
                {
                    MCLog.ReportLogin(EReportLogin.GetConfigJson, 0, -1, string.Empty);
                    HttpCheckVersion(checkUrlFinal);
                }
                else
                {
                    HttpCheckVersion(checkUrlFinal);
                    isSuccessHttpCheckVersion = false;
                }
                yield return new WaitForSeconds(5);
            }
        }
    }

    private void HttpCheckVersion(string checkUrlFinal)
    {
        MCLog.ReportLoginBegin(EReportLogin.GetConfigJson);
        msInstance.DownLoadText(checkUrlFinal, delegate(string text)
        {
            isSuccessHttpCheckVersion = true;
            if (isReceiveHttpCheckVersion)
            {
                Debug.Log("isReceiveHttpCheckVersion:true");
                return;
            }
            else
            {
                isReceiveHttpCheckVersion = true;
            }
            MCLog.ReportLogin(EReportLogin.GetConfigJson, 1, 1, string.Empty);
            GameWorld.SetLoginLog(ELoginState.HttpCheckVersion, "Finish");
            PrintTime("下载完成check_version内容");
            JsonData node = JsonMapper.ToObject(text);
            int code = (int)node["code"];
            string errorMsg = string.Empty;
            if (code != 0)
            {
                errorMsg = (string)node["err_info"];
                Debug.LogError(text);
				return;
            }
            //增加的是否显示公告
            if(node.ContainsKey("notice_url"))
            {
                string url = (string)node["notice_url"];
                CommonSettings.NoticeURL = url;
                StartCoroutine(LoadNotice());
            }
            int serverStatus = node.ContainsKey("server_status") ? (int)node["server_status"] : 0;
            if (serverStatus != 0)
			{
                GameGui.LoadingController.ShowServerMaintain(serverStatus.ToString());
				return;
			}
			int isClose = node.ContainsKey("client_status") ? (int)node["client_status"] : 0;
            if (isClose == 1 && !mIsJump)
            {
                mIsJump = true;
                IP = CommonSettings.BackupIP;
                Port = CommonSettings.BackupPort;
                GameApp.ReloadLevel();
                return;
            }
            int updateClient = node.ContainsKey("update_client") ? (int)node["update_client"] : 0;
            if (updateClient == 1)
            {
                string url = (string)node["client_url"];
                MailSystem.ClearReplayId();
                GameGui.LoadingController.ShowNewClientVersion(url);
                mIsNewVersion = false;
                return;
            }
            string dataVer = (string)node["data_ver"];
            mIsNewVersion = true;
            Debug.Log("GameApp.GameWorld.ConfigList.version" + GameWorld.ConfigList.version);
            if (node.ContainsKey("data_list_url"))
            {
                string dataUrl = (string)node["data_list_url"];
                string dataRootUrl = (string)node["data_root_url"];
                GameWorld.SetLoginLog(ELoginState.CheckUpdateFile, dataUrl);
                PrintTime("开始下载更新文件地址");
                CheckUpdateFile(dataUrl, dataRootUrl);
            }
            else
            {
                GameWorld.ConfigList.version = CommonSettings.ConfigVer;
                GameWorld.ConfigList.data.Clear();
                GameWorld.SaveConfigList();
                GameWorld.SendVerDesc();
            }
        },
        delegate(int code, string message) 
        {
            if (!isSuccessHttpCheckVersion)
            {
                MCLog.ReportLogin(EReportLogin.GetConfigJson, 0, code, code + ":" + message);
            }
            isSuccessHttpCheckVersion = true;
        });
    }

    private void CheckUpdateFile(string data_list_url, string data_root_url)
    {
        MCLog.ReportLoginBegin(EReportLogin.GetCheckUpFile);
        msInstance.DownLoadText(data_list_url, delegate(string resutlText)
        {
            PrintTime("结束下载更新文件地址");
            MCLog.ReportLogin(EReportLogin.GetCheckUpFile, 1, 1, string.Empty);
            GameWorld.SetLoginLog(ELoginState.CheckUpdateFile, "Finish");
            ConfigUpdateList cul = JsonMapper.ToObject<ConfigUpdateList>(resutlText);
            ResLoader.SetConfigInfo(cul.data, data_root_url);
            GameWorld.ConfigList = cul;
            GameWorld.SaveConfigList();
            GameWorld.SendVerDesc();
        }, delegate(int code, string message) 
        {
            MCLog.ReportLogin(EReportLogin.GetCheckUpFile, 0, code, code + ":" + message);
            CheckUpdateFile(data_list_url, data_root_url);
        });
    }

    private void ShowStartPage()
    {
        MCLog.ReportLogin(EReportLogin.LoginStart, 1, 1, string.Empty);
        StartCoroutine(LoadLocalConfigVersion());
        MCLog.ReportLoginBegin(EReportLogin.ConnGate);
        msClient.Connect(); 
        GameWorld.mIsCanReconnect = true;
        StartCoroutine(OpenLoadingPanel());
    }

    private IEnumerator OpenLoadingPanel()
    {
        while (true)
        {
            GameObject obj = GameObject.Find("LoadingSceneCamera");
            Debug.Log("Find LoadingSceneCamera : " + (obj != null));
            if (obj != null)
            {
                Debug.Log("LodingScene!!!!!!!!!!!!!!!!!!!!!!!");
                LoadingSceneControl = obj.GetComponent<LodingSceneControl>();
                GameGui.LoadingController.gameObject.SetActive(true);
                yield break;
            }
            else
            {
                Debug.Log("no find!");
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    public void LoadLanguage()
    {
        if (LocalSaved.Instance.Language == 0)
        {
            msLanguage = LanguageManager.GetDefaultLanguage();
            LocalSaved.Instance.Language =(int) msLanguage;
            LocalSaved.Instance.SavedFile();
            Debug.Log("加载默认语言" + msLanguage);
        }
        else
        {
            msLanguage =(LanguageType) LocalSaved.Instance.Language;
            Debug.Log("加载语言" + msLanguage);
        }
    }
    /// <summary>
    /// 绑定FB账号，验证返回的消息
    /// </summary>
    /// <param name="isSure"></param>
    public void FBLogin(bool isSure = false)
    {
        Debug.Log("FBLogin:" + isSure);
        var frdBindSend = new SprotoType.FriendBind.request()
        {
            id = FBController.mMe.mFBId,
            frd_type = 1,
        };
        GameApp.SendToServer(frdBindSend, Protocol.FriendBind.Tag);
    }
    public void OnFriendBind(Sproto.SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }
        SprotoType.FriendBind.response response = (SprotoType.FriendBind.response)body;
        int frdStatus = (int)response.result;
        Debug.Log("FBLogin result : " + frdStatus);
        switch (frdStatus)
        {
            case 2:
                GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
                break;
            default:
                Debug.LogError("friendBind is error .." + frdStatus);
                break;
        }
    }

    #region 第三方平台相关的方法

    /// <summary>
    /// 绑定设备Id
    /// </summary>
    public void BindDevice()
    {
    }

    private IEnumerator BindingDevice()
    {
        //轮询等到玩家到达3级
        while (AccountSystem.mAccountId == 0 ||
            (GameWorld.PlayerTown != null && GameWorld.PlayerTown.Palace.FacilityTemplate.Level < 3))
        {
            yield return new WaitForSeconds(5);
        }
    }

    public void OnSC_BindDevice(MSerialize body)
    {
    }
    #endregion

    private void InitPush()
	{
		// The push service hands this device's token to FireBaseController, on this object.
		PushService.Push.Register(gameObject);
	}

	public void InitializePush()
	{
		ThridManager.Ins.InitPush();
	}

    private void SendDeviceToken(string token)
    {
        if (string.IsNullOrEmpty(token))
        {
            Debug.Log("Device token is empty when PushBind.");
            return;
        }
        PushChannelURI = token;
        SendPushBind();
    }

    /// <summary>
    /// 推送相关的绑定操作
    /// </summary>
    public void SendPushBind()
    {
        if (LocalSaved.Instance.IsOpenPush == 0)
        {
            GameApp.SendToServer(new PushBind.request()
            {
                //Android、iOS都换成FireBase后展示
                device_addr = UnityEngine.PlayerPrefs.GetString("firebase_token"),
                platform = ((int)CommonSettings.ServerType).ToString(),
            }, Protocol.PushBind.Tag);
        }
        else
        {
            GameApp.SendToServer(new PushBind.request()
            {
                device_addr = string.Empty,
                platform = ((int)CommonSettings.ServerType).ToString(),
            }, Protocol.PushBind.Tag);
        }
    }



    #endregion
}
