/*
 * Runs a unit's combat AI: it picks attack targets, times attacks, issues attack casts and records
 * deferred move requests. Each instance adds itself to a static list on Awake and removes itself
 * on destroy, and the Unity callbacks forward to virtual DoAwake, DoStart, DoUpdate and DoDestroy
 * hooks, with updates skipped while the game is paused. SelectAttackTargets filters
 * AttackTarget.Instances by TargetGroup, drops aversion entries, then sorts by favor tier and
 * distance. The replenish and splash methods all start from that sorted list. Attacks go through
 * the AttackCaster, gated by an accumulated speed timer, and ProcessAttackTimes disables the agent
 * once AttackTimes reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI代理组件
/// 挂载到怪物或者建筑上，实现对象的AI逻辑
/// 实际就是简化版的行为树，采用直线型的决策，不需要存储完整的行为树结构。
/// 会存储每个AI的动态行为记忆，例如资源采集到一半的路径位置等等
/// </summary>
public class AIAgent : MonoBehaviour
{
    /// <summary>
    /// Registry of live agents: filled in Awake and emptied in OnDestroy, so it holds only agents
    /// whose Awake has run and that are not yet destroyed.
    /// </summary>
    public static List<AIAgent> Instances = new List<AIAgent>();

    //! 检查帧的时间间隔
    public float CheckUpdateTime;

    /// <summary>
    /// TargetGroup is cast to AttackTargetGroup in SelectAttackTargets. TargetCount caps
    /// mAttackTargets in ReplenishAttackTargets and InsertDoorTarget. AttackCount is how many casts
    /// each target gets in AttackByDefault. ProcessAttackTimes ends the agent when AttackTimes is
    /// zero or less.
    /// </summary>
    public int AttackTimes, AttackCount, TargetGroup, TargetCount;
    /// <summary>
    /// AttackSpeed is the threshold the attack accumulator must reach, and CumulateSpeedTime clamps
    /// the accumulator to AttackSpeed + 1.
    /// </summary>
    public float AlertRange, AttackRange, CloseRange, AttackSpeed;

    /// <summary>
    /// Base attack interval, stored without modifiers.
    /// </summary>
    private float mActionTimeofAttack;
    /// <summary>
    /// The getter adds ModiferMgr.AttackIntervalAlter on every read, while the setter stores only
    /// the base. For example, base 1.5 with an alter of -0.3 reads as 1.2.
    /// </summary>
    public float ActionTimeofAttack
    {
        get { return mActionTimeofAttack + ModiferMgr.AttackIntervalAlter; }
        set { this.mActionTimeofAttack = value; }
    }

    //! 用于是否伤害隐藏建筑
    public bool HiddenInBattle;

    //! 当达到攻击次数的时候，没有生命了，是否也立即销毁，默认是死一次
    public bool NeedBeDestroyed;

    public bool IsSendHero = false;

    //! 守护当前建筑协同攻击的优先值
    public List<List<AttackFavorItem>> AttackFavor;

    //! 守护当前建筑协同攻击的厌恶值
    public List<List<AttackFavorItem>> AttackAvers;

    /// <summary>
    /// Component references are cached in Start, so they are null inside DoAwake; only
    /// mAttackTargets and animation exist by then.
    /// </summary>
    private Monster mAiMonster;
    private Animation animation;
    private MovementAgent mAiMovementAgent;
    private BattleUnit mAiBattleUnit;
    private AttackCaster mAttackCaster;
    /// <summary>
    /// Current target list, created in Awake. Attacks read it, and the Reduce, Replenish and
    /// InsertDoor methods edit it in place.
    /// </summary>
    public List<AttackTarget> mAttackTargets = null;

    /// <summary>
    /// Seconds accumulated toward the next attack; Start sets it to AttackSpeed, so the first test
    /// passes at once.
    /// </summary>
    public float mAttackCumulant = 0.0f;

    //! 是否需要执行移动任务
    private bool mMoveAction;
    //! 移动延迟时间
    private float mMoveDelay;

    /// <summary>
    /// Cell of the pending move; -1 means no move has been requested. StartMoveDeferred compares
    /// against it to ignore repeats.
    /// </summary>
    private int mMoveR = -1, mMoveC = -1;

    /// <summary>
    /// Set to Time.time by AttackByDefault and AttackForRoomAttack.
    /// </summary>
    protected float mLastAttackTime = 0;

    //只出现一次怪物的标志
    private bool AppearOnce;

    public float mTimeToUpdate;

    /// <summary>
    /// Supplies AttackIntervalAlter to ActionTimeofAttack.
    /// </summary>
    public AttributeModiferMgr ModiferMgr = new AttributeModiferMgr();

    /// <summary>
    /// Shared buffer that SelectAttackTargets clears and refills on each call and then returns
    /// itself. A list obtained earlier changes on the next selection, and the splash selectors
    /// prune this same object.
    /// </summary>
    public List<AttackTarget> targetList = new List<AttackTarget>();

    /// <summary>
    /// Fetches the BattleUnit lazily, so SelectAttackTargets works even before Start has cached the
    /// component.
    /// </summary>
    public BattleUnit AiBattleUnit
    {
        get
        {
            if (mAiBattleUnit == null)
            {
                mAiBattleUnit = GetComponent<BattleUnit>();
                return mAiBattleUnit;
            }
            return mAiBattleUnit;
        }
        set { this.mAiBattleUnit = value; }
    }
    
    public AttackCaster AttackCaster
    {
        get { return mAttackCaster; }
    }
    
    public List<AttackTarget> AttackTargets
    {
        get { return mAttackTargets; }
        set { mAttackTargets = value; }
    }

    /// <summary>
    /// Empty virtual hooks, each called from the matching Unity callback (Awake, Start, Update,
    /// OnDestroy), so a derived agent can put its logic there.
    /// </summary>
    public virtual void DoAwake()
    {

    }

    public virtual void DoStart()
    {

    }

    public virtual void DoUpdate(float elapse)
    {

    }

    public virtual void DoDestroy()
    {

    }

    void Awake()
    {
        // Registration and the target list come before DoAwake, so an override can already use
        // mAttackTargets.
        Instances.Add(this);
        mAttackTargets = new List<AttackTarget>();
        animation = GetComponent<Animation>();
        DoAwake();
    }

    // Use this for initialization
    void Start()
    {
        // Fetched in Start rather than Awake; any of these may be null if the object lacks the
        // component, and later methods check for that.
        mAiMonster = GetComponent<Monster>();
        mAttackCaster = GetComponent<AttackCaster>();
        mAiMovementAgent = GetComponent<MovementAgent>();
        mAiBattleUnit = GetComponent<BattleUnit>();

        // Primes the accumulator so the agent can attack on its first check without waiting a full
        // AttackSpeed.
        mAttackCumulant = AttackSpeed;

        DoStart();
        // AppearOnce is reset after DoStart, so the reveal effect in AttackForRoomAttack can play
        // once per Start.
        AppearOnce = false;
    }

    // Update is called once per frame
    void Update()
    {
        // While paused, DoUpdate is not called at all, and the elapsed frame time is not passed on
        // later.
        if (CommonSettings.Pause) return;

        float elapse = Time.deltaTime;

        DoUpdate(elapse);
    }

    void OnDestroy()
    {
        // DoDestroy runs while the agent is still in Instances, so the hook can still see it
        // there.
        DoDestroy();
        Instances.Remove(this);
    }

    /// <summary>
    /// When AttackTimes is zero or less, the agent always disables itself and returns true;
    /// otherwise it returns false and does nothing. If an AttackCaster exists and its AliveAttack
    /// is still above zero, the object is neither destroyed nor given the death animation, only
    /// disabled. Otherwise NeedBeDestroyed chooses between destroying the GameObject and playing
    /// deathAnim.
    /// </summary>
    public bool ProcessAttackTimes(string deathAnim = "Death1")
    {
        if (this.AttackTimes <= 0)
        {
            //! 如果是英雄的话，攻击结束之后，是否还处于攻击状态,则作为当前的英雄来处理
            AttackCaster atkc = this.mAttackCaster;
            if (atkc != null)
            {
                if (atkc.AliveAttack <= 0)
                {
                    if (this.NeedBeDestroyed)
                        UnityEngine.Object.Destroy(this.gameObject);
                    else 
                    {
                        if ( this.animation != null)
                            this.animation.Play(deathAnim);
                    }
                }
            }
            else
            {
                if (this.NeedBeDestroyed)
                    UnityEngine.Object.Destroy(this.gameObject);
                else
                {
                    if (this.animation != null)
                        this.animation.Play(deathAnim);
                }
            }

            // Disabling stops Unity from calling Update, so DoUpdate no longer runs for this
            // agent.
            this.enabled = false;
            return true;
        }

        return false;
    }

    public void CumulateSpeedTime()
    {
        // Adds the frame time and clamps the sum to [0, AttackSpeed + 1]. With AttackSpeed 2, a
        // long idle stops at 3, so stored time cannot grow without bound.
        this.mAttackCumulant += Time.deltaTime;
        this.mAttackCumulant = Mathf.Clamp(this.mAttackCumulant, 0, this.AttackSpeed + 1);
    }

    /// <summary>
    /// Forms a cooldown with the two neighbouring methods: time builds up through
    /// CumulateSpeedTime, this test passes once the sum reaches AttackSpeed, and ClearSpeedTime
    /// restarts the wait from zero.
    /// </summary>
    public bool TestSpeedTime()
    {
        return this.mAttackCumulant >= this.AttackSpeed;
    }

    public void ClearSpeedTime()
    {
        this.mAttackCumulant = 0.0f;
    }

    /// <summary>
    /// Hits every current target AttackCount times through the caster. With 2 targets and an
    /// AttackCount of 3, up to 6 casts are made. Nothing is cast when there is no AttackCaster.
    /// </summary>
    public void AttackByDefault(XTable attr = null)
    {
        this.mLastAttackTime = Time.time;

        // Units hidden in battle become visible whenever they attack.
        if (HiddenInBattle == true)
        {
            XUtility.SetVisibleRecursively(gameObject, true);
        }

        if (this.mAttackCaster != null)
        {
            int len = mAttackTargets.Count;
            for (int i = 0; i < len; ++i)
            {
                for (int j = 0; j < AttackCount; ++j)
                {
                    // Health is read again before every cast, so once a target's Health reads 0 or
                    // less, its remaining casts are skipped.
                    if (mAttackTargets[i].Health > 0)
                        mAttackCaster.CastDefaultAttack(mAttackTargets[i], attr);
                }
            }
        }
    }
    //Death controll attack event for room attack
    public void AttackForRoomAttack(XTable attr = null)
    {
        // Attacks only the first target, once, with no health check.
        this.mLastAttackTime = Time.time;

        // On the first such attack after Start, a hidden unit plays a surprise effect and becomes
        // visible; AppearOnce keeps it from repeating.
        if (HiddenInBattle == true && AppearOnce == false)
        {
            // The effect uses the unit's x and y, with a fixed z.
            Vector3 M_emerge = gameObject.transform.position;
             
            EffectControl.Instance.CreatNormalEffect("Surprise", new Vector3(M_emerge.x,M_emerge.y,-350f), false);
            XUtility.SetVisibleRecursively(gameObject, true);
            AppearOnce = true;
        }

        if (this.mAttackCaster != null && mAttackTargets.Count > 0)
        {
            mAttackCaster.CastDefaultAttack(mAttackTargets[0], attr);
        }    
    }
    //No death controll attack event for room attack
    public void AttackByDefaultIgnoreTargets()
    {
        // Casts with neither a target nor attributes, so whatever the caster does with null
        // decides the outcome.
        if (this.mAttackCaster != null)
        {
            mAttackCaster.CastDefaultAttack(null, null);
        }
    }

    /// <summary>
    /// Records a move to cell (r, c) with a random delay between delayMin and delayMax. A repeat
    /// request for the same pending cell is ignored, so its earlier delay is kept rather than
    /// re-rolled.
    /// </summary>
    public void StartMoveDeferred(int r, int c, float delayMin, float delayMax)
    {
        if (this.mMoveAction == true && mMoveR == r && mMoveC == c)
            return;

        mMoveR = r;
        mMoveC = c;

        mMoveDelay = UnityEngine.Random.Range(delayMin, delayMax);
        mMoveAction = true;
    }

    /// <summary>
    /// Same path as the deferred form with zero delay, so it is also ignored if that cell is
    /// already pending.
    /// </summary>
    public void StartMoveImmediate(int r, int c)
    {
        StartMoveDeferred(r, c, 0, 0);
    }

    /// <summary>
    /// Stops only the MovementAgent, and only if it reports moving; the pending-move fields are
    /// left as they are.
    /// </summary>
    public void StopMove()
    {
        MovementAgent ai = this.mAiMovementAgent;
        if (ai != null && ai.IsMoving == true)
        {
            ai.StopMove();
        }
    }

    /// <summary>
    /// Reports false when there is no MovementAgent.
    /// </summary>
    public bool IsMoving
    {
        get
        {
            MovementAgent ai = this.mAiMovementAgent;
            if (ai != null)
                return ai.IsMoving;

            return false;
        }
    }

    /// <summary>
    /// Removes every current target matching the predicate and returns how many were removed.
    /// </summary>
    public int ReduceAttackTargets(Predicate<AttackTarget> predicate)
    {
        return mAttackTargets.RemoveAll(predicate);
    }
    /// <summary>
    /// 通过选择新目标的方式，来补充被删除掉的目标
    /// 补充掉的目标必须满足条件
    /// 这个方式会根据选择的优先级来进行更改
    /// </summary>
    /// <param name="predicate"></param>
    /// <returns></returns>
    public int ReplenishAttackTargets(Predicate<AttackTarget> predicate)
    {
        // Tops up mAttackTargets from the sorted candidates until TargetCount is reached and
        // returns how many were added. The predicate is the only filter, so it must reject targets
        // already held if duplicates are unwanted. Example: TargetCount 3 with 1 held, and 4 of 5
        // candidates passing, adds 2 and returns 2.
        if (mAttackTargets.Count >= TargetCount)
            return 0;

        int n = 0;

        // Candidates arrive in priority order, so the best passing ones are taken first.
        List<AttackTarget> list = SelectAttackTargets();
        for (int i = 0; i < list.Count; ++i)
        {
            if (mAttackTargets.Count >= TargetCount)
                break;

            if (predicate(list[i]))
            {
                mAttackTargets.Add(list[i]);
                n++;
            }
        }

        return n;
    }

    /// <summary>
    /// Unlike ReplenishAttackTargets, this builds a fresh list independent of targetList, with no
    /// TargetCount cap, and leaves mAttackTargets untouched.
    /// </summary>
    public List<AttackTarget> ReplenshMagicTargets(Predicate<AttackTarget> predicate)
    {
        List<AttackTarget> tempTargets = new List<AttackTarget>();

        List<AttackTarget> list = SelectAttackTargets();
        for (int i = 0; i < list.Count; ++i)
        {
            if (predicate(list[i]))
            {
                tempTargets.Add(list[i]);
            }
        }

        return tempTargets;
    }

    /// <summary>
    /// Builds candidates from every registered AttackTarget, filtered by TargetGroup. It then
    /// removes aversion entries and sorts the rest best first. The returned object is the shared
    /// targetList.
    /// </summary>
    public List<AttackTarget> SelectAttackTargets()
    {
        targetList.Clear();

        BattleUnit me = AiBattleUnit;

        // A TargetGroup value that matches no listed case leaves the candidate list empty.
        switch ((AttackTargetGroup)TargetGroup)
        {
            // All takes every target except this object, whatever its side, but targets without a
            // BattleUnit are then removed by the aversion pass.
            case AttackTargetGroup.All:
                for (int i = 0; i < AttackTarget.Instances.Count; ++i)
                {
                    if (AttackTarget.Instances[i].gameObject != this.gameObject)
                    {
                        targetList.Add(AttackTarget.Instances[i]);
                    }
                }
                break;

            // Enemy groups need both units and different sides; if this agent has no BattleUnit,
            // no enemies are found.
            case AttackTargetGroup.EnemyAll:
                for (int i = 0; i < AttackTarget.Instances.Count; ++i)
                {
                    BattleUnit U = AttackTarget.Instances[i].battleUnit;
                    if (U != null && me != null && U.Side != me.Side)
                    {
                        targetList.Add(AttackTarget.Instances[i]);
                    }
                }
                break;

            case AttackTargetGroup.EnemyLand:
                for (int i = 0; i < AttackTarget.Instances.Count; ++i)
                {
                    BattleUnit U = AttackTarget.Instances[i].battleUnit;
                    if (U != null && me != null && U.Side != me.Side && U.Group == BattleUnitGroup.Land)
                    {
                        targetList.Add(AttackTarget.Instances[i]);
                    }
                }
                break;

            case AttackTargetGroup.EnemyAir:
                for (int i = 0; i < AttackTarget.Instances.Count; ++i)
                {
                    BattleUnit U = AttackTarget.Instances[i].battleUnit;
                    if (U != null && me != null && U.Side != me.Side && U.Group == BattleUnitGroup.Air)
                    {
                        targetList.Add(AttackTarget.Instances[i]);
                    }
                }
                break;

            // Own groups keep only the same side and exclude this object itself.
            case AttackTargetGroup.OwnAll:
                for (int i = 0; i < AttackTarget.Instances.Count; ++i)
                {
                    BattleUnit U = AttackTarget.Instances[i].battleUnit;
                    if (U != null && me != null && U.gameObject != this.gameObject && U.Side == me.Side)
                    {
                        targetList.Add(AttackTarget.Instances[i]);
                    }
                }
                break;

            case AttackTargetGroup.OwnLand:
                for (int i = 0; i < AttackTarget.Instances.Count; ++i)
                {
                    BattleUnit U = AttackTarget.Instances[i].battleUnit;
                    if (U != null && me != null && U.gameObject != this.gameObject && U.Side == me.Side && U.Group == BattleUnitGroup.Land)
                    {
                        targetList.Add(AttackTarget.Instances[i]);
                    }
                }
                break;

            case AttackTargetGroup.OwnAir:
                for (int i = 0; i < AttackTarget.Instances.Count; ++i)
                {
                    BattleUnit U = AttackTarget.Instances[i].battleUnit;
                    if (U != null && me != null && U.gameObject != this.gameObject && U.Side == me.Side && U.Group == BattleUnitGroup.Air)
                    {
                        targetList.Add(AttackTarget.Instances[i]);
                    }
                }
                break;
        }

        //! 剔除攻击厌恶值中设置的目标
        targetList.RemoveAll(delegate(AttackTarget target) {
            // A target without a BattleUnit is always removed here; the others are removed if any
            // aversion tier lists their type and species.
            BattleUnit u = target.battleUnit;
            if (u != null)
            {
                return GetAttackAersExists( u.Type, u.SpeciesId);
            }
            return true;
        });

        //2015 6.11.by 规则修改
        targetList.Sort(delegate(AttackTarget a, AttackTarget b)
        {
            // Ascending order, best first. A lower favor tier wins, then distance breaks ties: air
            // units compare CalculateDis, while land units compare row gap and then stair
            // transfers. Units missing a BattleUnit would sort last.
            if (a == b)
                return 0;
            BattleUnit A = a.battleUnit;
            BattleUnit B = b.battleUnit;
            if (A == null)
                return 1;
            if (B == null)
                return -1;
            //! 攻击优先值每个建筑都拥有
            int aPriority = GetAttackFavorPriority(A.Type, A.SpeciesId);
            int bPriority = GetAttackFavorPriority(B.Type, B.SpeciesId);
            if (aPriority != bPriority)
            {
                return aPriority.CompareTo(bPriority);
            }
            //! 空中 计算距离
            if (mAiBattleUnit.Group == BattleUnitGroup.Air)
            {
                float distanceA = this.CalculateDis(A, me);
                float distanceB = this.CalculateDis(B, me);
                return distanceA.CompareTo(distanceB);
            }
            else
            {
                //! 陆地
                int Dr1 = Mathf.Abs(A.PosR - me.PosR);
                // Land units first prefer the nearer floor. With this unit on row 2, a target on
                // row 2 gives 0 and one on row 4 gives 2, so the row-2 target sorts first.
                int Dr2 = Mathf.Abs(B.PosR - me.PosR);
                if (Dr1 != Dr2)
                {
                    return Dr1.CompareTo(Dr2);
                }
                else
                {
                    //! 求经楼梯转移的次数
                    int dc1 = GameApp.GameWorld.CurrentTown.GetRoomsDistanceCount(A.PosR,this.CheckSide(A,me), me.PosR, me.PosC);
                    // On equal row gaps, compares room-distance counts from this unit's cell to
                    // the target column chosen by CheckSide, that is, the target's nearest edge
                    // toward the route.
                    int dc2 = GameApp.GameWorld.CurrentTown.GetRoomsDistanceCount(B.PosR, this.CheckSide(B, me), me.PosR, me.PosC);
                    //! 如果是建筑的话，会有一个宏大半径的概念
                    if (A.Type == BattleUnitType.Building)
                    {
                        // A Palace building counts as one step closer: a count of 3 becomes 2,
                        // tying with a non-Palace target at 2.
                        if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(A.gameObject).FacilityTemplate.BuildType == EBuildingType.Palace)
                            dc1--;
                    }
                    if (B.Type == BattleUnitType.Building)
                    {
                        if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(B.gameObject).FacilityTemplate.BuildType == EBuildingType.Palace)
                            dc2--;
                    }
                    return dc1.CompareTo(dc2);
                }
            }
        });
        return targetList;
    }

    /// <summary>
    /// Grid distance with rows scaled by 1.4, so a floor apart weighs more than a column apart. For
    /// buildings, the column used is the one in their span nearest to this unit.
    /// </summary>
    public float CalculateDis(BattleUnit A,BattleUnit me)
    {
        // Columns are x and rows scaled by 1.4 are y; for example, row 2 becomes 2.8.
        Vector2 megrid = new Vector2(me.PosC, me.PosR *1.4f);
        if (A.Type ==BattleUnitType.Building)
        {
            int width = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(A.gameObject).FacilityTemplate.Tile;
            // A one-tile building is measured from its own cell.
            if (width == 1)
            {
                Vector2 AGrid = new Vector2(A.PosC, A.PosR*1.4f);
                return Vector2.Distance(megrid,AGrid);
            }
            else if (width ==2)
            {
                // Two tiles: the left column if the building starts at or right of this unit, else
                // the right column PosC+1. Example: building at 3 and unit at 5 gives column 4,
                // distance 1 on the same row.
                if(A.PosC >= me.PosC)
                {
                    Vector2 AGrid = new Vector2(A.PosC,A.PosR * 1.4f);
                    return Vector2.Distance(megrid, AGrid);
                }
                else
                {
                    Vector2 AGrid = new Vector2(A.PosC+width-1, A.PosR * 1.4f);
                    return Vector2.Distance(megrid, AGrid);
                }
            }
            else if (width ==3)
            {
                
                // Three tiles spanning PosC..PosC+2: the left edge if the unit is left of or at
                // PosC, the right edge if the unit is at or beyond it, otherwise the middle.
                // Example: span 3..5 with the unit at 4 uses column 4.
                if (A.PosC >= me.PosC)
                {
                    Vector2 AGrid = new Vector2(A.PosC,A.PosR * 1.4f);
                    return Vector2.Distance(megrid, AGrid);
                }
                else if (A.PosC+width-1<= me.PosC)
                {
                    Vector2 AGrid = new Vector2(A.PosC+width-1, A.PosR * 1.4f);
                    return Vector2.Distance(megrid, AGrid);
                }
                else
                {
                    Vector2 AGrid = new Vector2(A.PosC+1, A.PosR * 1.4f);
                    return Vector2.Distance(megrid, AGrid);
                }
            }
            else
            {
                // Wider spans: left or right edge when outside, PosC+1 if the unit stands there,
                // else PosC+2. Example: width 4 at column 2 with the unit at 4 uses column 4.
                if (A.PosC >= me.PosC)
                {
                    Vector2 AGrid = new Vector2(A.PosC, A.PosR*1.4f);
                    return Vector2.Distance(megrid, AGrid);
                }
                else if (A.PosC+width-1 <= me.PosC)
                {
                    Vector2 AGrid = new Vector2(A.PosC+width-1, A.PosR *1.4f);
                    return Vector2.Distance(megrid, AGrid);
                }
                else if (A.PosC+1 == me.PosC)
                {
                    Vector2 AGrid = new Vector2(A.PosC+1, A.PosR * 1.4f);
                    return Vector2.Distance(megrid, AGrid);
                }
                else
                {
                    Vector2 AGrid = new Vector2(A.PosC+2, A.PosR * 1.4f);
                    return Vector2.Distance(megrid, AGrid);
                }
            }
        }
        else
        {
             // Non-building targets are measured from their own cell.
             Vector2 AGrid = new Vector2(A.PosC, A.PosR * 1.4f);
             return Vector2.Distance(megrid, AGrid);
        }
       
    }
    /// <summary>
    /// Picks the column in a target's row to use as its entry point when counting room distance.
    /// Single-tile units and non-buildings use their PosC. The last line reads u.PosC, so u must
    /// not be null.
    /// </summary>
    public int CheckSide(BattleUnit u,BattleUnit me)
    {
        // Same row, with a wide building to the left: use its right edge, Tile + PosC - 1. Tile 3
        // at column 2 gives 4. A building to the right falls through to its left edge, PosC.
        if (u != null && me != null && u.PosR == me.PosR && u.Type == BattleUnitType.Building && GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(u.gameObject).FacilityTemplate.Tile > 1 && u.PosC < me.PosC)
        {
            return GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(u.gameObject).FacilityTemplate.Tile + u.PosC - 1;
        }
        // Other rows: pick the building column nearest the stair column read from Stairs for that
        // row.
        if (u != null && me != null && u.PosR != me.PosR && u.Type == BattleUnitType.Building && GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(u.gameObject).FacilityTemplate.Tile > 1)
        {
            // Ground row: a wide building starting left of Stairs[0]'s column uses its right edge;
            // otherwise it falls through to PosC.
            if (u.PosR == 0 && u.PosC < GameApp.GameWorld.CurrentTown.Stairs[0].LocationColumns)//左偏
            {
                    
                return GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(u.gameObject).FacilityTemplate.Tile + u.PosC - 1;
            }
            // Top row uses Stairs[RowsNumber-2]. A building right of that column gives its left
            // edge; one covering it gives the stair column; one wholly left gives its right edge.
            // Example: stair at 4 and span 2..4 give 4.
            if (u.PosR == GameApp.GameWorld.CurrentTown.RowsNumber - 1)//topfloor
            {
                int pos = GameApp.GameWorld.CurrentTown.Stairs[GameApp.GameWorld.CurrentTown.RowsNumber-2].LocationColumns;
                int width = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(u.gameObject).FacilityTemplate.Tile;
                if (u.PosC > pos)
                {
                    return u.PosC;
                }
                else if (u.PosC <= pos && u.PosC + width - 1 >= pos)
                {
                        return pos ;
                }
                else if (u.PosC + width - 1 < pos)
                {
                    return u.PosC + width - 1;
                }
            }
            // Middle rows read two stair columns: pos0 from Stairs[r-1] and pos1 from Stairs[r].
            if (u.PosR > 0 && u.PosR < GameApp.GameWorld.CurrentTown.RowsNumber - 1)
            {
                int pos1 = GameApp.GameWorld.CurrentTown.Stairs[u.PosR].LocationColumns;
                int pos0 = GameApp.GameWorld.CurrentTown.Stairs[u.PosR - 1].LocationColumns;
                int width = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(u.gameObject).FacilityTemplate.Tile;
                // Building above this unit: the same edge or stair-column rule as the top row,
                // using pos0.
                if (u.PosR > me.PosR)//建筑在上面楼上
                {
                    if (u.PosC > pos0)
                    {
                        return u.PosC;
                    }
                    else if (u.PosC <= pos0 && u.PosC + width - 1 >= pos0)
                    {
                        return pos0;
                    }
                    else if (u.PosC + width - 1 < pos0)
                    {
                        return u.PosC + width - 1;
                    }
                }
                // Building below: the left edge if pos1 is left of PosC, the right edge if it is
                // right; an equal column falls through to PosC.
                if (u.PosR < me.PosR)//建筑在下面
                {
                    if (pos1 < u.PosC)
                    {
                        return u.PosC;
                    }
                    else if (pos1 > u.PosC)
                    {
                        return u.PosC + width - 1;
                    }
                }
                if (u.PosR == me.PosR)//同一层
                {
                    if (u.PosC + width - 1 >= me.PosC && u.PosC <= me.PosC)
                    {
                        return me.PosC;
                    }
                    else if (u.PosC + width - 1 < me.PosC)
                    {
                        return u.PosC + width - 1;
                    }
                    else
                    {
                        return u.PosC;
                    }

                }
            }
        }

        return u.PosC;
    }

    public List<AttackTarget> SelectSplashTargets(Vector3 p1, Vector3 p2, float range)
    {
        List<AttackTarget> targets = SelectAttackTargets();

        targets.RemoveAll(delegate(AttackTarget target)
        {
            // Non-hero FlyBoom monsters are never splash targets. This check reads battleUnit and
            // monster without null checks, so candidates must carry them.
            if (target.battleUnit.Type == BattleUnitType.Monster && target.monster.Template.IsItHero != true && target.monster.Template.MonsterType == EMonsterType.FlyBoom)
            {
                return true;
            }
            Vector3 p3 = target.transform.position;

            // Vectors are flattened to the XY plane so depth does not affect distances.
            Vector3 dir0 = p1 - p2;
            Vector3 dirA = p3 - p1;
            Vector3 dirB = p3 - p2;

            p3.z = 0;
            dir0.z = 0;
            dirA.z = 0;
            dirB.z = 0;

            // Rotating the segment direction 90° about z gives its normal, and projecting onto it
            // yields the perpendicular distance to the line.
            dir0 = Quaternion.AngleAxis(90, Vector3.forward) * dir0;

            // A target is kept only if it lies within range of the line and within range of at
            // least one endpoint. Example: range 2, segment (0,0) to (10,0), target (5,1):
            // perpendicular 1 is fine, but both endpoints are about 5.1 away, so it is removed.
            return Vector3.Project(p3 - p1, dir0.normalized).magnitude > range || (dirA.magnitude > range && dirB.magnitude > range);
        });

        return targets;
    }

    public List<AttackTarget> SelectSplashTargets(Vector2 p, float range)
    {
        List<AttackTarget> targets = SelectAttackTargets();

        targets.RemoveAll(delegate(AttackTarget target)
        {
            // Same FlyBoom exclusion as the other splash selectors.
            if (target.battleUnit.Type == BattleUnitType.Monster && target.monster.Template.IsItHero != true && target.monster.Template.MonsterType == EMonsterType.FlyBoom)
            {
                return true;
            }
            // Converting to Vector2 drops z, so this is a flat circle of radius range around p.
            Vector2 p2 = target.transform.position;            
            return (p2 - p).magnitude > range;
        });

        return targets;
    }
    
    public List<AttackTarget> SelectSplashTargets(float p, float range, int R)
    {
        List<AttackTarget> targets = SelectAttackTargets();
        
        targets.RemoveAll(delegate(AttackTarget target)
        {
            if (target.battleUnit.Type == BattleUnitType.Monster && target.monster.Template.IsItHero != true && target.monster.Template.MonsterType == EMonsterType.FlyBoom)
            {
                return true;
            }
            // Horizontal band on row R: kept if |x - p| is strictly less than range. With p 10 and
            // range 3, x 12.9 stays and x 13 goes.
            Vector2 p2 = target.transform.position;
            int r0 = target.battleUnit.PosR;
            if (r0 == R && Mathf.Abs(p2.x - p)< range)
            {
                return false;
            }
            return true;
        });

        return targets;
    }

    public List<AttackTarget> SelectSplashTargets(int row, int col)
    {
        List<AttackTarget> targets = SelectAttackTargets();

        targets.RemoveAll(delegate(AttackTarget target)
        {
            // Same FlyBoom exclusion.
            if (target.battleUnit.Type == BattleUnitType.Monster && target.monster.Template.IsItHero != true && target.monster.Template.MonsterType == EMonsterType.FlyBoom)
            {
                return true;
            }
            BattleUnit u = target.battleUnit;
            // A negative row or col acts as a wildcard: (2, -1) keeps every target on row 2.
            return u == null || (row >= 0 && u.PosR != row) || (col >= 0 && u.PosC != col);
        });

        return targets;
    }
    public List<AttackTarget> SelectSplashTargets(Room room)
    {
        List<AttackTarget> targets = SelectAttackTargets();

        targets.RemoveAll(delegate(AttackTarget target)
        {
            if (target.battleUnit.Type == BattleUnitType.Monster && target.monster.Template.IsItHero != true && target.monster.Template.MonsterType == EMonsterType.FlyBoom)
            {
                return true;
            }
            // Monsters must match the room cell exactly, with negative room values as wildcards.
            BattleUnit u = target.battleUnit;
            if (target.battleUnit.Type == BattleUnitType.Monster )
            {
                return u == null || (room.Rows >= 0 && u.PosR != room.Rows) || (room.Columns >= 0 && u.PosC != room.Columns);
            }
            else
            {
                // Buildings are kept if on the room's row and the room column falls inside their
                // tile span. A span starting at 3 with Tile 2 covers columns 3..4, so room column
                // 4 matches.
                Facility ToWerFac = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject);
                return u == null || !(room.Rows == u.PosR && ((room.Columns >= u.PosC) && (room.Columns <= (u.PosC + ToWerFac.FacilityTemplate.Tile - 1))) );
            }
        });

        return targets;
    }


    public List<AttackTarget> SelectSplashTargets(Vector2 p, float range, int row, int col)
    {
        List<AttackTarget> targets = SelectAttackTargets();

        targets.RemoveAll(delegate(AttackTarget target)
        {
            if (target.battleUnit.Type == BattleUnitType.Monster && target.monster.Template.IsItHero != true && target.monster.Template.MonsterType == EMonsterType.FlyBoom)
            {
                return true;
            }
            BattleUnit u = target.battleUnit;
            Vector2 p2 = target.transform.position;

            // Combines the cell filter (negatives as wildcards) with the circle test around p.
            return u == null || (row >= 0 && u.PosR != row) || (col >= 0 && u.PosC != col) || (p2 - p).magnitude > range;
        });
        return targets;
    }

    /// <summary>
    /// Compares by reference against the current target list.
    /// </summary>
    public bool IsMyTarget(AttackTarget target)
    {
        int len = mAttackTargets.Count;
        for (int i = 0; i < len; ++i)
        {
            if (mAttackTargets[i] == target)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Both checks read the cached field, which stays null until Start or AiBattleUnit sets it, and
    /// return false if either unit is missing.
    /// </summary>
    public bool IsOnTheSameFloor(AttackTarget target)
    {
        BattleUnit me = this.mAiBattleUnit;
        BattleUnit ta = target.battleUnit;

        if (me != null && ta != null)
            return me.PosR == ta.PosR;

        return false;
    }

    public bool IsInTheSameRoom(AttackTarget target)
    {
        BattleUnit me = this.mAiBattleUnit;
        BattleUnit ta = target.battleUnit;

        if (me != null && ta != null)
            return me.PosR == ta.PosR && me.PosC == ta.PosC;

        return false;
    }

    /// <summary>
    /// Centre distance minus half the target's bounding diagonal, from LeftTopPoint to
    /// RightBottomPoint, as an absolute value. Centres 10 apart with a diagonal of 4 give 8;
    /// centres 1 apart give |1 - 2| = 1. Without bound points, it returns the plain centre
    /// distance.
    /// </summary>
    public float DistanceFrom(AttackTarget target)
    {
        Vector2 p1 = this.transform.position;
        Vector2 p2 = target.transform.position;

        BattleUnit u = target.battleUnit;
        if (u == null || u.LeftTopPoint == null || u.RightBottomPoint == null)
        {
            float d0 = (p1 - p2).magnitude;
            return Mathf.Abs(d0);
        }

        Vector2 m_p1 = u.LeftTopPoint.transform.position;
        Vector2 m_p2 = u.RightBottomPoint.transform.position;
        float d1 = (p1 - p2).magnitude - (m_p1 - m_p2).magnitude * 0.5f;

        return Mathf.Abs(d1);
    }

    /// <summary>
    /// The target must have a BattleUnit.
    /// </summary>
    public int TargetPosR(AttackTarget target)
    {
        BattleUnit u = target.battleUnit;
        return u.PosR;
    }

    public int TargetPosC(AttackTarget target)
    {
        BattleUnit u = target.battleUnit;
        return u.PosC;
    }

    /// <summary>
    /// Only for targets on this unit's row in a different column. Scans from this unit's column
    /// toward the target, excluding the target's column, and returns the first alive door. From
    /// column 1 to 4 it checks 1, 2 and 3. Other cases return null.
    /// </summary>
    public GameObject NearestAliveDoor(AttackTarget target)
    {
        BattleUnit me = this.mAiBattleUnit;
        BattleUnit u = target.battleUnit;

        int myR = me.PosR;
        int myC = me.PosC;

        int trgR = u.PosR;
        int trgC = u.PosC;

        if (myR == trgR && myC != trgC)
        {
            // Step direction follows the target, so the loop ends exactly at trgC.
            int offsetC = myC < trgC ? 1 : -1;
            int dr = myR;
            for (int i = myC; i != trgC; i += offsetC)
            {
                GameObject obj = GameApp.BattleSystem.GetAliveDoor(dr, i);
                if (obj == null)
                    continue;

                return obj;
            }
        }

        return null;
    }

    /// <summary>
    /// Puts an enemy door at the front of the targets so it is attacked first. The door must have
    /// both a BattleUnit and an AttackTarget, and this object must have a BattleUnit.
    /// </summary>
    public bool InsertDoorTarget(GameObject door)
    {
        BattleUnit u = door != null ? door.GetComponent<BattleUnit>() : null;
        AttackTarget t = door != null ? door.GetComponent<AttackTarget>() : null;
        if (u != null && t != null && u.Side != this.GetComponent<BattleUnit>().Side)
        {
            this.AttackTargets.Insert(0, t);

            // Keeps the list within TargetCount by dropping the last entry. With TargetCount 2,
            // [X, Y] becomes [door, X].
            if (this.AttackTargets.Count > this.TargetCount)
            {
                int n = this.AttackTargets.Count - 1;
                this.AttackTargets.RemoveAt(n);
            }

            return true;
        }
        return false;
    }
    #region 建筑的攻击优先性
    /// <summary>
    /// 对敌人的攻击优先值
    /// 数值越小优先级越高
    /// </summary>
    /// <param name="type"></param>
    /// <param name="speciesId"></param>
    /// <returns></returns>
    private int GetAttackFavorPriority(BattleUnitType type, int speciesId)
    {
        // Returns the index of the first favor tier listing this type and species; lower is
        // preferred. Unlisted units get AttackFavor.Count and so rank after every listed tier. A
        // null or empty table gives 0 for all. With tiers [[A], [B]], A gives 0, B gives 1 and
        // others give 2.
        int result = 0;
        if (AttackFavor != null && AttackFavor.Count > 0)
        {
            for (int i = 0; i < AttackFavor.Count; ++i)
            {
                for (int j = 0; j < AttackFavor[i].Count; j++)
                {
                    if (AttackFavor[i][j].Type == type && AttackFavor[i][j].SpeciesId == speciesId)
                    {
                        return result;
                    }
                }
                result++;
            }
        }
        return result;
    }


    /// <summary>
    /// 我要攻击的目标里是否有我厌恶攻击的目标
    /// 有的话将这个目标踢出去
    /// </summary>
    /// <param name="type"></param>
    /// <param name="speciesId"></param>
    /// <returns></returns>
    public bool GetAttackAersExists(BattleUnitType type, int speciesId)
    {
        // True if any aversion tier lists this type and species; tier order does not matter here,
        // and a null or empty table excludes nothing.
        if (AttackAvers != null && AttackAvers.Count > 0)
        {
            for (int i = 0; i < AttackAvers.Count; ++i)
            {
                for (int j = 0; j < AttackAvers[i].Count; j++)
                {
                    if (AttackAvers[i][j].Type == type && AttackAvers[i][j].SpeciesId == speciesId)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    #endregion
}
