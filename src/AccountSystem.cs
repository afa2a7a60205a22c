/*
 * Holds the client's account identity, a numeric id plus a token, and drives the server exchanges
 * for login, account creation, renaming and third-party binding. Init loads the id and token from
 * Account/AccountInfo.data. They are rewritten there whenever the server issues or confirms them,
 * and they are sent back in Login or PlatformLogin requests. Each login request raises
 * mIsStartLinsenlogin, and the matching response handler acts only while that flag is set,
 * clearing it first. LoginAccountSelf and the Bind methods store callbacks that a later server or
 * SDK response completes with a result code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Sproto;

public class AccountSystem : KernelSystem
{
    /// <summary>
    /// Server-assigned account id; 0 means none is known. It is loaded from disk, replaced by the
    /// Create, DeviceLogin and PlatformLogin responses, and reset to 0 by Clear.
    /// </summary>
    public int mAccountId = 0;
    /// <summary>
    /// Paired with mAccountId. IsRegistered treats any non-empty value as a registered account, so
    /// an empty token sends LoginAccountSelf down the account-creation path.
    /// </summary>
    public string mToken;
    /// <summary>
    /// Seconds accumulated toward the next 5-second connection check in Update.
    /// </summary>
    float mCurrentFrame = 0;

    /// <summary>
    /// Set to -1 when the server rejects a rename or a guest creation.
    /// </summary>
    public int mNameUsedTips;

    /// <summary>
    /// Raised by Update during a battle or while disconnected, and lowered once no stage is active
    /// and the client is connected again.
    /// </summary>
    bool mIsHasBattleSave = false;

    /// <summary>
    /// True while a login request is outstanding. Response handlers ignore replies while it is
    /// false, and OnSC_AccountLock clears it to drop a pending login.
    /// </summary>
    public bool mIsStartLinsenlogin;
    float mLinsenLoginTimeLeft;
    int mLinsenReLoginCount;
    /// <summary>
    /// Countdown in seconds to the next DelayReport. It starts at 300 and is reset to 300 after
    /// each report.
    /// </summary>
    float mStayOnlineTime = 5 * 60f;
    /// <summary>
    /// Name from the last rename request, kept so OnSC_CHANGENAME can apply it to the town once the
    /// server accepts.
    /// </summary>
    string mNewName = "";

    int mWarTime = 0;

    public OnPayed OnPayed;

    bool m_isGuest;

    public AccountSystem()
    {
        mAccountId = 0;
        mToken = string.Empty;
    }

    string mOpenId = string.Empty;
    /// <summary>
    /// Every assignment is persisted at once, even an unchanged value: it is copied to LocalSaved
    /// and the save file is written.
    /// </summary>
    public string OpenId
    {
        get { return mOpenId; }
        set
        {
            mOpenId = value;
            LocalSaved.Instance.OpenID = mOpenId;
            LocalSaved.Instance.SavedFile();
        }
    }

    public bool IsGuest
    {
        get { return m_isGuest; }
    }

    /// <summary>
    /// Always returns true, including when no account file exists and the fields keep their
    /// constructor defaults.
    /// </summary>
    public bool Init()
    {
        LoadLocalAccountInfo();

        return true;
    }

    /// <summary>
    /// Runs three independent timers: a 5-second battle and connection check, a 300-second SaveGA
    /// timer and a 5-minute DelayReport timer.
    /// </summary>
    public void Update(float elapsed)
    {
        mCurrentFrame += elapsed;

        // Every 5 seconds the flag is set. With no stage, or with an NpcDefense stage, it is set
        // only if the client is disconnected; any other battle type sets it unconditionally.
        if (mCurrentFrame >= 5.0f)
        {
            mCurrentFrame = 0.0f;
            if (GameApp.BattleSystem.CurrentStage == null
                || GameApp.BattleSystem.CurrentStage.Context.Settlement.BattleType == EBattleType.NpcDefense)
            {
                if (!GameApp.Client.IsConnected())
                {
                    mIsHasBattleSave = true;
                }
            }
            else
            {
                mIsHasBattleSave = true;
            }
        }

        // Checked every frame, not just on the 5-second tick, so the flag drops as soon as the
        // client is out of battle and connected.
        if (mIsHasBattleSave && GameApp.BattleSystem.CurrentStage == null
            && GameApp.Client != null && GameApp.Client.IsConnected())
        {
            mIsHasBattleSave = false;
        }

        // Counts up. Once 300 seconds have accumulated it restarts at 0 and SaveGA runs.
        mGATimeLeft += elapsed;
        if (mGATimeLeft >= 300f)
        {
            mGATimeLeft = 0f;

            SaveGA();
        }

        // Counts down with Unity's Time.deltaTime rather than the elapsed argument. When it goes
        // below zero it is reset to 300 seconds and one report is sent.
        mStayOnlineTime -= Time.deltaTime;
        if (mStayOnlineTime < 0)
        {
            mStayOnlineTime = 5 * 60f;

            
            // The report carries a single DelayInfo of dtype 3 whose value is
            // NetConnection.ReconnectTotal.
            SprotoType.DelayReport.request request = new SprotoType.DelayReport.request();
            List<SprotoType.debug.DelayInfo> delays = new List<SprotoType.debug.DelayInfo>();
            SprotoType.debug.DelayInfo delay = new SprotoType.debug.DelayInfo();
            delay.dtype = 3;
            delay.dvalue = NetConnection.ReconnectTotal;
            delays.Add(delay);
            request.delays = delays;
            GameApp.SendToServer(request, Protocol.DelayReport.Tag);
        }
    }

    public void Quit()
    {

    }

    /// <summary>
    /// Only the token is tested. An account id with an empty token counts as unregistered.
    /// </summary>
    public bool IsRegistered()
    {
        return !string.IsNullOrEmpty(mToken);
    }

    public void RegistAccount(string name)
    {
        GameApp.SendServerXtable(new CS_NewAccount
        {
            Identifer = name,
            LanguageType = LocalSaved.Instance.Language,
        }, ECaslteProtoID.PT_CS_NEWACCOUNT);
    }

    /// <summary>
    /// Overwrites the account file with id 0 and an empty token, so the next LoadLocalAccountInfo
    /// restores an unregistered state rather than the old account.
    /// </summary>
    public void Clear()
    {
        mAccountId = 0;
        mToken = string.Empty;

        XTable accountTable = new XTable();
        accountTable["AccountId"] = mAccountId;
        accountTable["CheckString"] = mToken;
        XFile.CreatePersisitentFile("Account/AccountInfo.data", XDataExchange.Lua.GetString(accountTable));
    }

    public int ChangeNameNum = 0;
    float mGATimeLeft = 0f;

    /// <summary>
    /// Filled from the ChangeNameCosts config table by matching the field names CostType and Cost.
    /// CostType is later cast to ECurrencyType.
    /// </summary>
    public class RenameCost
    {
        public int CostType;
        public int Cost;
    }

    /// <summary>
    /// A free rename (Cost 0) is sent straight away. Otherwise the player must hold enough of the
    /// cost currency, and the request goes out only from the confirm callback of the resource
    /// panel. The currency itself is deducted in OnSC_CHANGENAME after the server accepts.
    /// </summary>
    public void ChangeName(string newName)
    {
        var nameCost = GetChangeNameCost();
        if (nameCost.Cost == 0)
        {
            SendChangeName(newName);
        }
        else
        {
            var costType = (ECurrencyType)nameCost.CostType;
            var result = GameApp.GameWorld.PlayerTown.IsEnoughCurrency(costType,
                nameCost.Cost);

            if (!result)
            {
                // On a shortage, Crystal opens the crystal panel and Blood1 or HeroPiece shows a
                // tip. Any other currency type returns with no feedback.
                if (costType == ECurrencyType.Crystal)
                {
                    GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
                }
                else if (costType == ECurrencyType.Blood1)
                {
                    GameApp.GameGui.AddTips(ETipsType.NoMoreBlood);
                }

                if (costType == ECurrencyType.HeroPiece)
                {
                    GameApp.GameGui.AddTips(ETipsType.NoMoreHeroPiece);
                }
                return;
            }

            // Panel parameters are the text key, the currency type as an int, and the amount.
            XTable tb = new XTable();
            tb["Keys"] = "DragonUI_Rename_UseCrystal";
            tb["Type"] = (int)costType;
            tb["Number"] = nameCost.Cost;
            GameApp.GameGui.OpenUI(EUiPanel.WindowUseResources, tb, 
                delegate ()
                {
                    SendChangeName(newName);
                }
            );
        }
    }

    /// <summary>
    /// The price depends on ChangeNameNum, which OnSC_CHANGENAME increments after each accepted
    /// rename. The count is passed to the ChangeNameCosts config function, and its table is mapped
    /// onto RenameCost.
    /// </summary>
    public AccountSystem.RenameCost GetChangeNameCost()
    {
        XTable table = (XTable)GameApp.InvokeFunction(
            EClientConfig_FuncName.ChangeNameCosts.ToString(),
            ChangeNameNum);

        var nameCost = table.ToObject<AccountSystem.RenameCost>();

        return nameCost;
    }

    /// <summary>
    /// Sends the rename both as the XTable CS_ChangeName message and as the Sproto SetTownName
    /// request, then shows the wait panel that OnSC_CHANGENAME closes.
    /// </summary>
    private void SendChangeName(string newName)
    {
        GameApp.SendServerXtable(new CS_ChangeName
        {
            Name = newName,
        }, ECaslteProtoID.PT_CS_CHANGENAME);

        // The handler takes the name from this field, not from the response.
        mNewName = newName;

        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);

        GameApp.SendToServer(new SprotoType.SetTownName.request{
            name = mNewName}, Protocol.SetTownName.Tag);
    }

    /// <summary>
    /// Handles the SetTownName response. Code 0 applies the stored name, closes the naming and
    /// setting panels, credits the rename task, deducts the cost and advances ChangeNameNum. Any
    /// other code sets mNameUsedTips to -1.
    /// </summary>
    public void OnSC_CHANGENAME(SprotoTypeBase msg)
    {
        if (msg == null)
        {
            return;
        }
        var retdata = (SprotoType.SetTownName.response)msg;
        int errCode = (int)retdata.code;

        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);

        if (errCode == 0)
        {
            GameApp.GameWorld.PlayerTown.NickName = mNewName;

            GameApp.GameGui.CloseUI(EUiPanel.InputUserName);
            GameApp.GameGui.CloseUI(EUiPanel.Setting);
            GameApp.TaskSystem.AddPoint(ETaskType.Rename, 1, 1);

            // The cost is looked up again before ChangeNameNum is incremented, so it matches the
            // price quoted in ChangeName as long as the count has not changed in between.
            var nameCost = GetChangeNameCost();
            GameApp.GameWorld.PlayerTown.ReductResources(
                (ECurrencyType)nameCost.CostType, nameCost.Cost, "changeName", 1);

            ChangeNameNum++;
        }
        else
        {
            mNameUsedTips = -1;
        }
    }

    /// <summary>
    /// A missing key leaves its field at the current value. If the file text yields no table, both
    /// the id and the token stay unchanged.
    /// </summary>
    private void LoadLocalAccountInfo()
    {
        string accountInfo = XFile.LoadPersisitentFile("Account/AccountInfo.data");
        XTable accountTable = XDataExchange.Lua.GetTable(accountInfo);
        if (accountTable != null)
        {
            if (accountTable.Contains("AccountId"))
            {
                mAccountId = accountTable.Int("AccountId");
            }
            if (accountTable.Contains("CheckString"))
            {
                mToken = accountTable.String("CheckString");
            }
        }
    }

    /// <summary>
    /// Does anything only when a player town exists and GameWorld.EveryDayCallBack returns true. It
    /// gathers town figures into gaParam, derives a medal bracket and measures the time since the
    /// stored birthday.
    /// </summary>
    public void StatPlayerInfo()
    {
        if (GameApp.GameWorld.PlayerTown != null && GameWorld.EveryDayCallBack())
        {
            Town player = GameApp.GameWorld.PlayerTown;

            Dictionary<string, string> gaParam = new Dictionary<string, string>();

            // Levels are zero-padded to two digits, so 7 becomes "07".
            gaParam.Add("PalaceLevel", player.PalaceLevel.ToString("00"));

            gaParam.Add("PlayerLevel", player.PlayerLevel.ToString("00"));

            gaParam.Add("Medal", player.Medal.ToString());

            gaParam.Add("Crystals", player.CrystalNumber.ToString());

            gaParam.Add("Bloodstones", player.Blood1.ToString());

            int starMedal = 0;
            int endMedal = 0;
            // The first two brackets are 0–49 and 50–99. Above that, brackets are 100 wide.
            if (player.Medal <= 49)
            {
                starMedal = 0;
                endMedal = 49;
            }
            else if (player.Medal <= 99)
            {
                starMedal = 50;
                endMedal = 99;
            }
            else
            {
                // Integer division floors the value to a hundred: a medal of 257 gives 257/100 =
                // 2, so the bracket is 200 to 299.
                starMedal = (player.Medal / 100) * 100;
                endMedal = starMedal + 99;
            }

            DateTime nowtime;

            // If the stored birthday does not parse as a date, today is used and written back as a
            // short date string. Later calls then measure from that day.
            bool resulttime = DateTime.TryParse(LocalSaved.Instance.Birthday, out nowtime);
            if (!resulttime)
            {
                nowtime = DateTime.Now;

                LocalSaved.Instance.Birthday = nowtime.ToShortDateString();
            }

            TimeSpan nowspan = DateTime.Now.Subtract(nowtime);


            foreach (Facility facility in GameApp.GameWorld.PlayerTown.Facilities.Values)
            {
                if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building)
                {
                    if (facility.FacilityTemplate.BuildType == EBuildingType.Palace)
                    {
                        continue;
                    }


                }
            }




        }
        else
        {
        }
    }

    public void OnSC_TownSave(MSerialize body)
    {

    }

    private void SaveGA()
    {

    }

    string bindChannel;

    #region  new_login_service
    /// <summary>
    /// Sends the Create request with no body. OnSC_CreateAccount passes the Create.response on to
    /// OnCreateGuestSelf.
    /// </summary>
    public void CreateAccount()
    {
        GameApp.SendToServer(null, Protocol.Create.Tag);
    }

    /// <summary>
    /// Does nothing unless GameApp.mIsNewVersion is set. The pending flag is raised before sending
    /// so that OnSC_Login accepts the reply.
    /// </summary>
    public void LoginAccount()
    {
        if (!GameApp.mIsNewVersion)
        {
            return;
        }

        mIsStartLinsenlogin = true;

        GameApp.SendToServer(new SprotoType.Login.request
        {
            uid = mAccountId,
            token = mToken,
            lang = LocalSaved.Instance.Language,
        }, Protocol.Login.Tag);
    }

    public void DeviceLogin()
    {
    }

    /// <summary>
    /// Sends OpenId as the id with frd_type 1.
    /// </summary>
    public void SendMsdkFriendBind()
    {
        GameApp.SendToServer(new SprotoType.FriendBind.request
        {
            id = OpenId, frd_type = 1,
        }, Protocol.FriendBind.Tag);
    }

    public void OnSC_CreateAccount(SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }
        OnCreateGuestSelf(body);
    }

    /// <summary>
    /// On errcode 0 it sets server time and war time, initialises mail, rewrites the account file
    /// with the current id and token, requests the town and reports 0. Otherwise it shows a
    /// one-button error with OopsCode 1004 and reports 1. Either way on_login_finish must already
    /// hold a callback.
    /// </summary>
    public void OnSC_Login(SprotoTypeBase body)
    {
        if (body == null)
        {
            Debug.Log("body0 is null ");
            return;
        }
        var retdata = (SprotoType.Login.response)body;

        // A reply with no login pending is ignored. Clearing the flag first turns a duplicate
        // reply into a no-op.
        if (mIsStartLinsenlogin)
        {
            mIsStartLinsenlogin = false;
            GameApp.GameWorld.mLoadingState = ELodingState.Finished;

            if (retdata.errcode == 0)
            {
                GameApp.GameSystemTime = (int)retdata.timestamp;
                mWarTime = (int)retdata.war_time;
                GameApp.MailSystem.InitMail();

                XTable accountTable = new XTable();
                accountTable["AccountId"] = mAccountId;
                accountTable["CheckString"] = mToken;
                XFile.CreatePersisitentFile("Account/AccountInfo.data", XDataExchange.Lua.GetString(accountTable));

                GameApp.GameWorld.SendLoadTown();
                on_login_finish(0);
            }
            else
            {
                XTable fields = new XTable();
                fields["Type"] = retdata.errcode;
                fields["OopsCode"] = 1004;
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, fields);
                on_login_finish(1);
            }
        }
    }

    /// <summary>
    /// Handles a DeviceLogin response. Success with a non-zero uid and a non-empty token saves both
    /// and continues through LoginAccount. Every other outcome falls back to creating a new
    /// account.
    /// </summary>
    public void OnSC_BindLogin(SprotoTypeBase obj)
    {
        if (obj == null)
        {
            return;
        }
        var retdata = (SprotoType.DeviceLogin.response)obj;
        int result = (int)retdata.code;

        if (result == 0)
        {
            if (retdata.uid != 0 && retdata.token.Length > 0)
            {
                XTable accountTable = new XTable();
                accountTable["AccountId"] = retdata.uid;
                accountTable["CheckString"] = retdata.token;
                mAccountId = (int)retdata.uid;
                mToken = retdata.token;
                XFile.CreatePersisitentFile("Account/AccountInfo.data", XDataExchange.Lua.GetString(accountTable));

                LoginAccount();
            }
            else
            {
                CreateAccount();
            }
        }
        else
        {
            CreateAccount();
        }

    }

    /// <summary>
    /// Cancels any pending login so its reply is ignored. The lock panel is opened only if it is
    /// not already open, so repeated messages do not stack it.
    /// </summary>
    public void OnSC_AccountLock(SprotoTypeBase body)
    {
        mIsStartLinsenlogin = false;
        if (!GameApp.GameGui.IsOpenUi(EUiPanel.AccountLock))
        {
            GameApp.GameGui.OpenUI(EUiPanel.AccountLock);
        }
    }
    #endregion

    /// <summary>
    /// Routes a PlatformLogin reply by channel. The first two channel checks do nothing, PC goes to
    /// OnLoginedSelf and every other channel goes to OnIMC_Login.
    /// </summary>
    public void OnSC_PlatformLogin(SprotoTypeBase body)
    {
        if (CommonSettings.ServerType == EChannelType.Android_Tencent_China)
        {
        }
        else if (CommonSettings.IsKakaoChannel)
        {
        }
        else if (CommonSettings.ServerType == EChannelType.PC)
        {
            OnLoginedSelf(body);
        }
        else
        {
            OnIMC_Login(body);
        }
    }

    int mReLoginCount;

    /// <summary>
    /// Resets mReLoginCount and records the start in the login report and the login log before
    /// running AutoLogin.
    /// </summary>
    public void LoginAccountIMC()
    {
        MCLog.ReportLoginBegin(EReportLogin.GetImsdkLogin);
        mReLoginCount = 0;
        Debug.Log("LoginAccountIMC");
        GameApp.GameWorld.SetLoginLog(ELoginState.LoginAccount_autoLogin, "start");

        AutoLogin();
    }

    bool IsBinded()
    {
        return LocalSaved.Instance.IsBinded == 1;
    }

    /// <summary>
    /// Stores the flag as 1 or 0 and writes the save file immediately. IsBinded compares against 1.
    /// </summary>
    public void SaveBinded(bool isBinded = true)
    {
        Debug.Log("SaveBinded: " + isBinded);
        LocalSaved.Instance.IsBinded = isBinded ? 1 : 0;
        LocalSaved.Instance.SavedFile();
    }

    /// <summary>
    /// In strict-login mode with a bound account, it logs the bound quick-login state and clears
    /// GameApp.isStrictLogin, so this branch cannot run again until the flag is set again.
    /// </summary>
    void AutoLogin()
    {
        Debug.Log("AutoLogin");
        if (GameApp.isStrictLogin && IsBinded())
        {
            Debug.Log("已经绑定，StrictLogin登陆");
            GameApp.GameWorld.SetLoginLog(ELoginState.LoginAccount_quickLogin_bind, "IsBinded:true");
            GameApp.isStrictLogin = false;
        }
    }

    void OnQuickLogin()
    {

    }

    void OnChannelLogin()
    {

    }

    void OnStrictLogin()
    {

    }

    void OnGuestLogin()
    {

    }

    void OnLoginSuccess()
    {

    }

    void OnLateQuickLogin()
    {

    }

    /// <summary>
    /// Same success path as OnLoginedSelf, but it never calls on_login_finish. An errcode of -1
    /// leads to a login choice instead of an error. Bound accounts get a two-option panel whose
    /// second option clears the bound flag, and unbound accounts only log a guest login. Other
    /// codes show OopsCode 1002.
    /// </summary>
    public void OnIMC_Login(SprotoTypeBase body)
    {
        if (body == null)
            return;

        GameApp.PrintTime("结束协议平台登陆");

        var retdata = (SprotoType.PlatformLogin.response)body;

        GameApp.GameWorld.SetLoginLog(ELoginState.InitAccount, "Finish");
        MCLog.ReportLogin(EReportLogin.GetRoleLogin, 1, 1);
        if (mIsStartLinsenlogin)
        {
            mIsStartLinsenlogin = false;
            GameApp.GameWorld.mLoadingState = ELodingState.Finished;

            if (retdata.errcode == 0)
            {
                GameApp.GameSystemTime = (int)retdata.timestamp;
                mWarTime = (int)retdata.war_time;
                // The uid comes from the response. The token and the account file are left
                // unchanged.
                mAccountId = (int)retdata.uid;
                GameApp.MailSystem.InitMail();

                MCLog.ReportLoginBegin(EReportLogin.LoginEnd);
                MCLog.ReportLogin(EReportLogin.LoginEnd, 1, 1);

                GameApp.GameWorld.SendLoadTown();
            }
            else if (retdata.errcode == -1)
            {
                if (IsBinded())
                {
                    GameApp.GameGui.OpenUI(EUiPanel.WindowLoginChoise, delegate ()
                    {
                        Debug.Log("选择渠道登陆");
                        GameApp.GameWorld.SetLoginLog(ELoginState.LoginAccount_loginChannel, "OnIMC_Login");
                    }, delegate ()
                    {
                        SaveBinded(false);
                        Debug.Log("选择游客登陆");
                        GameApp.GameWorld.SetLoginLog(ELoginState.LoginAccount_loginGuest, "OnIMC_Login");
                    });
                }
                else
                {
                    Debug.Log("游客登陆");
                    GameApp.GameWorld.SetLoginLog(ELoginState.LoginAccount_loginGuest, "OnIMC_Login_nobind");
                }
            }
            else
            {
                Debug.Log("login error:" + retdata.errcode);
                XTable fields = new XTable();
                fields["Type"] = retdata.errcode;
                fields["OopsCode"] = 1002;
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, fields);
            }
        }
    }

    /// <summary>
    /// Shows the wait panel and keeps the channel name in bindChannel.
    /// </summary>
    public void BindChannel(string channel)
    {
        Debug.Log("开始绑定");
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
        bindChannel = channel;
    }

    int GetChannelIdByName(string channelName)
    {
        int channelId = 0;

        return channelId;
    }

    void OnGetBindInfo()
    {

    }

    void OnIMCBind()
    {

    }

    void OnIMCBindOk()
    {

    }

    void OnIMCReLogin()
    {

    }

    public void LoginAccountMsdk()
    {
    }

    /// <summary>
    /// The wait panel is closed before the null check so it cannot stay open. Result 0 clears
    /// LocalSaved with argument 1 and quits the application. Any other result shows a one-button
    /// failure message.
    /// </summary>
    public void OnSC_Deactivate(SprotoTypeBase msg)
    {
        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
        if (msg == null){
            return;
        }

        SprotoType.Deactivate.response result = msg as SprotoType.Deactivate.response;
        if(result.result == 0){
            LocalSaved.Instance.Clear(1);
            Application.Quit();
        }
        else{
            XTable fields = new XTable();
            fields["Msg"] = "DeactivateAccoutFailed";
            GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, fields, delegate(){
            });
        }
    }

    #region self_login_logic

    /// <summary>
    /// Completion callback for the current self login: 0 means success and 1 means failure. It is
    /// set by LoginAccountSelf and invoked by OnSC_Login, OnLoginedSelf and the SDK login
    /// callbacks.
    /// </summary>
    Action<int> on_login_finish;

    /// <summary>
    /// Picks the route from LocalSaved.AccountType. Type 0 is a guest, which logs in if a token is
    /// held and otherwise creates an account. Types 1, 2 and 3 use the SDK logins. Any other value,
    /// such as the -1 written by ClearLoginInfo, reports 1 at once.
    /// </summary>
    public void LoginAccountSelf(Action<int> login_finish)
    {
        on_login_finish = login_finish;
        if (LocalSaved.Instance.AccountType == 0)
        {
            if (IsRegistered())
            {
                LoginGuestSelf();
            }
            else
            {
                CreateGuestSelf();
            }
        }
        else if (LocalSaved.Instance.AccountType == 1)
        {
            LoginFacebookSelf();
        }
        else if (LocalSaved.Instance.AccountType == 2)
        {
            LoginGooglePlaySelf();
        }
        else if (LocalSaved.Instance.AccountType == 3)
        {
            LoginGamecenterSelf();
        }
        else
        {
            on_login_finish(1);
        }
    }

    /// <summary>
    /// Success sets server time, war time and uid, initialises mail, records the login end, loads
    /// the town and reports 0. Any failure shows an error (OopsCode 1003 for -1, 1002 otherwise)
    /// and reports 1. It then clears the current type's login flag and sets AccountType to -1, so
    /// the next LoginAccountSelf fails at once.
    /// </summary>
    void OnLoginedSelf(SprotoTypeBase body)
    {
        if (body == null)
            return;

        GameApp.PrintTime("结束协议平台登陆");

        var retdata = (SprotoType.PlatformLogin.response)body;

        GameApp.GameWorld.SetLoginLog(ELoginState.InitAccount, "Finish");
        MCLog.ReportLogin(EReportLogin.GetRoleLogin, 1, 1);
        GameApp.ResetReloadPoint();

        if (mIsStartLinsenlogin)
        {
            mIsStartLinsenlogin = false;
            GameApp.GameWorld.mLoadingState = ELodingState.Finished;

            if (retdata.errcode == 0)
            {
                GameApp.GameSystemTime = (int)retdata.timestamp;
                mWarTime = (int)retdata.war_time;
                mAccountId = (int)retdata.uid;
                GameApp.MailSystem.InitMail();

                MCLog.ReportLoginBegin(EReportLogin.LoginEnd);
                MCLog.ReportLogin(EReportLogin.LoginEnd, 1, 1);

                GameApp.GameWorld.SendLoadTown();
                on_login_finish(0);
            }
            else if (retdata.errcode == -1)
            {
                XTable fields = new XTable();
                fields["Type"] = retdata.errcode;
                fields["OopsCode"] = 1003;
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, fields);
                // The callback runs before the saved type is reset, so it still sees the old
                // AccountType.
                on_login_finish(1);

                if (LocalSaved.Instance.AccountType == 1)
                {
                    LocalSaved.Instance.LoginFB = 0;
                }
                else if (LocalSaved.Instance.AccountType == 2)
                {
                    LocalSaved.Instance.LoginGP = 0;
                }
                else if (LocalSaved.Instance.AccountType == 3)
                {
                    LocalSaved.Instance.LoginGC = 0;
                }
                LocalSaved.Instance.AccountType = -1;
                LocalSaved.Instance.SavedFile();
            }
            else
            {
                Debug.Log("login error:" + retdata.errcode);
                XTable fields = new XTable();
                fields["Type"] = retdata.errcode;
                fields["OopsCode"] = 1002;
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, fields);
                on_login_finish(1);

                if (LocalSaved.Instance.AccountType == 1)
                {
                    LocalSaved.Instance.LoginFB = 0;
                }
                else if (LocalSaved.Instance.AccountType == 2)
                {
                    LocalSaved.Instance.LoginGP = 0;
                }
                else if (LocalSaved.Instance.AccountType == 3)
                {
                    LocalSaved.Instance.LoginGC = 0;
                }
                LocalSaved.Instance.AccountType = -1;
                LocalSaved.Instance.SavedFile();
            }
        }
    }

    /// <summary>
    /// Bind result callback: 0 on success, -1 when the SDK returns no id, otherwise the server
    /// errcode. Each Bind call replaces it, so only the latest bind is reported.
    /// </summary>
    Action<int> on_bind_finish;

    /// <summary>
    /// On success the callback runs first. The bound type's flag is then set, and a guest account
    /// (AccountType 0) is promoted to that type so later logins use it. On failure the type's flag
    /// is cleared and its SDK is logged out before the callback receives the errcode.
    /// </summary>
    public void OnBind(SprotoTypeBase body)
    {
        if (body == null){
            return;
        }

        var retdata = (SprotoType.Bind.response)body;
        if(retdata.errcode == 0){
            on_bind_finish(0);
            if (retdata.account_type == 1)
            {
                if (LocalSaved.Instance.AccountType == 0)
                {
                    LocalSaved.Instance.AccountType = 1;
                }
                LocalSaved.Instance.LoginFB = 1;
                LocalSaved.Instance.SavedFile();
            }
            else if (retdata.account_type == 2)
            {
                if (LocalSaved.Instance.AccountType == 0)
                {
                    LocalSaved.Instance.AccountType = 2;
                }
                LocalSaved.Instance.LoginGP = 1;
                LocalSaved.Instance.SavedFile();
            }
            else if (retdata.account_type == 3)
            {
                if (LocalSaved.Instance.AccountType == 0)
                {
                    LocalSaved.Instance.AccountType = 3;
                }
                LocalSaved.Instance.LoginGC = 1;
                LocalSaved.Instance.SavedFile();
            }
        }
        else
        {
            if (retdata.account_type == 1)
            {
                LocalSaved.Instance.LoginFB = 0;
                LocalSaved.Instance.SavedFile();
                FBController.Logout();
            }
            else if (retdata.account_type == 2)
            {
                LocalSaved.Instance.LoginGP = 0;
                LocalSaved.Instance.SavedFile();
                ThridManager.Ins.GPLogout();
            }
            else if (retdata.account_type == 3)
            {
                LocalSaved.Instance.LoginGC = 0;
                LocalSaved.Instance.SavedFile();
                ThridManager.Ins.GCLogout();
            }
            on_bind_finish((int)retdata.errcode);
        }
    }

    /// <summary>
    /// Logs out only the SDKs whose flags are non-zero, then saves once.
    /// </summary>
    public void ClearLoginInfo()
    {
        LocalSaved.Instance.AccountType = -1;
        if (LocalSaved.Instance.LoginFB != 0)
        {
            LocalSaved.Instance.LoginFB = 0;
            FBController.Logout();
        }
        if (LocalSaved.Instance.LoginGP != 0)
        {
            LocalSaved.Instance.LoginGP = 0;
            ThridManager.Ins.GPLogout();
        }
        if (LocalSaved.Instance.LoginGC != 0)
        {
            LocalSaved.Instance.LoginGC = 0;
            ThridManager.Ins.GCLogout();
        }
        LocalSaved.Instance.SavedFile();
    }

    /// <summary>
    /// The numeric id travels as a string, so 42 becomes "42", together with the stored token. The
    /// flag is raised just before sending so the PlatformLogin reply is accepted.
    /// </summary>
    private void LoginGuestSelf()
    {
        SprotoType.PlatformLogin.request login_info = new SprotoType.PlatformLogin.request();
        login_info.platform = CommonSettings.PlatFormChannel;
        login_info.account_type = 0;
        login_info.account_id = mAccountId + string.Empty;
        login_info.token = mToken;
        login_info.lang = LocalSaved.Instance.Language;
        // ud carries the client IP, the version and the system language. The lang field above is
        // the saved game language, a separate setting.
        login_info.ud = new SprotoType.common.PlatformCommon();
        login_info.ud.client_ip = GameApp.ClientAddress;
        login_info.ud.client_version = CommonSettings.ClientVer;
        login_info.ud.lang = Application.systemLanguage.ToString();
        login_info.client_type = (int)CommonSettings.ServerType;

        mIsStartLinsenlogin = true;
        GameApp.SendToServer(login_info, Protocol.PlatformLogin.Tag);
    }

    private void CreateGuestSelf()
    {
        GameApp.SendToServer(null, Protocol.Create.Tag);
    }

    /// <summary>
    /// Replies missing result, token or uid are ignored. Result 0 stores and saves the new id and
    /// token, then logs in as a guest at once. Result -1 sets mNameUsedTips, and any other result
    /// does nothing.
    /// </summary>
    private void OnCreateGuestSelf(SprotoTypeBase body)
    {
        var retdata = (SprotoType.Create.response)body;
        if (!retdata.HasResult || !retdata.HasToken || !retdata.HasUid)
        {
            Debug.LogError("Invalid SC create msg.");
            return;
        }

        if (retdata.result == 0)
        {
            XTable accountTable = new XTable();
            accountTable["AccountId"] = retdata.uid;
            accountTable["CheckString"] = retdata.token;
            mAccountId = (int)retdata.uid;
            mToken = retdata.token;
            XFile.CreatePersisitentFile("Account/AccountInfo.data", XDataExchange.Lua.GetString(accountTable));
            LoginGuestSelf();

            if (!GAController.Instance.IsEndMakeName)
            {
                GAController.Instance.IsEndMakeName = true;
            }
        }
        else if (retdata.result == -1)
        {
            mNameUsedTips = -1;
        }
    }

    /// <summary>
    /// An empty id from FBController reports 1. Otherwise it sends a PlatformLogin with account
    /// type 1 and no token, then records AccountType 1 and the login flag before the reply arrives.
    /// </summary>
    private void LoginFacebookSelf()
    {
        FBController.Login(delegate (string fb_id) {
            if (fb_id.Length > 0)
            {
                SprotoType.PlatformLogin.request login_info = new SprotoType.PlatformLogin.request();
                login_info.platform = CommonSettings.PlatFormChannel;
                login_info.account_type = 1;
                login_info.account_id = fb_id;
                login_info.token = string.Empty;
                login_info.lang = LocalSaved.Instance.Language;
                login_info.ud = new SprotoType.common.PlatformCommon();
                login_info.ud.client_ip = GameApp.ClientAddress;
                login_info.ud.client_version = CommonSettings.ClientVer;
                login_info.ud.lang = Application.systemLanguage.ToString();
                login_info.client_type = (int)CommonSettings.ServerType;

                mIsStartLinsenlogin = true;
                GameApp.SendToServer(login_info, Protocol.PlatformLogin.Tag);

                LocalSaved.Instance.AccountType = 1;
                LocalSaved.Instance.LoginFB = 1;
                LocalSaved.Instance.SavedFile();

                return;
            }
            on_login_finish(1);
        });
    }

    /// <summary>
    /// Asks the SDK for an id and sends a Bind for type 1, setting the local flags before the
    /// server answers. OnBind clears them again if the bind is refused, and an empty id reports -1.
    /// </summary>
    public void BindFackBook(Action<int> bind_finish)
    {
        on_bind_finish = bind_finish;
        FBController.Login(delegate (string fb_id) {
            if (fb_id.Length > 0)
            {
                GameApp.SendToServer(new SprotoType.Bind.request
                {
                    channel_type = CommonSettings.PlatFormChannel,
                    account_type = 1,
                    account_id = fb_id,
                    token = string.Empty,
                }, Protocol.Bind.Tag);

                if (LocalSaved.Instance.AccountType == 0)
                {
                    LocalSaved.Instance.AccountType = 1;
                }
                LocalSaved.Instance.LoginFB = 1;
                LocalSaved.Instance.SavedFile();

                return;
            }
            on_bind_finish(-1);
        });
    }

    /// <summary>
    /// Follows the LoginFacebookSelf flow with account type 2 and the GP login flag.
    /// </summary>
    private void LoginGooglePlaySelf()
    {
        ThridManager.Ins.GPLogin(delegate (string g_id)
                {
                    if (g_id.Length > 0)
                    {
                        SprotoType.PlatformLogin.request login_info = new SprotoType.PlatformLogin.request();
                        login_info.platform = CommonSettings.PlatFormChannel;
                        login_info.account_type = 2;
                        login_info.account_id = g_id;
                        login_info.token = string.Empty;
                        login_info.lang = LocalSaved.Instance.Language;
                        login_info.ud = new SprotoType.common.PlatformCommon();
                        login_info.ud.client_ip = GameApp.ClientAddress;
                        login_info.ud.client_version = CommonSettings.ClientVer;
                        login_info.ud.lang = Application.systemLanguage.ToString();
                        login_info.client_type = (int)CommonSettings.ServerType;

                        mIsStartLinsenlogin = true;
                        GameApp.SendToServer(login_info, Protocol.PlatformLogin.Tag);

                        LocalSaved.Instance.AccountType = 2;
                        LocalSaved.Instance.LoginGP = 1;
                        LocalSaved.Instance.SavedFile();

                        return;
                    }
                    on_login_finish(1);
                });
    }

    /// <summary>
    /// Follows the BindFackBook flow with account type 2 and the GP flag.
    /// </summary>
    public void BindGooglePlay(Action<int> bind_finish)
    {
        on_bind_finish = bind_finish;
        ThridManager.Ins.GPLogin(delegate (string g_id)
        {
            if (g_id.Length > 0)
            {
                GameApp.SendToServer(new SprotoType.Bind.request
                {
                    channel_type = CommonSettings.PlatFormChannel,
                    account_type = 2,
                    account_id = g_id,
                    token = string.Empty,
                }, Protocol.Bind.Tag);


                if (LocalSaved.Instance.AccountType == 0)
                {
                    LocalSaved.Instance.AccountType = 2;
                }
                LocalSaved.Instance.LoginGP = 1;
                LocalSaved.Instance.SavedFile();

                return;
            }
            on_bind_finish(-1);
        });
    }

    /// <summary>
    /// Uses account type 3. Unlike the other SDK logins, it writes neither AccountType nor the
    /// login flag, so they keep their earlier values.
    /// </summary>
    private void LoginGamecenterSelf()
    {
        ThridManager.Ins.GCLogin(delegate (string gc_id)
                {
                    if (gc_id.Length > 0)
                    {
                        SprotoType.PlatformLogin.request login_info = new SprotoType.PlatformLogin.request();
                        login_info.platform = CommonSettings.PlatFormChannel;
                        login_info.account_type = 3;
                        login_info.account_id = gc_id;
                        login_info.token = string.Empty;
                        login_info.lang = LocalSaved.Instance.Language;
                        login_info.ud = new SprotoType.common.PlatformCommon();
                        login_info.ud.client_ip = GameApp.ClientAddress;
                        login_info.ud.client_version = CommonSettings.ClientVer;
                        login_info.ud.lang = Application.systemLanguage.ToString();
                        login_info.client_type = (int)CommonSettings.ServerType;

                        mIsStartLinsenlogin = true;
                        GameApp.SendToServer(login_info, Protocol.PlatformLogin.Tag);

                        return;
                    }
                    on_login_finish(1);
                });
    }

    /// <summary>
    /// Follows the BindFackBook flow with account type 3 and the GC flag.
    /// </summary>
    public void BindGameCenter(Action<int> bind_finish)
    {
        on_bind_finish = bind_finish;
        ThridManager.Ins.GCLogin(delegate (string g_id)
        {
            if (g_id.Length > 0)
            {
                GameApp.SendToServer(new SprotoType.Bind.request
                {
                    channel_type = CommonSettings.PlatFormChannel,
                    account_type = 3,
                    account_id = g_id,
                    token = string.Empty,
                }, Protocol.Bind.Tag);

                if (LocalSaved.Instance.AccountType == 0)
                {
                    LocalSaved.Instance.AccountType = 3;
                }
                LocalSaved.Instance.LoginGC = 1;
                LocalSaved.Instance.SavedFile();

                return;
            }
            on_bind_finish(-1);
        });
    }

    #endregion
}
