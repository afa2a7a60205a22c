/*
 * Homing variant of LineAttack. The focus event records the target's position, and each DoFly
 * shifts the flight agent's target point by how far the live target has moved since the last call,
 * then lets the base flight advance.
 */
using UnityEngine;


/*
 * 追踪攻击
 */
class FollowAttack : LineAttack
{
    private bool mFollowTarget;
    /// <summary>
    /// 如果被击中目标曾经活着，最后一次启动攻击时所在位置。
    /// 如果已经死亡，就忽略它在这个变量中的值。
    /// </summary>
    private Vector3 mLastTargetPosition;

    public FollowAttack(AttackCaster caster, AttackTarget target) : base(caster, target)
    {

    }

    public override void Start()
    {
        base.Start();
    }
    
    public override void AnimFocusEvent(AnimationState anim, string message)
    {
        if (IsInvalidAttackObjectGotoStage(AttackStage.End))
            return;
     
        // The incoming message is dropped and the base receives an empty string.
        base.AnimFocusEvent(anim, string.Empty);

        mLastTargetPosition = mTarget.transform.position;
    }

    //有跟踪效果的飞行
    public override void DoFly(float elapse)
    {
        if (IsValidTargetBattleUnit(mTarget))
        {
            // Example: the target moved from (10,0) to (12,1), so the agent's TargetPoint shifts
            // by (2,1); a target that is not valid leaves the aim fixed.
            mFlyAgent.TargetPoint += mTarget.transform.position - mLastTargetPosition;
            mLastTargetPosition = mTarget.transform.position;
        }

        base.DoFly(elapse);
    }
}
