/*
 * Runs a staged ranged attack whose bullet flies along a circular arc. Start loads the parameter
 * table and enters BeforeReady, which turns the caster to face the target, starts the attack
 * animation and hooks AnimFocusEvent. The animation's focus event picks a bullet model, builds a
 * CurveFlyAgent and switches to Fly, where DoFly moves the bullet each call and applies damage and
 * fight-back on arrival. BeforeHit then swaps the bullet for a hit effect and moves to Hit. Every
 * bullet is tracked in mUndestroyGameObjects so the next BeforeReady or DoStop can destroy it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
 * 曲线攻击
 */
class CurveAttack : AttackObject
{
    /// <summary>
    /// 攻击发射点
    /// </summary>
    private Vector3 AttackOriginPoint;

    /// <summary>
    /// Bullet moved by mFlyAgent; BeforeHit destroys it and clears it, and it is also tracked in
    /// mUndestroyGameObjects.
    /// </summary>
    private GameObject mFlyingEffect;
    /// <summary>
    /// Hit effect created in BeforeHit at the agent's target point.
    /// </summary>
    private GameObject mHitEffectObject;
    /// <summary>
    /// 生命周期比攻击对象长的物体  存储所有子弹以便销毁
    /// </summary>
    protected List<GameObject> mUndestroyGameObjects;

    /// <summary>
    /// Created by the focus event and advanced by DoFly; BeforeHit clears it only when a bullet
    /// existed.
    /// </summary>
    private CurveFlyAgent mFlyAgent;

    public CurveAttack(AttackCaster caster, AttackTarget target) : base(caster, target)
    {

    }

    public override void Start()
    {
        base.Start();

        // The list must exist before BeforeReady runs, because that stage walks it to destroy
        // leftovers.
        mUndestroyGameObjects = new List<GameObject>();
        GoToStage(AttackStage.BeforeReady);
        AttackOriginPoint = mCaster.transform.position;

        // The table supplies the Speed, Acceleration and Radius values that the focus event reads.
        AttackParam = Template.AttackParamTable;
    }

    public override void BeforeReady(float elapse)
    {
        // Destroys bullets left from an earlier cycle, so each cycle starts with an empty list.
        if (mUndestroyGameObjects != null)
        {
            for (int mUndestroyGameObjectsIndex = 0; mUndestroyGameObjectsIndex < mUndestroyGameObjects.Count; mUndestroyGameObjectsIndex++)
            {
                if (mUndestroyGameObjects[mUndestroyGameObjectsIndex] != null)
                    GameObject.Destroy(mUndestroyGameObjects[mUndestroyGameObjectsIndex]);
            }
            mUndestroyGameObjects.Clear();
        }

        // With no caster or target the method returns and the stage stays BeforeReady.
        if (mCaster == null || mTarget == null)
            return;

        MovementAgent tTargetMovementAgent = mCaster.GetComponent<MovementAgent>();
        if (tTargetMovementAgent != null)
        {
            // The caster faces left when it stands to the right of the target; equal x values face
            // right.
            tTargetMovementAgent.orientation = mCaster.transform.position.x > mTarget.transform.position.x ? MovementAgent.Orientation.Left : MovementAgent.Orientation.Right;
        }

        PlayAttackAnim(mCaster.animation);

        AnimationController anim = mCaster.gameObject.GetComponent<AnimationController>();
        // Without an AnimationController no focus event can arrive, so the stage stays
        // BeforeReady.
        if (null == anim)
            return;

        //弹道生成器
        anim.OnAnimEvent = AnimFocusEvent;
        // DoReady does nothing, so the attack waits here until the animation raises its focus
        // event.
        GoToStage(AttackStage.Ready);
    }

    public override void DoReady(float elapse)
    {
    }

