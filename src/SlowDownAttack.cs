/*
 * Slows targets near the caster at a fixed interval. The attack animation plays once and the stage
 * goes straight to Hit. There, every AttackInterval seconds of a started battle, each target that
 * SelectSplashTargets returns for the caster's row is passed to SlowDown. Effect objects from
 * animation events are kept and destroyed when the attack stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlowDownAttack : AttackObject
{
    protected List<GameObject> mUndestroyGameObjects;
    private float mAttackInterval;
    private float mTimer;
    public SlowDownAttack(AttackCaster caster, AttackTarget target)
        : base(caster, target)
    {
    }

    public override void Start()
    {
        base.Start();
        mUndestroyGameObjects = new List<GameObject>();
        AttackParam = Template.AttackParamTable;
        mAttackInterval = Template.AttackParamTable.Float("AttackInterval");
        // Starting the timer at the interval makes the first started-battle tick act at once; for
        // example, interval 1.5 and elapse 0.1 reach 1.6 and fire.
        mTimer = mAttackInterval;
        GoToStage(AttackStage.BeforeReady);
    }

    public override void BeforeReady(float elapse)
    {
        PlayAttackAnim(mCaster.animation, WrapMode.Once, true);
        AnimationController anim = Caster.gameObject.GetComponent<AnimationController>();
        if (null == anim)
        {
            return;
        }
        anim.OnAnimEvent = AnimFocusEvent;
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
        // Time only accumulates after the battle has started.
        if (GameApp.BattleSystem.Context.IsStarted)
        {
            mTimer += elapse;
            if (mTimer >= mAttackInterval)
            {
                if (null != mCaster)
                {
                    BattleUnit unit = mCaster.GetComponent<BattleUnit>();
                    if (null != unit)
                    {
                        // Targets are chosen from the caster's local x, the fixed value 6 and the
                        // caster's row PosR.
                        List<AttackTarget> target = SelectSplashTargets(unit.transform.localPosition.x, 6, unit.PosR);
                        if (null != target)
                        {
                            for (int i = 0; i < target.Count; i++)
                            {
                                // Freezing is checked per target: a freezing caster slows no one
                                // and plays its stand animation instead.
                                if (!Caster.gameObject.GetComponent<BattleUnit>().isFreezing)
                                {

                                    SlowDown(target[i]);
                                }
                                else
                                {
                                    PlayCasterStandWhenNothingPlay();
                                }
                            }
                        }
                    }
                }
                // The timer resets whenever the interval passes, even with no caster or no
                // targets, and any overshoot is dropped.
                mTimer = 0;
            }
        }

    }

    /// <summary>
    /// Resets the stage, destroys the kept effect objects that still exist and clears the list,
    /// then returns the caster to standing.
    /// </summary>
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
