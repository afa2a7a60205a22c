/*
 * Runs a single splash attack centred on the caster. The attack animation plays once, and its
 * focus event deals splash damage around the caster's local position. The attack then winds down
 * once the animation finishes.
 */
using UnityEngine;

public class RoomAttack : AttackObject
{
    public RoomAttack(AttackCaster caster, AttackTarget target)
        : base(caster, target)
    {
    }

    public override void Start()
    {
        base.Start();
        AttackParam = Template.AttackParamTable;
        GoToStage(AttackStage.BeforeReady);
    }

    /// <summary>
    /// While the caster's BattleUnit is freezing, the caster stands and the stage stays
    /// BeforeReady. Otherwise the attack animation plays once and AnimFocusEvent is subscribed
    /// before moving to Ready.
    /// </summary>
    public override void BeforeReady(float elapse)
    {
        if (!Caster.gameObject.GetComponent<BattleUnit>().isFreezing)
        {
            PlayAttackAnim(mCaster.animation, WrapMode.Once, true);
            AnimationController anim = Caster.gameObject.GetComponent<AnimationController>();
            if (null == anim)
            {
                return;
            }
            anim.OnAnimEvent = AnimFocusEvent;
            GoToStage(AttackStage.Ready);
        }
        else
        {
            PlayCasterStandWhenNothingPlay();
        }
    }

    public virtual void AnimFocusEvent(AnimationState anim, string message)
    {
        if (message.StartsWith(AnimationController.AnimEventType.AnimFocus.ToString()))
        {
            if (Stage == AttackStage.Ready)
            {
                BattleUnit unit = mCaster.GetComponent<BattleUnit>();
                if (null != unit)
                {
                    EBuildingType type = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(Caster.gameObject).FacilityTemplate.BuildType;
                    // Guillotine buildings reach 3.5 further than the template radius; for
                    // example, DamageRadius 2 becomes 5.5.
                    if (type == EBuildingType.Guillotine)
                    {
                        DamageOnSplashTargets(mCaster.gameObject.transform.localPosition, Template.DamageRadius+3.5f);
                    }
                    else
                    {

                      DamageOnSplashTargets(mCaster.gameObject.transform.localPosition, Template.DamageRadius);  
                    }
                    
                }
            }
            // Any focus event moves to BeforeEnd, even outside Ready, so damage is dealt at most
            // once per attack.
            GoToStage(AttackStage.BeforeEnd);
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimAudio.ToString()))
        {
            PlayAttackAudio(message);  
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimEffect.ToString()))
        {
            BattleUnit unit = Caster.gameObject.GetComponent<BattleUnit>();
            if (null != unit && BattleExpand.Instance.IsOptimization)
            {
                PlayAttackEffect(unit.AttackPoint.transform.position);
            }
        }

    }

    public override void DoReady(float elapse)
    {
  
    }

    /// <summary>
    /// Ends the attack once the caster's animation has stopped playing. If IsInvalidCasterGotoStage
    /// returns true, nothing more is done here.
    /// </summary>
    public override void BeforeStop()
    {
        if (IsInvalidCasterGotoStage(AttackStage.End))
        {
            return;
        }
        if (null != mCaster)
        {
            if (!mCaster.animation.isPlaying)
            {
                GoToStage(AttackStage.End);
            }
        }
    }
}
