/*
 * Continuous attack that skips flight: Start jumps straight to the Hit stage. Every DoHit call
 * then applies the caster's damage, with physical damage multiplied by RateNum from the caster's
 * RayContiniousAttakAI, until DoStop resets the stage to None.
 */
using UnityEngine;

/*
跟随型的抛射物攻击，不进入Fly状态。
 */
public class LineFollowAttack : AttackObject
{
    public LineFollowAttack(AttackCaster caster, AttackTarget target) : base(caster, target)
    { }

    public override void Start()
    {
        base.Start();
        GoToStage(AttackStage.Hit);
    }

    public override void DoHit(float elapse)
    {
        Damage dmg = new Damage();

        dmg.PhysicalDamage = this.mCaster.PhysicalDamage;
        dmg.MagicalDamage = this.mCaster.MagicalDamage;
        dmg.DeathAnim = Template.DeathAnim;
        dmg.DamageCaster = this.mCaster;
        dmg.PhysicalDamage = dmg.PhysicalDamage * Caster.GetComponent<RayContiniousAttakAI>().RateNum;
        Target.CastDamage(dmg, false, false);
    }

    public override void DoStop()
    {
        GoToStage(AttackStage.None);
    }

}
