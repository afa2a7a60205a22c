/*
 * Plays a building's attack after a configured delay. Start records the time and reads Delay.
 * BeforeReady waits out the delay, plays the attack animation and hooks AnimFocusEvent, which
 * plays audio or spawns the "Dragonroomfx" effect at the attack point; no bullet is created here.
 */
using System;
using UnityEngine;

/*
 * 龙炮房
 */
public class DragonRoomAttack : AttackObject
{
    private float mStartTime;
    private float mDelay;
    public DragonRoomAttack(AttackCaster caster, AttackTarget target) : base(caster, target) { }

    public override void Start()
    {
        base.Start();
        GoToStage(AttackStage.BeforeReady);
        AttackParam = Template.AttackParamTable;
        // Delay is in seconds and is measured from the Time.time recorded in Start.
        mDelay = AttackParam.Float("Delay");
        mStartTime = Time.time;
    }

    public override void BeforeReady(float elapse)
    {
        if (IsInvalidCasterGotoStage(AttackStage.End))
            return;

        // With Delay 0.5 set at 10.0, a call at 10.3 returns and one at 10.5 goes on.
        if (Time.time - mStartTime < mDelay)
            return;

        PlayAttackAnim(mCaster.animation);

        AnimationController anim = mCaster.gameObject.GetComponent<AnimationController>();
        if (null == anim)
            return;

        //弹道生成器
        anim.OnAnimEvent = AnimFocusEvent;
        GoToStage(AttackStage.Ready);
    }

    public override void DoReady(float elapse)
    {
        // Only watches for an invalid caster; any further effect comes from animation events.
        if (IsInvalidCasterGotoStage(AttackStage.End))
            return;
    }

    public virtual void AnimFocusEvent(AnimationState anim, string message)
    {
        if (IsInvalidCasterGotoStage(AttackStage.End))
            return;
        if (message.StartsWith(AnimationController.AnimEventType.AnimAudio.ToString()))
        {
            PlayAttackAudio(message);
        }
        else if (message.StartsWith(AnimationController.AnimEventType.AnimEffect.ToString()))
        {
            BattleUnit battleUnit = mCaster.GetComponent<BattleUnit>();   //在弧顶释放
            if (null != battleUnit && BattleExpand.Instance.IsOptimization)
                CreateSelfPlayEffect(EEffectType.FacilityAttack,"Dragonroomfx", battleUnit.AttackPoint.transform.position, battleUnit);
        }
    }

    public override void DoStop()
    {
        base.DoStop();
    }

}
