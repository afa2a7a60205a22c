/*
 * Drives the player's touch input and the spawn-point markers during a battle. On the first Update
 * where the player town exists, Init hooks OnReady, OnFighting and OnFinish to the init events of
 * the Ready, Fight and Finish stages. OnReady captures the battle settlement, resets per-battle
 * state and builds the glowing spawn markers; OnFinish destroys them and stops input checks.
 * Between those, short and nearly still single-finger taps become Onclick calls, which spawn the
 * chosen unit, cast magic, send an item or fire dragon breath, based on the selection set through
 * SetChoseCombatUnit, SetChooseDragon and mIsChoiseItem. In NpcDefense battles each Update also
 * fires timed defense rules, each rule once.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 作战助手
/// </summary>
public class BattleAssist
{
    /// <summary>
    /// Assigned only in OnReady from the battle context's town. CheckInput, UpdateDefenseAI,
    /// Onclick and isOnclickDefaultPosition all read its BattleType, so they rely on OnReady having
    /// run.
    /// </summary>
    private BattleSettlement mBattleSettlement;//正在处理的战斗结算

    /// <summary>
    /// Entrance marker created in OnReady for NpcDefense and NGDefense battles. SendMonster and
    /// SendStart rules move it, and OnFinish destroys it.
    /// </summary>
    private GameObject BornPointPVE;
    /// <summary>
    /// Holds the most recent effect from ShowSendMonsterPosition. Each call overwrites the
    /// reference, so OnFinish destroys only the last one.
    /// </summary>
    private GameObject BornPointPVP;           //显示出兵点
    /// <summary>
    /// Stays false while the player town is missing, so Update retries Init every frame. Once it is
    /// set, the stage handlers are never subscribed again.
    /// </summary>
    private bool mIsInit;
    /// <summary>
    /// True from OnReady until OnFinish. Update polls touches only while it is set.
    /// </summary>
    public bool mIsCanCheckInput;
    /// <summary>
    /// Counts up, not down: it holds the time since the current touch began. Began resets it to 0,
    /// and each frame with one touch adds elapse.
    /// </summary>
    private float mOnclickTimeLeft;             //点击时间
    /// <summary>
    /// Screen position where the touch began. On release it is compared with the end position to
    /// reject drags.
    /// </summary>
    private Vector3 mTouchPos;                  //点击坐标
    /// <summary>
    /// Picks the Onclick branch (Hero, Monster, Magic or Dragon) whenever item mode is off.
    /// </summary>
    private ECombatUnitType mChoseCombatUnitType;
    private MonsterTemplate mMonsterTemplate;   //选择出兵的东西
    private MagicTemplate mMagicTemplate;       //选择魔法
    /// <summary>
    /// Loaded per NPC level in OnReady for NpcDefense battles. UpdateDefenseAI removes each rule
    /// after it fires.
    /// </summary>
    private List<Rule> mNPCDefenseRules;         //NPC防御策略类
    /// <summary>
    /// Spawn markers. Both InitCanBornPosition and OnFinish destroy every entry and clear the list
    /// before anything else uses it.
    /// </summary>
    private List<GameObject> mLatticegowList = new List<GameObject>();  //放魔法可点击格子list

    /// <summary>
    /// Set by SetChooseDragon. Update ticks it every frame, and Onclick uses it for breath;
    /// OnFinish clears it.
    /// </summary>
    private DragonCombatUnit mDragonCombatUnit; //选择可喷火的龙

    /// <summary>
    /// Hero types already sent this battle. OnReady clears it, and IsSendHero queries it.
    /// </summary>
    private List<EHeroType> mSendHeroType = new List<EHeroType>(); //已进攻出兵的英雄
    /// <summary>
    /// Called for NoMagic and NoHero rules when they trigger. A null delegate simply skips the
    /// call.
    /// </summary>
    public DenfeseRules ruleAction; // fadeout defense rule interface

    public int mCanSendMonsterCount;            //可以在场地放的怪物个数
    /// <summary>
    /// When true, Onclick sends an item instead of acting on mChoseCombatUnitType. SetChooseDragon
    /// clears it.
    /// </summary>
    public bool mIsChoiseItem;                  //是否准备放道具

    /// <summary>
    /// 构造
    /// </summary>
    public BattleAssist()
    {
    }


    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // Returns without setting mIsInit, so the next Update tries again once the player town
        // exists.
        if (GameApp.GameWorld.PlayerTown == null)
        {
            return;
        }

        mIsInit = true;
        // These subscriptions happen once per BattleAssist, because mIsInit blocks later Init
        // calls. The handlers then run for every battle's stages.
        GameApp.BattleSystem.FindStage(BattleStageNames.Ready).OnInit += OnReady;
        GameApp.BattleSystem.FindStage(BattleStageNames.Finish).OnInit += OnFinish;
        GameApp.BattleSystem.FindStage(BattleStageNames.Fight).OnInit += OnFighting;
    }


    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="elapse"></param>
    public void Update(float elapse)
    {
        if (!mIsInit)
        {
            Init();
        }

        // Touch polling is limited to the span between OnReady and OnFinish.
        if (mIsCanCheckInput)
        {
            CheckInput(elapse);
        }

        // Runs every frame. It returns at once unless the battle is NpcDefense, the stage is Fight
        // and rules remain.
        UpdateDefenseAI();

        if (mDragonCombatUnit != null)
        {
            // The selected dragon advances each frame until OnFinish clears it.
            mDragonCombatUnit.Update(elapse);
        }
    }


    /// <summary>
    /// 是否已经出战某种类型英雄
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool IsSendHero(EHeroType type)
    {
        // Reflects only heroes recorded since the last OnReady.
        return mSendHeroType.Contains(type);
    }


    /// <summary>
    /// 设置选中的出兵怪物
    /// </summary>
    public void SetChoseCombatUnit(ECombatUnitType type, MonsterTemplate monsterTemplate, MagicTemplate magicTemplate)
    {
        // These values persist across clicks. OnFinish clears the monster and magic templates, but
        // not the type.
        mChoseCombatUnitType = type;
        mMonsterTemplate = monsterTemplate;
        mMagicTemplate = magicTemplate;
    }

    public void SetChooseDragon(DragonCombatUnit dragonCombatUnit)
    {
        // Turns item mode off, so the next tap goes to the Dragon branch of Onclick.
        mIsChoiseItem = false;
        mChoseCombatUnitType = ECombatUnitType.Dragon;
        mMonsterTemplate = null;
        mMonsterTemplate = null;
        mDragonCombatUnit = dragonCombatUnit;
    }

    /// <summary>
    /// 初始化血条
    /// </summary>
    public BloodBar InitBloodBar(bool isEnemy)
    {
        // Instantiates the Blood prefab and attaches a new BloodBar. InitObject picks green for
        // enemies or light blue otherwise; the caller owns the returned object.
        GameObject bloodObj = GameApp.InstantiatePrefab("Effect/Prefabs/Blood");
        BloodBar ui = bloodObj.AddComponent<BloodBar>();
        ui.InitObject(isEnemy);
        return ui;
    }


    /// <summary>
    /// 检查点击
    /// </summary>
    /// <param name="elapse"></param>
    private void CheckInput(float elapse)
    {
        // Skips the frame when the UI camera's last raycast hit a collider or rigidbody, or when
        // NGController blocks clicks. This keeps taps on UI from reaching the battlefield.
        if (UICamera.lastHit.collider!=null || UICamera.lastHit.rigidbody || !NGController.mIsCanClick)
        {
            return;
        }

        // Only these battle types accept battlefield taps; NGDefense, for example, gets none.
        // NpcDefense is listed, but Onclick still refuses monster and hero placement there.
        if (mBattleSettlement.BattleType == EBattleType.Online || mBattleSettlement.BattleType == EBattleType.NGAttack
            || mBattleSettlement.BattleType == EBattleType.NpcDefense || mBattleSettlement.BattleType == EBattleType.NpcAttack
            || mBattleSettlement.BattleType == EBattleType.CastleIntrude || mBattleSettlement.BattleType == EBattleType.DomainBattle
            || mBattleSettlement.BattleType == EBattleType.ChallengeJim || mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam
            || mBattleSettlement.BattleType == EBattleType.GuildInternalChallenge || mBattleSettlement.BattleType == EBattleType.WorldBoss
            || mBattleSettlement.BattleType == EBattleType.AttackFriend)
        {
            // Only single-finger touches count, so multi-touch gestures never spawn anything.
            if (GameApp.Input.Touches.Count == 1)
            {
                if (GameApp.Input.Touches[0].Phase == XTouchPase.Began)
                {
                    mOnclickTimeLeft = 0;
                    mTouchPos = GameApp.Input.Touches[0].Position;
                }
                else if (GameApp.Input.Touches[0].Phase == XTouchPase.Ended)
                {
                    // The tap window is 0.5 when timeScale is 1 and 2.0 otherwise. Example: a
                    // touch held 0.3 and moved 25 pixels is a click, while one moved 50 is
                    // rejected by the 40 limit.
                    float mTimeMinLimit = Time.timeScale == 1 ? 0.5f : 2.0f;        // 最大点击时间
                    float mMoveDistanceMaxLimit = 40f;   // 最大有效触摸移动距离

                    // Measured in screen coordinates, the same space as mTouchPos.
                    float distance = (GameApp.Input.Touches[0].Position - mTouchPos).magnitude;
                    if (mOnclickTimeLeft < mTimeMinLimit && distance <= mMoveDistanceMaxLimit)
                    {
                        // The screen point goes to world space through the main camera before
                        // Onclick resolves a room.
                        Onclick(Camera.main.ScreenToWorldPoint(GameApp.Input.Touches[0].Position));
                    }
                }

                // This runs after the phase checks, so on the Began frame the counter ends at
                // elapse rather than 0.
                mOnclickTimeLeft += elapse;
            }
        }

    }


    /// <summary>
    /// 初始化可以出兵的格子
    /// </summary>
    private void InitCanBornPosition(bool openClosed = false)
    {
        // Destroying the old markers first stops repeated calls, such as from
        // OnOpeningClosedBornPosition, from stacking duplicates.
        foreach(GameObject obj in mLatticegowList)
        {
            GameObject.Destroy(obj);
        }
        mLatticegowList.Clear();

        // OnReady resets mBornPosition to an empty list each battle; only this method fills it
        // with spawn rooms.
        mBornPosition = GameApp.GameWorld.CurrentTown.CanBornRooms(openClosed);

        // One looping marker per spawn room, so every room in mBornPosition has a matching marker.
        foreach (Room room in mBornPosition)
        {
            GameObject latticeObj = GameApp.InstantiatePrefab("Effect/Prefabs/Latticegow2");
            latticeObj.transform.position = room.Position;
            latticeObj.SetActive(true);
            Animator animator = latticeObj.GetComponentInChildren<Animator>();
            // IsLoop stays true through Ready; OnFighting and ShowCanBornPosition turn it off.
            animator.SetBool("IsLoop", true);
            mLatticegowList.Add(latticeObj);
        }
        //初始化角落传送点
        if (mBattleSettlement.BattleType != EBattleType.WorldBoss)
        {
            GameObject latticeObj = GameApp.InstantiatePrefab("Effect/Prefabs/Latticegow2");  //display can ur send place
            // The anchor is BornDefaultPosition times 1.5, the same lower-left corner
            // isOnclickDefaultPosition uses for its 31 by 35 hit box. The scale stretches the
            // marker over that area.
            latticeObj.transform.position = GameApp.GameWorld.PlayerTown.BornDefaultPosition*1.5f;
            latticeObj.transform.localScale = new Vector3(3.1f, 2.5f, 1f);
            latticeObj.SetActive(true);
            Animator animator = latticeObj.GetComponentInChildren<Animator>();
            animator.SetBool("IsLoop", true);
            mLatticegowList.Add(latticeObj);
        }
    }


    /// <summary>
    /// 设置可以放法术的位置闪烁
    /// </summary>
    public void ShowCanBornPosition()
    {
        foreach (GameObject obj in mLatticegowList)
        {
            // Turning each marker off and on before clearing IsLoop replays its animation once.
            // Players see it as a flash of the allowed spots after a wrong tap.
            obj.SetActive(false);
            obj.SetActive(true);
            Animator animator = obj.GetComponentInChildren<Animator>();
            animator.SetBool("IsLoop", false);
        }
    }


    /// <summary>
    /// 显示出兵位置动效
    /// </summary>
    /// <param name="pos"></param>
    public void ShowSendMonsterPosition(Vector3 pos)
    {
        // Without the BattleExpand optimization flag, no effect is shown at all.
        if (BattleExpand.Instance.IsOptimization)
        {
            BornPointPVP = EffectControl.Instance.CreatNormalEffect("Entrance2", pos, false);
            if (BornPointPVP != null)
            {
                BornPointPVP.gameObject.SetActive(true);
                BornPointPVP.transform.position = pos;
            }
        }
    }


    /// <summary>
    /// 更新防御NPC的AI
    /// </summary>
    private void UpdateDefenseAI()
    {
        // All four checks must pass. Without them, a battle that isn't NpcDefense, or one with no
        // rules, would reach the rule loop.
        if (GameApp.BattleSystem.CurrentStage == null || mBattleSettlement.BattleType != EBattleType.NpcDefense
            || mNPCDefenseRules == null || mNPCDefenseRules.Count == 0)
        {
            return;
        }

        if (GameApp.BattleSystem.CurrentStage.Name == BattleStageNames.Fight)
        {
            // The Fight stage timer is compared with each rule's TriggerTime. For example, a rule
            // at 10 fires on the first frame the timer reaches 10.
            float fightTime = GameApp.BattleSystem.CurrentStage.Timer;
            // Fired rules are collected and removed after the loop, because removing from a List
            // during foreach throws InvalidOperationException.
            List<Rule> mRemoveKeys = new List<Rule>();
            foreach (Rule rule in mNPCDefenseRules)
            {
                // Every rule whose time has passed fires in the same frame, in list order.
                if (fightTime >= rule.TriggerTime)
                {

                    switch (rule.DefenseRuleType)
                    {
                        case NpcDefenseRuleType.NoMagic:
                        case NpcDefenseRuleType.NoHero:
                            if (ruleAction != null)
                            {
                                ruleAction(rule); // fadeout rule action
                            }
                            break;
                        case NpcDefenseRuleType.ReleaseMagic:
                            {
                                // Values[0] is the building type and Values[1] the magic template
                                // id. The magic lands on the centre of every facility of that
                                // type.
                                EBuildingType t = (EBuildingType)rule.Values[0];
                                int magicTemplateID = rule.Values[1];

                                foreach (Facility facility in GameApp.GameWorld.CurrentTown.Facilities.Values)
                                {
                                    if (facility.FacilityTemplate.BuildType == t)
                                    {
                                        Debug.Log("Magic to :" + facility.FacilityTemplate.Names[1]);
                                        GameApp.BattleSystem.CreatMagic(facility.GetFacilityCenterPostion(), MagicTemplate.GetTemplate(magicTemplateID), 0);
                                    }
                                }
                            }
                            break;
                        case NpcDefenseRuleType.SendMagic:
                            {
                                // Casts the magic at the free room that FindFreeRoom picks near
                                // the palace, using a tile width of 4.
                                int magicTemplateID = rule.Values[0];
                            List<Room> mRooms = GameApp.GameWorld.CurrentTown.FreeRooms;
                            Palace t = GameApp.GameWorld.CurrentTown.Palace;
                            Room mBornRoom = FindFreeRoom(mRooms, t.LocationRows, t.LocationColumns, 4);
                            GameApp.BattleSystem.CreatMagic(mBornRoom.PointCenter, MagicTemplate.GetTemplate(magicTemplateID), 0);
                            }
                            break;
                        case NpcDefenseRuleType.SendMonster:
                            {
                                // Picks the spawn room nearest the palace as the town's current
                                // spawn room and moves the entrance marker there. With no
                                // candidate rooms, the spawn room becomes null.
                                List<Room> mRooms = GameApp.GameWorld.CurrentTown.CanBornRooms(false);
                                Palace t = GameApp.GameWorld.CurrentTown.Palace;
                                if (mRooms.Count == 0)
                                {
                                    GameApp.GameWorld.CurrentTown.BornCurrentRoom = null;
                                }
                                else
                                {
                                    Room mBornRoom = FindFreeRoom(mRooms, t.LocationRows, t.LocationColumns, 4);
                                    GameApp.GameWorld.CurrentTown.BornCurrentRoom = mBornRoom;

                                    BornPointPVE.transform.position = mBornRoom.Position;
                                }
                            }
                            break;
                        case NpcDefenseRuleType.SendStart:
                            // Restores the default spawn: null room, and the marker back at the
                            // same offset OnReady uses.
                            GameApp.GameWorld.CurrentTown.BornCurrentRoom = null;
                            BornPointPVE.transform.position = GameApp.GameWorld.PlayerTown.BornDefaultPosition + new Vector3(-4, 0, 0);
                            break;
                        default:
                            break;
                    }
                    // Any rule that reached its time is removed, whatever its type, so nothing
                    // fires twice.
                    mRemoveKeys.Add(rule);
                }
            }

            //删除已经触发过的规则
            foreach (Rule i in mRemoveKeys)
            {
                mNPCDefenseRules.Remove(i);
            }
        }
    }


    /// <summary>
    /// 查找空格子
    /// </summary>
    private Room FindFreeRoom(List<Room> rooms, int row, int columns, int tile)
    {
        // Returns null for an empty list. The 1000 bound lets any first room at distance 1000 or
        // less win.
        Room result = null;
        int distanceCount = 1000;
        Town t = GameApp.GameWorld.CurrentTown;
        foreach (Room room in rooms)
        {
            int count = t.GetRoomsDistanceCount(room.Rows, room.Columns, row, columns);
            // The <= comparison means ties go to the later room in the list.
            if (count <= distanceCount)
            {
                result = room;
                distanceCount = count;
            }
            else
            {
                // A room at most 4 worse is measured again against the palace's far column
                // (columns + tile - 1). Example: the best so far is 5, and a room at 8 is
                // re-measured; a result of 5 or less replaces it.
                if (count - distanceCount <= 4)
                {
                    count = t.GetRoomsDistanceCount(room.Rows, room.Columns, row, columns + tile - 1);
                    if (count<=distanceCount)
                    {
                        result = room;
                        distanceCount = count;
                    }
                }
            }
            
        }

        return result;
    }


    /// <summary>
    /// 准备
    /// </summary>
    private void OnReady()
    {
        // Per-battle reset. Hero history, spawn rooms and the current spawn room start empty each
        // Ready.
        mSendHeroType.Clear();
        // Starting empty makes every mBornPosition.Contains check in Onclick fail unless
        // InitCanBornPosition fills the list.
        mBornPosition = new List<Room>();
        mIsCanCheckInput = true;
        // From here on, every battle-type check reads this settlement.
        mBattleSettlement = GameApp.BattleSystem.Context.MyTown.BattleSettlement;
        GameApp.GameWorld.CurrentTown.BornCurrentRoom = null;

        // Battle types that show spawn markers. NpcDefense is not listed, but NGDefense is.
        if (mBattleSettlement.BattleType == EBattleType.Online || mBattleSettlement.BattleType == EBattleType.NGAttack
            || mBattleSettlement.BattleType == EBattleType.NpcAttack || mBattleSettlement.BattleType == EBattleType.CastleIntrude
            || mBattleSettlement.BattleType == EBattleType.DomainBattle || mBattleSettlement.BattleType == EBattleType.NGDefense
            || mBattleSettlement.BattleType == EBattleType.ChallengeJim || mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam
            || mBattleSettlement.BattleType == EBattleType.GuildInternalChallenge || mBattleSettlement.BattleType == EBattleType.WorldBoss
            || mBattleSettlement.BattleType == EBattleType.AttackFriend)
        {
            InitCanBornPosition(false);
        }

        // Both defense types get the entrance marker, but only NpcDefense loads timed rules.
        if (mBattleSettlement.BattleType == EBattleType.NpcDefense || mBattleSettlement.BattleType == EBattleType.NGDefense)
        {
            if (mBattleSettlement.BattleType == EBattleType.NpcDefense)
            {
                // Rules are keyed by the template id of the NPC manager's current level.
                mNPCDefenseRules = NpcManager.GetRulesDic(GameApp.GameWorld.PlayerTown.mNpcManager.mCurrentLevel.TemplateID);
            }


            BornPointPVE = GameApp.InstantiatePrefab("Effect/Prefabs/Entrance");
            // The entrance sits 4 units left of the default spawn position; SendStart restores
            // this same offset.
            BornPointPVE.transform.position = GameApp.GameWorld.PlayerTown.BornDefaultPosition + new Vector3(-4, 0, 0);
        }
    }


    /// <summary>
    /// 战斗中
    /// </summary>
    private void OnFighting()
    {
        // Clears IsLoop on every marker when the Fight stage begins.
        foreach (GameObject obj in mLatticegowList)
        {
            Animator animator = obj.GetComponentInChildren<Animator>();
            animator.SetBool("IsLoop", false);
        }
    }


    /// <summary>
    /// 结束
    /// </summary>
    private void OnFinish()
    {
        // Stops tap handling and drops the selections. mChoseCombatUnitType and mIsChoiseItem keep
        // their values.
        mIsCanCheckInput = false;
        mMonsterTemplate = null;
        mMagicTemplate = null;
        mDragonCombatUnit = null;

        if (BornPointPVE != null)
        {
            GameObject.Destroy(BornPointPVE);
        }
        if (BornPointPVP != null)
        {
            GameObject.Destroy(BornPointPVP);
        }
        foreach (GameObject obj in mLatticegowList)
        {
            GameObject.Destroy(obj);
        }
        mLatticegowList.Clear();
    }


    // 可以发兵的位置
    private List<Room> mBornPosition;

    /// <summary>
    /// 鼠标点击
    /// </summary>
    /// <param name="position"></param>
    private void Onclick(Vector3 position)
    {
        // Nothing to act on when no monster, magic or dragon is selected. A tap whose last UI hit
        // was a collider is ignored too.
        if ((mMonsterTemplate == null && mMagicTemplate == null && mDragonCombatUnit == null) || UICamera.lastHit.collider != null)
        {
            return;
        }
        if (GameApp.BattleSystem.Context.VoluntarilyQuit)//用户自行退出战斗
        {
            return;
        }
        // 滑屏时候为了防止误操作，收滑动速度影响造兵
        if (GameApp.GameGui.MoveType == XTouchMoveType.Momentum && GameApp.GameGui.mInertiaVelocity.magnitude > 0.5f)
            return;//如果滑动速度大于0.5，不让造兵
        

        // Room is null when the point is outside the town grid; the later branches use that to
        // detect taps on the corner region.
        Room room = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(position);
        // Item mode: a spawn room sends the item there, and the corner region sends it with a null
        // room. Anything else shows the wrong-placement tip and flashes the markers.
        if (mIsChoiseItem)
        {
            //道具的使用
            if (mBornPosition.Contains(room))
            {
                GameApp.GameWorld.CurrentTown.BornCurrentRoom = room;
                mBattleSettlement.SendItem();
            }
            else
            {
                //用户点击的地方不是能操作的格子，给出错误提示
                if (isOnclickDefaultPosition(position))//点击了左下角的生产兵的位置
                {
                    GameApp.GameWorld.CurrentTown.BornCurrentRoom = null;   //用户自动选择生产位置
                    mBattleSettlement.SendItem();
                }
                else
                {
                    GameApp.GameGui.AddTips(ETipsType.MonsterWrongSet);
                    ShowCanBornPosition();
                }
            }
        }
        else
        {
            switch (mChoseCombatUnitType)
            {
                case ECombatUnitType.Hero:
                case ECombatUnitType.Monster:
                    {
                        // Monster and hero placement is disabled in NpcDefense; break leaves the
                        // switch with no effect.
                        if (mBattleSettlement.BattleType == EBattleType.NpcDefense)
                        {

                            break;
                        }
                        if (room != null)
                        {
                            if (mBornPosition.Contains(room))
                            {
                                GameApp.GameWorld.CurrentTown.BornCurrentRoom = room; //用户手动选择生产位置

                                // Monsters and NGAttack heroes use 1. Other heroes use the stored
                                // mHpLife of the player's hero of that type.
                                float life = 1;
                                if (mChoseCombatUnitType == ECombatUnitType.Hero)
                                {
                                    if (mBattleSettlement.BattleType == EBattleType.NGAttack)
                                    {
                                        life = 1;
                                        NGController.mIsSendHero = true;
                                    }
                                    else
                                    {
                                        life = GameApp.GameWorld.PlayerTown.Heroes[mMonsterTemplate.HeroType].mHpLife;
                                    }
                                }
                                // Follow-up steps run only when SendAUnit reports success.
                                if (mBattleSettlement.SendAUnit(mChoseCombatUnitType, mMonsterTemplate, life))
                                {
                                    if (mChoseCombatUnitType == ECombatUnitType.Hero)
                                    {
                                        // A hero type already recorded returns here, so the
                                        // army-count check and the spawn effect are skipped for
                                        // it.
                                        if (mSendHeroType.Contains(mMonsterTemplate.HeroType))
                                        {
                                            //防止连泉加点
                                            return;
                                        }
                                        mSendHeroType.Add(mMonsterTemplate.HeroType);
                                    }


                                    // When this template's remaining ExpeditionsArmy count is 0 or
                                    // less, the combat panel switches to its default selection.
                                    if (mBattleSettlement.ExpeditionsArmy[mChoseCombatUnitType][mMonsterTemplate.TemplateID].Count <=
                                        0)
                                    {
                                        CombatController combat =  GameApp.GameGui.GetUI(EUiPanel.Combat) as CombatController;
                                        combat.SetDefaultChoisedMonster();
                                    }
                                    ShowSendMonsterPosition(room.Position);
                                }
                            }
                            else
                            {
                                //用户点击的地方不是能操作的格子，给出错误提示
                                GameApp.GameGui.AddTips(ETipsType.MonsterWrongSet);
                                ShowCanBornPosition();
                            }
                        }
                        else
                        {
                            // Off-grid taps still spawn when they land in the corner region. A
                            // null spawn room then means automatic placement.
                            if (isOnclickDefaultPosition(position))//点击了左下角的生产兵的位置
                            {
                                GameApp.GameWorld.CurrentTown.BornCurrentRoom = null;   //用户自动选择生产位置
                                float life = 1;
                                if (mChoseCombatUnitType == ECombatUnitType.Hero)
                                {
                                    if (mBattleSettlement.BattleType == EBattleType.NGAttack)
                                    {
                                        life = 1;
                                        NGController.mIsSendHero = true;
                                        Debug.Log("SendHero");
                                    }
                                    else
                                    {
                                        life = GameApp.GameWorld.PlayerTown.Heroes[mMonsterTemplate.HeroType].mHpLife;
                                    }
                                }
                                if (mBattleSettlement.SendAUnit(mChoseCombatUnitType, mMonsterTemplate, life))
                                {
                                    if (mChoseCombatUnitType == ECombatUnitType.Hero)
                                    {
                                        if (mSendHeroType.Contains(mMonsterTemplate.HeroType))
                                        {
                                            //防止连泉加点
                                            return;
                                        }
                                        mSendHeroType.Add(mMonsterTemplate.HeroType);
                                    }

                                    if (mBattleSettlement.ExpeditionsArmy[mChoseCombatUnitType][mMonsterTemplate.TemplateID].Count <=
                                        0)
                                    {
                                        CombatController combat = GameApp.GameGui.GetUI(EUiPanel.Combat) as CombatController;
                                        combat.SetDefaultChoisedMonster();
                                    }
                                    // The effect appears at the unscaled BornDefaultPosition, not
                                    // at the 1.5-scaled corner anchor.
                                    ShowSendMonsterPosition(GameApp.GameWorld.PlayerTown.BornDefaultPosition);
                                }
                            }
                            else
                            {
                                    GameApp.GameGui.AddTips(ETipsType.MonsterWrongSet);
                                    ShowCanBornPosition();
                            }
                        }
                    }
                    break;
                case ECombatUnitType.Magic:
                    if (room != null)
                    {
                        // -3 shows NoMoreMagic and -2 shows WrongPostion. Any other value counts
                        // as a cast.
                        int ret = mBattleSettlement.StartMagic(mMagicTemplate, position);
                        if (ret == -3)
                        {
                            GameApp.GameGui.AddTips(ETipsType.NoMoreMagic);
                        }
                        else if (ret == -2)
                        {
                            GameApp.GameGui.AddTips(ETipsType.WrongPostion);
                        }
                        else
                        {

                            // PVP types count UseMagicPVP and UseMagicAny, NPC battles count
                            // UseMagicPVE and UseMagicAny, and NGAttack only sets a flag.
                            // GuildInternalChallenge and AttackFriend record nothing.
                            if (mBattleSettlement.BattleType == EBattleType.Online || mBattleSettlement.BattleType == EBattleType.CastleIntrude
                                || mBattleSettlement.BattleType == EBattleType.DomainBattle || mBattleSettlement.BattleType == EBattleType.ChallengeJim
                                || mBattleSettlement.BattleType == EBattleType.ChallengeHeroSam || mBattleSettlement.BattleType == EBattleType.WorldBoss)
                            {
                                GameApp.TaskSystem.AddPoint(ETaskType.UseMagicPVP, (int)mMagicTemplate.MagicType, 1);
                                GameApp.TaskSystem.AddPoint(ETaskType.UseMagicAny, (int)mMagicTemplate.MagicType, 1);
                            }
                            else if (mBattleSettlement.BattleType == EBattleType.NpcAttack || mBattleSettlement.BattleType == EBattleType.NpcDefense)
                            {
                                GameApp.TaskSystem.AddPoint(ETaskType.UseMagicPVE, (int)mMagicTemplate.MagicType, 1);
                                GameApp.TaskSystem.AddPoint(ETaskType.UseMagicAny, (int)mMagicTemplate.MagicType, 1);
                            }
                            else if (mBattleSettlement.BattleType == EBattleType.NGAttack)
                            {
                                NGController.mIsSendMagic = true;
                            }
                        }
                    }
                    else
                    {
                        GameApp.GameGui.AddTips(ETipsType.MagicWrongSet);
                    }
                    break;
                case ECombatUnitType.Dragon:
                    if (room != null)
                    {
                        // Breath needs a grid room under the point; otherwise the WrongPostion tip
                        // is shown.
                        mDragonCombatUnit.UseDragonBreath(position);
                    }
                    else
                    {
                        GameApp.GameGui.AddTips(ETipsType.WrongPostion);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    private bool isOnclickDefaultPosition(Vector3 position)
    {
        // WorldBoss battles have no corner spawn region.
        if (mBattleSettlement.BattleType == EBattleType.WorldBoss) {
            return false;
        }

        // The hit box spans from the anchor to +31 in x and +35 in y. Example: BornDefaultPosition
        // (-40,-20) gives anchor (-60,-30), so a click at (-50,-10) is inside.
        Vector3 an = GameApp.GameWorld.PlayerTown.BornDefaultPosition * 1.5f;
        if (position.x >= an.x && position.x <= an.x + 31f && position.y >= an.y && position.y <= an.y + 35f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only WorldBoss battles rebuild the markers, this time including closed rooms.
    /// </summary>
    public void OnOpeningClosedBornPosition() {
        if (mBattleSettlement.BattleType == EBattleType.WorldBoss)
        {
            InitCanBornPosition(true);
        }
    }
}
