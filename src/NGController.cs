/*
 * Runs a scripted guide as an ordered series of steps. The Begin, ClickBegin and PveBegin
 * coroutines walk a LoadNode's Nodes, and each Node's mChilds, in order. They hand one child's
 * message dictionary at a time to Update through the single mMessage slot. Update reads the "Type"
 * entry, carries out the matching UI, scene, camera, audio, wait or save action, and clears
 * mMessage only when that step is finished; an early return leaves the message in place, so the
 * same step is retried on the next frame. Each coroutine polls every 0.01 seconds until mMessage
 * is null before posting the next child, which keeps steps strictly one at a time. When a
 * coroutine's last child is posted it sets mIsRunOver, and Update then saves progress, hides
 * ObjStory and disables the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;



/// <summary>
/// 新手引导
/// </summary>
public partial class NGController : MonoBehaviour
{
    /// <summary>
    /// Set once InitNG has run, so later InitNG calls from StartNG do nothing.
    /// </summary>
    private bool mIsInit;

    /// <summary>
    /// Set by the StartScene callback registered in a Start/StartScene step, and consumed (reset to
    /// false) by a StartSceneOver wait.
    /// </summary>
    private bool mIsStartOver;

    /// <summary>
    /// 是否启用后更新
    /// </summary>
    public bool StartLateUpdate = false;

    //刷新事件
    private Dictionary<string, object> mMessage = null;

    /// <summary>
    /// Cleared when the guide ends through the mIsLoadOver branch of Update or through StopAll.
    /// </summary>
    private Dictionary<string, GameObject> mGameObjects = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> mGameObjectsRuels = new Dictionary<string, GameObject>();

    /// <summary>
    /// Stage of the current Click step: 0 means the click handler has not been attached yet, 1
    /// means it is waiting for the target to be clicked, and 2 means the click was seen and the
    /// step can finish on the next frame.
    /// </summary>
    private int mIsClick = 0;
    /// <summary>
    /// True while a non-looping animation started by a Play step is still expected to be running;
    /// it lets later frames tell "just started" from "finished".
    /// </summary>
    private bool mIsPlay = false;
    /// <summary>
    /// Set by a coroutine after it has posted its last child; Update acts on it only once mMessage
    /// is empty, so the final step finishes before the run is closed.
    /// </summary>
    private bool mIsRunOver = false;

    /// <summary>
    /// 将战斗结束注册的事件发送过来
    /// </summary>
    public bool mIsBattleDefenseEnd = false;

    /// <summary>
    /// Set from outside when an attack battle ends, and consumed by the NpcAttackEnd wait; a Wait
    /// NpcAttackEnd step holds until it is true.
    /// </summary>
    public bool mIsBattleAttackEnd = false;

    /// <summary>
    /// Compared by reference with the Click step's target while mIsClick is 1; the step advances
    /// only when they are the same object.
    /// </summary>
    public GameObject mClickGameObject = null;
    /// <summary>
    /// Written by an OpenBuild step and left for other code to read; that step itself finishes at
    /// once.
    /// </summary>
    public EBuildType mBuildType;

    /// <summary>
    /// Seconds accumulated while a looping clip from a Play step is shown; the step completes when
    /// it reaches 0.5 and the value is reset to 0.
    /// </summary>
    private float mAnimationLoopTime;

    /// <summary>
    /// Holds the scene created by a Start/StartScene step until its play-over callback clears it.
    /// </summary>
    public StartScene mStartScene;

    /// <summary>
    /// Written by an OpenHero step; Blood is the value until such a step runs.
    /// </summary>
    public EHeroAttributeType mHeroAttributeType = EHeroAttributeType.Blood;


    /// <summary>
    /// Shown while a guide run is active and hidden when a run ends or StopAll runs.
    /// </summary>
    public GameObject ObjStory;
    
    /// <summary>
    /// Created once in InitNG and reused, so the Contains check in the Click case can recognise a
    /// handler that is already attached and avoid adding a duplicate.
    /// </summary>
    private EventDelegate DelegateOnclick;
    /// <summary>
    /// Scratch values reused by the Update cases for the message being processed; they hold no
    /// state between steps.
    /// </summary>
    private NG.NodeType type;
    private string[] objs;
    private string obj;
    private string animationName;
    private string content;
    private string tobj;
    private NG.WaitType waitType;
    private NG.StartType startType;
    private bool boolValue;
    private int intValue;

    /// <summary>
    /// Load nodes keyed by LoadId; the entry for a finished Begin run is removed in Update before
    /// CheckIsOver is called.
    /// </summary>
    private Dictionary<int, NG.LoadNode> mLoadNodes = new Dictionary<int, NG.LoadNode>();
    /// <summary>
    /// Load node run by Begin; its LoadId drives Save data and the progress written when the run
    /// ends.
    /// </summary>
    private NG.LoadNode mCurrentLoadNode = null;
    private NG.LoadNode mCurrentClickLoadNode = null;
    private NG.LoadNode mCurrentPveLoadNode = null;
    /// <summary>
    /// Number of entries in mLoadNodes, taken right after OnStart in InitNG.
    /// </summary>
    private int mLoadNodeCount = 0;

    private NG.LoadNode loadNode;
    private NG.LoadNode clickNode;
    private NG.LoadNode pveNode;
    private NG.Node node;

    Dictionary<int, NG.LoadNode> mClickNodes = new Dictionary<int, NG.LoadNode>();
    Dictionary<int, NG.LoadNode> mPveNodes = new Dictionary<int, NG.LoadNode>();
    private Dictionary<int, string[]> mPalaceRules = new Dictionary<int, string[]>();
    /// <summary>
    /// 记录当前城堡的等级
    /// </summary>
    private int mCurrentPalaceLevel;
    /// <summary>
    /// 记录在当前城堡简介界面，等级面板此时是否可以显示
    /// </summary>
    private bool mIsCanShowPalaceRule = false;

    /// <summary>
    /// Static wrapper over mCanRay, so the ray-hit switch is shared by every instance and readable
    /// without a reference to this component.
    /// </summary>
    public static bool CanRay
    {
        get
        {
            return NGController.mCanRay;
        }
        set
        {
            NGController.mCanRay = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Puts the guide flags in their idle state: no run active, clicks and rays allowed, no
        // pending battle events.
        mIsNGing = false;
        mIsLoadOver = false;

        mIsCanClick = true;
        mCanRay = true;

        mIsChangeBornPosition = false;
        mIsSendHero = false;
        mIsSendMagic = false;

        // Kept false until InitNG sets it to true.
        StartLateUpdate = false;
    }

    public void InitNG()
    {
        // Guard so the load nodes are prepared and the click delegate is created only once per
        // component.
        if (!mIsInit)
        {
            Debug.Log("Init NG");
            OnStart();
            // Taken after OnStart, so the count reflects whatever OnStart placed in mLoadNodes.
            mLoadNodeCount = mLoadNodes.Count;
            
            // Wraps OnClick in a single EventDelegate instance that Click steps attach to buttons.
            DelegateOnclick = new EventDelegate(OnClick);
            
            mIsInit = true;
            StartLateUpdate = true;
        }
    }

    public void StartNG()
    {
        // Order matters: palace rules and load nodes are prepared before CheckLoadNode, and PVE
        // ray hits are turned off first when a PveLevelManager exists.
        Debug.Log("StartNG");
        ObjStory.SetActive(true);
        InitPalaceRules();
        InitNG();
        if (GameApp.GuildSystem.PveLevelManager != null)
        {
            GameApp.GuildSystem.PveLevelManager.CloseRayHit();
        }

        CheckLoadNode();
    }

    void Update()
    {
        // A pending message means a step is in progress; each case either breaks, which clears the
        // message at the end, or returns, which keeps the same step for the next frame.
        if (mMessage != null)
        {

            // "Type" is added by the coroutine that posted the message; the other keys are read
            // with direct casts, so a missing key throws KeyNotFoundException and a value of
            // another type throws InvalidCastException.
            type = (NG.NodeType)mMessage["Type"];
            switch (type)
            {
                // Int is the LoadId and Int2 the index of the following node, both set in Begin;
                // e.g. a Save inside node 4 of load 3 stores LNG 3 and NG 5, so a restart resumes
                // at node 5.
                case NG.NodeType.Save:
                    LocalSaved.Instance.LNG = (int)mMessage["Int"];
                    LocalSaved.Instance.NG = (int)mMessage["Int2"];
                    LocalSaved.Instance.SavedFile();
                    break;
                // Empty names are skipped and names FindObj cannot resolve are ignored, so a
                // Hidden step never blocks and finishes in one frame.
                case NG.NodeType.Hidden:
                    objs = (string[])mMessage["Strs"];
                    for (int i = 0; i < objs.Length; i++)
                    {
                        if (objs[i].Length > 0)
                        {
                            GameObject hiddenObject = FindObj(objs[i]);
                            if (hiddenObject != null)
                                hiddenObject.SetActive(false);
                        }
                    }
                    break;
                // Same rules as Hidden, activating each found object instead.
                case NG.NodeType.Show:
                    objs = (string[])mMessage["Strs"];
                    for (int i = 0; i < objs.Length; i++)
                    {
                        if (objs[i].Length > 0)
                        {
                            GameObject showObject = FindObj(objs[i]);
                            if (showObject != null)
                                showObject.SetActive(true);
						}
					}
					break;
                // A Click step spans several frames: attach the handler (stage 0), wait for the
                // matching click (stage 1), then finish (stage 2).
                case NG.NodeType.Click:
                    obj = (string)mMessage["Str"];
                    GameObject clickObject = FindObj(obj);
                    // Stage 0 attaches DelegateOnclick once to the target's UIButton and enables
                    // rays; a target without a UIButton still moves to stage 1.
                    if (mIsClick == 0)
                    {
                        if (clickObject != null)
                        {
                            if (clickObject.GetComponent<UIButton>() != null)
                            {
                                if (!clickObject.GetComponent<UIButton>().onClick.Contains(DelegateOnclick))
                                    clickObject.GetComponent<UIButton>().onClick.Add(DelegateOnclick);
                                // For this one path, the same delegate is also added to
                                // onContinuousClick.
                                if (obj.Equals("UI Root/UIPanel/Train/Window/Window1/TableMonster/1MonsterIcon(Clone)"))
                                {
                                    clickObject.GetComponent<UIButton>().onContinuousClick.Add(DelegateOnclick);
                                }

                                    
                            }
                            CanRay = true;
                            mIsClick = 1;
                        }
                        // Returning keeps the message; if the target was not found, mIsClick stays
                        // 0 and the lookup is retried next frame.
                        return;
                    }
                    else if (mIsClick == 1)
                    {
                        // Advances once mClickGameObject is the same object as the step's target.
                        if (mClickGameObject != null && mClickGameObject == clickObject)
                        {

						    mIsClick = 2;
                        }
                        if (mIsClick == 1)
                        {
                            // A ButtonFinishNow target also advances without a matching click,
                            // once MonsterPopula is 10 or more; below 10 the step keeps waiting.
                            if(clickObject != null && clickObject.name.Equals("ButtonFinishNow"))
                            {
                                if (GameApp.GameWorld.CurrentTown.MonsterPopula < 10)
                                {
                                    return;
                                }
                                mIsClick = 2;

                            }
                        }
                        return;
                    }
                    else if (mIsClick == 2)
                    {
                        // Resets the stage for the next Click step; the break clears mMessage, so
                        // the step ends one frame after the click was seen.
                        mIsClick = 0;
                        
                        break;
                    }
                    break;
                // Holds the step while an animation plays: a looping clip for about 0.5 seconds, a
                // non-looping clip until it stops. If the object is not found, the step ends at
                // once.
                case NG.NodeType.Play:
                    obj = (string)mMessage["Str"];
                    animationName = (string)mMessage["Str2"];
                    GameObject playObject = FindObj(obj);
                    if (playObject != null)
                    {
                        Animation playObjectAnimation = playObject.GetComponent<Animation>();
                        // For a looping clip, the CrossFade happens only on the frame the timer is
                        // 0; frames are then counted until 0.5 seconds, e.g. at 60 fps about 30
                        // frames, and the step ends.
                        if (playObjectAnimation.GetClip(animationName).wrapMode == WrapMode.Loop)
                        {
                            if (mAnimationLoopTime == 0f )
                                playObjectAnimation.CrossFade(animationName);
                            mAnimationLoopTime += Time.deltaTime;
                            if (mAnimationLoopTime >= 0.5f)
                                mAnimationLoopTime = 0f;
                            else
                                return;
                        }
                        else
                        {
                            // First frame starts the clip and returns; later frames return while
                            // it is playing, and the first frame it is no longer playing resets
                            // mIsPlay and ends the step.
                            if (!mIsPlay)
                            {
                                playObjectAnimation.Play(animationName);
                                mIsPlay = true;
                                return;
                            }
                            else if (mIsPlay && !playObjectAnimation.IsPlaying(animationName))
                                mIsPlay = false;
                            else
                                return;
                        }
                    }
                    break;
                // Changes the localization key on the target's UILabel through UILocalize; the
                // step does not wait and ends in the same frame.
                case NG.NodeType.Say:
                    obj = (string)mMessage["Str"];
                    content = (string)mMessage["Str2"];
                    GameObject sayObject = FindObj(obj);
                    if (sayObject != null)
                    {
                        sayObject.GetComponent<UILocalize>().SetKey(content);
                    }
                    break;
                // Places one object over another with an offset, converting between cameras by the
                // target's layer. The step holds until both objects exist.
                case NG.NodeType.Move:
                    obj = (string)mMessage["Str"];
                    tobj = (string)mMessage["Str2"];
                    Vector3 offset = (Vector3)mMessage["Vector"];
                    Vector3 rotation = (Vector3)mMessage["Vector2"];
                    GameObject moveObject = FindObj(obj);
                    GameObject toObject = FindObj(tobj);
                    if (moveObject != null && toObject != null)
                    {
                        // A target on the PVE layer is projected through the PveLevelManager
                        // camera to screen space, then back through the UI camera; the moved
                        // object keeps its own z.
                        if (toObject.layer == LayerMask.NameToLayer("PVE"))
                        {
                            Vector3 screenPos = PveLevelManager.Instances.mCamera.WorldToScreenPoint(toObject.transform.position);
                            var vec = GameGui.GameUICamera.ScreenToWorldPoint(screenPos);
                            Vector3 worldPos = new Vector3(vec.x, vec.y, moveObject.transform.position.z);
                            moveObject.transform.position = worldPos + offset;
                        }
                        else if (toObject.layer == 8 || toObject.layer == LayerMask.NameToLayer("VIP"))
                        {
                            // A target on layer 8 or VIP gets the same conversion, using
                            // Camera.main instead of the PVE camera.
                            Vector3 screenPos = Camera.main.WorldToScreenPoint(toObject.transform.position);
                            var vec = GameGui.GameUICamera.ScreenToWorldPoint(screenPos);
                            Vector3 worldPos = new Vector3(vec.x, vec.y, moveObject.transform.position.z);
                            moveObject.transform.position = worldPos + offset;
                        }
                        else
                        {
                            // Any other layer is treated as sharing the moved object's space, so
                            // the offset is added to its world position directly.
                            moveObject.transform.position = toObject.transform.position + offset;
                        }
                        // Rotation is reset before applying the Euler angles, so the result is
                        // absolute rather than added to any earlier rotation.
                        moveObject.transform.localRotation = Quaternion.identity;
					moveObject.transform.Rotate(rotation);
					}
                    else
                    {
                        return;
                    }
					break;
				// Sets the main camera at once; the size comes from an int entry, so only whole
				// orthographic sizes are possible here.
				case NG.NodeType.MoveMainCamera:
					Vector3 moveMainCameraVector = (Vector3)mMessage["Vector"];
					int size = (int)mMessage["Int"];
					Camera.main.transform.localPosition = moveMainCameraVector;
					Camera.main.orthographicSize = size;
					break;
				// Starts tweens and finishes the step immediately, without waiting for the tweens
				// to end.
				case NG.NodeType.TweenMainCamera:
					Vector3 tweenMainCameraVector = (Vector3)mMessage["Vector"];
					float createTime = (float)mMessage["Float"];
					float endSize = (float)mMessage["Float2"];
					TweenPosition.Begin(Camera.main.gameObject, createTime, tweenMainCameraVector);

					// A negative Float2 moves the camera only and leaves orthographicSize
					// unchanged.
					if (endSize >= 0)
					{
						TweenOrthoSize.Begin(Camera.main.gameObject, createTime,endSize);
					}
					break;
				// Enables the BoxCollider on each named object; names that are empty, not found,
				// or without a collider are skipped.
				case NG.NodeType.OpenBox:
					objs = (string[])mMessage["Strs"];
					for (int i = 0; i < objs.Length; i++)
					{
						if (objs[i].Length > 0)
						{
							GameObject box = FindObj(objs[i]);
							if (box != null)
							{
								BoxCollider boxCollider = box.GetComponent<BoxCollider>();
								if (boxCollider != null)
								{
									boxCollider.enabled = true;
								}
							}
						}
					}
					break;
				// Mirror of OpenBox, disabling the colliders.
				case NG.NodeType.CloseBox:
					objs = (string[])mMessage["Strs"];
					for (int i = 0; i < objs.Length; i++)
					{
						if (objs[i].Length > 0)
						{
							GameObject box = FindObj(objs[i]);
							if (box != null)
							{
								BoxCollider boxCollider = box.GetComponent<BoxCollider>();
								if (boxCollider != null)
								{
									boxCollider.enabled = false;
								}
							}
						}
					}
					break;
                // Each wait branch returns while its condition is unmet, which retries the step
                // every frame; break lets the step end and clears mMessage.
                case NG.NodeType.Wait:
                    waitType = (NG.WaitType)mMessage["WaitType"];
                    switch (waitType)
                    {
                        case NG.WaitType.LoadingOk:
                            // Requires Progress to equal 1 exactly; any other value is logged and
                            // the step waits.
                            if (GameApp.ResLoader.Progress!= 1f)
                            {
                                Debug.Log(GameApp.ResLoader.Progress);
                                return;
                            }
                            break;
                        case NG.WaitType.CreateAccount:
                            // Holds until the account is registered, PlayerTown exists and its
                            // mIsInitOver is true.
                            if (!GameApp.AccountSystem.IsRegistered() 
                                || GameApp.GameWorld.PlayerTown == null 
                                || GameApp.GameWorld.PlayerTown!=null && !GameApp.GameWorld.PlayerTown.mIsInitOver)
                                return;
                            break;
                        case NG.WaitType.CreateMonster:
                            // Holds until the current town has at least 8 monsters.
                            if (GameApp.GameWorld.CurrentTown.MonsterPopula < 8)
                            {
                                return;
                            }
                            break;
                        case NG.WaitType.ProducingMonster:
                            // Counts monsters already present plus every count queued in each
                            // barracks; e.g. 5 present and barracks queuing 2 and 1 gives 8, which
                            // releases the step.
                            int productInCount = 0;
                            foreach (Barracks b in GameApp.GameWorld.CurrentTown.Barracks)
                            {
                                int buildingCount = 0;
                                foreach (int count in b.MonstersProducting.Values)
                                {
                                    buildingCount += count;
                                }
                                productInCount += buildingCount;
                            }
                            if (GameApp.GameWorld.CurrentTown.MonsterPopula + productInCount < 8)
                            {
                                return;
                            }
                            break;
                        case NG.WaitType.NpcDefenseEnd:
                            // Event flags for battle ends are consumed here, so each set releases
                            // only one wait.
                            if (!mIsBattleDefenseEnd)
                                return;
                            else
                                mIsBattleDefenseEnd = false;
                                break;
                        case NG.WaitType.NpcAttackEnd:
                            if (!mIsBattleAttackEnd)
                                return;
                            else
                                mIsBattleAttackEnd = false;
                                break;
                        case NG.WaitType.SendMonster:
                            // Holds while the first expedition army has more than 7 entries; 7 or
                            // fewer releases the step.
                            if (GameApp.GameWorld.PlayerTown.ExpeditionsArmy[0].Count > 7)
                                return;
                            break;
                        case NG.WaitType.ChangeBornPosition:
                            if (!mIsChangeBornPosition)
                                return;
                            else
                                mIsChangeBornPosition = false;
                            break;
                        // Not reset here; the coroutine clears mIsSendHero when it posts this
                        // wait, so only a send after posting releases it. CreateMagic works the
                        // same way with mIsSendMagic.
                        case NG.WaitType.SendHero:
                            if (!mIsSendHero)
                                return;
                            break;
                        case NG.WaitType.StartSceneOver:
                            if (!mIsStartOver)
                                return;
                            else
                                mIsStartOver = false;
                            break;
                        case NG.WaitType.CreateMagic:
                            if (!mIsSendMagic)
                                return;
                            break;
                    }
                    break;
                // Every Start action completes in one frame; any waiting is done by separate Wait
                // steps.
                case NG.NodeType.Start:
                    startType = (NG.StartType)mMessage["StartType"];
                    switch (startType)
                    {
                        case NG.StartType.StartScene:
                            mStartScene = StartScene.LoadScene(false);
							// The callback marks the scene as finished and drops the reference; a
							// following StartSceneOver wait holds until then.
							mStartScene.mActionPlayOver = () => { 
                                mIsStartOver = true;
                                mStartScene = null;
							};
							// Reset after the callback is hooked, so an earlier true value does
							// not carry over to this scene.
							mIsStartOver = false;
						break;
					case NG.StartType.InputName:
						break;

                        // Opens the Curtain panel with the battle type, the battle id from Int and
                        // the AutoSender string from Str.
                        case NG.StartType.NGBattle:
                            XTable para = new XTable();
                            para["BattleType"] = (int)EBattleType.NGBattle;
                            para["BattleId"] = (int)mMessage["Int"];
                            para["AutoSender"] = (string)mMessage["Str"];
                            GameApp.GameGui.OpenUI(EUiPanel.Curtain, para); 
                        break;
                        case NG.StartType.CanClick:
                            mIsCanClick = true;
                        break;
                        case NG.StartType.CannotClick:
                            mIsCanClick = false;
                        break;
                        case NG.StartType.ShowBornPosition:
                            GameApp.BattleSystem.Assist.ShowCanBornPosition();
                        break;
                        // Blocks all clicks by opening the BoxCollider panel; CanClickAll closes
                        // it again.
                        case NG.StartType.CannotClickAll:
                            GameApp.GameGui.OpenUI(EUiPanel.BoxCollider);
                        break;
                        case NG.StartType.CanClickAll:
                            GameApp.GameGui.CloseUI(EUiPanel.BoxCollider);
                        break;
                        case NG.StartType.CanRay:
                            CanRay = true;
                        break;
                        case NG.StartType.CanNotRay:
                            CanRay = false;
                        break;
                        case NG.StartType.CanMoveCamera:
                            CanMoveCamera = true;
                        break;
                        case NG.StartType.CanNotMoveCamera:
                            CanMoveCamera = false;
                        break;
                    }
                    break;
                // OpenBuild and OpenHero only store a value for other code; they finish
                // immediately.
                case NG.NodeType.OpenBuild:
                    mBuildType = (EBuildType)mMessage["EBuildType"];
                    break;
                case NG.NodeType.OpenHero:
                    mHeroAttributeType = (EHeroAttributeType)mMessage["EHeroAttributeType"];
                    break;
                // Enables or disables the target's UIScrollView; the step holds while the object
                // is missing.
                case NG.NodeType.OCScrollView:
                    obj = (string)mMessage["Str"];
                    boolValue = (bool)mMessage["Bool"];
                    GameObject scrollObject = FindObj(obj);
                    if (scrollObject == null)
                        return;
                    scrollObject.GetComponent<UIScrollView>().enabled = boolValue;
                    break;
                // Pauses or resumes the game through GameApp, then finishes.
                case NG.NodeType.BattlePause:
                    boolValue = (bool)mMessage["Bool"];
                    if (boolValue)
                        GameApp.Pause();
                    else
                        GameApp.Resume();
                    break;
                // Holds while the label shows an integer at least Int; e.g. with Int 5, "7" holds
                // and "4" releases. Non-numeric text, a missing UILabel or a lower value all end
                // the step.
                case NG.NodeType.WaitLabel:
                    obj = (string)mMessage["Str"];
                    intValue = (int)mMessage["Int"];
                    GameObject label = FindObj(obj);
                    if (label == null)
                        return;
                    UILabel uiLabel = label.GetComponent<UILabel>();
                    if (uiLabel != null)
                    {
                        int cur = 0;
                        if (Int32.TryParse(uiLabel.text, out cur))
                        {
                            if (cur >= intValue)
                            {
                                return;
                            }
                        }
                    }
                    break;
                // ClosePve and OpenPve switch PVE ray hits without waiting.
                case NG.NodeType.ClosePve:
                    GameApp.GuildSystem.PveLevelManager.CloseRayHit();
                    break;
                case NG.NodeType.OpenPve:
                    GameApp.GuildSystem.PveLevelManager.StartRayHit();
                    break;
                // LayerUsable and LayerDisabled keep mLayerDisabled free of duplicates by checking
                // Contains first.
                case NG.NodeType.LayerUsable:
                    obj = (string)mMessage["Str"];
                    if (mLayerDisabled.Contains(obj))
                        mLayerDisabled.Remove(obj);
                    break;
                case NG.NodeType.LayerDisabled:
                    obj = (string)mMessage["Str"];
                    if (!mLayerDisabled.Contains(obj))
                        mLayerDisabled.Add(obj);
                    break;
                // Sets the object's localScale to the Vector value, replacing the previous scale;
                // holds while the object is missing.
                case NG.NodeType.Translate:
                    obj = (string)mMessage["Str"];
                    Vector3 scale = (Vector3)mMessage["Vector"];
                    GameObject translateObj = FindObj(obj);
                    if (translateObj == null)
                        return;
                    translateObj.transform.localScale = scale;
                    break;
                case NG.NodeType.AlphaSprite:
                    obj = (string)mMessage["Str"];
                    // Starts an alpha tween and ends the step without waiting for it to finish;
                    // holds while the object is missing.
                    float duration = (float)mMessage["Float"];                  //持续时间
                    float endValue = (float)mMessage["Float2"];                 //目标透明度

                    GameObject spriteObj = FindObj(obj);
                    if (spriteObj == null) return;
                    TweenAlpha.Begin(spriteObj, duration, endValue);
                    break;
                // The Bool entry is passed to PlayMusic as given; PlaySound takes only the name.
                case NG.NodeType.PlayMusic:
                    obj = (string)mMessage["Str"];
                    GameApp.PlayMusic(obj, (bool)mMessage["Bool"]);
                    break;
                case NG.NodeType.PlaySound:
                    obj = (string)mMessage["Str"];
                    GameApp.PlaySound(obj);
                    break;
                // Passes the level template id and star count to NpcManager and finishes.
                case NG.NodeType.UpdatePveProcess:
                    int levelTemplateId = (int)mMessage["levelTemplateId"];
                    int star = (int)mMessage["star"];
                    NpcManager.Instance.UpdateProcess(levelTemplateId, star);
                    break;
            }
            // Clearing the slot is what lets the waiting coroutine post its next child.
            mMessage = null;
        }
        else
        {
            // Reached only when no message is pending, so the last posted step has already
            // finished.
            if (mIsRunOver)
            {
                mIsNGing = false;
                // The finished load node is removed before CheckIsOver runs, so that call sees it
                // gone.
                if (mCurrentLoadNode != null)
                    mLoadNodes.Remove(mCurrentLoadNode.LoadId);
                CheckIsOver();
                // Only a Begin run sets mCurrentLoadNode, so only it moves progress on; e.g.
                // finishing LoadId 3 stores LNG 4 and NG 0.
                if (mCurrentLoadNode != null)
                {
                    LocalSaved.Instance.LNG = mCurrentLoadNode.LoadId + 1;
                    LocalSaved.Instance.NG = 0;
                    mCurrentLoadNode = null;
                }
                LocalSaved.Instance.SavedFile();
                
                Debug.Log("RunOver :" + LocalSaved.Instance.LNG + "_" + LocalSaved.Instance.NG);
                ObjStory.SetActive(false);
                // Disabling stops Update until a coroutine sets enabled back to true.
                enabled = false;
                CanRay = true;
                GameApp.GuildSystem.PveLevelManager.StartRayHit();
            }
            
            // Ends the guide entirely: the story object is hidden, the mGameObjects cache is
            // cleared, and clicks, rays and PVE ray hits are allowed again.
            if (mIsLoadOver)
            {
                Debug.Log("newbie guide end !!!!!!!!!!!!!!!");
                ObjStory.SetActive(false);
                mGameObjects.Clear();
                
                mIsNGing = false;
                mIsCanClick = true;
                enabled = false;
                CanRay = true;
                GameApp.GuildSystem.PveLevelManager.StartRayHit();
            }
        }
    }

    /// <summary>
    /// 停止所有引导
    /// </summary>
    public void StopAll()
    {
        // Stops running guide coroutines, writes LNG 9 and NG 0, and drops any pending message so
        // no further step runs.
        StopAllCoroutines();
        LocalSaved.Instance.LNG = 9;
        LocalSaved.Instance.NG = 0;
        LocalSaved.Instance.SavedFile();
        mCurrentLoadNode = null;
        mMessage = null;
        // Hides the named guide objects when FindObj resolves them.
        GameObject blackObj = FindObj("NPCBlack");
        if (blackObj != null)
            blackObj.SetActive(false);
        blackObj = FindObj("NPCtalk");
        if (blackObj != null)
            blackObj.SetActive(false);
        blackObj = FindObj("NPCtalk2");
        if (blackObj != null)
            blackObj.SetActive(false);
        blackObj = FindObj("NPCtalk3");
        if (blackObj != null)
            blackObj.SetActive(false);
        // The help markers are searched under UI Root/UIPanel, and SetActive is called on whatever
        // the search returns.
        GameObject panelObj = GameObject.Find("UI Root/UIPanel");
        GameObject hp = XUtility.FindGameObjectInChildrenRecursively(panelObj, "HelpPoint");
        hp.SetActive(false);
        GameObject ha = XUtility.FindGameObjectInChildrenRecursively(panelObj, "HelpArrows");
        ha.SetActive(false);
        GameObject haa = XUtility.FindGameObjectInChildrenRecursively(panelObj, "HelpArrowsAttack");
        haa.SetActive(false);
        ObjStory.SetActive(false);
        // Leaves the component in the same idle state as the end of the mIsLoadOver path in
        // Update.
        mGameObjects.Clear();

        mIsNGing = false;
        mIsCanClick = true;
        enabled = false;
        CanRay = true;
        GameApp.GuildSystem.PveLevelManager.StartRayHit();
    }
    
    /// <summary>
    /// Plays a load node from the saved node index, posting each child to Update one at a time and
    /// counting each node once all its children are posted.
    /// </summary>
    private IEnumerator Begin(NG.LoadNode loadNode)
    {
        
        // If a run is already active, the coroutine ends without doing anything and this request
        // is dropped.
        if (!mIsNGing)
        {
            Debug.Log("Begin " + loadNode.LoadId + "_" + LocalSaved.Instance.NG);
            // LoadId 1 starts at once; later loads wait, checking every 0.5 seconds, until the
            // MainMenu panel is active.
            while (loadNode.LoadId > 1)
            {
                Debug.Log(GameApp.GameGui.ActiveUIPanel);
                if (GameApp.GameGui.ActiveUIPanel == EUiPanel.MainMenu)
                    break;
                
                yield return new WaitForSeconds(0.5f);
            }
            mCurrentLoadNode = loadNode;
            mIsNGing = true;
            mIsRunOver = false;
            ObjStory.SetActive(true);
            enabled = true;
            // Tops meat up to 1000 for load 2 when NG is 3 or lower; e.g. 640 in stock adds 360
            // and records the amount added.
            if (mCurrentLoadNode.LoadId == 2 && LocalSaved.Instance.NG <= 3 && GameApp.GameWorld.PlayerTown.MeatStockTotal < 1000)
            {
                int needAdd = 1000 - GameApp.GameWorld.PlayerTown.MeatStockTotal;
                GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Meat, needAdd, false, "unknow");
                GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_NGADDRESOURCE, new int[] { 0, needAdd });
            }
            // Resumes at the index saved by the last Save step instead of 0.
            for (int i = LocalSaved.Instance.NG; i < mCurrentLoadNode.Nodes.Count; i++)
            {
                NG.Node node = mCurrentLoadNode.Nodes[i];
                for (int n = 0; n < node.mChilds.Count; n++)
                {
                    NG.NodeChild nodeChild = node.mChilds[n];
                    // Waits for Update to finish and clear the previous step before posting the
                    // next one.
                    while (mMessage != null)
                    {
                        yield return new WaitForSeconds(0.01f);
                    }
                    // Uses Dictionary.Add, which throws if the child's dictionary already contains
                    // "Type".
                    nodeChild.mMessage.Add("Type", nodeChild.mType);
                    switch (nodeChild.mType)
                    //按照nodeChild.mType的类型进行划分
                    {
                        case NG.NodeType.Save:
                            // Stores i + 1 so a restart skips the node that contained this Save.
                            nodeChild.mMessage.Add("Int", mCurrentLoadNode.LoadId);
                            nodeChild.mMessage.Add("Int2", i + 1);
                            mMessage = nodeChild.mMessage;
                            Debug.Log("Save :" + mCurrentLoadNode.LoadId + "_" + (i + 1));
                            break;
                        case NG.NodeType.Hidden:
                        case NG.NodeType.Show:
                        case NG.NodeType.Click:
                        case NG.NodeType.Play:
                        case NG.NodeType.Say:
                        case NG.NodeType.Move:
                        case NG.NodeType.MoveMainCamera:
                        case NG.NodeType.TweenMainCamera:
                        case NG.NodeType.CloseBox:
                        case NG.NodeType.OpenBox:
                        case NG.NodeType.Start:
                        case NG.NodeType.OpenBuild:
                        case NG.NodeType.OpenHero:
                        case NG.NodeType.OCScrollView:
                        case NG.NodeType.BattlePause:
                        case NG.NodeType.WaitLabel:
                        case NG.NodeType.ClosePve:
                        case NG.NodeType.OpenPve:
                        case NG.NodeType.LayerDisabled:
                        case NG.NodeType.LayerUsable:
                        case NG.NodeType.Translate:
                        case NG.NodeType.AlphaSprite:                      
                        case NG.NodeType.PlayMusic:
                        case NG.NodeType.PlaySound:
                        case NG.NodeType.UpdatePveProcess:
                           // These steps need no preparation; Update does all the work.
                           mMessage = nodeChild.mMessage;
                            break;
                        // A Free step is a pause inside the coroutine and never reaches Update.
                        case NG.NodeType.Free:
                            yield return new WaitForSeconds((float)nodeChild.mMessage["Float"]);
                            break;
                        // Clears the SendHero and CreateMagic flags when their wait is posted, so
                        // only events after posting release it.
                        case NG.NodeType.Wait:
                            mMessage = nodeChild.mMessage;
                            NG.WaitType waitType = (NG.WaitType)mMessage["WaitType"];
                            if (waitType == NG.WaitType.SendHero)
                            {
                                mIsSendHero = false;
                            }
                            if (waitType == NG.WaitType.CreateMagic)
                            {
                                mIsSendMagic = false;
                            }
                            break;
                    }
                }
                // Called after the node's children are posted; the last one may still be pending
                // in mMessage.
                GAController.Instance.CountNG(mCurrentLoadNode.LoadId, i);
            }
            // Update acts on this only after the pending step clears mMessage.
            mIsRunOver = true;
            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// Plays a load node from its first node with the same single-slot hand-off as Begin. Save
    /// children are skipped, and mCurrentLoadNode is not set, so the run-over handling writes no
    /// new LNG or NG values.
    /// </summary>
    private IEnumerator ClickBegin(NG.LoadNode loadNode)
    {

        if (!mIsNGing)
        {
            mCurrentClickLoadNode = loadNode;
            mIsNGing = true;
            mIsRunOver = false;
            ObjStory.SetActive(true);
            enabled = true;
            Debug.Log("ClickBegin ");
            for (int i = 0; i < mCurrentClickLoadNode.Nodes.Count; i++)
            {
                NG.Node node = mCurrentClickLoadNode.Nodes[i];
                for (int n = 0; n < node.mChilds.Count; n++)
                {
                    NG.NodeChild nodeChild = node.mChilds[n];
                    while (mMessage != null)
                    {
                        yield return new WaitForSeconds(0.01f);
                    }
                    // Save children get no "Type" entry and are never posted.
                    if (nodeChild.mType != NG.NodeType.Save)
                    {
                        nodeChild.mMessage.Add("Type", nodeChild.mType);
                    }
                    switch (nodeChild.mType)
                    //按照nodeChild.mType的类型进行划分
                    {
                        case NG.NodeType.Save:
                            break;
                        case NG.NodeType.Hidden:
                        case NG.NodeType.Show:
                        case NG.NodeType.Click:
                        case NG.NodeType.Play:
                        case NG.NodeType.Say:
                        case NG.NodeType.Move:
                        case NG.NodeType.MoveMainCamera:
                        case NG.NodeType.TweenMainCamera:
                        case NG.NodeType.CloseBox:
                        case NG.NodeType.OpenBox:
                        case NG.NodeType.Start:
                        case NG.NodeType.OpenBuild:
                        case NG.NodeType.OpenHero:
                        case NG.NodeType.OCScrollView:
                        case NG.NodeType.BattlePause:
                        case NG.NodeType.WaitLabel:
                        case NG.NodeType.ClosePve:
                        case NG.NodeType.OpenPve:
                        case NG.NodeType.LayerDisabled:
                        case NG.NodeType.LayerUsable:
                        case NG.NodeType.Translate:
                        case NG.NodeType.AlphaSprite:
                        case NG.NodeType.PlayMusic:
                        case NG.NodeType.PlaySound:
                        case NG.NodeType.UpdatePveProcess:
                            mMessage = nodeChild.mMessage;
                            break;
                        case NG.NodeType.Free:
                            yield return new WaitForSeconds((float)nodeChild.mMessage["Float"]);
                            break;
                        case NG.NodeType.Wait:
                            mMessage = nodeChild.mMessage;
                            NG.WaitType waitType = (NG.WaitType)mMessage["WaitType"];
                            if (waitType == NG.WaitType.SendHero)
                            {
                                mIsSendHero = false;
                            }
                            if (waitType == NG.WaitType.CreateMagic)
                            {
                                mIsSendMagic = false;
                            }
                            break;
                    }
                }
            }
            mIsRunOver = true;
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Pve进行剧情
    /// </summary>
    /// <param name="loadNode"></param>
    /// <returns></returns>
    private IEnumerator PveBegin(NG.LoadNode loadNode)
    {

        // Same as ClickBegin for a PVE load node, except each child is logged with its type and
        // any Str and Str2 values before it is posted.
        if (!mIsNGing)
        {
            mCurrentPveLoadNode = loadNode;
            mIsNGing = true;
            mIsRunOver = false;
            ObjStory.SetActive(true);
            enabled = true;
            Debug.Log("PveBegin ");
            for (int i = 0; i < mCurrentPveLoadNode.Nodes.Count; i++)
            {
                NG.Node node = mCurrentPveLoadNode.Nodes[i];
                for (int n = 0; n < node.mChilds.Count; n++)
                {
                    NG.NodeChild nodeChild = node.mChilds[n];
                    // Concatenates Str and Str2 when present, for the log line only.
                    string output = "";
                    if (nodeChild.mMessage.ContainsKey("Str"))
                    {
                        output += nodeChild.mMessage["Str"];
                    }
                    if (nodeChild.mMessage.ContainsKey("Str2"))
                    {
                        output += nodeChild.mMessage["Str2"];
                    }
                    Debug.Log(nodeChild.mType.ToString() + " ? " + output);
                    while (mMessage != null)
                    {
                        yield return new WaitForSeconds(0.01f);
                    }
                    if (nodeChild.mType != NG.NodeType.Save)
                    {
                        nodeChild.mMessage.Add("Type", nodeChild.mType);
                    }
                    switch (nodeChild.mType)
                    //按照nodeChild.mType的类型进行划分
                    {
                        case NG.NodeType.Save:
                            break;
                        case NG.NodeType.Hidden:
                        case NG.NodeType.Show:
                        case NG.NodeType.Click:
                        case NG.NodeType.Play:
                        case NG.NodeType.Say:
                        case NG.NodeType.Move:
                        case NG.NodeType.MoveMainCamera:
                        case NG.NodeType.TweenMainCamera:
                        case NG.NodeType.CloseBox:
                        case NG.NodeType.OpenBox:
                        case NG.NodeType.Start:
                        case NG.NodeType.OpenBuild:
                        case NG.NodeType.OpenHero:
                        case NG.NodeType.OCScrollView:
                        case NG.NodeType.BattlePause:
                        case NG.NodeType.WaitLabel:
                        case NG.NodeType.ClosePve:
                        case NG.NodeType.OpenPve:
                        case NG.NodeType.LayerDisabled:
                        case NG.NodeType.LayerUsable:
                        case NG.NodeType.Translate:
                        case NG.NodeType.AlphaSprite:
                        case NG.NodeType.PlayMusic:
                        case NG.NodeType.PlaySound:
                        case NG.NodeType.UpdatePveProcess:
                            mMessage = nodeChild.mMessage;
                            break;
                        case NG.NodeType.Free:
                            yield return new WaitForSeconds((float)nodeChild.mMessage["Float"]);
                            break;
                        case NG.NodeType.Wait:
                            mMessage = nodeChild.mMessage;
                            NG.WaitType waitType = (NG.WaitType)mMessage["WaitType"];
                            if (waitType == NG.WaitType.SendHero)
                            {
                                mIsSendHero = false;
                            }
                            if (waitType == NG.WaitType.CreateMagic)
                            {
                                mIsSendMagic = false;
                            }
                            break;
                    }
                }
            }
            mIsRunOver = true;
            yield return new WaitForSeconds(1f);
        }
    }


    /// <summary>
    /// Waits, checking each second, until PlayerTown reports a birth location for the second entry
    /// of the building list for the node's FreeRoomsType, then starts Begin for that node.
    /// </summary>
    private IEnumerator CheckFreeRooms(NG.LoadNode loadNode)
    {
        while (GameApp.GameWorld.PlayerTown.GetVirtualBuildingBirthLocation(FacilityTemplate.BuildingDic[loadNode.FreeRoomsType][1]) == null)
        {
            yield return new WaitForSeconds(1f);
        }
        // Begin may still drop the node if another run has set mIsNGing by this time.
        StartCoroutine(Begin(loadNode));
    }

}