    public void AnimFocusEvent(AnimationState anim, string message)
    {
        // An invalid attack object is moved to End and no event is handled.
        if (IsInvalidAttackObjectGotoStage(AttackStage.End))
        {
            return;
        }

        if (message.StartsWith(AnimationController.AnimEventType.AnimFocus.ToString()))
        {

            // The stage check means only the first focus event fires a bullet, because firing
            // moves the stage to Fly.
            if (Stage == AttackStage.Ready)
            {
                BattleUnit battleUnit = mCaster.gameObject.GetComponent<BattleUnit>();
                // A Wolfknight hero monster with the HeroAttackWolfknight component uses its own
                // bullet choice, and ChangeBullet adds a slam effect parented to the caster.
                if (mCaster.gameObject.GetComponent<BattleUnit>().Type == BattleUnitType.Monster
                    && mCaster.gameObject.GetComponent<Monster>().Template.HeroType == EHeroType.Wolfknight
                    && mCaster.gameObject.GetComponent<HeroAttackWolfknight>() != null)
                {
                    if (mCaster.gameObject.GetComponent<HeroAttackWolfknight>().ChangeBullet)
                    {
                        // The slam effect name depends on the channel and on the language.
                        if (CommonSettings.ServerType == EChannelType.Android_Tencent_China || (CommonSettings.ServerType == EChannelType.IOS_Tencent && GameApp.msLanguage == LanguageType.Chinese))
                        {
                            GameObject WarConsoleHoleEffect = BufferManager.GetInstance().CreateSelfPlayEffect("Slam_ch", mCaster.gameObject.GetComponent<BattleUnit>().AttackPoint.transform.position);
                            WarConsoleHoleEffect.transform.parent = mCaster.transform;
                        }
                        else
                        {
                            GameObject WarConsoleHoleEffect = BufferManager.GetInstance().CreateSelfPlayEffect("Slam", mCaster.gameObject.GetComponent<BattleUnit>().AttackPoint.transform.position);
                            WarConsoleHoleEffect.transform.parent = mCaster.transform;
                        }
                        mFlyingEffect = CreateSelfPlayEffect("WolfArrow2");
                    }
                    else
                        mFlyingEffect = CreateSelfPlayEffect(Template.BulletModel);
                }
                else
                {
                    // For monsters the tech template is looked up by side and monster type; for
                    // other casters it is looked up by facility id.
                    if (mCaster.gameObject.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
                    {
                        if (BufferManager.GetInstance().GetMonsterTechTemplate(mCaster.HostAttackTarget.battleUnit.Side, mCaster.HostAttackTarget.monster.Template.MonsterType) != null)
                        {
                            int AttackID = BufferManager.GetInstance().GetMonsterTechTemplate(mCaster.HostAttackTarget.battleUnit.Side, mCaster.HostAttackTarget.monster.Template.MonsterType).AttackID;
                            techUseTemplate = AttackTemplate.GetTemplate(AttackID);   //通过使用AttackID判断哪个模型子弹发射特效
                        }
                    }
                    else
                    {
                        int facilityID = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mCaster.gameObject).FacilityId;
                        if (BufferManager.GetInstance().GetBuildingTechTemplate(facilityID) != null)
                        {
                            techUseTemplate = AttackTemplate.GetTemplate(BufferManager.GetInstance().GetBuildingTechTemplate(facilityID).AttackID);
                        }
                    }

                    if (techUseTemplate == null)
                        mFlyingEffect = CreateSelfPlayEffect(Template.BulletModel);
                    else
                    {
                        // The tech bullet is used only when the caster has a tech template and
                        // isUseTech is set.
                        if (battleUnit.isUseTech)
                            mFlyingEffect = CreateSelfPlayEffect(techUseTemplate.BulletModel);
                        else
                            mFlyingEffect = CreateSelfPlayEffect(Template.BulletModel);
                    }

                }


                // Hero monsters trigger single-target healing, range healing and ground damage at
                // the moment the bullet is fired.
                if (mCaster.gameObject.GetComponent<BattleUnit>().Type == BattleUnitType.Monster && mCaster != null && Caster.GetComponent<Monster>().Template.IsItHero)
                {
                    BufferManager.GetInstance().TreatmentForOne(Caster.GetComponent<Monster>());      //单奶英雄加血
                    BufferManager.GetInstance().TreatmentForRange(Caster.GetComponent<Monster>());      //范围奶英雄加血
                    BufferManager.GetInstance().HeroAttackDamageToHelth(Caster.GetComponent<Monster>());     //对地面物体进行伤害
                }

                BufferManager.GetInstance().Counterattack(Target.GetComponent<Monster>(), Caster, Target);

                // With no effect created, an empty object stands in so the flight and its arrival
                // still drive damage timing.
                if (mFlyingEffect == null)
                    mFlyingEffect = new GameObject("Invisible bullet");

                Vector3 bulletStartPoint = battleUnit.AttackPoint.transform.position;
                // The start z is fixed at -350, the same depth GetCenter forces on the arc centre.
                bulletStartPoint.z = -350;
                float initialSpeed = AttackParam.Float("Speed");
                float acceleration = AttackParam.Float("Acceleration");
                float radius = AttackParam.Float("Radius");

                Vector3 TargetPoint = LocateBulletTargetPoint(mTarget);
                // Vector2.Distance ignores z. Under 8 units the bullet is hidden but still flies,
                // so damage still lands when it arrives.
                float distance = Vector2.Distance(bulletStartPoint, TargetPoint);
                if (distance < 8)
                {
                    mFlyingEffect.SetActive(false);
                }
                
                mFlyingEffect.transform.position = bulletStartPoint;
                // Tracking the bullet lets DoStop or the next BeforeReady destroy it if the attack
                // is cut short.
                mUndestroyGameObjects.Add(mFlyingEffect);


                // The arc passes through the start and the target with the configured radius; see
                // GetCenter.
                Vector3 center = CurveFlyAgent.GetCenter(bulletStartPoint, TargetPoint, radius);
                mFlyAgent = new CurveFlyAgent(Time.time, TargetPoint, bulletStartPoint, initialSpeed, acceleration, radius, center, mFlyingEffect);
                GoToStage(AttackStage.Fly);
                PlayCasterStandWhenNothingPlay();

                //石装哥布林骑兵投掷两支飞镖.
                if (mFlyingEffect != null && mCaster.gameObject.GetComponent<BattleUnit>().Type == BattleUnitType.Monster && BufferManager.GetInstance().GnollDoubleArrow(mCaster.gameObject.GetComponent<Monster>().BattleUnitComp.Side, mCaster.gameObject.GetComponent<Monster>().Template.MonsterType))
                {
                    Vector3 TargetPoint1 = LocateBulletTargetPoint(mTarget);
                    bulletStartPoint.z = -350;
                    GameObject DoubleBullet = CreateSelfPlayEffect(techUseTemplate.BulletModel);
                    DoubleBullet.SetActive(false);
                    DoubleBullet.transform.position = bulletStartPoint;
                    // The second bullet's x scale is negated when the caster faces left, mirroring
                    // the sprite.
                    if (mCaster.HostAttackTarget.movementAgent.orientation == MovementAgent.Orientation.Left)   //飞镖翻转
                    {
                        DoubleBullet.transform.localScale = new Vector3(-DoubleBullet.transform.localScale.x, DoubleBullet.transform.localScale.y, DoubleBullet.transform.localScale.z);
                    }
                    DoubleBullet.SetActive(true);

                    float distance1 = Vector2.Distance(bulletStartPoint, TargetPoint);
                    if (distance1 < 8)
                    {
                        DoubleBullet.SetActive(false);
                    }

                    ObjectLineFly DobleFly = DoubleBullet.AddComponent<ObjectLineFly>();
                    DobleFly.mBulletFlyStartTime = Time.time;
                    DobleFly.mStartPoint = bulletStartPoint;
                    // The second bullet aims at a point up to 3 units off the target in x and in
                    // y; z is kept.
                    DobleFly.TargetPoint = new Vector3(UnityEngine.Random.Range(-3f, 3f) + TargetPoint1.x, UnityEngine.Random.Range(-3f, 3f) + TargetPoint1.y, TargetPoint1.z);//允许有随机偏移.
                    DobleFly.mInitialSpeed = initialSpeed;
                    DobleFly.mAcceleration = acceleration;
                    DobleFly.mFlyingObject = DoubleBullet;
                    DobleFly.mRotationType = ERotationType.None;
                    DobleFly.Caster = Caster;
                    DobleFly.CasterObj = Caster.gameObject;
                    DobleFly.StartToFly = true;
                }

            }
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimAudio.ToString()))
        {
            PlayAttackAudio(message);
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimEffect.ToString()))
        {
            BattleUnit battleUnit = mCaster.GetComponent<BattleUnit>();       
            // The effect plays only when a BattleUnit exists and IsOptimization is set.
            if (null != battleUnit && BattleExpand.Instance.IsOptimization)
            {                
                PlayAttackEffect(battleUnit.AttackPoint.transform.position);
            }
        }
    }

    /// <summary>
    /// Advances the arc each call. On arrival it applies damage and the fight-back effects, then
    /// moves to BeforeHit.
    /// </summary>
    public override void DoFly(float elapse)
    {
        mFlyAgent.DoFly(elapse);
        if (mFlyAgent.ReachTarget)
        {
            //计算反伤
            if (mTarget.battleUnit.Type == BattleUnitType.Monster)
            {
                // When MonsterAbilityReduceDamage returns true, no damage is applied and the early
                // return also skips the fight-back calls below.
                if (mTarget.MonsterAbilityReduceDamage(mTarget.monster))
                {
                    GoToStage(AttackStage.BeforeHit);
                    return;
                }
                else   //地面材料不用被动技能
                {
                    if (mCaster != null)
                    {
                        // The caster's current position is passed as the damage source.
                        DamageOnTarget(mTarget, mCaster.transform.position, null);     //伤害目标
                    }
                }
            }
            else
            {
                if (mCaster != null)
                {
                    DamageOnTarget(mTarget, mCaster.transform.position, null);             //伤害目标
                }
            }

            GoToStage(AttackStage.BeforeHit);
            if (Caster != null)
            {
                //火枪兵技能.开枪后火炮对火枪兵产生伤害
                if (Target != null && Target.battleUnit.Type == BattleUnitType.Monster && Target.battleUnit.isUseTech)
                {
                    BufferManager.GetInstance().BearFightBack(Target.battleUnit.Side, Caster.PhysicalDamage, Target.monster.Template.MonsterType, Caster.HostAttackTarget);
                }
                //箭塔和城门.被暴风雪影响后反伤给部队,和在火枪兵攻击时反伤给部队不是一个函数,以便以后可以各自修改
                if (Target != null && Target.battleUnit.Type == BattleUnitType.Building)
                {
                    int facilityID = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Target.gameObject).FacilityId;
                    BufferManager.GetInstance().DoorFightBack(Target.battleUnit.Side, Caster.PhysicalDamage, facilityID, Caster.HostAttackTarget);
                }
            }
        }
    }

    /// <summary>
    /// Runs one time after arrival. If a bullet exists, it destroys it, optionally spawns the hit
    /// effect, and then always moves to Hit.
    /// </summary>
    public override void BeforeHit(float elapse)
    {
        if (mFlyingEffect != null)
        {
            GameObject.Destroy(mFlyingEffect);
            if (BattleExpand.Instance.IsOptimization)
            {
                BattleUnit battleUnit = mCaster.GetComponent<BattleUnit>();   //创建命中特效模型
                // The effect type follows the caster type, and the tech template's hit effect
                // replaces the template's when one was found.
                if (battleUnit.Type == BattleUnitType.Monster)
                {
                    if (techUseTemplate == null)                   
                        mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, Template.HitEffect, mFlyAgent.TargetPoint, battleUnit);
                    else
                        mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, techUseTemplate.HitEffect, mFlyAgent.TargetPoint, battleUnit);
                }
                else
                {
                    if (techUseTemplate == null)
                        mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, Template.HitEffect, mFlyAgent.TargetPoint, battleUnit);
                    else
                        mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, techUseTemplate.HitEffect, mFlyAgent.TargetPoint, battleUnit);
                }
            }
            mFlyAgent = null;
            mFlyingEffect = null;

        }

        GoToStage(AttackStage.Hit);
    }

    public override void DoHit(float elapse)
    {

    }

    /// <summary>
    /// Moves to None first, then destroys every tracked bullet and returns the caster to its stand
    /// animation.
    /// </summary>
    public override void DoStop()
    {
        GoToStage(AttackStage.None);
        if (mUndestroyGameObjects != null)
        {
            for (int mUndestroyGameObjectsIndex = 0; mUndestroyGameObjectsIndex < mUndestroyGameObjects.Count; mUndestroyGameObjectsIndex++)
            {
                if (mUndestroyGameObjects[mUndestroyGameObjectsIndex] != null)
                    GameObject.Destroy(mUndestroyGameObjects[mUndestroyGameObjectsIndex]);
            }
            mUndestroyGameObjects.Clear();
        }
        PlayCasterStandWhenNothingPlay();
    }
}

