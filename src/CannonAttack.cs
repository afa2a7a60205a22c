/*
 * Fires a parabolic shot aimed at the target's stand point, and applies knockback from the
 * bullet's landing point instead of the given origin.
 */
using UnityEngine;

internal class CannonAttack : ParabolaAttack
{
    public CannonAttack(AttackCaster caster, AttackTarget target) : base(caster, target)
    {

    }
    override protected Vector3 LocateBulletTargetPoint(AttackTarget target)
    {
        // A null target aims at x -500. A target without a BattleUnit uses its transform, and any
        // other target uses StandPoint with z set to -350.
        if (target == null)
        {
            return new Vector3(- 500, 0, 0);
        }
        BattleUnit tTarget = target.gameObject.GetComponent<BattleUnit>();
        if (tTarget == null)
        {
            return target.transform.position;
        }
        Vector3 targetPos = tTarget.StandPoint.transform.position;
        targetPos.z = -350f;
        return targetPos;
    }



    public override void HitForceOnTarget(AttackTarget target, Vector2 hitForceOriginPoint)
    {
        // Without a flight agent no force is applied at all.
        if (mFlyAgent != null)
        {
            base.HitForceOnTarget(target, mFlyAgent.TargetPoint);
        }
    }
}
