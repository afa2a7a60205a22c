/*
 * Runs a piercing projectile attack through the base class's stages. BeforeReady turns the caster
 * toward the target, plays the attack animation and routes its events to AnimFocusEvent. In the
 * Ready stage, the focus event spawns the bullet, corrects its end point and builds a forward
 * LineFlyAgent, plus a return one when TurnBack is set. DoFly ticks those agents, whose Move
 * events call OnMove to damage nearby targets once per leg and to stop the bullet after Penetrate
 * hits. DoHit waits for the hit effect to go, and DoStop destroys the bullet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class PenetrateAttack : AttackObject
{
    protected GameObject mHitEffectObject;
    protected GameObject mFlyingEffect;
    /// <summary>
    /// Radius passed to SelectSplashTargets for each step, read from the HurtRadius parameter.
    /// </summary>
    private float mHurtRadius;
    /// <summary>
    /// Hits allowed per leg before the bullet is removed. With 0 or less, the count after an Add
    /// never equals it, so the bullet flies its whole path.
    /// </summary>
    private int mPenetrate;
    /// <summary>
    /// Caster position when the attack started; damage is dealt from here, not from the bullet.
    /// </summary>
    private Vector3 AttackOriginPoint;
    private Vector3 mLastFlyEffectPosition;
    /// <summary>
    /// Targets already damaged on the current leg. The list is cleared when the forward leg
    /// arrives, so the return leg can hit them again.
    /// </summary>
    private List<AttackTarget> mHurtTargets;
    protected LineFlyAgent mForewardFlyAgent;
    /// <summary>
    /// Null unless TurnBack is set; whether it exists picks the two-leg path in DoFly.
    /// </summary>
    protected LineFlyAgent mBackwardFlyAgent;
    /// <summary>
    /// Objects that DoStop destroys; the bullet is added when it is spawned.
    /// </summary>
    protected List<GameObject> mUndestroyGameObjects;

    public PenetrateAttack(AttackCaster caster, AttackTarget target)
        : base(caster, target)
    {
    }

    /// <summary>
    /// Resets per-attack state before the bullet exists. AttackParam is set here because
    /// AnimFocusEvent reads every flight setting from it.
    /// </summary>
    public override void Start()
    {
        base.Start();
        mBackwardFlyAgent = null;
        mHurtTargets = new List<AttackTarget>();
        mUndestroyGameObjects = new List<GameObject>();
        AttackOriginPoint = mCaster.transform.position;
        AttackParam = Template.AttackParamTable;
        GoToStage(AttackStage.BeforeReady);
    }

    public override void BeforeReady(float elapse)
    {
        // A frozen caster leaves the stage at BeforeReady, so the set-up runs again on a later
        // call. The caster must carry a BattleUnit.
        if (mCaster.gameObject.GetComponent<BattleUnit>().isFreezing)
            return;

        //设置朝向
        MovementAgent a = mCaster.GetComponent<MovementAgent>();
        if (a != null)
        {
            // Faces left when the caster is to the right of the target, otherwise right.
            a.orientation = (mCaster.transform.position.x > mTarget.transform.position.x) ? MovementAgent.Orientation.EToLeft : MovementAgent.Orientation.EToRight;
        }

        //战争图腾朝向改变
        GameObject rotation = XUtility.FindGameObjectInChildrenRecursively(mCaster.gameObject, "Rotation");
        if (rotation != null)
        {
            Vector3 dis = Target.transform.position - rotation.transform.position;
            dis.z = 0;
            Vector3 up = Caster.transform.up;
            // Points the child's forward axis at the target in the x-y plane, keeping the caster's
            // up.
            rotation.transform.rotation = Quaternion.LookRotation(dis, up);
        }
        
        PlayAttackAnim(mCaster.animation, WrapMode.Once, false);

        AnimationController animCtrl = mCaster.gameObject.GetComponent<AnimationController>();
        // Without an AnimationController no focus event can arrive, so the stage stays at
        // BeforeReady.
        if (null == animCtrl)
        {
            return;
        }
        // The focus branch acts only in Ready, so the bullet launches on the first focus event
        // after this point.
        animCtrl.OnAnimEvent = AnimFocusEvent;
        GoToStage(AttackStage.Ready);
    }


    public override void DoReady(float elapse)
    {

    }

    /// <summary>
    /// Handles animation events by message prefix. Focus launches the bullet, audio plays a sound,
    /// and effect plays the attack effect at the attack point when the optimization flag is on.
    /// Every event ends with PlayCasterStandWhenNothingPlay.
    /// </summary>
    public virtual void AnimFocusEvent(AnimationState anim, string message)
    {
        if (message.StartsWith(AnimationController.AnimEventType.AnimFocus.ToString()))
        {
            if (Stage == AttackStage.Ready)
            {
                var caster = mCaster.gameObject.GetComponent<BattleUnit>();
                if (null != caster)
                {
                    mFlyingEffect = CreateSelfPlayEffect(Template.BulletModel);
                    // When no effect is created, an empty object is moved instead, so the flight
                    // and hit tests still run.
                    if (mFlyingEffect == null)
                    {
                        mFlyingEffect = new GameObject("Invisible bullet");
                    }
                    mFlyingEffect.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    Vector3 attackStartPoint = caster.AttackPoint.transform.position;
                    attackStartPoint.z = -350;
                    mFlyingEffect.transform.position = attackStartPoint;

                    //解析参数
                    mPenetrate = AttackParam.Int("Penetrate");
                    float turnPoint = AttackParam.Float("TurnPoint");
                    float turnBackSpeed = AttackParam.Float("TurnBackSpeed");
                    float turnBackAcceleration = AttackParam.Float("TurnBackAcceleration");
                    mHurtRadius = AttackParam.Float("HurtRadius");
                    bool turnBack = AttackParam.Bool("TurnBack");
                    float speed = AttackParam.Float("Speed");
                    float acceleration = AttackParam.Float("Acceleration");
                    bool isCrossCastle = AttackParam.Bool("CrossCastle");
                    // Enum.Parse throws if the parameter text is not a member name of the enum.
                    ESpecifyDirection sepicfiedDirection = (ESpecifyDirection)System.Enum.Parse(typeof(ESpecifyDirection),
                                                                                     AttackParam.String("SpecifyDirection"));
                    ERotationType rotationType = (ERotationType)System.Enum.Parse(typeof(ERotationType), AttackParam.String("EffectRoatation"));

                    Vector3 bulletTargetPoint = LocateBulletTargetPoint(mTarget);
                    // The corrected point sets the flight length. For the listed direction modes
                    // it lies TurnPoint away from the start, whatever the target's distance,
                    // unless the town bounds cut it shorter.
                    bulletTargetPoint = CorrectTargetPoint(bulletTargetPoint, attackStartPoint, sepicfiedDirection, isCrossCastle, turnPoint);
                    Vector3 diff = bulletTargetPoint - attackStartPoint;

                    float turnBackTime = 0.0f;
                    float forwardTime = 0.0f;
                    if (acceleration < 0.0001f)
                    {
                        // Without acceleration the time is distance over speed; for example, 12 at
                        // speed 4 takes 3 seconds, and turnBackTime stays 0.
                        forwardTime = diff.magnitude / speed;
                    }
                    else
                    {
                        // The return leg starts when the forward leg arrives. This solves d = v·t
                        // + a·t²/2 for t: t = √(2d/a + (v/a)²) − v/a. For example, d 10, v 2, a 2
                        // gives √(10 + 1) − 1 ≈ 2.32. The value under the root, (2d/a + (v/a)²),
                        // is never negative for a positive acceleration.
                        turnBackTime = speed / acceleration;
                        float tmp = (2.0f * diff.magnitude / acceleration) + (turnBackTime * turnBackTime);
                        forwardTime = Mathf.Sqrt(tmp) - turnBackTime;
                    }

                    // Made absolute, in the same form as the Time.time passed to the forward
                    // agent, and handed to the return agent.
                    forwardTime = forwardTime + Time.time;

                    mForewardFlyAgent = new LineFlyAgent(Time.time, attackStartPoint, bulletTargetPoint, speed, acceleration, mFlyingEffect, rotationType, null);
                    // Both agents report each step through OnMove, which deals the damage.
                    mForewardFlyAgent.Move += OnMove;

                    if (turnBack)
                    {
                        // Return leg from the turn point back to the launch point. It moves the
                        // same bullet with its own speed and acceleration.
                        mBackwardFlyAgent = new LineFlyAgent(forwardTime, bulletTargetPoint, attackStartPoint, turnBackSpeed, turnBackAcceleration, mFlyingEffect, rotationType, null);
                        mBackwardFlyAgent.Move += OnMove;
                    }

                    mUndestroyGameObjects.Add(mFlyingEffect);
                }

                GoToStage(AttackStage.Fly);
            }
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimAudio.ToString()))
        {
            PlayAttackAudio(message);
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimEffect.ToString()))
        {
            BattleUnit casterUnit = mCaster.GetComponent<BattleUnit>();
            if (null != casterUnit)
            {
                if (BattleExpand.Instance.IsOptimization)
                {
                    PlayAttackEffect(casterUnit.AttackPoint.transform.position);
                }
            }
        }
        PlayCasterStandWhenNothingPlay();
    }


    /// <summary>
    /// 修正攻击目标位置
    /// </summary>
    /// <param name="bulletTargetPoint">子弹在没有修正之前的目标点</param>
    /// <param name="bulletStartPoint">子弹发射的起点</param>
    /// <param name="sepicfiedDirection">特定的转身方向</param>
    /// <param name="crossCastle">是否可以飞出城堡范围</param>
    /// <param name="trunBackDistance">转身距离</param>
    /// <returns>修正过后的目标点</returns>
    protected Vector3 CorrectTargetPoint(Vector3 bulletTargetPoint,
                                         Vector3 bulletStartPoint,
                                         ESpecifyDirection sepicfiedDirection,
                                         bool crossCastle,
                                         float trunBackDistance)
    {
        // diff is used below only for its direction, so it need not match the rescaled point in
        // the None and hand cases.
        Vector3 diff = bulletTargetPoint - bulletStartPoint;
        switch (sepicfiedDirection)
        {
            case ESpecifyDirection.Horizontal:
                {
                        // Mathf.Sign returns 1 for 0, so a target straight above or below sends a
                        // Horizontal shot to the right.
                        diff.x = Mathf.Sign(diff.x) * trunBackDistance;
                        diff.y = 0;
                        diff.z = 0;
                        bulletTargetPoint = diff + bulletStartPoint;
                }
                break;
            case ESpecifyDirection.None:
            case ESpecifyDirection.LeftHand:
            case ESpecifyDirection.RightHand:
                {
                        // Keeps the aim direction but fixes the length. A zero diff normalizes to
                        // zero and leaves the point at the start.
                        bulletTargetPoint = diff.normalized * trunBackDistance + bulletStartPoint;
                }
                break;
            case ESpecifyDirection.Vertical:
                {
                    diff.x = 0;
                    diff.y = Mathf.Sign(diff.y) * trunBackDistance;
                        diff.z = 0;
                        bulletTargetPoint = diff + bulletStartPoint;
                }
                break;
        }

        // Each check pulls the point back along the aim line until the crossed coordinate sits on
        // the town edge. Example: start x 10, left edge 0 and diff (−20, 5) give |rate| ≈ 0.970
        // and length 10 / 0.970 ≈ 10.3, so diff becomes (−10, 2.5). The checks run in order on the
        // updated diff, so a corner overshoot is trimmed twice.
        if (!crossCastle)
        {
            Town town = GameApp.GameWorld.CurrentTown;
            // The first and last rooms supply the town's lower-left and upper-right bounds.
            Room leftBottom = town.GetRoomByLocation(0, 0);
            Room rightTop = town.GetRoomByLocation(town.RowsNumber - 1, town.ColumnsNumber - 1);
            float absRate = 1;
            if (bulletTargetPoint.x < leftBottom.PointLB.x)
            {
                absRate = diff.x / diff.magnitude;
                diff = diff.normalized * (bulletStartPoint.x - leftBottom.PointLB.x) / Mathf.Abs(absRate);
                bulletTargetPoint = diff + bulletStartPoint;
            }

            if (bulletTargetPoint.x > rightTop.PointRT.x)
            {
                absRate = diff.x / diff.magnitude;
                diff = diff.normalized * (rightTop.PointRT.x - bulletStartPoint.x) / Mathf.Abs(absRate);
                bulletTargetPoint = diff + bulletStartPoint;
            }

            if (bulletTargetPoint.y < leftBottom.PointLB.y)
            {
                absRate = diff.y / diff.magnitude;
                diff = diff.normalized * (bulletStartPoint.y - leftBottom.PointLB.y) / Mathf.Abs(absRate);
                bulletTargetPoint = diff + bulletStartPoint;
            }

            if (bulletTargetPoint.y > rightTop.PointRT.y)
            {
                absRate = diff.y / diff.magnitude;
                diff = diff.normalized * (rightTop.PointRT.y - bulletStartPoint.y) / Mathf.Abs(absRate);
                bulletTargetPoint = diff + bulletStartPoint;
            }
        }

        return bulletTargetPoint;
    }

    /// <summary>
    /// With a return leg, the forward agent flies until it arrives, then the return agent until it
    /// arrives, and the call after that enters End. Without one, End follows the forward arrival on
    /// the next call.
    /// </summary>
    public override void DoFly(float elapse)
    {
        if (mBackwardFlyAgent != null)              //穿透攻击的返回
        {
            if (mForewardFlyAgent.ReachTarget)
            {
                if (!mBackwardFlyAgent.ReachTarget)     //飞行还没到达目标点
                {
                    mBackwardFlyAgent.DoFly(elapse);
                }
                else
                {
                    GoToStage(AttackStage.End);     //已经到达终点
                }
            }
            else //没到达目标点，飞行
            {
                mForewardFlyAgent.DoFly(elapse);
                if (mForewardFlyAgent.ReachTarget)
                {
                    // Emptying the list on arrival lets the return leg hit the same targets again
                    // and restarts the Penetrate count.
                    mHurtTargets.Clear();
                }
            }
            
        }
        else                                            //穿透攻击的飞行
        {
            if (!mForewardFlyAgent.ReachTarget)
            {
                mForewardFlyAgent.DoFly(elapse);
                if (mForewardFlyAgent.ReachTarget)
                {
                    mHurtTargets.Clear();
                }
            }
            else
            {
                if (mForewardFlyAgent.ReachTarget && mBackwardFlyAgent == null)
                {
                    GoToStage(AttackStage.End);
                }
            }
        }

    }

    /// <summary>
    /// Called by the agents for each step with the step's start and offset. It damages each new
    /// target that SelectSplashTargets returns for the step, skipping the caster and any target
    /// already hit on this leg.
    /// </summary>
    public void OnMove(Vector3 startPoint, Vector3 step)
    {
        Vector3 currentPoint = startPoint + step;

        List<AttackTarget> hurtList = SelectSplashTargets((Vector2)currentPoint, (Vector2)startPoint, mHurtRadius);
        if (hurtList != null)
        {
            for (int i = 0; i < hurtList.Count; i++)
            {
                if (mHurtTargets.Contains(hurtList[i]) || (hurtList[i] == mCaster))
                {
                    continue;
                }
        
                mHurtTargets.Add(hurtList[i]);
                currentPoint.z = -360;
                //为了优化特意加的打击特效
                if (BattleExpand.Instance.IsOptimization 
                    && mCaster != null)
                {
                    BattleUnit b = mCaster.GetComponent<BattleUnit>();
                    if (b.Type == BattleUnitType.Monster)
                    {  
                        mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, Template.HitEffect, currentPoint, b);
                    }
                    else
                    {
                        mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, Template.HitEffect, currentPoint, b);
                    }
                }
                DamageOnTarget(hurtList[i], AttackOriginPoint, Caster, true, 1);
                // Reaching the limit ends the flight mid-step. Later targets in this list are not
                // damaged, and the destroyed bullet is later skipped by DoStop.
                if (mHurtTargets.Count == mPenetrate)
                {
                    GoToStage(AttackStage.Hit);
                    GameObject.Destroy(mFlyingEffect);
                    mFlyingEffect = null;
                    return;
                 }
            }
        }
    }
    
    /// <summary>
    /// Waits for the hit effect. Unity's null test is also true once the effect object is
    /// destroyed, so End follows its removal.
    /// </summary>
    public override void DoHit(float elapse)
    {
        if (mHitEffectObject == null)
        {
            GoToStage(AttackStage.End);
        }
    }

    /// <summary>
    /// Leaves the stage machine and destroys tracked objects that still exist. Entries already
    /// destroyed, such as a bullet removed in OnMove, compare equal to null and are skipped.
    /// </summary>
    public override void DoStop()
    {
        GoToStage(AttackStage.None);

        if (mUndestroyGameObjects != null)
        {
            for (int i = 0; i < mUndestroyGameObjects.Count; i++)
            {
                if (mUndestroyGameObjects[i] != null)
                {
                    GameObject.Destroy(mUndestroyGameObjects[i]);
                }
            }
            mUndestroyGameObjects.Clear();
        }

        PlayCasterStandWhenNothingPlay();

    }

}