/// <summary>
/// Moves an object along a circular arc from a start point to a target point. Straight-line
/// progress along the start-to-target direction is projected radially onto the circle around
/// mCenter.
/// </summary>
public class CurveFlyAgent
{
    //曲线飞行相关
    private float mBulletFlyStartTime;
    private Vector3 mBulletStartPoint;

    private float mInitialSpeed;
    private float mAcceleration;

    private float mRadius;

    private Vector3 mCenter;

    /// <summary>
    /// Direction of flight, fixed at construction, so later changes to TargetPoint do not turn the
    /// bullet.
    /// </summary>
    private Vector3 mBulletStartPointToTarget;

    private GameObject mFlyingObject;

    /// <summary>
    /// Public and read again on every DoFly, so moving it changes the point where the flight ends.
    /// </summary>
    public Vector3 TargetPoint;

    /// <summary>
    /// Set one time when the object reaches the target or has no object to move; DoFly then does
    /// nothing.
    /// </summary>
    public bool ReachTarget;

    public CurveFlyAgent(float bulletFlyStartTime,
                            Vector3 bulletTargetPoint,
                            Vector3 bulletStartPoint,
                            float initialSpeed,
                            float acceleration,
                            float radius,
                            Vector3 center,
                            GameObject flyingObject)
    {
        mBulletFlyStartTime = bulletFlyStartTime;
        TargetPoint = bulletTargetPoint;
        mBulletStartPoint = bulletStartPoint;
        mInitialSpeed = initialSpeed;
        mAcceleration = acceleration;
        mRadius = radius;
        mCenter = center;
        mFlyingObject = flyingObject;

        mBulletStartPointToTarget = TargetPoint - mBulletStartPoint;
    }

