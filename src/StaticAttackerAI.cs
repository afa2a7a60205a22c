/*
 * A fixed attacker that acts at most once per mReActionInterval seconds of game time. It keeps
 * targets between CloseRange and AttackRange and fires its default attack when the speed timer
 * allows.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticAttackerAI : AIAgent 
{
    private float mLastActionTime = 0f;

    private float mReActionInterval = 1.0f;
    public float time;
    public override void DoUpdate(float elapse)
    {
        if (AttackCount <= 0 || TargetCount <= 0)
            return;

        if (ProcessAttackTimes("Death1"))
            return;

        // Speed time builds up on every call, even the ones throttled below.
        CumulateSpeedTime();

        if (Time.time - mLastActionTime < mReActionInterval)
        {
            return;
        }
        mLastActionTime = Time.time;

        // Reset to 0.02 after each refresh, so every action tick refreshes targets.
        time -= 0.02f;
        if (time <= 0)
        {
            ReduceAttackTargets(
                target => (
                              target == null || target.Health <= 0 || DistanceFrom(target) > AttackRange || DistanceFrom(target) < CloseRange || target.battleUnit.isLostTarget));
            // Adding allows AttackRange + 2 while removal uses AttackRange, so a target 1 unit
            // beyond range can be picked up and then dropped at the next refresh.
            if (AttackTargets.Count < TargetCount)
                ReplenishAttackTargets(target => (target != null
                                                  && target.Health > 0
                                                  && DistanceFrom(target) <= AttackRange + 2// 强制战斗中相对位置不精确增加体积，保持所有攻击逻辑成功（同EN-9052）
                                                  && DistanceFrom(target) >= CloseRange
                                                  && !target.battleUnit.isLostTarget));
            time = 0.02f;
        }

        if (AttackTargets.Count > 0 && TestSpeedTime())
        {
            AttackByDefault(null);

            AttackTimes--;

            ClearSpeedTime();
        }
    }
    /// <summary>
    /// Returns a target list built with the same filter as replenishing, without touching
    /// AttackTargets.
    /// </summary>
    public List<AttackTarget> GetTargetsForMagicRoom()
    {
        return ReplenshMagicTargets(target => (target != null
                                               && target.Health > 0
                                               && DistanceFrom(target) <= AttackRange + 2// 强制战斗中相对位置不精确增加体积，保持所有攻击逻辑成功
                                               && DistanceFrom(target) >= CloseRange
                                               && !target.battleUnit.isLostTarget));
    }

    private void OnEnable()
    {
        if (!GetComponent<Animation>().enabled)
        {
            GetComponent<Animation>().enabled = true;
        }
    }
}
