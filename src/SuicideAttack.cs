/*
 * Runs a self-destruct attack: the caster faces its target, plays its attack animation once, and
 * on the animation's focus event damages the target and everything within DamageRadius, then deals
 * lethal damage to itself. AnimAudio and AnimEffect events play sound and a cast effect instead.
 * After the blast the attack stays in Hit, hiding the caster's child objects each tick, until the
 * hit effect object is gone, then moves to End.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuicideAttack : AttackObject
{
    private GameObject mHitEffectObject;
    /// <summary>
    /// Objects still listed here are destroyed in DoStop.
    /// </summary>
    private List<GameObject> mUndestroyGameObjects;
    public SuicideAttack(AttackCaster caster, AttackTarget target) : base(caster, target) { }

    public override void Start()
    {
        base.Start();
        mUndestroyGameObjects = new List<GameObject>();
        GoToStage(AttackStage.BeforeReady);
    }

    public override void BeforeReady(float elapse)
    {
        MovementAgent movementAgent = mCaster.GetComponent<MovementAgent>();
        if (movementAgent != null)
        {
            // Faces left when the caster is right of the target, otherwise right.
            movementAgent.orientation = mCaster.transform.position.x > mTarget.transform.position.x ? MovementAgent.Orientation.Left : MovementAgent.Orientation.Right;
        }

        PlayAttackAnim(mCaster.animation, WrapMode.Once, true);
        AnimationController animController = mCaster.gameObject.GetComponent<AnimationController>();
        // Without an AnimationController no event can arrive, so the stage stays BeforeReady.
        if (null == animController) return;
        animController.OnAnimEvent = AnimFocusEvent;
        GoToStage(AttackStage.Ready);
    }

    /// <summary>
    /// Left empty because AnimFocusEvent drives the move to Hit.
    /// </summary>
    public override void DoReady(float elapse)
    {

    }

    public void AnimFocusEvent(AnimationState anim, string message)
    {
        if (message.StartsWith(AnimationController.AnimEventType.AnimFocus.ToString()))
        {
            BattleUnit caster = null;
            if (mCaster != null)
            {
                caster = mCaster.GetComponent<BattleUnit>();
            }

            // A caster without BattleUnit skips the blast and damage but still moves to Hit below.
            if (null != caster)
            {
                //创建爆炸特效
                if (BattleExpand.Instance.IsOptimization)
                {
                    // A monster whose side has a tech template for its type takes its hit effect
                    // from that template's attack; otherwise the attack's own HitEffect is used.
                    if (mCaster.gameObject.GetComponent<BattleUnit>().Type == BattleUnitType.Monster && BufferManager.GetInstance().GetMonsterTechTemplate(mCaster.HostAttackTarget.battleUnit.Side, mCaster.HostAttackTarget.monster.Template.MonsterType) != null)
                    {
                        int m_attackID = BufferManager.GetInstance().GetMonsterTechTemplate(mCaster.HostAttackTarget.battleUnit.Side, mCaster.HostAttackTarget.monster.Template.MonsterType).AttackID;
                        techUseTemplate = AttackTemplate.GetTemplate(m_attackID);
                    }
                    if (caster.Type == BattleUnitType.Monster)
                    {
                        if (techUseTemplate ==null)
                        {
                        mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, Template.HitEffect, caster.AttackPoint.transform.position, caster);
                        }
                        else
                            mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, techUseTemplate.HitEffect, caster.AttackPoint.transform.position, caster);
                    //针对丧尸战特殊处理
                    	if (caster.GetComponent<Monster>().Template.MonsterType == EMonsterType.Present
                        && !caster.GetComponent<Monster>().Template.IsItHero && caster.GetComponent<Monster>().MovementAgentComp.orientation == MovementAgent.Orientation.Left)
						{
							// Shifts the effect 15 units left in local space for left-facing
							// non-hero Present monsters.
							mHitEffectObject.transform.localPosition = new Vector3(mHitEffectObject.transform.localPosition.x - 15f, mHitEffectObject.transform.localPosition.y, mHitEffectObject.transform.localPosition.z);
						}
                    }
                    else
                    {
                        mHitEffectObject = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityAttack, Template.HitEffect, caster.AttackPoint.transform.position, caster);
                    }
                }

                // For a monster target, MonsterAbilityReduceDamage returning true skips only the
                // direct hit; splash damage within DamageRadius is dealt in both branches.
                if (mTarget.battleUnit.Type == BattleUnitType.Monster)
                {
                    //如果自爆的目标技能免疫或者隐身
                    if (!mTarget.MonsterAbilityReduceDamage(mTarget.monster))
                    {
                        DamageOnTarget(mTarget, mCaster.transform.position);
                    }

                    DamageOnSplashTargets(caster.AttackPoint.transform.position, Template.DamageRadius);
                }
                else
                {
                    DamageOnTarget(mTarget, mCaster.transform.position);
                    DamageOnSplashTargets(caster.AttackPoint.transform.position, Template.DamageRadius);
                }
                AttackTarget target = mCaster.GetComponent<AttackTarget>();
                if (target != null)
                {
                   Damage damage = new Damage();
                   // The caster hits itself with 9999999 of each damage type and its template's
                   // DeathAnim, with DamageExtra set first.
                   damage.PhysicalDamage = 9999999f;
                   damage.MagicalDamage = 9999999f;
                   damage.DeathAnim = Template.DeathAnim;
                   damage.DamageCaster = mCaster;
                   //自爆后尸体不显示
                   target.battleUnit.DamageExtra = 1;
                   target.CastDamage(damage, false,false);
                    
                    // Units in the blast range get the PumpkinJack door handling only when the
                    // caster used its tech.
                    List<AttackTarget> targets = target.SelectBoomRangeTargets(target.monster, target.battleUnit);
                    //如果是南瓜人的技能则忽略城门的减伤
                    if(target.battleUnit.isUseTech){
                        BufferManager.GetInstance().PumpkinJackIgnoreDoor(target.battleUnit.Side, EMonsterType.Pumpkin, targets);
                    }
                }

                // Only Cannon facilities call DoShake, and only with optimization on.
                if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mCaster.gameObject) != null && GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(mCaster.gameObject).FacilityTemplate.BuildType == EBuildingType.Cannon)
                {
                    if (BattleExpand.Instance.IsOptimization)
                        DoShake();
                }

            }


            // Reached on every focus event, even when the caster has no BattleUnit.
            GoToStage(AttackStage.Hit);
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

    public override void DoHit(float elapse)
    {
        // mHitEffectObject stays null when no effect was created (optimization off), so End
        // follows on the first Hit tick; otherwise End waits for the effect to be destroyed.
        if (mHitEffectObject == null)
        {
            GoToStage(AttackStage.End);
        }
        // Hiding runs on each Hit tick, including the one that moves to End.
        if (null != Caster)  //爆炸怪本身隐藏
        {
            foreach (Transform child in Caster.transform)
            {
                if (null != child)
                    child.gameObject.SetActive(false);
            }
        }

    }

    public override void DoStop()
    {
        // Resets the stage to None before destroying any objects still listed.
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
    }
}