    /// <summary>
    /// Progress comes from Time.time minus the start time, so elapse does not affect the position.
    /// </summary>
    public void DoFly(float elapse, bool rotate = true)
    {
        if (ReachTarget)
            return;
        if (mFlyingObject != null)
        {
            Vector3 bulletOffetPosition = XAbsoluteFly.AccelerateDown(mBulletStartPointToTarget.normalized, Time.time - mBulletFlyStartTime, mAcceleration, mInitialSpeed);

            Vector3 bulletStartPointToTarget = TargetPoint - mBulletStartPoint;
            // The flight ends once the straight-line offset reaches the start-to-target length
            // measured with the current TargetPoint.
            if (bulletOffetPosition.magnitude < bulletStartPointToTarget.magnitude)
            {
                Vector3 position = bulletOffetPosition + mBulletStartPoint;
                // The point on the chord is pushed out to the radius. With centre (4,-3), radius 5
                // and chord point (4,0), the bullet sits at (4,2).
                mFlyingObject.transform.position = (position - mCenter).normalized * mRadius + mCenter;
                if (rotate)
                {
                    float bulletRotationRadian = 0;
                    // The tilt is asin(offset length / radius). Leftward flights force a negative
                    // x scale and mirror the angle.
                    if (mBulletStartPointToTarget.x > 0)
                        bulletRotationRadian = Mathf.Asin(bulletOffetPosition.magnitude / mRadius);
                    else
                    {
                        Vector3 s = mFlyingObject.transform.localScale;
                        s.x = -Mathf.Abs(s.x);
                        mFlyingObject.transform.localScale = s;
                        bulletRotationRadian = -Mathf.Asin(bulletOffetPosition.magnitude / mRadius);
                    }

                    // The radian angle is converted to degrees and applied, negated, about the z
                    // axis.
                    mFlyingObject.transform.rotation
                        = Quaternion.AngleAxis(-bulletRotationRadian * (180 / Mathf.PI), new Vector3(0, 0, 1));
                }

            }
            else
            {
                // The object snaps exactly onto the target before arrival is reported.
                mFlyingObject.transform.position = TargetPoint;
                ReachTarget = true;
            }
        }
        else
            ReachTarget = true;
    }


