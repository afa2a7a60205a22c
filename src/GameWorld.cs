using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Sproto;

/// <summary>
/// 游戏世界: holds the player's town, the town on screen and the enemy town of a battle, the
/// start-up state shown by the loading screen, the scene nodes the town objects hang under, and
/// the server messages about the town.
/// </summary>
public partial class GameWorld : KernelSystem
{
    public static GameWorld instance;

    /// <summary>
    /// The player's own town, loaded from the LoadTown reply.
    /// </summary>
    public Town PlayerTown { get; private set; }

    /// <summary>
    /// The town whose objects are in the scene: the player's town, or an enemy or visited town.
    /// </summary>
    public Town CurrentTown { get; private set; }

    /// <summary>
    /// The town loaded for the next battle or visit.
    /// </summary>
    public Town mEnemyTown;

    // The town loaded by the last visit reply.
    Town mVisitTown;

    public ELodingState mLoadingState = ELodingState.Createconnection;
    public ELoginState mLoginState = ELoginState.CreateConnect;
    public string mLoginLogs = string.Empty;

    /// <summary>
    /// The list of data files updated from the server; null until CheckDataFile ran.
    /// </summary>
    public ConfigUpdateList ConfigList;

    public static bool mIsCanReconnect;
    public static bool msPlayingAd;
    public bool mIsPaying;
    public bool mIsRate;
    public int mLastHandleTime;

    /// <summary>
    /// Operation id handed out by the server with the town; sent back with results.
    /// </summary>
    public static long NetOpId;

    public Daily mDaily = new Daily();

    Dictionary<EGameWorldNode, GameObject> mNodes = new Dictionary<EGameWorldNode, GameObject>();

    const string ConfigListFile = "TempAssets/ConfigList.json";

    /// <summary>
    /// 每日勋章奖励
    /// </summary>
    public class Daily
    {
        public bool mIsGet = true;
        public int mMedal;
        public int mNextTime;
        public NpcReward mReward = new NpcReward();
    }

    public GameWorld()
    {
        instance = this;
    }

    public bool Init()
    {
        zalsatra.ADController.init();
        return true;
    }

    public void Update(float elapsed)
    {
        if (CurrentTown != null)
        {
            CurrentTown.Update(elapsed);
        }
    }

    public void Quit()
    {
        RemoveAdHandlers();
    }

    #region Towns

    public bool IsPlayersTown
    {
        get { return CurrentTown != null && CurrentTown == PlayerTown; }
    }

    public bool IsVisitingTown
    {
        get { return CurrentTown != null && CurrentTown == mVisitTown; }
    }

    /// <summary>
    /// Takes the objects of the current town out of the scene and builds the given town there.
    /// Only the player's own town runs its animations and timers; a town fought in (the player's
    /// own in a defence) is built for battle.
    /// </summary>
    public void SetCurrentTown(Town town, bool isBattle = false)
    {
        if (CurrentTown != null && CurrentTown.mIsInitOver)
        {
            CurrentTown.Quit();
        }
        CurrentTown = town;
        town.Init(town == PlayerTown && !isBattle);
    }

    public void SetNode(GameObject go, EGameWorldNode node)
    {
        GameObject root;
        if (!mNodes.TryGetValue(node, out root) || root == null)
        {
            root = new GameObject(node.ToString());
            mNodes[node] = root;
        }
        go.transform.parent = root.transform;
    }

    public void ClearNode(EGameWorldNode node)
    {
        GameObject root;
        if (mNodes.TryGetValue(node, out root) && root != null)
        {
            for (int i = root.transform.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(root.transform.GetChild(i).gameObject);
            }
        }
    }

    #endregion

    #region Start-up

    public void SetLoginLog(ELoginState state, string log)
    {
        mLoginState = state;
        mLoginLogs = log;
        Debug.Log("Login " + state + " : " + log);
    }

    /// <summary>
    /// Reads the list of server-updated data files saved by an earlier run; a first run starts an
    /// empty list at the bundled data version.
    /// </summary>
    public void CheckDataFile()
    {
        ConfigUpdateList list = null;
        string text = XFile.LoadPersisitentFile(ConfigListFile);
        if (text.Length > 0)
        {
            list = JsonMapper.ToObject<ConfigUpdateList>(text);
        }
        if (list == null)
        {
            list = new ConfigUpdateList();
            list.version = CommonSettings.ConfigVer;
        }
        ConfigList = list;
    }

