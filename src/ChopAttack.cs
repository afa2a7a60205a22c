/*
 * Runs a melee strike as a stage machine. Start moves to BeforeReady, which faces the target,
 * picks the normal or tech animation and routes animation events into AnimFocusEvent. The focus
 * event deals direct and splash damage, runs the hero bonuses and counterattacks, then enters Hit.
 * DoHit ends the attack once the hit effect is gone, and DoStop destroys leftovers and returns the
 * caster to Stand.
 */
using UnityEngine;
using System.Collections.Generic;
public class ChopAttack : AttackObject
{

    /// <summary>
    /// Set on the focus event; DoHit stays in Hit while this reference is non-null.
    /// </summary>
    private GameObject mHitEffectObject;//投石机飞行动画 滚石动画 地震预警
    private List<GameObject> mUndestroyGameObjects;

    public ChopAttack(AttackCaster caster, AttackTarget target)
        : base(caster, target)
    {

    }

    public override void Start()
    {
        base.Start();
        mUndestroyGameObjects = new List<GameObject>();
        GoToStage(AttackStage.BeforeReady);
    }

    public override void BeforeReady(float elapse)
    {
        MovementAgent mAgent = mCaster.GetComponent<MovementAgent>();
        if (mAgent != null && mCaster != null && mTarget != null)
        {
            // Faces Left when the caster is right of the target, and Right when x is equal.
            mAgent.orientation = (mCaster.transform.position.x > mTarget.transform.position.x) ? MovementAgent.Orientation.Left : MovementAgent.Orientation.Right;
        }
        if (Caster.HostAttackTarget.battleUnit != null)
        {
            // The tech animation plays only when the host is a monster and OrcDamageUp holds for
            // its side and monster type. A host with no battleUnit plays no animation, but the
            // event hook is still set.
            if (Caster.HostAttackTarget.battleUnit.Type == BattleUnitType.Monster && BufferManager.GetInstance().OrcDamageUp(Caster.HostAttackTarget.battleUnit.Side, Caster.GetComponent<Monster>().Template.MonsterType))
            {
                // WrapMode.Once lets the swing finish by itself, so the caster can return to Stand
                // afterwards.
                PlayAttackTechAnim(mCaster.animation, WrapMode.Once, true);
            }
            else
            {
                PlayAttackAnim(mCaster.animation, WrapMode.Once, true);
            }
        }
        AnimationController animController = mCaster.gameObject.GetComponent<AnimationController>();
        if (null == animController)
        {
            return;
        }
        animController.OnAnimEvent = AnimFocusEvent;
        GoToStage(AttackStage.Ready);
    }


    public override void DoReady(float elapse)
    {

    }

