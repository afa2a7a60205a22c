/*
 * Runs a repeating splash attack around the caster. The attack animation loops, and every
 * AttackInterval seconds the caster deals splash damage at its local position with the template
 * radius. Effect objects spawned by animation events are kept and destroyed when the attack stops.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomContiniousAttack: AttackObject
{
    protected List<GameObject> mUndestroyGameObjects;
    private float mAttackInterval;
    private float mTimer;
    public RoomContiniousAttack(AttackCaster caster, AttackTarget target)
        : base (caster, target)
    {
    }


    public override void Start()
    {
        base.Start();
        mUndestroyGameObjects = new List<GameObject>();
        AttackParam = Template.AttackParamTable;
        mAttackInterval = Template.AttackParamTable.Float("AttackInterval");
        // The timer starts full, so the first DoHit tick that passes its checks attacks at once.
        // For example, interval 2 and elapse 0.02 give 2.02, which fires and resets to 0.
        mTimer = mAttackInterval;
        GoToStage(AttackStage.BeforeReady);
    }

    public override void BeforeReady(float elapse)
    {
        PlayAttackAnim(mCaster.animation, WrapMode.Loop, true);
        AnimationController anim = Caster.gameObject.GetComponent<AnimationController>();
        if (null == anim)
        {
            return;
        }
        anim.OnAnimEvent = AnimFocusEvent;
        // Goes straight to Hit with a looping animation. Focus events are ignored, since damage is
        // driven by the timer in DoHit.
        GoToStage(AttackStage.Hit);
    }

    public virtual void AnimFocusEvent(AnimationState anim, string message)
    {
        if (message.StartsWith(AnimationController.AnimEventType.AnimFocus.ToString()))
        {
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
                GameObject effect = PlayAttackEffect(unit.AttackPoint.transform.position);
                mUndestroyGameObjects.Add(effect);
            }
        }

    }
    public override void DoHit(float elapse)
    {
        // Time only accumulates while a settlement exists and the battle is not a replay.
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            mTimer += elapse;
            if (mTimer >= mAttackInterval)
            {
                if (null != mCaster)
                {
                    BattleUnit unit = mCaster.GetComponent<BattleUnit>();
                    if (null != unit)
                    {
                        // A freezing caster, or a battle not yet started, skips this interval with
                        // the stand animation; the timer resets either way.
                        if (!Caster.gameObject.GetComponent<BattleUnit>().isFreezing && GameApp.BattleSystem.Context.BattleStart)
                        {
                            PlayAttackAnim(mCaster.animation, WrapMode.Loop, true);
                            DamageOnSplashTargets(mCaster.gameObject.transform.localPosition, Template.DamageRadius);
                        }
                        else
                        {
                            PlayCasterStandWhenNothingPlay();
                        }
                    }
                    // The timer is reset to 0 rather than reduced by the interval, so any
                    // overshoot is dropped. With no caster it is not reset.
                    mTimer = 0;
                }
            }
        }

    }

    public override void DoStop()
    {
        GoToStage(AttackStage.None);

        if (null != mUndestroyGameObjects)
        {
            foreach (GameObject obj in mUndestroyGameObjects)
            {
                if (null != obj)
                {
                    Object.Destroy(obj);
                }
            }
            mUndestroyGameObjects.Clear();
        }
        PlayCasterStandWhenNothingPlay();
    }

}
