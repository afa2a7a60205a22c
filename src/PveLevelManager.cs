/*
 * Builds and drives a level map: one marker is cloned from a type-specific prefab at each child of
 * PosList and stored in LevelList by template id, then styled from NpcManager progress (stars,
 * locks, collect rewards, palace level). Update does the one-time build once the player town
 * exists, attaches player and friend portraits, runs a short camera zoom-out and routes touches to
 * CheckRayHit. CheckRayHit turns a quick double tap on the map into a near/far camera switch, and
 * a press and release on the same marker into a level click with a pulse tween. CurrentProcess,
 * read from NpcManager.ForwardLevel, is shared by the road, the boss picture, portrait placement
 * and click gating. ShowLevel and HideLevel rescale the markers and heads when the view changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PveLevelManager : MonoBehaviour {

    /// <summary>
    /// Camera used for the touch raycasts in CheckRayHit; MainCamera below is the one whose
    /// orthographic size Update grows.
    /// </summary>
    public Camera mCamera;
    /// <summary>
    /// Set in Awake, so if several instances wake, the last one is kept.
    /// </summary>
    public static PveLevelManager Instances = null;
    public Camera MainCamera;

    /// <summary>
    /// Tags the six marker prefabs so every clone made by the Init methods carries the "Level" tag,
    /// which CheckRayHit requires before it treats a released touch as a level click.
    /// </summary>
    private void Awake()
    {
        Instances = this;
        Attack.tag = "Level";
        Defence.tag = "Level";
        Introduce.tag = "Level";
        Story.tag = "Level";
        Lock.tag = "Level";
        Collect.tag = "Level";
    }
    /// <summary>
    /// False until Update has built the markers. ShowPveLevel refreshes existing markers only when
    /// this is true.
    /// </summary>
    public bool LoadPveInfo;
    public GameObject PveLevel;
    /// <summary>
    /// Children of PosList in hierarchy order. Entry i - 1 is the spot for template id i, so the
    /// order of those children fixes where each level appears.
    /// </summary>
    public List<GameObject>        objList = new List<GameObject>();
    /// <summary>
    /// Marker per template id, filled only by the Init methods. Ids without a template are absent,
    /// and the indexer throws for a missing id.
    /// </summary>
    public Dictionary<int, GameObject> LevelList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Road segments revealed cumulatively by ShowRoad; the highest progress band needs five
    /// entries.
    /// </summary>
    public List<GameObject> RoadList = new List<GameObject>();
    public Transform MapTransform;
    public GameObject PosList;
    public GameObject Attack;
    public GameObject Defence;
    public GameObject Introduce;
    public GameObject Story;
    public GameObject Lock;
    public GameObject Collect;
    /// <summary>
    /// Parent of every cloned level marker.
    /// </summary>
    public Transform LevelTransform;
    public int CurrentProcess  = 0; //关卡位置
    public bool IsLockLevelReLock; //是否容许重复回头打怪物
    public bool ChangeMainCameraSize = false;//是否改变主摄像机大小
    /// <summary>
    /// Counted in frames, not seconds: Update subtracts one per frame while ChangeMainCameraSize is
    /// set.
    /// </summary>
    public float MainCameraChangeTime = 10f;

    //好友相关
    public GameObject PlayerPosEffect;
    /// <summary>
    /// Moved by ShowBossPicture and scaled by the BossHead tween methods.
    /// </summary>
    public GameObject BossLevelPicture;
    public GameObject BigPlayerHeadPrefab;
    public GameObject SmallPlayerHeadPrefab;
    public GameObject FriendBigHeadPrefab;
    public GameObject FriendSmallHeadPrefab;
    /// <summary>
    /// Parent of the friend heads created in InitFriendInfo.
    /// </summary>
    public Transform Friends;
    /// <summary>
    /// Parallel to FriendsHeadSmallList: InitFriendInfo adds one big and one small head together,
    /// so index i refers to the same friend in both lists.
    /// </summary>
    public List<GameObject> FriendsHeadBigList = new List<GameObject>();
    public List<GameObject> FriendsHeadSmallList = new List<GameObject>();
    public Texture2D OwnPicture;
    /// <summary>
    /// One-shot request read by Update, which clears it after setting up the portraits and friend
    /// callbacks.
    /// </summary>
    public bool InitFriendsInfo = false;
    public bool StartUpdate = false;
    /// <summary>
    /// Set by LoadPvelevelMap and cleared at once by DestoryPveMap.
    /// </summary>
    public GameObject Map = null;
    private bool MeAddPicOnce = true;

    /// <summary>
    /// Collects the map spots before any Update, since InitLevels sizes its loop from
    /// objList.Count.
    /// </summary>
    void Start () {
        foreach (Transform t in PosList.transform)
        {
            objList.Add(t.gameObject);
        }
        LoadPveInfo = false;
    }

    void OnEnable()
    {
        if (CommonSettings.IsKakaoChannel)
        {
        }
    }

    void OnDisable() 
    {
        if (CommonSettings.IsKakaoChannel)
        {
        }
    }

    /// <summary>
    /// Object under the finger when the touch began. A level click needs the release to hit this
    /// same object.
    /// </summary>
    GameObject SelectObjBegin;
    GameObject SelectObjEnd;
    private void Update()
    {
        // Ray checks run only when the UI camera's last hit found no collider, the camera control
        // exists and is in Near or Far and not mid-switch, and StartRayHitCheck is on.
        if (UICamera.lastHit.collider == null && CameraMoveControl.Instance != null)
        {
            if (CameraMoveControl.Instance.CameraStage == CameraMoveControl.CameraStatus.Near || CameraMoveControl.Instance.CameraStage == CameraMoveControl.CameraStatus.Far)
            {
                if (!CameraMoveControl.Instance.IsCameraStatusChange && StartRayHitCheck)
                {
                    CheckRayHit();
                }
            }
        }
        // The one-time build waits for the player town, because every Init method reads its
        // NpcManager.
        if(GameApp.GameWorld.PlayerTown != null)
        {
            if (!LoadPveInfo)
            {
                // Order matters: LevelList must exist before anything calls GetCurrentLevel, and
                // CurrentProcess must be set before ShowProcessRoad picks the road band.
                InitLevels();
                CheckCurrentProcess();
                // Portrait faces stay hidden until AddFace supplies a texture.
                BigPlayerHeadPrefab.transform.Find("Friendface").gameObject.SetActive(false);
                SmallPlayerHeadPrefab.transform.Find("Friendface").gameObject.SetActive(false);
                ShowProcessRoad();
                LoadPveInfo = true;
            }
        }
        if (InitFriendsInfo)
        {
            // The player's own picture is applied only on the two self channels, and only once the
            // player profile has loaded. Otherwise both faces stay hidden.
            if (FBController.mIsLoadMeOver && (CommonSettings.ServerType == EChannelType.Self_Android || CommonSettings.ServerType == EChannelType.Self_Ios))
            {
                BigPlayerHeadPrefab.transform.Find("Friendface").gameObject.SetActive(false);
                SmallPlayerHeadPrefab.transform.Find("Friendface").gameObject.SetActive(false);
                if (FBController.mMe.mFBPicture != null)
                {
                    OwnPicture = FBController.mMe.mFBPicture;
                    AddFace(OwnPicture, BigPlayerHeadPrefab);
                    AddFace(OwnPicture, SmallPlayerHeadPrefab);
                }
                else
                {
                    // The picture is not ready yet, so both heads receive it from the
                    // load-finished callback instead.
                    FBController.mMe.mLoadPictureDone += () =>
                    {
                        OwnPicture = FBController.mMe.mFBPicture;
                        AddFace(OwnPicture, BigPlayerHeadPrefab);
                        AddFace(OwnPicture, SmallPlayerHeadPrefab);
                    };
                }
            }
            else
            {
                BigPlayerHeadPrefab.transform.Find("Friendface").gameObject.SetActive(false);
                SmallPlayerHeadPrefab.transform.Find("Friendface").gameObject.SetActive(false);
            }

            // The lists start empty here. They are refilled as friend pictures arrive, not during
            // this loop.
            FriendsHeadBigList.Clear();
            FriendsHeadSmallList.Clear();
            foreach (int level in GameApp.FriendSystem.mLevelDic.Keys)
            {
                List<Friend> friendList = GameApp.FriendSystem.mLevelDic[level];
                if (friendList.Count > 0)
                {
                    // The int overload excludes the upper bound, so with 3 friends the pick is
                    // index 0, 1 or 2.
                    int randomNum = Random.Range(0, friendList.Count);

                    // On this channel and the next, no friend head is scheduled for the level.
                    if (CommonSettings.ServerType == EChannelType.Android_Tencent_China) //tx中国
                    {
                        continue;
                    }
                    else if (CommonSettings.IsKakaoChannel)
                    {
                        continue;
                    }
                    else
                    {
                        // friendList and randomNum are declared inside the loop, so each handler
                        // keeps its own pick. A head appears only if that friend's level template
                        // id is positive, and that id must be a LevelList key.
                        friendList[randomNum].mPlayer.mLoadPictureDone += () =>
                        {
                            if (friendList[randomNum].mLevelTemplateId > 0)
                            {
                                InitFriendInfo(friendList[randomNum].mLevelTemplateId, friendList[randomNum].mPlayer.mFBPicture);
                            }
                        };
                    }
                }
            }
            InitFriendsInfo = false;
        }

        // The zoom-out advances one step per frame. Starting from 10 it lasts ten frames and adds
        // 2 to the size on each frame where the size is below 70, so 60 reaches 70 after five
        // frames and stays there. On the last frame the flag clears and progress is reread.
        if (ChangeMainCameraSize)
        {
            if (MainCameraChangeTime >= 0)
            {
                MainCameraChangeTime--;
                if (MainCamera.orthographicSize < 70)
                {
                    MainCamera.orthographicSize += 2;
                }
                if (MainCameraChangeTime <= 0)
                {
                    ChangeMainCameraSize = false;
                    CheckCurrentProcess();
                }
            }
        }
    }

    //开启射线检测
    public bool StartRayHitCheck = true;
    /// <summary>
    /// Toggles the gate that Update checks before it calls CheckRayHit.
    /// </summary>
    public void StartRayHit()
    {
        StartRayHitCheck = true;
    }
    public void CloseRayHit()
    {
        StartRayHitCheck = false;
    }

    /// <summary>
    /// Maps CurrentProcess to a band from 1 to 5 using the thresholds 39, 80, 120 and 161. For
    /// example, 100 falls in [80,120), so three road segments show and the boss picture goes to
    /// band 3. Roads are only switched on, so a lower band never hides a segment already shown.
    /// </summary>
    public void ShowProcessRoad()
    {
        if (CurrentProcess < 39)
        {
            ShowRoad(1);
            ShowBossPicture(1);
        }
        else if(CurrentProcess >= 39 && CurrentProcess < 80)
        {
            ShowRoad(2);
            ShowBossPicture(2);
        }
        else if(CurrentProcess >= 80 && CurrentProcess < 120)
        {
            ShowRoad(3);
            ShowBossPicture(3);
        }
        else if(CurrentProcess >= 120 && CurrentProcess < 161)
        {
            ShowRoad(4);
            ShowBossPicture(4);
        }
        else
        {
            ShowRoad(5);
            ShowBossPicture(5);
        }
    }

    /// <summary>
    /// Refreshes the existing markers after progress may have changed. InitLevels must have run
    /// first, because GetCurrentLevel and the loop read LevelList.
    /// </summary>
    public void UpdatePveLevelInfo()
    {
        CheckCurrentProcess();
        // The position effect and the small head sit on the current level; the big head is shifted
        // 0.8 back on z.
        PlayerPosEffect.transform.localPosition = GetCurrentLevel().transform.localPosition;
        BigPlayerHeadPrefab.transform.localPosition = new Vector3(GetCurrentLevel().transform.localPosition.x, GetCurrentLevel().transform.localPosition.y , GetCurrentLevel().transform.localPosition.z - 0.8f);
        SmallPlayerHeadPrefab.transform.localPosition = GetCurrentLevel().transform.localPosition;

        NpcManager npcManager = GameApp.GameWorld.PlayerTown.mNpcManager;
        ShowProcessRoad();
        // Each branch repeats the state logic of the matching Init method on a marker that already
        // exists.
        foreach (int i in LevelList.Keys)
        {
            GameObject temp = LevelList[i];
            // The whole marker is hidden while its big level is locked. Otherwise
            // ShowStateOflevelDefense activates it and chooses the End or defense child.
            if (LevelTemplate.GetTemplate(i).LevelType == LevelType.PlayerDefense)
            {
                LevelTemplate tp = LevelTemplate.GetTemplate(i);
                int levelBigId = tp.Levels[0];
                int levelID = tp.Levels[1];
                int stars = npcManager.GetStar(levelBigId, levelID);
                ShowStar(stars, temp);
                if (npcManager.IsLockBigLevel(levelBigId))
                {
                    temp.SetActive(false);
                }
                else
                {
                    if (npcManager.IsLockSmallLevel(levelBigId, levelID))
                    {
                        ShowStateOflevelDefense(temp, true);
                    }
                    else
                    {
                        ShowStateOflevelDefense(temp, false);
                    }
                }
            }
            // Same rules as the defense branch, using the attack child.
            if (LevelTemplate.GetTemplate(i).LevelType == LevelType.PlayerAttack)
            {
                LevelTemplate tp = LevelTemplate.GetTemplate(i);
                int levelBigId = tp.Levels[0];
                int levelID = tp.Levels[1];
                int stars = npcManager.GetStar(levelBigId, levelID);
                ShowStar(stars, temp);
                if (npcManager.IsLockBigLevel(levelBigId))
                {
                    temp.SetActive(false);
                }
                else
                {
                    if (npcManager.IsLockSmallLevel(levelBigId, levelID))
                    {
                        ShowStateOflevelAttack(temp, true);
                    }
                    else
                    {
                        ShowStateOflevelAttack(temp, false);
                    }
                }
            }
            if (LevelTemplate.GetTemplate(i).LevelType == LevelType.Introduce)
            {
                temp.SetActive(true);

                // The Crystal child is only ever turned off here, once the level is unlocked.
                if (!npcManager.IsLockUnBattleLevel(i))
                {
                    temp.transform.Find("Crystal").gameObject.SetActive(false);
                }
            }

            if (LevelTemplate.GetTemplate(i).LevelType == LevelType.Collect)
            {
                LevelTemplate tp = LevelTemplate.GetTemplate(i);
                int levelBigId = tp.Levels[0];
                int stars = GameApp.GameWorld.PlayerTown.mNpcManager.GetStar(levelBigId);
                temp.SetActive(true);
                CollectLevel collectLevel = GameApp.GameWorld.PlayerTown.mNpcManager.GetCollectLevel(levelBigId);
                // Open shows when some reward is unclaimed and the stars reach its need; otherwise
                // End shows. For example, with NeedStar 10/20/30, claimed flags true/false/false
                // and 25 stars, the second reward qualifies, so Open shows. When all three are
                // claimed, complete overrides both.
                if ((!collectLevel.IsReceive[0] && stars >= collectLevel.NeedStar[0]) || (!collectLevel.IsReceive[1] && stars >= collectLevel.NeedStar[1]) || (!collectLevel.IsReceive[2] && stars >= collectLevel.NeedStar[2]))
                {
                    temp.transform.Find("End").gameObject.SetActive(false);
                    temp.transform.Find("Open").gameObject.SetActive(true);
                    temp.transform.Find("complete").gameObject.SetActive(false);
                }
                else
                {
                    temp.transform.Find("End").gameObject.SetActive(true);
                    temp.transform.Find("Open").gameObject.SetActive(false);
                    temp.transform.Find("complete").gameObject.SetActive(false);
                }
                if (collectLevel.IsReceive[0] && collectLevel.IsReceive[1] && collectLevel.IsReceive[2])
                {
                    temp.transform.Find("End").gameObject.SetActive(false);
                    temp.transform.Find("Open").gameObject.SetActive(false);
                    temp.transform.Find("complete").gameObject.SetActive(true);
                }
            }

            // Here only the level-id lock decides visibility; InitStroyLevel also hides the marker
            // when the big level is locked.
            if (LevelTemplate.GetTemplate(i).LevelType == LevelType.Story)
            {
                if (npcManager.IsLockedByLevelId(i))
                {
                    temp.SetActive(false);
                }
                else
                {
                    temp.SetActive(true);
                }
            }

            if (LevelTemplate.GetTemplate(i).LevelType == LevelType.UnLock)
            {
                LevelTemplate tp = LevelTemplate.GetTemplate(i);
                int levelBigId = tp.Levels[0];
                // Visibility follows the big-level lock only.
                if (npcManager.IsLockBigLevel(levelBigId))
                {
                    temp.SetActive(false);
                }
                else
                {
                    temp.SetActive(true);
                }
                // Data holds the required palace level as decimal text, and int.Parse throws if it
                // is not a number. Lock shows while that requirement exceeds the town's palace
                // level; Unlock shows once it is met.
                int palaceLevel = int.Parse(tp.Data);
                if (palaceLevel > GameApp.GameWorld.CurrentTown.PalaceLevel)
                {
                    temp.transform.Find("Unlock").gameObject.SetActive(false);
                    temp.transform.Find("Lock").gameObject.SetActive(true);
                }
                else
                {
                    temp.transform.Find("Unlock").gameObject.SetActive(true);
                    temp.transform.Find("Lock").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Callers rely on this value before they place markers or choose road bands.
    /// </summary>
    public void CheckCurrentProcess()
    {
        NpcManager npcManager = GameApp.GameWorld.PlayerTown.mNpcManager;
        CurrentProcess = npcManager.ForwardLevel();
    }

    /// <summary>
    /// A progress of 0 is replaced by 209 and written back, so after this call CurrentProcess is no
    /// longer 0, which also enables the progress limit in CheckRayHit. Throws KeyNotFoundException
    /// if the id has no marker.
    /// </summary>
    public GameObject GetCurrentLevel()
    {
        if (CurrentProcess == 0)
        {
            CurrentProcess = 209;
        }
        return LevelList[CurrentProcess];
    }

    /// <summary>
    /// Walks template ids 1..objList.Count so that every id has a spot; ids without a template are
    /// skipped. A template has one LevelType, so at most one Init runs per id. A second run would
    /// make Dictionary.Add throw for ids already present, which is why Update guards this with
    /// LoadPveInfo.
    /// </summary>
    public void InitLevels()
    {
        for (int i = 1; i <= objList.Count; i++)
        {
            if (LevelTemplate.GetTemplate(i) != null)
            {
                if (LevelTemplate.GetTemplate(i).LevelType == LevelType.PlayerDefense)
                {
                    InitDefenceLevel(i);
                }
                if (LevelTemplate.GetTemplate(i).LevelType == LevelType.PlayerAttack)
                {
                    InitAttackLevel(i);
                }
                if (LevelTemplate.GetTemplate(i).LevelType == LevelType.Story)
                {
                    InitStroyLevel(i);
                }
                if (LevelTemplate.GetTemplate(i).LevelType == LevelType.Introduce)
                {
                    InitIntroduceLevel(i);
                }
                if (LevelTemplate.GetTemplate(i).LevelType == LevelType.Collect)
                {
                    InitCollectLevel(i);
                }
                if (LevelTemplate.GetTemplate(i).LevelType == LevelType.UnLock)
                {
                    InitLockLevel(i);
                }
            }
        }
    }	

    /// <summary>
    /// Spawns a big head and a small head under Friends at the marker for the given template id and
    /// gives both the texture. The id must already be a LevelList key.
    /// </summary>
    public void InitFriendInfo(int templdateID,Texture2D texture)
    {
        Debug.Log("初始化头像信息+i" + templdateID);
        GameObject bigHead = Instantiate(FriendBigHeadPrefab);
        bigHead.transform.parent = Friends;
        bigHead.transform.localPosition = LevelList[templdateID].transform.localPosition;
        GameObject smallHead = Instantiate(FriendSmallHeadPrefab);
        smallHead.transform.parent = Friends;
        smallHead.transform.localPosition = LevelList[templdateID].transform.localPosition;
        FriendsHeadBigList.Add(bigHead);
        FriendsHeadSmallList.Add(smallHead);
        AddFace(texture,bigHead);
        AddFace(texture, smallHead);
    }

    /// <summary>
    /// The clone takes its spot's name and world position. Stars are set before the lock state, so
    /// even a hidden marker holds the correct star child.
    /// </summary>
    public void InitAttackLevel(int i)
    {
        NpcManager npcManager = GameApp.GameWorld.PlayerTown.mNpcManager;
        GameObject temp = Instantiate(Attack);
        temp.transform.parent = LevelTransform;

        // objList is zero-based while template ids start at 1, hence i - 1.
        temp.transform.position = objList[i - 1].transform.position;

        temp.name = objList[i - 1].name;

        LevelTemplate tp = LevelTemplate.GetTemplate(i);
        int levelBigId = tp.Levels[0];
        int levelID = tp.Levels[1];
        int stars = npcManager.GetStar(levelBigId, levelID);
        ShowStar(stars, temp);
        // A locked big level hides the whole marker. Otherwise a locked small level shows End, and
        // an unlocked one shows attack.
        if (npcManager.IsLockBigLevel(levelBigId))
        {
            temp.SetActive(false);
        }
        else
        {
            if (npcManager.IsLockSmallLevel(levelBigId, levelID))
            {
                ShowStateOflevelAttack(temp, true);
            }
            else
            {
                ShowStateOflevelAttack(temp, false);
            }
        }
        LevelList.Add(i, temp);
    }

    /// <summary>
    /// Same steps as InitAttackLevel, with the defense prefab and the defense child.
    /// </summary>
    public void InitDefenceLevel(int i) 
    {
        NpcManager npcManager = GameApp.GameWorld.PlayerTown.mNpcManager;
        GameObject temp = Instantiate(Defence);
        temp.transform.parent = LevelTransform;

        temp.transform.position = objList[i - 1].transform.position;

        temp.name = objList[i - 1].name;

        LevelTemplate tp = LevelTemplate.GetTemplate(i);
        int levelBigId = tp.Levels[0];
        int levelID = tp.Levels[1];
        int stars = npcManager.GetStar(levelBigId, levelID);
        ShowStar(stars, temp);
        if (npcManager.IsLockBigLevel(levelBigId))
        {
            temp.SetActive(false);
        }
        else
        {
            if (npcManager.IsLockSmallLevel(levelBigId, levelID))
            {
                ShowStateOflevelDefense(temp, true);
            }
            else
            {
                ShowStateOflevelDefense(temp, false);
            }
        }
        LevelList.Add(i, temp);
    }

    public void InitStroyLevel(int i) 
    {
        NpcManager npcManager = GameApp.GameWorld.PlayerTown.mNpcManager;
        GameObject temp = Instantiate(Story);
        temp.transform.parent = LevelTransform;

        temp.transform.position = objList[i - 1].transform.position;

        temp.name = objList[i - 1].name;

        // Two checks in sequence: the level-id lock sets visibility first, then a locked big level
        // hides the marker regardless.
        if (npcManager.IsLockedByLevelId(i))
        {
            temp.SetActive(false);
        }
        else
        {
            temp.SetActive(true);
        }

        LevelTemplate tp = LevelTemplate.GetTemplate(i);
        int levelBigId = tp.Levels[0];
        if (npcManager.IsLockBigLevel(levelBigId))
        {
            temp.SetActive(false);
        }
        LevelList.Add(i, temp);
    }

    /// <summary>
    /// Introduce markers are always visible and read no progress at creation.
    /// </summary>
    public void InitIntroduceLevel(int i)
    {
        GameObject temp = Instantiate(Introduce);
        temp.transform.parent = LevelTransform;

        temp.transform.position = objList[i - 1].transform.position;

        temp.name = objList[i - 1].name;

        temp.SetActive(true);
        LevelList.Add(i, temp);
    }

    /// <summary>
    /// Stars come from the one-argument GetStar with the big level id. The reward-state logic
    /// matches the Collect branch of UpdatePveLevelInfo.
    /// </summary>
    public void InitCollectLevel(int i)
    {
        GameObject temp = Instantiate(Collect);
        temp.transform.parent = LevelTransform;
        temp.transform.position = objList[i - 1].transform.position;

        temp.name = objList[i - 1].name;

        LevelTemplate tp = LevelTemplate.GetTemplate(i);
        int levelBigId = tp.Levels[0];
        temp.SetActive(true);
        int stars = GameApp.GameWorld.PlayerTown.mNpcManager.GetStar(levelBigId);
        CollectLevel collectLevel = GameApp.GameWorld.PlayerTown.mNpcManager.GetCollectLevel(levelBigId);
        if ((!collectLevel.IsReceive[0] && stars >= collectLevel.NeedStar[0]) || (!collectLevel.IsReceive[1] && stars >= collectLevel.NeedStar[1]) || (!collectLevel.IsReceive[2] && stars >= collectLevel.NeedStar[2]))
        {
            temp.transform.Find("End").gameObject.SetActive(false);
            temp.transform.Find("Open").gameObject.SetActive(true);
            temp.transform.Find("complete").gameObject.SetActive(false);
        }
        else
        {
            temp.transform.Find("End").gameObject.SetActive(true);
            temp.transform.Find("Open").gameObject.SetActive(false);
            temp.transform.Find("complete").gameObject.SetActive(false);
        }
        if (collectLevel.IsReceive[0] && collectLevel.IsReceive[1] && collectLevel.IsReceive[2])
        {
            temp.transform.Find("End").gameObject.SetActive(false);
            temp.transform.Find("Open").gameObject.SetActive(false);
            temp.transform.Find("complete").gameObject.SetActive(true);
        }
        LevelList.Add(i, temp);
    }

    /// <summary>
    /// The Lock and Unlock children are set only when CurrentTown exists; without it the prefab's
    /// own child state remains. A locked big level hides the marker, but the children are still
    /// set.
    /// </summary>
    public void InitLockLevel(int i)
    {
        NpcManager npcManager = GameApp.GameWorld.PlayerTown.mNpcManager;
        GameObject temp = Instantiate(Lock);
        temp.transform.parent = LevelTransform;

        temp.transform.position = objList[i - 1].transform.position;

        temp.name = objList[i - 1].name;

        LevelTemplate tp = LevelTemplate.GetTemplate(i);
        int levelBigId = tp.Levels[0];
        if (npcManager.IsLockBigLevel(levelBigId))
        {
            temp.SetActive(false);
        }
        int palaceLevel = int.Parse(tp.Data);
        if (GameApp.GameWorld.CurrentTown != null)
        {
            if (palaceLevel > GameApp.GameWorld.CurrentTown.PalaceLevel)
            {
                temp.transform.Find("Lock").gameObject.SetActive(true);
                temp.transform.Find("Unlock").gameObject.SetActive(false);
            }
            else
            {
                temp.transform.Find("Lock").gameObject.SetActive(false);
                temp.transform.Find("Unlock").gameObject.SetActive(true);
            }
        }
        LevelList.Add(i, temp);
    }

    /// <summary>
    /// Bands 1 to 3 use spot index i*40-2 (38, 78, 118), band 4 uses 159 and band 5 the last spot,
    /// so objList needs at least 160 entries for band 4. Any other i leaves the position at zero.
    /// The picture is raised 0.5 above the spot.
    /// </summary>
    public void ShowBossPicture(int i)
    {
        Vector3 position = Vector3.zero;
        if (i == 4)
        {
            position = objList[i * 40 - 1].transform.position;
        }
        else if (i < 4)
        {
            position = objList[i * 40 - 2].transform.position;
        }
        else if (i == 5)
        {
            position = objList[objList.Count - 1].transform.position;
        }
        BossLevelPicture.transform.position = new Vector3(position.x, position.y+0.5f,position.z);
    }

    /// <summary>
    /// Activates the first n road segments; RoadList must hold at least n items. Nothing is
    /// deactivated here.
    /// </summary>
    public void ShowRoad(int n)
    {
        for (int i = 0; i < n; ++i)
        {
            RoadList[i].SetActive(true);
        }
    }

    /// <summary>
    /// Exactly one of Star1..Star3 shows, matching the count. A count of 0, or any value outside
    /// 1..3, hides all three.
    /// </summary>
    public void ShowStar(int num, GameObject obj)
    {
        if (num == 1)
        {
            obj.transform.Find("Star1").gameObject.SetActive(true);
            obj.transform.Find("Star2").gameObject.SetActive(false);
            obj.transform.Find("Star3").gameObject.SetActive(false);
        }
        else if (num == 2)
        {
            obj.transform.Find("Star1").gameObject.SetActive(false);
            obj.transform.Find("Star2").gameObject.SetActive(true);
            obj.transform.Find("Star3").gameObject.SetActive(false);
        }
        else if (num == 3)
        {
            obj.transform.Find("Star1").gameObject.SetActive(false);
            obj.transform.Find("Star2").gameObject.SetActive(false);
            obj.transform.Find("Star3").gameObject.SetActive(true);
        }
        else
        {
            obj.transform.Find("Star1").gameObject.SetActive(false);
            obj.transform.Find("Star2").gameObject.SetActive(false);
            obj.transform.Find("Star3").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Always activates the marker, which is why callers skip this call when the marker must stay
    /// hidden. When locked, End shows in place of attack.
    /// </summary>
    public void ShowStateOflevelAttack(GameObject obj, bool isLock)
    {
        obj.SetActive(true);
        if (isLock)
        {
            obj.transform.Find("attack").gameObject.SetActive(false);
            obj.transform.Find("End").gameObject.SetActive(true);
        }
        else
        {
            obj.transform.Find("attack").gameObject.SetActive(true);
            obj.transform.Find("End").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Defense counterpart of ShowStateOflevelAttack, switching the defense child.
    /// </summary>
    public void ShowStateOflevelDefense(GameObject obj, bool isLock)
    {
        obj.SetActive(true);
        if (isLock)
        {
            obj.transform.Find("defense").gameObject.SetActive(false);
            obj.transform.Find("End").gameObject.SetActive(true);
        }
        else
        {
            obj.transform.Find("defense").gameObject.SetActive(true);
            obj.transform.Find("End").gameObject.SetActive(false);
        }
    }

    //显示关卡
    public void ShowLevel()
    {
        // Shows the position effect, switches the player head and each friend head to the small
        // form, shrinks the boss picture to 3 and grows every marker to 10.
        PlayerPosEffect.SetActive(true);
        PlayerHeadChangeToSmall(BigPlayerHeadPrefab,SmallPlayerHeadPrefab);
        // Indexes the small list by the big list's count, which relies on both lists being filled
        // in pairs.
        for (int i = 0; i < FriendsHeadBigList.Count; ++i)
        {
            PlayerHeadChangeToSmall(FriendsHeadBigList[i], FriendsHeadSmallList[i]);
        }
        BossHeadChangeToSmall(BossLevelPicture);
        foreach (GameObject temp in LevelList.Values)
        {
            ChangeBig(temp);
        }
    }
    //隐藏关卡
    public void HideLevel()
    {
        // Reverse of ShowLevel: markers shrink to 0.01, except Introduce and Collect markers,
        // which are only kept active at their current scale.
        PlayerPosEffect.SetActive(false);
        PlayerHeadChangeToBig(BigPlayerHeadPrefab, SmallPlayerHeadPrefab);
        for (int i = 0; i < FriendsHeadBigList.Count; ++i)
        {
            PlayerHeadChangeToBig(FriendsHeadBigList[i], FriendsHeadSmallList[i]);
        }
        BossHeadChangeToBig(BossLevelPicture);
        foreach (int i in LevelList.Keys)
        {
            GameObject temp = LevelList[i];
            LevelTemplate tp = LevelTemplate.GetTemplate(i);
            if (tp.LevelType != LevelType.Introduce && tp.LevelType != LevelType.Collect)
            {
                ChangeSmall(temp);
            }
            else
            {
                temp.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The boss picture tweens to 10 when levels hide and to 3 when they show, over 0.2 seconds
    /// each.
    /// </summary>
    public void BossHeadChangeToBig(GameObject obj)
    {
        TweenScale.Begin(obj, 0.2f, new Vector3(10f, 10f, 10f));
    }

    public void BossHeadChangeToSmall(GameObject obj)
    {
        TweenScale.Begin(obj, 0.2f, new Vector3(3f, 3f, 3f));
    }

    /// <summary>
    /// Hides the small head and grows the big head from 0.01 to 10, so the tween always starts from
    /// nearly zero.
    /// </summary>
    public void PlayerHeadChangeToBig(GameObject BigObj, GameObject SmallObj)
    {
        SmallObj.SetActive(false);
        BigObj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        TweenScale.Begin(BigObj, 0.2f, new Vector3(10f, 10f, 10f));
    }

    /// <summary>
    /// The small head is always shown. The big head shrinks only in Far; in other camera states it
    /// keeps its scale.
    /// </summary>
    public void PlayerHeadChangeToSmall(GameObject BigObj, GameObject SmallObj)
    {
        SmallObj.SetActive(true);
        if (CameraMoveControl.Instance.CameraStage == CameraMoveControl.CameraStatus.Far)
        {
            BigObj.transform.localScale = new Vector3(10f, 10f, 10f);
            TweenScale.Begin(BigObj, 0.2f, new Vector3(0.01f, 0.01f, 0.01f));
        }
    }

    public void ChangeBig(GameObject obj)
    {
        TweenScale.Begin(obj, 0.2f, new Vector3(10f, 10f, 10f));
    }

    public void ChangeSmall(GameObject obj)
    {
        TweenScale.Begin(obj, 0.2f, Vector3.one * 0.01f);
    }

    /// <summary>
    /// Needs a Friendface child with a MeshRenderer. Assigns the texture through the renderer's
    /// material, switches the shader to Unlit/Texture, then shows the face.
    /// </summary>
    public void AddFace(Texture2D texture, GameObject obj)
    {
        obj.transform.Find("Friendface").GetComponent<MeshRenderer>().material.mainTexture = texture;
        obj.transform.Find("Friendface").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Unlit/Texture");
        obj.transform.Find("Friendface").gameObject.SetActive(true);
    }

    /// <summary>
    /// Handles only single-touch input. On touch begin it records the object under the finger and
    /// counts taps on the object named PveLevelMap to detect a double tap; on touch end in Near
    /// view, a release on the same tagged object counts as a click.
    /// </summary>
    public void CheckRayHit()
    {
        if (CameraMoveControl.Input.Touches.Count == 1)
        {
            if (CameraMoveControl.Input.Touches[0].Phase == XTouchPase.Began)
            {
                Count++;
                Ray ray = mCamera.ScreenPointToRay(CameraMoveControl.Input.Touches[0].Position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    SelectObjBegin = hit.transform.gameObject;
                }
                // With no hit, the RaycastHit stays default and its transform is null, so nothing
                // below runs, though Count has already been increased.
                if (hit.transform != null)
                {
                    if(Count > 2)
                    {
                        Count = 0;
                    }

                    // Tapping any other object resets the whole double-tap state.
                    if(hit.transform.gameObject.name != "PveLevelMap")
                    {
                        FirstTime = 0;
                        SecondTime = 0;
                        Count = 0;
                    }
                    if(hit.transform.gameObject.name == "PveLevelMap" && Count == 1)
                    {
                        FirstTime = Time.time;
                    }
                    if (hit.transform.gameObject.name == "PveLevelMap" && Count == 2)
                    {
                        SecondTime = Time.time;
                        Count = 0;
                    }
                    // Example: taps at 5.00 s and 5.20 s are 0.20 s apart, under 0.3, so Far calls
                    // CameraToSmall and Near calls CameraToBig. IsCameraStatusChange is set before
                    // the call, and while it stays true Update runs no ray checks.
                    if (Mathf.Abs(SecondTime - FirstTime) < 0.3f && FirstTime != 0 && SecondTime != 0)
                    {
                        if (CameraMoveControl.Instance.CameraStage == CameraMoveControl.CameraStatus.Far && !CameraMoveControl.Instance.IsCameraStatusChange)
                        {
                            CameraMoveControl.Instance.IsCameraStatusChange = true;
                            CameraMoveControl.Instance.CameraToSmall();
                        }
                        else if (CameraMoveControl.Instance.CameraStage == CameraMoveControl.CameraStatus.Near && !CameraMoveControl.Instance.IsCameraStatusChange)
                        {
                            CameraMoveControl.Instance.IsCameraStatusChange = true;
                            CameraMoveControl.Instance.CameraToBig();
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            // A release is acted on only in Near view, and only if the touch began and ended on
            // the same object, so a drag that ends elsewhere does not count.
            if (CameraMoveControl.Input.Touches[0].Phase == XTouchPase.Ended)
            {
                if (CameraMoveControl.Instance.CameraStage == CameraMoveControl.CameraStatus.Near )
                {
                    Ray ray = mCamera.ScreenPointToRay(CameraMoveControl.Input.Touches[0].Position);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        SelectObjEnd = hit.transform.gameObject;

                        // A Challenge-tagged object enters the castle intrude activity when it is
                        // open and shows a tip otherwise.
                        if (SelectObjEnd.tag.Equals("Challenge") && SelectObjEnd == SelectObjBegin)
                        {
                            SoundPlayer audio = SelectObjEnd.GetComponent<SoundPlayer>();
                            if (audio != null && audio.AudioClip != null)
                            {
                                audio.PlaySound(audio.AudioClip);
                            }

                            if (!GameApp.ActivitiesSystem.CastleIntrude.mIsOpen)
                            {
                                GameApp.GameGui.AddTips(ETipsType.ChallengeLevelNotOpen);
                            }
                            else
                            {
                                GameApp.ActivitiesSystem.CastleIntrude.OnEnterCastleIntrude();
                            }
                        }
                        if (SelectObjEnd.tag.Equals("Level") && SelectObjEnd == SelectObjBegin)
                        {
                            SoundPlayer audio = SelectObjEnd.GetComponent<SoundPlayer>();
                            if (audio != null && audio.AudioClip != null)
                            {
                                audio.PlaySound(audio.AudioClip);
                            }
                            GameApp.msInstance.gameObject.GetComponent<NGController>().mClickGameObject = SelectObjEnd;
                            int selectlevel = 1;
                            // Reverse lookup of the template id by marker; if no marker matches,
                            // selectlevel stays 1.
                            foreach (int i in LevelList.Keys)
                            {
                                if (LevelList[i] == SelectObjEnd)
                                {
                                    selectlevel = i;
                                }
                            }
                            NpcManager npcManager = GameApp.GameWorld.PlayerTown.mNpcManager;
                            // Attack and defense stages whose small level is locked are refused
                            // with a tip; other level types pass this check.
                            if (npcManager.IsLockSmallLevel(LevelTemplate.GetTemplate(selectlevel).Levels[0], LevelTemplate.GetTemplate(selectlevel).Levels[1]))
                            {
                                if (LevelTemplate.GetTemplate(selectlevel).LevelType == LevelType.PlayerAttack || LevelTemplate.GetTemplate(selectlevel).LevelType == LevelType.PlayerDefense)
                                {
                                    GameApp.GameGui.AddTips(ETipsType.ProcessNotReachThisLevel);
                                    return;
                                }
                            }
                            // Levels beyond current progress are refused. A CurrentProcess of 0
                            // disables this limit, but GetCurrentLevel rewrites 0 to 209.
                            if (CurrentProcess != 0 && selectlevel > CurrentProcess)
                            {
                                GameApp.GameGui.AddTips(ETipsType.ProcessNotReachThisLevel);
                                return;
                            }
                            npcManager.OnclickLevelIcon(selectlevel);
                            // Any existing TweenScale is removed before a new one is added. The
                            // pulse runs from 10 to 15, then SelectSizeChangeToSmall brings it
                            // back to 10.
                            if (SelectObjEnd.GetComponent<TweenScale>() != null)
                            {
                                Destroy(SelectObjEnd.GetComponent<TweenScale>());
                            }
                            TweenScale scale = SelectObjEnd.AddComponent<TweenScale>();
                            scale.from = new Vector3(10f, 10f, 10f);
                            scale.to = new Vector3(15f, 15f, 15f);
                            scale.duration = 0.2f;
                            scale.method = UITweener.Method.EaseInOut;
                            scale.AddOnFinished(new EventDelegate(SelectSizeChangeToSmall));
                        }
                    }
                    SelectObjBegin = null;
                }
            }
        }
    }

    /// <summary>
    /// Second half of the pulse, chained from the first tween's finish; it relies on SelectObjEnd
    /// still being the clicked marker.
    /// </summary>
    public void SelectSizeChangeToSmall()
    {
        if (SelectObjEnd.GetComponent<TweenScale>() != null)
        {
            Destroy(SelectObjEnd.GetComponent<TweenScale>());
        }
        TweenScale scale = SelectObjEnd.AddComponent<TweenScale>();
        scale.from = new Vector3(15f, 15f, 15f);
        scale.to = new Vector3(10f, 10f, 10f);
        scale.duration = 0.2f;
        scale.method = UITweener.Method.EaseInOut;
        scale.AddOnFinished(new EventDelegate(SelectSizeChangeToSmallFinished));
    }

    /// <summary>
    /// Removes the pulse tween and any TweenRotation left on the clicked marker.
    /// </summary>
    public void SelectSizeChangeToSmallFinished()
    {
        if (SelectObjEnd != null)
        {
            if (SelectObjEnd.GetComponent<TweenScale>() != null)
            {
                Destroy(SelectObjEnd.GetComponent<TweenScale>());
            }
            if (SelectObjEnd.GetComponent<TweenRotation>() != null)
            {
                Destroy(SelectObjEnd.GetComponent<TweenRotation>());
            }
        }
    }

    //相机移动到当前关卡
    public void CameraToCurrentProcess()
    {
        // Centres the camera on the current level with a z offset of 22. GetCurrentLevel may
        // rewrite a CurrentProcess of 0 to 209 first.
        Vector3 CurrLevelPos = GetCurrentLevel().transform.position;
        if (CameraMoveControl.Instance != null)
        {
            CameraMoveControl.Instance.CameraToSizeAny(CurrLevelPos.x, CurrLevelPos.z - 22f);
        }
    }

    /// <summary>
    /// Starts the ten-frame zoom-out. Markers are refreshed only if the initial build has already
    /// happened; otherwise Update builds them once the town exists. Progress is passed to
    /// NGController after activation.
    /// </summary>
    public void ShowPveLevel()
    {
        ChangeMainCameraSize = true;
        MainCameraChangeTime = 10;

        GameApp.GameGui.CloseDynamicPanel();
        if (LoadPveInfo)
        {
            UpdatePveLevelInfo();
        }
        PveLevel.SetActive(true);

        GameApp.msInstance.GetNGController().CheckPveFinishNode(NG.LoadType.FinishPve, CurrentProcess);
    }
    /// <summary>
    /// Clearing both the flag and the counter stops any zoom-out midway.
    /// </summary>
    public void HidePveLevel()
    {
        PveLevel.SetActive(false);

        ChangeMainCameraSize = false;
        MainCameraChangeTime = 0;
    }

    /// <summary>
    /// The map must be named PveLevelMap because CheckRayHit compares hit names to it for double
    /// taps. Ray checks are enabled only when NGController.mIsNGing is false.
    /// </summary>
    public void LoadPvelevelMap()
    {
        Map = GameApp.InstantiatePrefab("PveLevel/PveMap");
        Map.name = "PveLevelMap";
        Map.transform.parent = MapTransform;
        Map.transform.localPosition = Vector3.zero;

        if (!NGController.mIsNGing)
        {
            StartRayHit();
        }
    }

    /// <summary>
    /// Map is cleared at once, while the object itself is destroyed one second later.
    /// </summary>
    public void DestoryPveMap()
    {
        GameObject map = Map;
        Map = null;
        StartCoroutine(DelayDestoryPveMap(map));
    }

    /// <summary>
    /// Runs on this component, so it stops if this object is disabled or destroyed before the
    /// second passes. After destroying the map it forces a garbage collection and unloads unused
    /// assets.
    /// </summary>
    IEnumerator DelayDestoryPveMap(GameObject map)
    {
        yield return new WaitForSeconds(1f);
        if (map != null)
        {
            Destroy(map);
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
        }
    } 

    /// <summary>
    /// Double-tap state: the times of the first and second map taps and the tap counter, all reset
    /// to 0 when another object is tapped.
    /// </summary>
    public float FirstTime = 0;
    public float SecondTime = 0;
    public int Count = 0;
    /// <summary>
    /// Applies one texture as the player's own face on both head prefabs, in the same way as the
    /// self-channel branch of Update.
    /// </summary>
    void SetKakaoIcon(Texture2D texture)
    {
        OwnPicture = texture;
        AddFace(OwnPicture, BigPlayerHeadPrefab);
        AddFace(OwnPicture, SmallPlayerHeadPrefab);
    }

    void OnGUI()
    {
    }
}