    /// <summary>
    /// Dispatches by message prefix: AnimFocus performs the strike, AnimAudio plays a sound, and
    /// AnimEffect plays the cast effect at the attack point.
    /// </summary>
    public void AnimFocusEvent(AnimationState anim, string message)
    {


        if (message.StartsWith(AnimationController.AnimEventType.AnimFocus.ToString()))
        {
            BattleUnit tAttacker = mCaster.GetComponent<BattleUnit>();
            if (null != tAttacker)
            {
                if (BattleExpand.Instance.IsOptimization)
                {
                    //伤害方剑锋  
                    if (tAttacker.Type == BattleUnitType.Monster)
                    {
                        mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, Template.HitEffect, tAttacker.AttackPoint.transform.position, tAttacker);
                    }
                    else
                    {
                        mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, Template.HitEffect, tAttacker.AttackPoint.transform.position, tAttacker);
                    }
                }
                if (mTarget.battleUnit.Type == BattleUnitType.Monster)
                {
                    // A damage-reducing monster target skips all damage, hero effects and
                    // fight-back, and only enters Hit.
                    if (mTarget.MonsterAbilityReduceDamage(mTarget.monster))
                    {
                        GoToStage(AttackStage.Hit);
                        return;
                    }
                    else
                    {
                        // Monster targets take the direct hit and then splash around the attack
                        // point.
                        DamageOnTarget(mTarget, mCaster.transform.position);
                        DamageOnSplashTargets(tAttacker.AttackPoint.transform.position, Template.DamageRadius, 0);
                    }
                }
                else
                {
                        // For non-monster targets, monster casters always strike directly.
                        // Facility casters strike directly unless the facility is a BoomBarrel,
                        // which only splashes.
                        if (mCaster.gameObject.GetComponent<Monster>() != null)
                        {
                            DamageOnTarget(mTarget, mCaster.transform.position);
                        }
                        else if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mCaster.gameObject).FacilityTemplate.BuildType != EBuildingType.BoomBarrel)
                        {
                            DamageOnTarget(mTarget, mCaster.transform.position);
                        }
                        DamageOnSplashTargets(tAttacker.AttackPoint.transform.position, Template.DamageRadius, 0);
                }
                if (Caster.GetComponent<Monster>() != null)
                {
                    if (Caster.GetComponent<Monster>().Template.IsItHero)
                    {
                        float Range = BufferManager.GetInstance().DoSplashDamageRange(Caster.GetComponent<Monster>());
                        // A hero deals a second splash with its radius widened by half the bonus
                        // range, e.g. a DamageRadius of 3 and a range of 2 give 4. The three hero
                        // BufferManager effects below then run in order.
                        DamageOnSplashTargets(tAttacker.AttackPoint.transform.position, Template.DamageRadius + Range / 2, 0);
                        BufferManager.GetInstance().TreatmentForOne(Caster.GetComponent<Monster>());
                        //治疗周围怪物
                        BufferManager.GetInstance().TreatmentForRange(Caster.GetComponent<Monster>());
                        //反弹血量
                        BufferManager.GetInstance().HeroAttackDamageToHelth(Caster.GetComponent<Monster>());
                    }
                    if (Target != null)
                    {
                        BufferManager.GetInstance().Counterattack(Target.GetComponent<Monster>(), Caster, Target);
                    }
                }
                if (Caster != null)
                {
                    // A monster target using a tech returns damage through BearFightBack, based on
                    // the caster's PhysicalDamage. A building target returns damage through
                    // DoorFightBack, keyed by its facility id.
                    if (Target != null && Target.battleUnit.Type == BattleUnitType.Monster && Target.battleUnit.isUseTech)
                    {
                        BufferManager.GetInstance().BearFightBack(Target.battleUnit.Side, Caster.PhysicalDamage, Target.monster.Template.MonsterType, Caster.HostAttackTarget);
                    }
                    if (Target != null && Target.battleUnit.Type == BattleUnitType.Building)
                    {
                        int facilityId = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Target.gameObject).FacilityId;
                        BufferManager.GetInstance().DoorFightBack(Target.battleUnit.Side, Caster.PhysicalDamage, facilityId, Caster.HostAttackTarget);
                    }
                }
                
            }

            GoToStage(AttackStage.Hit);
            // Stand is queued after the swing only when the caster sits directly under GameApp's
            // transform.
            if (Caster != null && Caster.transform.parent == GameApp.msInstance.transform)
            {
                mCaster.animation.PlayQueued("Stand");
            }

        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimAudio.ToString()))
        {
            PlayAttackAudio(message);
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimEffect.ToString()))
        {
            BattleUnit tAttacker = mCaster.GetComponent<BattleUnit>();
            if (null != tAttacker && BattleExpand.Instance.IsOptimization)
            {
                PlayAttackEffect(tAttacker.AttackPoint.transform.position);
            }
        }
    }

    public override void DoHit(float elapse)
    {
        if (mHitEffectObject == null)
        {
            GoToStage(AttackStage.End);
        }
    }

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
        if (Caster != null)
        {
            // Hero monsters queue Stand; all other casters stand when nothing else plays.
            if (Caster.GetComponent<Monster>() != null && Caster.GetComponent<Monster>().Template.IsItHero)
            {
                mCaster.animation.PlayQueued("Stand");
            }
            else
            {
                PlayCasterStandWhenNothingPlay();
            }
        }

    }
}
