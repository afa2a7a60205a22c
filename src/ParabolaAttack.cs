/*
 * Runs an arcing projectile attack as a chain of stages. Start fixes a horizontal attack direction
 * and loads the template's parameters. BeforeReady turns the caster toward the target, plays the
 * attack animation and hooks AnimFocusEvent. On the focus event, the attack either launches five
 * self-flying ObjectFly bullets and moves straight to Hit, or builds a single ParabolaFlyAgent and
 * moves to Fly. DoFly advances that agent until it lands, then deals splash damage and triggers
 * tech fight-back. BeforeHit swaps the projectile for a hit effect, DoHit waits for that effect to
 * disappear before End, and DoStop destroys any projectiles still kept.
 */
using System.Collections.Generic;
using UnityEngine;

class ParabolaAttack : AttackObject
{
    protected Vector3 mAttackForceDirection;
    private GameObject mFlyingEffect;
    private GameObject mHitEffectObject;
    /// <summary>
    /// Projectiles created here that DoStop must destroy; only the single-bullet path adds to it.
    /// </summary>
    protected List<GameObject> mUndestroyGameObjects;
    protected ParabolaFlyAgent mFlyAgent;

    public ParabolaAttack(AttackCaster caster, AttackTarget target) : base(caster, target)
    { }

    public override void Start()
    {
        base.Start();
        mUndestroyGameObjects = new List<GameObject>();

        if (mTarget != null && mCaster != null)
        {
            // Only the x difference is kept, so the direction is purely horizontal. If caster or
            // target is missing, it stays the zero vector, which normalizes to zero.
            mAttackForceDirection = new Vector2(mTarget.transform.position.x - mCaster.transform.position.x, 0f);
        }
        mAttackForceDirection = mAttackForceDirection.normalized;
        AttackParam = Template.AttackParamTable;

        GoToStage(AttackStage.BeforeReady);
    }

    //准备攻击阶段。角色开始播放攻击动画，投射弹道部件开始计算轨迹
    public override void BeforeReady(float elapse)
    {
        MovementAgent agent = mCaster.GetComponent<MovementAgent>();
        if (agent != null)
        {
            // A caster to the right of the target faces Left; equal x counts as Right.
            if (mCaster.transform.position.x > mTarget.transform.position.x)
                agent.orientation = MovementAgent.Orientation.Left;
            else
                agent.orientation = MovementAgent.Orientation.Right;
        }
        // 调用攻击流程的准备阶段
        PlayAttackAnim(mCaster.animation, WrapMode.Once, true);

        AnimationController aniCtrl = mCaster.gameObject.GetComponent<AnimationController>();
        // Without an AnimationController the stage is not moved to Ready, so the focus event is
        // never hooked for this attack.
        if (null == aniCtrl)
        {
            return;
        }
        //把当前顶弹类型的处理函数放入到处理方法体中，该方法处理事件
        aniCtrl.OnAnimEvent = AnimFocusEvent;

        GoToStage(AttackStage.Ready);
    }

    public override void DoReady(float elapse)
    {
    }