    /// <summary>
    /// The centre lies on the perpendicular bisector of start and end, at sqrt(radius² − (half
    /// distance)²) from the midpoint; radius must be at least half the distance for the root to be
    /// real.
    /// </summary>
    public static Vector3 GetCenter(Vector3 bulletStart, Vector3 bulletEnd, float radius)
    {
        bulletEnd.z = -350;
        bulletStart.z = -350;
        Vector3 positionOffset = bulletEnd - bulletStart;

        float distance = positionOffset.magnitude;
         
        distance = distance / 2;
        // Example: start (0,0), end (8,0), radius 5 gives half distance 4, so the offset is
        // sqrt(25−16) = 3.
        float vertical = Mathf.Sqrt(radius * radius - distance * distance);


        Vector3 dir = positionOffset.normalized;
        Vector3 center = bulletStart + distance * dir;

        // The bisector direction is turned −90° about z for rightward flights and +90° for
        // leftward ones. In the example (1,0) turns to (0,−3), so the centre is (4,−3) and the arc
        // bulges upward.
        Vector3 centerVec = Quaternion.AngleAxis(-Mathf.Sign(positionOffset.x) * 90, new Vector3(0, 0, 1)) * dir * vertical;
        center += centerVec;

        center.z = -350;
        return center;
    }
}