    public void SaveConfigList()
    {
        XFile.CreatePersisitentFile(ConfigListFile, JsonMapper.ToJson(ConfigList));
    }

    public void SendVerDesc()
    {
        SprotoType.CheckVersion.request request = new SprotoType.CheckVersion.request();
        request.client_version = CommonSettings.ClientVer;
        request.platform = CommonSettings.PlatFormString;
        request.data_ver = ConfigList.version;
        request.client_sig = UtilsProxy.GetSignature();
        request.client_type = (int)CommonSettings.ServerType;
        GameApp.SendToServer(request, Protocol.CheckVersion.Tag);
    }

    /// <summary>
    /// The server's answer names the data files to update; loading them is what the loading
    /// screen waits for before it logs in.
    /// </summary>
    public void OnSC_CheckVersion(SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }
        SprotoType.CheckVersion.response response = (SprotoType.CheckVersion.response)body;
        // The settings screen shows the text after the colon of each of these three lines.
        GameApp.VersionInfo = "Data:" + ConfigList.version + "\nDeploy:" + response.version + "\nVersion:" + CommonSettings.ClientVer;
        GameApp.ResLoader.SetServerConfigInfo(response);
        mLoadingState = ELodingState.LoadResources;
        GameApp.ResLoader.LoadAsyc();
    }

    public void SendLoadTown()
    {
        SprotoType.LoadTown.request request = new SprotoType.LoadTown.request();
        request.uid = GameApp.AccountSystem.mAccountId;
        GameApp.SendToServer(request, Protocol.LoadTown.Tag);
    }

    /// <summary>
    /// Builds the player's town from the reply, puts it in the scene and opens the main menu,
    /// then starts what follows a login.
    /// </summary>
    public void OnSC_LoadTown(SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }
        SprotoType.LoadTown.response response = (SprotoType.LoadTown.response)body;
        if (response.town == null)
        {
            Debug.LogError("LoadTown without town");
            return;
        }

        GameApp.GameSystemTime = (int)response.timestamp;
        NetOpId = response.op_id;
        if (response.HasFactors)
        {
            GameApp.ActivitiesSystem.ActivityBuff.InitBuff(response.factors);
        }
        if (response.HasControl && response.control.funcs != null)
        {
            foreach (SprotoType.town.FuncStatus func in response.control.funcs)
            {
                if (func.client_type == 0 || func.client_type == (int)CommonSettings.ServerType)
                {
                    SetFuncSwitch(func.func_id, func.status);
                }
            }
        }

        if (CurrentTown != null && CurrentTown.mIsInitOver)
        {
            CurrentTown.Quit();
        }
        Town town = new Town();
        PlayerTown = town;
        CurrentTown = town;
        mEnemyTown = null;
        mVisitTown = null;
        town.LoadTownInfo(response.town, true);
        town.Init(true);

        GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
        GameApp.msInstance.GetNGController().StartNG();
        GameApp.ActivitiesSystem.LoadGiftPackage();
        town.LoginPlayerTown();
        if (GameApp.FriendSystem.AskAfterTown)
        {
            GameApp.FriendSystem.GetFriends();
        }
        GameApp.MailSystem.RequestLoadMail();
        GameApp.ChatSystem.LoadOutlineMsg();
        GameApp.ActivitiesSystem.InitNoticeRequest();
        GameApp.AccountSystem.StatPlayerInfo();
        GameApp.msInstance.InitializePush();
        GameApp.SignSystem.InitSignInfo(town.DailySignLastIndex, town.DailySignLastTime, town.PalaceLevel);
        GameApp.SignSystem.InitSign7DayInfo(town.Sign7DayIndex, town.GetSign7DayIndex, town.Sign7DayLastTime);
    }

    #endregion

    #region Enemy and visited towns

    // The caller waiting for the next enemy or visited town.
    Action<bool> mActionEnemyTown;

    /// <summary>
    /// Asks the server for an opponent (Match); the callback gets true once mEnemyTown holds it.
    /// </summary>
    public void SendSearchEnemy(Action<bool> action)
    {
        mActionEnemyTown = action;
        GameApp.SendToServer(null, Protocol.Match.Tag);
    }

    /// <summary>
    /// Asks for the town of the given player to attack (Attack).
    /// </summary>
    public void SendSearchAttack(int uid, Action<bool> action)
    {
        mActionEnemyTown = action;
        GameApp.SendToServer(new SprotoType.Attack.request { uid = uid }, Protocol.Attack.Tag);
    }

    /// <summary>
    /// Asks for the town of the attacker of a defence log to take revenge on (Revenge).
    /// </summary>
    public void SendRevenge(int lid, int uid, Action<bool> action)
    {
        mActionEnemyTown = action;
        GameApp.SendToServer(new SprotoType.Revenge.request { lid = lid, uid = uid }, Protocol.Revenge.Tag);
    }

    /// <summary>
    /// Asks for the town of a friend to attack (AttackFriend).
    /// </summary>
    public void SendAttackFriend(int uid, Action<bool> action)
    {
        mActionEnemyTown = action;
        GameApp.SendToServer(new SprotoType.AttackFriend.request { uid = uid }, Protocol.AttackFriend.Tag);
    }

    /// <summary>
    /// Asks for another player's town to look at (VisitTown).
    /// </summary>
    public void SendVisitTown(int uid, Action<bool> action)
    {
        mActionEnemyTown = action;
        GameApp.SendToServer(new SprotoType.VisitTown.request { uid = uid }, Protocol.VisitTown.Tag);
    }

    /// <summary>
    /// Revenge goes through the battle curtain like any attack, with the log id and the attacker.
    /// </summary>
    public void RequestRevenge(int mailId, int enemyId)
    {
        XTable xTable = new XTable();
        xTable["BattleType"] = (int)EBattleType.Online;
        xTable["PlayerId"] = enemyId;
        xTable["RevengeId"] = mailId;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, xTable);
    }

    public void OnSC_SearchEnemy(SprotoTypeBase body)
    {
        SprotoType.Match.response response = body as SprotoType.Match.response;
        OnEnemyTown(response != null && response.ok == 0 ? response.town : null, 0, false);
    }

    public void OnSC_SearchAttack(SprotoTypeBase body)
    {
        SprotoType.Attack.response response = body as SprotoType.Attack.response;
        OnEnemyTown(response != null && response.ok == 0 ? response.town : null, 0, false);
    }

    public void OnSC_AttackFriend(SprotoTypeBase body)
    {
        SprotoType.AttackFriend.response response = body as SprotoType.AttackFriend.response;
        OnEnemyTown(response != null && response.ok == 0 ? response.town : null, 0, false);
    }

    public void OnSC_Revenge(SprotoTypeBase body)
    {
        SprotoType.Revenge.response response = body as SprotoType.Revenge.response;
        OnEnemyTown(response != null && response.ok == 0 ? response.town : null, response == null ? 0 : (int)response.lid, false);
    }

    public void OnSC_Visit(SprotoTypeBase body)
    {
        SprotoType.VisitTown.response response = body as SprotoType.VisitTown.response;
        OnEnemyTown(response != null ? response.town : null, 0, true);
    }

    void OnEnemyTown(SprotoType.town.Town info, int revengeId, bool isVisit)
    {
        Town town = null;
        if (info != null)
        {
            town = new Town();
            town.LoadTownInfo(info);
            town.mRevengeId = revengeId;
        }
        mEnemyTown = town;
        mVisitTown = isVisit ? town : null;

        Action<bool> action = mActionEnemyTown;
        mActionEnemyTown = null;
        if (action != null)
        {
            action(town != null);
        }
    }

    #endregion

    #region Server notices

    /// <summary>
    /// The server asks the client to start again.
    /// </summary>
    public void OnSC_Quit(SprotoTypeBase body)
    {
        SprotoType.ReloadNotify.request request = body as SprotoType.ReloadNotify.request;
        Debug.Log("ReloadNotify : " + (request == null ? 0 : request.code));
        mIsCanReconnect = false;
        GameApp.ReloadLevel();
    }

    public void OnSC_CotNotify(SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }
        // The play-time notice: ctype 1 warns (window type 201), 2 ends the session (202).
        SprotoType.CotNotify.request request = (SprotoType.CotNotify.request)body;
        XTable table = new XTable();
        table["Type"] = 200 + (int)request.ctype;
        GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton, table);
    }

    /// <summary>
    /// Switches a feature on or off: 1 free resources from ads, 2 Kakao friends, 3 gift codes.
    /// </summary>
    public void OnSC_ReceiveToCloseIcon(SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }
        SprotoType.IconSwitchNofity.request request = (SprotoType.IconSwitchNofity.request)body;
        SetFuncSwitch(request.icon_id, request.status);
    }

    void SetFuncSwitch(long id, long status)
    {
        bool isOn = status != 0;
        switch (id)
        {
            case 1:
                GameApp.EnableFreeResourceFromAD = isOn;
                break;
            case 2:
                GameApp.EnableKakaoFriend = isOn;
                break;
            case 3:
                GameApp.EnableGameCDKey = isOn;
                break;
        }
    }

    /// <summary>
    /// Resources, heroes, troops, items and magic points changed on the server side: gifts are
    /// added, the rest replaces what the town holds, the way the town loader reads them.
    /// </summary>
    public void OnResourceNotify(SprotoTypeBase body)
    {
        if (body == null || PlayerTown == null)
        {
            return;
        }
        SprotoType.ResourceNotify.request request = (SprotoType.ResourceNotify.request)body;
        Town town = PlayerTown;
        if (request.HasResource)
        {
            town.AddNpcResource(new NpcReward(new List<SprotoType.common.GiftReward>(request.resource.Values)), "resource_notify");
        }
        if (request.HasHeroes)
        {
            foreach (SprotoType.town.Hero info in request.heroes.Values)
            {
                Hero hero = new Hero(info);
                town.Heroes[hero.mMonsterTemplate.HeroType] = hero;
            }
        }
        if (request.HasTroops)
        {
            foreach (KeyValuePair<long, SprotoType.common.Troop> item in request.troops)
            {
                EMonsterType type = (EMonsterType)(int)item.Key;
                if (item.Value.amount > 0)
                {
                    town.Monsters[type] = (int)item.Value.amount;
                }
                else
                {
                    town.Monsters.Remove(type);
                }
            }
            town.CountMonsterPopula();
            if (IsPlayersTown)
            {
                town.ResetMonstersObject();
            }
        }
        if (request.HasItems)
        {
            foreach (SprotoType.common.Item item in request.items.Values)
            {
                GameApp.ItemSystem.AddItem((int)item.id, (int)item.count, true);
            }
        }
        if (request.HasMagics && town.MagicRoom != null)
        {
            town.MagicRoom.LoadBuildingInfo(request.magics);
        }
        if (request.HasActivity_point)
        {
            town.Activity_Point = (int)request.activity_point;
        }
    }

    public void OnReceiveCDkeyResult(SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }
        SprotoType.ClaimCdkey.response response = (SprotoType.ClaimCdkey.response)body;
        SettingController setting = GameApp.GameGui.GetUI(EUiPanel.Setting) as SettingController;
        if (setting != null)
        {
            setting.Tips("GiftCodeRet" + response.status);
        }
    }

    #endregion

    #region Pay

    public void OnCreatePayOrder(SprotoTypeBase body)
    {
        GameApp.Pay.OnCreatePayOrder(body);
    }

    public void OnPayProduct(SprotoTypeBase body)
    {
        GameApp.Pay.OnPayProduct(body);
    }

    /// <summary>
    /// The server took a payment: the crystals are asked for, as after a store purchase.
    /// </summary>
    public void OnSC_PayCheck(SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }
        SprotoType.PayNotify.request request = (SprotoType.PayNotify.request)body;
        mIsPaying = false;
        GameApp.Pay.mIsReceivePayCheck = true;
        if (request.code == 0)
        {
            GameApp.Pay.StartCoroutine(GameApp.Pay.CheckCrystalQuery(0));
        }
        else
        {
            GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
            XTable table = new XTable();
            table["Result"] = 0;
            GameApp.GameGui.OpenUI(EUiPanel.WindowProductback, table);
        }
    }

    public void OnCrystalQuery(SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }
        SprotoType.CrystalQuery.response response = (SprotoType.CrystalQuery.response)body;
        GameApp.Pay.ReceiveGetCrystal((int)response.crystal);
    }

    public void OnCrystalNotify(SprotoTypeBase body)
    {
        if (body == null)
        {
            return;
        }
        SprotoType.CrystalNotify.request request = (SprotoType.CrystalNotify.request)body;
        if (request.code == 0 && request.crystal > 0)
        {
            GameApp.Pay.ReceiveGetCrystal((int)request.crystal);
        }
    }

    #endregion
}