    public void AnimFocusEvent(AnimationState anim, string message)
    {
        if (message.StartsWith(AnimationController.AnimEventType.AnimFocus.ToString()))
        {
            // Focus events are ignored outside Ready, so a second event after launch does not fire
            // again.
            if (this.Stage == AttackStage.Ready)
            {
                BattleUnit battleUnit = mCaster.gameObject.GetComponent<BattleUnit>();

                // 发射
                if (null != battleUnit)
                {
                    // GetFacilityByGameObject returns null for casters that are not town
                    // facilities, so the tech and cannon upgrades apply only to facilities.
                    var facility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mCaster.gameObject);
                    // Casters that are not facilities get id 0 and skip every tech lookup guarded
                    // by facility != null.
                    int facilityId = facility != null ? facility.FacilityId : 0;
                    if (facility != null && BufferManager.GetInstance().GetBuildingTechTemplate(facilityId) != null)
                    {
                        this.techUseTemplate = AttackTemplate.GetTemplate(BufferManager.GetInstance().GetBuildingTechTemplate(facilityId).AttackID);
                    }
                    // 根据火炮位置产生子弹
                    if (this.techUseTemplate == null)
                    {
                        // In the five-bullet path this object is never positioned or tracked;
                        // DoHit destroys it because that path goes straight to Hit.
                        mFlyingEffect = CreateSelfPlayEffect(this.Template.BulletModel);
                    }
                    else
                    {
                        mFlyingEffect = CreateSelfPlayEffect(this.techUseTemplate.BulletModel);
                    }

                    //处理火炮多排的情况，生成5排相同的
                    if (facility != null && BufferManager.GetInstance().CannonMoreBullet(facilityId))
                    {
                        // Each of the five bullets gets its own landing point from
                        // MoreBulletTargetPos with index i, and then flies on its own through
                        // ObjectFly, not through this attack's stages.
                        for (int i = 0; i < 5; i++)
                        {
                            GameObject bullet;
                            if (this.techUseTemplate == null)
                            {
                                //根据火炮位置产生子弹
                                bullet = CreateSelfPlayEffect(this.Template.BulletModel);
                            }
                            else
                            {
                                bullet = CreateSelfPlayEffect(this.techUseTemplate.BulletModel);
                            }
                            
                            Vector3 curPos = battleUnit.AttackPoint.transform.position;
                            // Projectiles are launched at a fixed depth of -350, whatever the z of
                            // the attack point.
                            curPos.z = -350f;

                            float minFlyTime = AttackParam.Float("MinFlyTime");
                            float maxFlyTime = AttackParam.Float("MaxFlyTime");
                            float maxReferDistance = AttackParam.Float("MaxReferenceDistance");
                            float Bulge = AttackParam.Float("Bulge");

                            Vector3 tartgetPos = MoreBulletTargetPos(Target, i);
                            Vector3 flyVect = tartgetPos - curPos;//目标坐标-炮管坐标以获得方向向量

                            //总飞行时间与目标距离成正比。X距离超过MaxRef的设置为MaxFly时间，否则为线性关系
                            float totalFlyTime = (Mathf.Abs(flyVect.x) > maxReferDistance) ? maxFlyTime : (maxFlyTime - minFlyTime) * Mathf.Abs(flyVect.x) / maxReferDistance + minFlyTime;
                            float totalHight = Mathf.Abs(flyVect.y) + Bulge;

                            // With B = Bulge and H = totalHight, this equals 2(√B + √H)² / T². The
                            // values then satisfy H = g·t² / 2 for totalHightFlyTime t, and B =
                            // g·(T − t)² / 2. For example, B = 1, |dy| = 3 and T = 1.5 give H = 4,
                            // g = 18 / 2.25 = 8 and t = √(8 / 8) = 1.
                            float gravity = (2 * Bulge + 2 * totalHight + 4 * Mathf.Sqrt(Bulge * totalHight)) / (totalFlyTime * totalFlyTime);
                            float totalHightFlyTime = Mathf.Sqrt((2 * totalHight) / (gravity));

                            Vector3 offsite = curPos;
                            bullet.transform.position = offsite;

                            // Each bullet carries all its own flight data on this component; the
                            // attack keeps no reference to it.
                            ObjectFly itemFly = bullet.AddComponent<ObjectFly>();
                            itemFly.mBulge = Bulge;
                            itemFly.mTotalHight = totalHight;
                            itemFly.mTotalHightFlyTime = totalHightFlyTime;
                            itemFly.mTotalFlyTime = totalFlyTime;
                            itemFly.mStartToTarget = flyVect;
                            itemFly.TargetPoint = tartgetPos;
                            itemFly.mFlyingObject = bullet;
                            itemFly.mIgnoreRotate = false;
                            itemFly.ReachTargetOnce = false;
                            itemFly.template = techUseTemplate;
                            itemFly.battleunit = battleUnit;
                            float firetech = BufferManager.GetInstance().GetBuildingTechTemplate(facilityId).AddAOEDamage + BufferManager.GetInstance().GetBuildingTechTemplate(facilityId).AddDamage;
                            // Uses the larger of the two: if the caster's physical damage does not
                            // exceed the tech bonus (AddAOEDamage + AddDamage, e.g. 10 + 5 = 15),
                            // the damage is that bonus plus the facility's splash damage;
                            // otherwise it is the caster's physical damage.
                            if (mCaster.PhysicalDamage <= firetech)
                            {
                                itemFly.CannonDamage = firetech + GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mCaster.gameObject).FacilityTemplate.AttackTemplate.SplashPhysicalDamage;
                            }
                            else
                            {
                                itemFly.CannonDamage = Caster.PhysicalDamage;
                            }
                            itemFly.Range = BufferManager.GetInstance().GetBuildingTechTemplate(facilityId).AOERange;

                        }
                        // Skipping Fly means DoFly, splash damage and fight-back do not run for
                        // the five-bullet volley.
                        GoToStage(AttackStage.Hit);
                    }
                    else//当只有一注子弹时
                    {
                        if (mFlyingEffect == null)
                        {
                            // An empty object is used when no bullet model was created, so the
                            // flight is still timed and tracked.
                            mFlyingEffect = new GameObject("Invisible bullet");
                        }

                        Vector3 curPos = battleUnit.AttackPoint.transform.position;
                        curPos.z = -350f;

                        float minFlyTime = AttackParam.Float("MinFlyTime");
                        float maxFlyTime = AttackParam.Float("MaxFlyTime");
                        float maxReferDistance = AttackParam.Float("MaxReferenceDistance");
                        float Bulge = AttackParam.Float("Bulge");

                        Vector3 tartgetPos = LocateBulletTargetPoint(mTarget);
                        Vector3 flyVect = tartgetPos - curPos;//目标坐标-炮管坐标以获得方向向量

                        //总飞行时间与目标距离成正比。X距离超过MaxRef的设置为MaxFly时间，否则为线性关系
                        float totalFlyTime = Mathf.Abs(flyVect.x) > maxReferDistance ? maxFlyTime : (maxFlyTime - minFlyTime) * Mathf.Abs(flyVect.x) / maxReferDistance + minFlyTime;
                        float totalHight = Mathf.Abs(flyVect.y) + Bulge;

                        float gravity = (2 * Bulge + 2 * totalHight + 4 * Mathf.Sqrt(Bulge * totalHight)) / (totalFlyTime * totalFlyTime);
                        float totalHightFlyTime = Mathf.Sqrt((2 * totalHight) / (gravity));


                        mFlyingEffect.transform.position = curPos;
                        // Kept in the list so DoStop can destroy it if the attack stops during
                        // flight.
                        this.mUndestroyGameObjects.Add(mFlyingEffect);
                        //根据火炮位置决定是否创建攻击对象要采用全跟随型的抛射物
                        if (facility != null && BufferManager.GetInstance().CannonFollowAttack(facility.FacilityId))
                        {
                            this.mFlyAgent = new ParabolaFlyAgent(Bulge, totalHight, totalHightFlyTime, totalFlyTime, curPos, tartgetPos, mFlyingEffect, mTarget.gameObject, false);
                        }
                        else
                        {
                            mFlyAgent = new ParabolaFlyAgent(Bulge, totalHight, totalHightFlyTime, totalFlyTime, flyVect, tartgetPos, mFlyingEffect, false);
                        }

                        GoToStage(AttackStage.Fly);
                    }




                }
                else
                {
                    GoToStage(AttackStage.Fly);
                }


            }
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimAudio.ToString()))
        {
            // Audio events play whatever the stage is.
            this.PlayAttackAudio(message);
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimEffect.ToString()))
        {
            // 当优化开启时，播放发射特效
            BattleUnit battleunit = mCaster.GetComponent<BattleUnit>();
            // The launch effect is shown only when optimization is on and the caster has a
            // BattleUnit.
            if (null != battleunit && BattleExpand.Instance.IsOptimization)
            {
                PlayAttackEffect(battleunit.AttackPoint.transform.position);
            }
        }
    }

    public override void DoFly(float elapse)
    {
        //根据火炮状态设置是否为跟随射击
        var facility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject);
        if (facility != null && BufferManager.GetInstance().CannonFollowAttack(facility.FacilityId))
        {
            this.mFlyAgent.DoFollowFly(elapse);
        }
        else
        {
            this.mFlyAgent.DoFly(elapse);
        }

        if (mFlyAgent.ReachTarget)
        {
            // 目标防御
            if (Target.battleUnit.Type == BattleUnitType.Monster && Target.MonsterAbilityReduceDamage(Target.monster))
            {
                GoToStage(AttackStage.BeforeHit);
                return;
            }
            int facilityId = facility != null ? facility.FacilityId : 0;
            // Damage is dealt around the agent's final TargetPoint using the template's radius,
            // not only to the original target.
            DamageOnSplashTargets(mFlyAgent.TargetPoint, Template.DamageRadius, 0);

            GoToStage(AttackStage.BeforeHit);
            // 处理科技效果
            if (null != Caster)
            {
                // Monster targets that use tech hit back through BearFightBack; building targets
                // hit back through DoorFightBack with their facility id.
                if (Target != null && Target.battleUnit.Type == BattleUnitType.Monster && Target.battleUnit.isUseTech)
                {
                    BufferManager.GetInstance().BearFightBack(Target.battleUnit.Side, Caster.PhysicalDamage, Target.monster.Template.MonsterType,Caster.HostAttackTarget);

                }
                if (Target != null && Target.battleUnit.Type == BattleUnitType.Building)
                {
                    //简单粗暴，直接对建筑调用科技扣血，现在只有大门一个建筑有
                    int id = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Target.gameObject).FacilityId;
                    BufferManager.GetInstance().DoorFightBack(Target.battleUnit.Side, Caster.PhysicalDamage,id, Caster.HostAttackTarget);
                }

            }
        }
    }

    public override void BeforeHit(float elapse)
    {
        if (mFlyingEffect != null)
        {
            // The whole block runs only the first time, because mFlyingEffect is set to null
            // below.
            UnityEngine.Object.Destroy(mFlyingEffect);
            if (BattleExpand.Instance.IsOptimization && mCaster != null)
            {
                BattleUnit battleUnit = mCaster.GetComponent<BattleUnit>();
                if (battleUnit.Type == BattleUnitType.Monster)
                {
                    // The hit effect is placed at the agent's TargetPoint, so mFlyAgent must be
                    // nulled only after this point.
                    mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, this.Template.HitEffect, mFlyAgent.TargetPoint, battleUnit);
                }
                else
                {
                    // A tech template that replaced the bullet model also supplies the hit effect.
                    if (techUseTemplate == null)
                    {
                        mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, this.Template.HitEffect, mFlyAgent.TargetPoint, battleUnit);
                    }
                    else
                    {
                        mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, this.techUseTemplate.HitEffect, mFlyAgent.TargetPoint, battleUnit);
                    }
                }
            }
            mFlyAgent = null;
            mFlyingEffect = null;
            //如果是炮的抛射，需要增加击中后的震动
            if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(this.mCaster.gameObject) != null)
            {
                // Screen shake applies only when the caster is a Cannon facility and optimization
                // is on.
                if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(this.mCaster.gameObject).FacilityTemplate.BuildType == EBuildingType.Cannon)
                {
                    if (BattleExpand.Instance.IsOptimization)
                    {
                        this.DoShake();
                    }
                }

            }
        }
        this.GoToStage(AttackStage.Hit);
    }

    public override void DoHit(float elapse)
    {
        if (mFlyingEffect != null)
        {
            UnityEngine.Object.Destroy(mFlyingEffect);
            mFlyingEffect = null;
        }

        // Unity reports a destroyed object as null, so End follows once the hit effect is gone.
        // When optimization is off, no hit effect is ever created and End comes on the first call.
        if (mHitEffectObject == null)
        {
            GoToStage(AttackStage.End);
        }
    }

    public override void DoStop()
    {
        GoToStage(AttackStage.None);

        if (this.mUndestroyGameObjects != null)
        {
            // Null entries are skipped because some of these objects may already have been
            // destroyed in BeforeHit or DoHit.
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
