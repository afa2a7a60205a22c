/*
 * Runs a spring attack that launches nearby targets along parabolas to a point below the caster
 * and kills them on landing. Start reads timing and shape values from the template table.
 * BeforeReady waits out Delay, plays the attack animation and subscribes AnimFocusEvent, which on
 * the focus event builds the target list and moves to Fly. DoFly steps every ParabolaFlyAgent
 * until all have arrived, then damages and records each target and moves to Hit, and DoHit ends
 * once the caster animation stops. mBounceTargets and mTempBounceTargets are shared across these
 * stages and emptied in DoStop.
 */
using UnityEngine;
using System.Collections.Generic;

class SpringAttack : AttackObject
{
    private float mMinFlyTime;

    private float mMaxFlyTime;

    private float mMaxReferenceDistance;

    private float mBulge;

    public const float UnvisibleBottomY = -100.0f;

    public const float BounceXDistance = 40.0f;

    private float mStartTime;
    private float mDelay;

    /// <summary>
    /// Candidates selected around the caster before filtering; in replay it is the same list
    /// instance as mTempBounceTargets.
    /// </summary>
    private List<AttackTarget> mBounceTargets;

    /// <summary>
    /// Targets actually launched; filled by GetAllTargets and walked by DoFly and DoStop.
    /// </summary>
    private List<AttackTarget> mTempBounceTargets;

    private List<ParabolaFlyAgent> mParabolaFlyAgents;

    public SpringAttack(AttackCaster caster, AttackTarget target) : base(caster, target) { }

    public override void Start()
    {
        base.Start();
        GoToStage(AttackStage.BeforeReady);
        AttackParam = Template.AttackParamTable;
        mMinFlyTime = AttackParam.Float("MinFlyTime");
        mMaxFlyTime = AttackParam.Float("MaxFlyTime");
        mDelay = AttackParam.Float("Delay");
        mMaxReferenceDistance = AttackParam.Float("MaxReferenceDistance");
        mBulge = AttackParam.Float("Bulge");
        mParabolaFlyAgents = new List<ParabolaFlyAgent>();
        mTempBounceTargets = new List<AttackTarget>();
        // Reference time for the Delay wait in BeforeReady.
        mStartTime = Time.time;
    }

    public override void BeforeReady(float elapse)
    {
        if (IsInvalidCasterGotoStage(AttackStage.End)) return;
        // Holds the stage until Delay seconds have passed since Start, e.g. Delay 0.5 started at
        // 10.0 waits until 10.5.
        if (Time.time - mStartTime < mDelay) return;
        PlayAttackAnim(mCaster.animation, WrapMode.Once, true);
        AnimationController animController = mCaster.gameObject.GetComponent<AnimationController>();
        if (null == animController) return;
        animController.OnAnimEvent = AnimFocusEvent;
        GoToStage(AttackStage.Ready);
    }

    public override void DoReady(float elapse)
    {
        // Stage changes from Ready come from animation events, so this only watches for an invalid
        // caster.
        if (IsInvalidCasterGotoStage(AttackStage.End)) return;
    }

