/*
 * Drives the guild territory-battle map: it builds castle markers and their far and near overlays
 * from the children of CastlesTransform, keeps those overlays pinned over the castles each frame,
 * and turns touches into double-tap zoom switches or castle selections. Activity timestamps set
 * from outside feed the countdown getters, which subtract the game clock. Per-frame work in Update
 * and LateUpdate runs only while the GuildBattleMenu panel is open, so ShowUnionActivityMap opens
 * that panel before starting its camera zoom. Castles are addressed by id 1–40, the Castles list
 * is indexed by id minus one, and UpdateShowInfo and UpdateProcessShow restyle them from
 * GameApp.GuildSystem.GuildActivityInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UnionActivityControl : MonoBehaviour
{
    public int StartTime
    {
        get { return mStartTime; }
        set { mStartTime = value; }
    }

    public int EndTime
    {
        get { return mEndTime; }
        set { mEndTime = value; }
    }

    /// <summary>
    /// The getter truncates the stored float toward zero, so 59.9 reads as 59; GetCountDownTime
    /// uses the untruncated field.
    /// </summary>
    public int CountDownTime
    {
        get { return (int)mCountDownTime; }
        set { mCountDownTime = value; }
    }

    /// <summary>
    /// Truncates the same way as CountDownTime; GetSayWarCountDownTime reads the float field
    /// directly.
    /// </summary>
    public int SayWarTime
    {
        get { return (int)mSayWarTime; }
        set { mSayWarTime = value; }
    }

    public int LordWarDeclareTime
    {
        get { return mLordWarDeclareTime; }
        set { mLordWarDeclareTime = value; }
    }

    public int LordWarStartTime
    {
        get { return mLordWarStartTime; }
        set { mLordWarStartTime = value; }
    }

    public int LordWarStopTime
    {
        get { return mLordWarStopTime; }
        set { mLordWarStopTime = value; }
    }

    /// <summary>
    /// An absolute time: GetCanJoinBattleTime gives the time since it, and GetCanJoinBattleCDTime
    /// gives the time until it.
    /// </summary>
    public int CanJoinBattleTime
    {
        get { return mCanJoinBattleTime; }
        set { mCanJoinBattleTime = value; }
    }

    /// <summary>
    /// Treated as an absolute time by GetDeclareCoolDownTime, which subtracts the game clock from
    /// it.
    /// </summary>
    public int DeclareCoolDownTime
    {
        get { return mDeclareCoolDownTime; }
        set { mDeclareCoolDownTime = value; }
    }

    /// <summary>
    /// An offset added to StartTime by GetNextActivityCountDownTime, not an absolute time.
    /// </summary>
    public float NextActivityStartTime
    {
        get { return mNextActivityStartTime; }
        set { mNextActivityStartTime = value; }
    }

    private int mStartTime;
    private int mEndTime;

    private float mCountDownTime;

    private float mSayWarTime;

    private int mLordWarDeclareTime;
    private int mLordWarStartTime;
    private int mLordWarStopTime;
    private int mCanJoinBattleTime;

    private int mDeclareCoolDownTime;

    private float mNextActivityStartTime; 

    public int RemainTimes;

    public bool CanJoyingBattle;

    public int CanJoyBattleTimes;

    public EDomainBattleState CurrentActivityBattleStatus;

    public bool IsActivityStart;

    public bool IsRepeatDeclare;

    public bool CanStartWar;

    /// <summary>
    /// 玩家的职位
    /// </summary>
    public int PlayerJob;
    
    /// <summary>
    /// 进行中的活动Id
    /// </summary>
    public int CurrentActivityId;


    /// <summary>
    /// 下个活动Id
    /// </summary>
    public int NextActivityId;

    /// <summary>
    /// 战领id
    /// </summary>
    public int BattleId = 0;

    

    public int PlayerRankNum;

    /// <summary>
    /// 奖励的ID
    /// </summary>
    public int GiftId;

    /// <summary>
    /// 奖励的时间
    /// </summary>
    public int TimeOfTheGift;

    public int  ActivityTypeId;

    public List<LordWarReward> PlayerRewardList = new List<LordWarReward>();
    public Transform MapTransform;
    public GameObject UnionWarMap;
    //地图中集结点的Transform
    public Transform CastlesTransform;
    //发现所有的点的列表
    public List<GameObject> Castles = new List<GameObject>();
    /// <summary>
    /// Keys are the instantiated castle objects rather than the map points, because those objects
    /// are what CheckRayHit's raycast returns; values are the point ids.
    /// </summary>
    public Dictionary<GameObject, int> CastlesToId = new Dictionary<GameObject, int>();
    //近UI的集合
    public Dictionary<int, Transform> UItransfromNear = new Dictionary<int, Transform>();
    //远UI的集合
    public Dictionary<int, Transform> UItransfromFar = new Dictionary<int, Transform>();

    /// <summary>
    /// Renders the map and is used both for touch raycasts and for WorldToUI's projection.
    /// </summary>
    public Camera mCamera;
    /// <summary>
    /// Orthographic camera widened by Update's zoom while ChangeMainCameraSize is set.
    /// </summary>
    public Camera MainCamera;

    public GameObject NearUi;

    public GameObject FarUi;

    public Transform Uiparent;


    public GameObject UnionActivityMapObj;

    public bool StartUpdate;

    public bool ChangeMainCameraSize;

    /// <summary>
    /// Counts frames, not seconds: Update decrements it once per frame during the zoom.
    /// </summary>
    public float MainCameraChangeTime;

    /// <summary>
    /// Vertical offset added in LateUpdate to each far overlay after projection; testFloatNear does
    /// the same for near overlays.
    /// </summary>
    public float testFloatFar;

    public float testFloatNear;

    public bool LoadUnionActivityInfo;

    /// <summary>
    /// Projects a map point through mCamera into screen space, then back through the UI camera into
    /// world space, so objects under Uiparent can be placed directly over it; the screen point's z
    /// becomes the depth for the UI camera.
    /// </summary>
    public Vector3 WorldToUI(Vector3 point)
    {
        var pos = mCamera.WorldToScreenPoint(point);

        var world = GameGui.GameUICamera.ScreenToWorldPoint(pos);

        return world;
    }

    void Awake()
    {
        Instance = this;
        // Tagging the prefabs gives every castle instantiated from them the Level tag that
        // CheckRayHit requires on release.
        LittleCastle.tag="Level";
        BigCastle.tag = "Level";

    }
    void Start()
    {
        // Update builds the castles only while this flag is false and the player town exists, so
        // setting it here holds the build until something clears it.
        LoadUnionActivityInfo = true;
        IsActivityStart = false;
    }
    #region 初始化地图中的结点和相关的UI
    /// <summary>
    /// 初始化所有地图上的点和那些点所对应的UI
    /// </summary>
    public void InitCastles()
    {
        // Walks the direct children of CastlesTransform in hierarchy order; LateUpdate and
        // ShowStatusOfTown pair Castles[id - 1] with id, so the children must be ordered by id
        // starting at 1.
        foreach (Transform ui in CastlesTransform.transform)
        {
            Castles.Add(ui.gameObject);
            GameObject Levelobj = null;

            // Drops the first character of the child name and parses the rest as the id, e.g. a
            // child named X17 gives 17; a remainder that is not an integer makes int.Parse throw
            // FormatException.
            int id = int.Parse(ui.name.Substring(1, ui.name.Length - 1));
            // Ids 10, 20, 30 and 40 get the big castle with one of the role markers A11–A14
            // switched on; every other id gets the little castle.
            if (id == 10 || id == 20 || id == 30 || id == 40)
            {
                if (id == 10)
                {
                    Levelobj = Instantiate(BigCastle);
                    //司库负责人
                    Levelobj.transform.Find("A11").gameObject.SetActive(true);
                }
                else if (id == 20)
                {
                    Levelobj = Instantiate(BigCastle);
                    //炼金师
                    Levelobj.transform.Find("A12").gameObject.SetActive(true);
                }
                else if (id == 30)
                {
                    Levelobj = Instantiate(BigCastle);
                    //长老
                    Levelobj.transform.Find("A13").gameObject.SetActive(true);
                }
                else
                {
                    Levelobj = Instantiate(BigCastle);
                    //副团长
                    Levelobj.transform.Find("A14").gameObject.SetActive(true);
                }
                // The names BigCastle and LittleCastle are the first segment of the Find paths in
                // ShowStatusOfTown and UpdateShowInfo, so renaming them breaks those lookups.
                Levelobj.name = "BigCastle";
            }
            else
            {
                Levelobj = Instantiate(LittleCastle);
                Levelobj.name = "LittleCastle";
            }
            // Parenting the castle under its map point lets ShowStatusOfTown reach it through
            // Castles[index].
            Levelobj.transform.parent = ui;
            Levelobj.transform.position = ui.position;
            // Each call instantiates new objects, so keys never collide here; CheckRayHit looks up
            // the hit object in this map.
            CastlesToId.Add(Levelobj, id);

            // Far overlays start visible and near overlays hidden, matching the far camera stage;
            // both go under Uiparent, so HideInfoOnCastleHead hides them together.
            GameObject FarUiGameObj = Instantiate(FarUi);
            FarUiGameObj.transform.parent = Uiparent;
            FarUiGameObj.transform.position = ui.position;
            FarUiGameObj.transform.localScale = Vector3.one;
            FarUiGameObj.SetActive(true);

            // A repeated id replaces the earlier overlay in the dictionary, but the replaced
            // object stays in the scene.
            if (!UItransfromFar.ContainsKey(id))
            {
                UItransfromFar.Add(id, FarUiGameObj.transform);
            }
            else
            {
                UItransfromFar[id] = FarUiGameObj.transform;
            }

            GameObject NearUiGameObj = Instantiate(NearUi);
            NearUiGameObj.transform.parent = Uiparent;
            NearUiGameObj.transform.position = ui.position;
            NearUiGameObj.transform.localScale = Vector3.one;
            NearUiGameObj.SetActive(false);

            if (!UItransfromNear.ContainsKey(id))
            {
                UItransfromNear.Add(id, NearUiGameObj.transform);
            }
            else
            {
                UItransfromNear[id] = NearUiGameObj.transform;
            }
        }
    }
    #endregion

    #region 地图中UI的显示逻辑


    /// <summary>
    /// Expects ids 1 through 40 in both overlay dictionaries; a missing id throws
    /// KeyNotFoundException.
    /// </summary>
    public void ShowFarUi()
    {
        for (int i = 1; i <= 40; i++)
        {
            UItransfromFar[i].gameObject.SetActive(true);
            UItransfromNear[i].gameObject.SetActive(false);

        }
    }
    /// <summary>
    /// The inverse of ShowFarUi, with the same requirement that ids 1–40 exist.
    /// </summary>
    public void ShowNearUi()
    {
        for (int i = 1; i <= 40; i++)
        {
            UItransfromFar[i].gameObject.SetActive(false);
            UItransfromNear[i].gameObject.SetActive(true);
        }
    }
    #endregion
    #region 地图层级切换
    /// <summary>
    /// Toggled by StartRayHit and CloseRayHit; Update calls CheckRayHit only while this is true.
    /// </summary>
    public bool StartRayHitCheck=true;
    /// <summary>
    /// The object under the touch when it began; a castle counts as selected only if the release
    /// hits this same object.
    /// </summary>
    private GameObject SelectObjBegin;
    private GameObject SelectObjEnd;

    /// <summary>
    /// 关卡资源 - 小城堡(不是城主的都是小城堡)
    /// </summary>
    public GameObject LittleCastle;

    /// <summary>
    /// 关卡资源 - 大城堡(城主的是大城堡)
    /// </summary>
    public GameObject BigCastle;

    /// <summary>
    /// 当前选择的进度ID
    /// </summary>
    public int CurrentSelectProcessId = 0;

    /// <summary>
    /// 射线检测--是否Hit到关卡
    /// </summary>
    public void CheckRayHit()
    {
        // Only single-finger input is handled; with two or more touches this method does nothing.
        if (ActivityCameraMoveControl.Input.Touches.Count == 1)
        {
            if (ActivityCameraMoveControl.Input.Touches[0].Phase == XTouchPase.Began)
            {

                // Count tracks taps within a double-tap attempt; any tap that misses the map
                // resets it, and so does the second map tap.
                Count++;
                Ray ray = mCamera.ScreenPointToRay(ActivityCameraMoveControl.Input.Touches[0].Position);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit))
                {

                    SelectObjBegin = hit.transform.gameObject;

                }
                // A default RaycastHit has a null transform, so a miss is treated like a tap on
                // something other than the map and clears the double-tap state.
                if (hit.transform == null || hit.transform.gameObject.name != "Guildmap")
                {
                    FirstTime = 0;
                    SecondTime = 0;
                    Count = 0;
                }
                // Both taps must hit the object named Guildmap itself, the name LoadGuildMap gives
                // the map root; taps on castles do not count.
                if (hit.transform != null && hit.transform.gameObject.name == "Guildmap" && Count == 1)
                {
                    FirstTime = Time.time;
                }
                if (hit.transform != null && hit.transform.gameObject.name == "Guildmap" && Count == 2)
                {
                    SecondTime = Time.time;
                    Count = 0;
                }


                // Two map taps less than 0.3 s apart switch the zoom, e.g. taps at 5.00 and 5.20
                // give 0.20; these times are cleared only by a tap that misses the map, not after
                // a switch.
                if (Mathf.Abs(SecondTime - FirstTime) < 0.3f && FirstTime != 0 && SecondTime != 0)
                {
                   // IsCameraStatusChange is set before the transition starts, so Update skips
                   // CheckRayHit while the flag stays set.
                   if(ActivityCameraMoveControl.Instance.CameraStage== ActivityCameraMoveControl.CameraStatus.Far&&!ActivityCameraMoveControl.Instance.IsCameraStatusChange)
                   {

                       ActivityCameraMoveControl.Instance.IsCameraStatusChange = true;
                       ActivityCameraMoveControl.Instance.CameraToSmall();
                   }
                   else if(ActivityCameraMoveControl.Instance.CameraStage== ActivityCameraMoveControl.CameraStatus.Near&&!ActivityCameraMoveControl.Instance.IsCameraStatusChange)
                   {

                       ActivityCameraMoveControl.Instance.IsCameraStatusChange = true;
                       ActivityCameraMoveControl.Instance.CameraToBig();
                   }
                    else
                   {
                       // Returning only skips the Ended check, which cannot apply in the same call
                       // because this touch is in the Began phase.
                       return;
                   }
                    
                }

            }
            // Press and release must land on the same Level-tagged castle; a drag that ends
            // elsewhere opens nothing.
            if (ActivityCameraMoveControl.Input.Touches[0].Phase == XTouchPase.Ended)
            {
                Ray ray = mCamera.ScreenPointToRay(ActivityCameraMoveControl.Input.Touches[0].Position);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit))
                {
                    SelectObjEnd = hit.transform.gameObject;
                    if (SelectObjEnd.tag == "Level" && SelectObjEnd == SelectObjBegin)
                    {
                        Debug.Log(SelectObjEnd.name);
                        // The id from CastlesToId is passed to the GuildBattle panel as its id
                        // argument.
                        CurrentSelectProcessId = CastlesToId[SelectObjEnd];
                        XTable xt = new XTable();
                        xt["id"] = CurrentSelectProcessId;
                        Debug.Log("选择到的进度ID" + CurrentSelectProcessId);
                        GameApp.GameGui.OpenUI(EUiPanel.GuildBattle, xt);
                    }
                }

            }

        }

      
    }

    public void StartRayHit()
    {
        StartRayHitCheck = true;
    }

    public void CloseRayHit()
    {
        StartRayHitCheck = false;
    }

    #endregion
    #region 战领显示
    /// <summary>
    /// 显示地图上的所有UI
    /// </summary>
    public void ShowInfoOnCastleHead()
    {
        Uiparent.gameObject.SetActive(true);
    }
    /// <summary>
    /// 关闭地图上的所有UI
    /// </summary>
    public void HideInfoOnCastleHead()
    {
        Uiparent.gameObject.SetActive(false);
    }
    #endregion

    #region 扩展
    /// <summary>
    /// 引导2用到的方法
    /// 开始战领的方法
    /// </summary>
    public void ShowUnionActivityMap()
    {
        // Closes the town panels first; opening GuildBattleMenu is what lets Update and LateUpdate
        // run, including the zoom this method starts.
        GameApp.GameGui.CloseUI(EUiPanel.Guild);
        GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
        GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
        GameApp.GameGui.CloseUI(EUiPanel.BuildOKorNo);
        GameApp.GameGui.CloseDynamicPanel();
        GameApp.GameGui.OpenUI(EUiPanel.GuildBattleMenu);
        ShowFarUi();
        // Starts a 10-frame zoom in Update; the map object and overlays appear when it ends.
        ChangeMainCameraSize = true;
        MainCameraChangeTime = 10;
    }

    /// <summary>
    /// 引导2用到的方法
    /// 退出战领地图
    /// </summary>
    public void HideUnionActivityMap()
    {
        // Stopping the zoom first keeps Update from showing the map again on a later frame.
        ChangeMainCameraSize = false;
        MainCameraChangeTime = 0;
        if (UnionActivityMapObj != null)
        {
            UnionActivityMapObj.SetActive(false);
        }
        if (Uiparent != null)
        {
            Uiparent.gameObject.SetActive(false);
        }
        GameApp.GameGui.CloseUI(EUiPanel.GuildBattleMenu);
        GameApp.GameGui.CloseUI(EUiPanel.GuildBattle);
    }
    #endregion

    #region 倒计时
    /// <summary>
    /// 获取活动开始倒计时
    /// 开始时间-系统时间+倒计时
    /// </summary>
    /// <returns></returns>
    public float GetCountDownTime()
    {
        // Time left until StartTime plus the countdown offset, e.g. StartTime 1000, clock 1030 and
        // offset 60 give 30; the value goes negative once that moment passes.
        return StartTime - GameApp.GameSystemTime + mCountDownTime;
    }
    public float GetSayWarCountDownTime()
    {
        // The same formula, with the declare-war offset in place of the countdown offset.
        return StartTime - GameApp.GameSystemTime + mSayWarTime;
    }
    /// <summary>
    /// 获取宣战等待时间 以分钟为单位
    /// </summary>
    /// <returns></returns>
    public float GetDeclareCoolDownTime()
    {
        // Time left until the absolute DeclareCoolDownTime, in the game clock's units.
        return DeclareCoolDownTime - GameApp.GameSystemTime;
    }
    /// <summary>
    /// 战领下场战领倒计时
    /// 开始时间-系统时间+宣战至下次战领的等待时间
    /// </summary>
    /// <returns></returns>
    public float GetNextActivityCountDownTime()
    {
        // The same formula as GetCountDownTime, with NextActivityStartTime as the offset.
        return StartTime - GameApp.GameSystemTime + mNextActivityStartTime;
    }

    public float GetBattleEndCountDownTime()
    {
        // The StartTime terms cancel, so this equals LordWarStopTime minus the clock, the time
        // left in the battle.
        return LordWarStartTime - GameApp.GameSystemTime + (LordWarStopTime - LordWarStartTime);
    }

    public float GetCanJoinBattleTime()
    {
        // Time elapsed since CanJoinBattleTime; GetCanJoinBattleCDTime returns the same value
        // negated.
        return GameApp.GameSystemTime - CanJoinBattleTime;
    }

    public float GetCanJoinBattleCDTime()
    {
        return CanJoinBattleTime - GameApp.GameSystemTime;
    }
    #endregion

    public void InitLevels()
    {
        InitCastles();
    }

    /// <summary>
    /// 冲锋时显示的模型
    /// </summary>
    public GameObject UIActivityBattleIn;

    public GameObject Map = null;

    void Update()
    {
        
        // Builds the castles once the player town exists and the flag has been cleared, then sets
        // the flag again so the build does not repeat each frame.
        if (GameApp.GameWorld.PlayerTown != null && !LoadUnionActivityInfo)
        {
            InitLevels();
            LoadUnionActivityInfo = true;
            IsActivityStart = true;
        }

        // Everything below, input and zoom alike, runs only while the GuildBattleMenu panel is
        // open.
        if(!GameApp.GameGui.IsOpenUi(EUiPanel.GuildBattleMenu))
        {
            return;
        }
        // UICamera.lastHit having no collider means the last touch did not land on a UI widget, so
        // map raycasts do not fire through open panels.
        if (UICamera.lastHit.collider == null)
        {
            if (ActivityCameraMoveControl.Instance != null && !ActivityCameraMoveControl.Instance.IsCameraStatusChange && StartRayHitCheck)
            {
                CheckRayHit();
            }

        }


        // Zoom example: with orthographicSize 56 and 10 frames, the size reaches 70 after seven
        // frames and stays there; after the tenth frame the map object and overlays are shown.
        if (ChangeMainCameraSize)
        {
            if (MainCameraChangeTime > 0)
            {
                MainCameraChangeTime--;
                if (MainCamera.orthographicSize < 70)
                {
                    MainCamera.orthographicSize = MainCamera.orthographicSize + 2;
                }
                if (MainCameraChangeTime <= 0)
                {
                    ChangeMainCameraSize = false;
                    UnionActivityMapObj.SetActive(true);
                    Uiparent.gameObject.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// 第一次战领地图初始化
    /// </summary>
    public bool IsFirstIn = true;
    public void LoadGuildMap()
    {
        Map = GameApp.InstantiatePrefab("PveLevel/Guildmap");
        // Named Guildmap because CheckRayHit recognises map taps by this name.
        Map.name = "Guildmap";
        Map.transform.parent = MapTransform;
        Map.transform.localPosition = Vector3.zero;
    }

    public void DestoryGuildMap()
    {
        // The coroutine destroys the map one second later.
        StartCoroutine(DelayDestoryGuildMap());
    }
    public IEnumerator DelayDestoryGuildMap()
    {
        // After the wait, a forced garbage collection and UnloadUnusedAssets release memory and
        // assets that nothing references any longer.
        yield return new WaitForSeconds(1);
        // Unity's overloaded null check treats an already destroyed map as null, so a second call
        // does nothing.
        if (Map != null)
        {
            GameObject.Destroy(Map);
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// UI中所有要跟随物体改变位置的方法都在这里
    /// </summary>
    void LateUpdate()
    {
        if (!GameApp.GameGui.IsOpenUi(EUiPanel.GuildBattleMenu))
        {
            return;
        }
        // Loops by dictionary size and pairs overlay id i with Castles[i - 1], so overlay ids must
        // run from 1 to Count in castle order; LateUpdate runs after every Update, so overlays
        // follow that frame's camera movement.
        for (int i = 1; i <= UItransfromFar.Count; i++)
        {
            Vector3 v = WorldToUI(Castles[i - 1].transform.position);
            UItransfromFar[i].position = new Vector3(v.x, v.y + testFloatFar, v.z);

        }
        for (int i = 1; i <= UItransfromNear.Count; i++)
        {
            Vector3 v = WorldToUI(Castles[i - 1].transform.position);
            UItransfromNear[i].position = new Vector3(v.x, v.y + testFloatNear, v.z);

        }
    }

    void OnGUI()
    {
    }
    /// <summary>
    /// Set in Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static UnionActivityControl Instance = null;

    //显示战领initial的界面
    public void ShowView()
    {
        GameApp.GameGui.OpenUI(EUiPanel.GuildBattleBegin);
    }
    //显示战领奖励的界面
    public void ShowRewardView()
    {
        GameApp.GameGui.OpenUI(EUiPanel.GuildBattleAward);
        GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
        // Hides the map through the instance GuildSystem holds rather than through this one.
        GameApp.GuildSystem.UnionActivityControl.HideUnionActivityMap();
    }

    #region 实现切换 SelectObjBegin==SelectObjEnd TrapState 的状态机

    /// <summary>
    /// Double-tap state for CheckRayHit: Count counts taps on the map, and FirstTime and SecondTime
    /// hold their Time.time values.
    /// </summary>
    public int Count = 0;

    public float FirstTime = 0;
    public float SecondTime = 0;
    #endregion
    
    #region 战领地图状态显示

    /// <summary>
    /// 显示城堡信息(类型，关卡编号)
    /// </summary>
    /// <param name="Type"></param>
    /// <param name="CastleNum"></param>
    public void ShowStatusOfTown(int Type, int CastleNum)
    {
        // CastleNum is zero-based, so the big castles with ids 10, 20, 30 and 40 arrive here as 9,
        // 19, 29 and 39.
        Transform mylittle = Castles[CastleNum].transform;

        if (CastleNum == 9 || CastleNum == 19 || CastleNum == 29 || CastleNum == 39)
        {

            // Big castle: type 0 hides A2 and Gow and leaves the role markers as they are; type 1
            // shows A2 and hides all four markers; any other type shows Gow and restores the
            // marker that InitCastles chose for this castle.
            if (Type == 0)
            {

                mylittle.transform.Find("BigCastle/A2").gameObject.SetActive(false);
                mylittle.transform.Find("BigCastle/Gow").gameObject.SetActive(false);

            }
            else if (Type == 1)
            {

                mylittle.transform.Find("BigCastle/A2").gameObject.SetActive(true);
                mylittle.transform.Find("BigCastle/Gow").gameObject.SetActive(false);

                mylittle.transform.Find("BigCastle/A11").gameObject.SetActive(false);
                mylittle.transform.Find("BigCastle/A12").gameObject.SetActive(false);
                mylittle.transform.Find("BigCastle/A13").gameObject.SetActive(false);
                mylittle.transform.Find("BigCastle/A14").gameObject.SetActive(false);
            }
            else
            {

                mylittle.transform.Find("BigCastle/A2").gameObject.SetActive(false);
                mylittle.transform.Find("BigCastle/Gow").gameObject.SetActive(true);

                if (CastleNum == 9)
                {

                    mylittle.transform.Find("BigCastle/A11").gameObject.SetActive(true);
                }
                if (CastleNum == 19)
                {
                    mylittle.transform.Find("BigCastle/A12").gameObject.SetActive(true);

                }
                if (CastleNum == 29)
                {
                    mylittle.transform.Find("BigCastle/A13").gameObject.SetActive(true);


                }
                if (CastleNum == 39)
                {

                    mylittle.transform.Find("BigCastle/A14").gameObject.SetActive(true);
                }

            }
        }
        else
        {

            // Little castle: the ArrowTown and Normal variants are set alike, so the state is
            // right whichever one UpdateShowInfo made visible; type 0 shows A1, type 1 shows A2,
            // and other types show A1 with Gow.
            if (Type == 0)
            {
                mylittle.transform.Find("LittleCastle/ArrowTown/A1").gameObject.SetActive(true);
                mylittle.transform.Find("LittleCastle/Normal/A1").gameObject.SetActive(true);

                mylittle.transform.Find("LittleCastle/ArrowTown/A2").gameObject.SetActive(false);
                mylittle.transform.Find("LittleCastle/Normal/A2").gameObject.SetActive(false);

                mylittle.transform.Find("LittleCastle/ArrowTown/Gow").gameObject.SetActive(false);
                mylittle.transform.Find("LittleCastle/Normal/Gow").gameObject.SetActive(false);
            }
            else if (Type == 1)
            {
                mylittle.transform.Find("LittleCastle/ArrowTown/A1").gameObject.SetActive(false);
                mylittle.transform.Find("LittleCastle/Normal/A1").gameObject.SetActive(false);

                mylittle.transform.Find("LittleCastle/ArrowTown/A2").gameObject.SetActive(true);
                mylittle.transform.Find("LittleCastle/Normal/A2").gameObject.SetActive(true);

                mylittle.transform.Find("LittleCastle/ArrowTown/Gow").gameObject.SetActive(false);
                mylittle.transform.Find("LittleCastle/Normal/Gow").gameObject.SetActive(false);
            }
            else
            {
                mylittle.transform.Find("LittleCastle/ArrowTown/A1").gameObject.SetActive(true);
                mylittle.transform.Find("LittleCastle/Normal/A1").gameObject.SetActive(true);
                mylittle.transform.Find("LittleCastle/ArrowTown/A2").gameObject.SetActive(false);
                mylittle.transform.Find("LittleCastle/Normal/A2").gameObject.SetActive(false);
                mylittle.transform.Find("LittleCastle/ArrowTown/Gow").gameObject.SetActive(true);
                mylittle.transform.Find("LittleCastle/Normal/Gow").gameObject.SetActive(true);
            }
        }
        // Resetting the scale to one reverses the 0.001 shrink that UpdateShowInfo applies to ids
        // missing from the activity; the overlays are keyed by CastleNum + 1, the castle id.
        mylittle.localScale = Vector3.one;
        UItransfromFar[CastleNum + 1].localScale = Vector3.one;
        UItransfromNear[CastleNum + 1].localScale = Vector3.one;
    }
    #endregion


    /// <summary>
    /// 显示城堡的基本信息
    /// 将活动中有的所有信息都显示出来
    /// </summary>
    public void UpdateShowInfo()
    {
        GuildActivityInfo info = GameApp.GuildSystem.GuildActivityInfo;
        #region 将活动中没有的战领隐藏,开始闪烁
        // Ids not in EachTownInfoDic are shrunk to 0.001 rather than deactivated, so
        // ShowStatusOfTown can bring them back by resetting the scale.
        for (int i = 1; i <= 40; i++)
        {
            if (!info.EachTownInfoDic.ContainsKey(i))
            {
                UItransfromFar[i].localScale = Vector3.one * 0.001f;
                UItransfromNear[i].localScale = Vector3.one * 0.001f;
                Castles[i - 1].transform.localScale = Vector3.one * 0.001f;
            }
            // A town held by a leader switches to the ArrowTown look; the path assumes a little
            // castle under that point.
            if (info.EachTownInfoDic.ContainsKey(i) && info.EachTownInfoDic[i].PlayerPosition ==(int)EGuildPostionType.Leader)
            {
                Castles[i - 1].transform.Find("LittleCastle/ArrowTown").gameObject.SetActive(true);
                Castles[i - 1].transform.Find("LittleCastle/Normal").gameObject.SetActive(false);
            }
        }
        #endregion


        #region 文字显示与都是
        /// <summary>
        /// 文字显示
        /// </summary>
        for (int i = 1; i <= UItransfromFar.Count + 1; i++)
        {

            // The key i - 1 runs from 0 through UItransfromFar.Count, so with 40 overlays ids 0 to
            // 40 are checked, and only those present in EachTownInfoDic are filled.
            if (info.EachTownInfoDic.ContainsKey(i - 1))
            {
                CastleShowInfo mCastleShowInfo = UItransfromFar[i - 1].GetComponent<CastleShowInfo>();

                // Far overlays carry the text: the position name key, level, player name and
                // country flag.
                mCastleShowInfo.LabelPlayerPosition.SetKey(((EGuildPostionType)info.EachTownInfoDic[i - 1].PlayerPosition).ToString());
                mCastleShowInfo.LabelPlayerLevel.text = info.EachTownInfoDic[i - 1].PlayerLevel.ToString();
                mCastleShowInfo.LabelPlayerName.text = info.EachTownInfoDic[i - 1].PlayerName;
                mCastleShowInfo.CountryFlag.spriteName = GameApp.GetCountryName(info.EachTownInfoDic[i - 1].CountryFlag);
                // BannerArr is read by position: entries 0 and 2 pick the banner images for
                // background and icon, and entries 1 and 3 their colours, so it needs at least
                // four entries; the town's GuildId must also be a key of AllGuild.
                int[] banner = info.AllGuild[info.EachTownInfoDic[i - 1].GuildId].GuildBase.BannerArr;
                mCastleShowInfo.Bg.spriteName = GuildBannerTemplate.GetTemplate(banner[0]).Img;
                mCastleShowInfo.Bg.color = ColorTemplate.GetTemplate(banner[1]).Color;
                mCastleShowInfo.Icon.spriteName = GuildBannerTemplate.GetTemplate(banner[2]).Img;
                mCastleShowInfo.Icon.color =ColorTemplate.GetTemplate(banner[3]).Color;
            }
        }

        /// <summary>
        /// 旗帜显示
        /// </summary>
        for (int i = 1; i <= UItransfromNear.Count + 1; i++)
        {

            // Near overlays get only the guild banner, built the same way as the far overlays'
            // banner.
            if (info.EachTownInfoDic.ContainsKey(i - 1))
            {
                CastleShowFlag mCastleShowFlag = UItransfromNear[i - 1].GetComponent<CastleShowFlag>();

                int[] banner = info.AllGuild[info.EachTownInfoDic[i - 1].GuildId].GuildBase.BannerArr;
                mCastleShowFlag.Bg.spriteName = GuildBannerTemplate.GetTemplate(banner[0]).Img;
                mCastleShowFlag.Bg.color = ColorTemplate.GetTemplate(banner[1]).Color;
                mCastleShowFlag.Icon.spriteName = GuildBannerTemplate.GetTemplate(banner[2]).Img;
                mCastleShowFlag.Icon.color = ColorTemplate.GetTemplate(banner[3]).Color;

            }
        }
        #endregion

    }
    /// <summary>
    /// 更新进度的显示
    /// </summary>
    public void UpdateProcessShow()
    {
        //EachTownInfoDic 遍历活动中的所有进度信息
        GuildActivityInfo info = GameApp.GuildSystem.GuildActivityInfo;
        // AttackStatus 0 and 1 pass through as display types and any other value becomes type 2;
        // the id is converted to the zero-based index that ShowStatusOfTown expects.
        for (int i = 1; i <= 40; i++)
        {
            if (info.EachTownInfoDic.ContainsKey(i))
            {
                if (info.EachTownInfoDic[i].AttackStatus == 0)
                {
                    ShowStatusOfTown(0, i - 1);
                }
                else if (info.EachTownInfoDic[i].AttackStatus == 1)
                {
                    ShowStatusOfTown(1, i - 1);
                }
                else
                {
                    ShowStatusOfTown(2, i - 1);
                }
            }
        }
    }
}