    public virtual void AnimFocusEvent(AnimationState anim, string message)
    {
        if (IsInvalidCasterGotoStage(AttackStage.End)) return;

        if (message.StartsWith(AnimationController.AnimEventType.AnimFocus.ToString()))
        {
            // A caster whose facility is a DragonTower launches nothing on this event and stays in
            // Ready.
            if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mCaster.gameObject).FacilityTemplate.BuildType != EBuildingType.DragonTower)
            {
                GetAllTargets();
                GoToStage(AttackStage.Fly);
            }
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimAudio.ToString()))
        {
            PlayAttackAudio(message);
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimEffect.ToString()))
        {
            BattleUnit tempCaster = mCaster.GetComponent<BattleUnit>();
            if (null != tempCaster && BattleExpand.Instance.IsOptimization)
            {
                PlayAttackEffect(tempCaster.AttackPoint.transform.position);
            }
        }
    }
    public void GetAllTargets()
    {
        //获得当前弹飞物脚本
        BattleUnit _unit = mCaster.GetComponent<BattleUnit>();
        if (_unit == null)
        {
            return;
        }
        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            // In a live battle targets are chosen and recorded; in replay, or with no settlement,
            // the player's stored spring target list is reused instead.
            if ((GameApp.BattleSystem.Context.Settlement).BattleType != EBattleType.Replay)
            {
                //设置客户弹飞单元
                mBounceTargets = SelectSplashTargets(_unit.PosR, _unit.PosC);

                for (int i = 0; i < mBounceTargets.Count; i++)
                {
                    //如果和当前仇恨值没差多少
                    if(mBounceTargets[i].Weight <= 20 && !BufferManager.GetInstance().BearMissSpring(mBounceTargets[i].battleUnit.Side, mBounceTargets[i].monster.Template.MonsterType))
                        mTempBounceTargets.Add(mBounceTargets[i]);

                }
                //保存传递记录
                if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
					// Records the filtered list, not the raw candidates, with a time offset of
					// minus Delay.
					GameApp.BattleSystem.Recorder.Record_SpringAttack(mTempBounceTargets, -mDelay);
                    GameApp.BattleSystem.Recorder.Record_CreateAttack(this, -mDelay);
                }
            }
            else
            {
                //如果是读取记录,获得之前保存的弹飞单元
                mTempBounceTargets = GameApp.BattleSystem.Player.mSpringTargets;
                mBounceTargets = mTempBounceTargets;
            }
        }
        else
        {
            mTempBounceTargets = GameApp.BattleSystem.Player.mSpringTargets;
            mBounceTargets = mTempBounceTargets;
        }
        //存储抛物线物体脚本
        if (mTempBounceTargets != null)
        {
            for (int i = 0; i < mTempBounceTargets.Count; i++)
            {
                // Landing point: a random x within 40 units either side of the caster, at the
                // fixed bottom y.
                float x = Random.Range(-BounceXDistance, BounceXDistance) + mCaster.transform.position.x;
                Vector3 bottomPosition = new Vector3(x, UnvisibleBottomY, -350);
                Vector3 offset = bottomPosition - mCaster.transform.position;
                float flyTime = 0.0f;
                // The rise used for the arc is the drop to the landing point plus Bulge.
                float height = Mathf.Abs(offset.y) + mBulge;
                // Fly time grows linearly with horizontal distance and is capped: with MinFlyTime
                // 1, MaxFlyTime 2, MaxReferenceDistance 100 and |offset.x| 50, flyTime is
                // (2-1)*50/100+1 = 1.5; beyond 100 it is 2.
                if (Mathf.Abs(offset.x) > mMaxReferenceDistance)
                {
                    flyTime = mMaxFlyTime;
                }
                else
                {
                    flyTime = (mMaxFlyTime - mMinFlyTime) * Mathf.Abs(offset.x) / mMaxReferenceDistance + mMinFlyTime;
                }
                // The numerator equals 2*(sqrt(Bulge)+sqrt(height))^2 over the squared fly time:
                // Bulge 25, height 125 and flyTime 1.5 give (50+250+4*55.9)/2.25, about 232.7.
                float gravity = (2 * mBulge + 2 * height + 4 * Mathf.Sqrt(mBulge * height)) / (flyTime * flyTime);
                float initialYSpeed = Mathf.Sqrt(2 * height / gravity);
                AttackTarget target = mTempBounceTargets[i];
                if (mTempBounceTargets[i] != null)
                {
                    // Launched units stop moving, thinking and attacking, and loop the Rotate
                    // animation while their agent carries them.
                    MovementAgent movementAgent = target.transform.GetComponent<MovementAgent>();
                    movementAgent.enabled = false;
                    target.GetComponent<Animation>().Stop();
                    target.GetComponent<AIAgent>().enabled = false;
                    target.GetComponent<Animation>().CrossFade(BattleUnitAction.Rotate.ToString());
                    target.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                    Monster tempM = target.GetComponent<Monster>();
                    tempM.ShowCharacterShadow(false);
                    if (tempM.Template.IsItHero && tempM.GetComponent<HeroAttack>() != null)
                    {
                        // MK2 heroes are halted through HeroAttackDragonfly.StopAll instead of
                        // stopping HeroAttack coroutines.
                        if (tempM.Template.HeroType != EHeroType.MK2)
                        {
                            tempM.GetComponent<HeroAttack>().StopAllCoroutines();
                        }
                        else
                        {
                            tempM.GetComponent<HeroAttackDragonfly>().StopAll();
                        }
                    }

                    // Health is zeroed at launch, before the damage in DoFly lands.
                    target.Health = 0;
                    if (null != GameApp.BattleSystem.Context.Settlement)
                    {
                        if ((GameApp.BattleSystem.Context.Settlement).BattleType != EBattleType.Replay)
                        {
							var monster = tempM;
							if (!monster.Template.IsItHero)
							{
								if (GameApp.BattleSystem.Context.Settlement.ExpeditionsArmy.ContainsKey(ECombatUnitType.Monster))
								{
									Dictionary<int, CombatUnit> m = GameApp.BattleSystem.Context.Settlement.ExpeditionsArmy[ECombatUnitType.Monster];
									// MonsterDic, keyed by instance ID, lets each launched army
									// monster report Death once; heroes and prop-created monsters
									// are skipped.
									if (m != null && m.ContainsKey(monster.Template.TemplateID) && !tempM.GetComponent<Monster>().isPropCreat && !GameApp.BattleSystem.MonsterDic.ContainsKey(tempM.gameObject.GetInstanceID()))
									{
                                        GameApp.BattleSystem.MonsterDic.Add(tempM.gameObject.GetInstanceID(),1);
										m[monster.Template.TemplateID].Death(tempM.gameObject.GetComponent<AttackTarget>().battleUnit);
									}
								}
							}
                        }
                    }


                    AnimationController anim = target.transform.GetComponent<AnimationController>();

                    // x is the landing point's world x, so a negative value reverses the animation
                    // speed.
                    if (x < 0)
                    {
                        anim.Speed *= -1;
                    }

                    ParabolaFlyAgent agent = new ParabolaFlyAgent(mBulge, height, initialYSpeed, flyTime, offset, bottomPosition, target.gameObject, false);
                    mParabolaFlyAgents.Add(agent);
                }
            }
        }
    }

    public override void DoFly(float elapse)
    {
        // Starts true so an empty agent list counts as arrived at once.
        bool isReached = true;
        for (int i = 0; i < mParabolaFlyAgents.Count; i++)
        {

            mParabolaFlyAgents[i].DoFly(elapse);
            isReached = isReached && mParabolaFlyAgents[i].ReachTarget;
        }

        // With mBounceTargets null no damage is dealt here and the stage stays Fly.
        if (isReached && mBounceTargets != null)
        {
            for (int i = 0; i < mTempBounceTargets.Count; i++)
            {
                DamageOnTarget(mTempBounceTargets[i]);
                Debug.Log("已经达到被弹飞的最低点");
                // After its damage each target's AttackTarget is disabled, and in live battles its
                // death is recorded with Death1.
                mTempBounceTargets[i].enabled = false;
                if (GameApp.BattleSystem.Context.Settlement != null && (GameApp.BattleSystem.Context.Settlement).BattleType != EBattleType.Replay)
                {
                    GameApp.BattleSystem.Recorder.Record_Death(mTempBounceTargets[i], BattleUnitAction.Death1.ToString());
                }

            }
            GoToStage(AttackStage.Hit);
        }

    }

    public override void DoHit(float elapse)
    {
        if (IsValidCasterBattleUnit(mCaster))
        {
            // Ends once the caster's attack animation has finished; an invalid caster leaves the
            // stage unchanged.
            if (!mCaster.animation.isPlaying)
            {
                GoToStage(AttackStage.End);
            }
        }
    }
    public override void DoStop()
    {
        // Launched units are deactivated rather than destroyed before both lists are cleared.
        for (int i = 0; mTempBounceTargets != null && i < mTempBounceTargets.Count; i++)
        {
            if (mTempBounceTargets[i] != null)
            {
                mTempBounceTargets[i].gameObject.SetActive(false);
            }
        }
        if (mBounceTargets != null)
        {
            mBounceTargets.Clear();
        }
        if (mTempBounceTargets != null)
        {
            mTempBounceTargets.Clear();
        }
    }
    protected void DamageOnTarget(AttackTarget target)
    {
        if (IsValidTargetBattleUnit(target))
        {
            Damage damage = new Damage();
            // Each damage type equals the target's full HealthMax, and Health is forced to 0 after
            // CastDamage whatever its result.
            damage.PhysicalDamage = target.HealthMax;
            damage.MagicalDamage = target.HealthMax;
            damage.DeathAnim = Template.DeathAnim;
            damage.DamageCaster = mCaster;
            //弹飞后尸体不显示
            target.battleUnit.DamageExtra = 1;
            target.CastDamage(damage, false,false);
            target.Health = 0;

        }
    }

}
