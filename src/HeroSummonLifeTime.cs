/*
 * Gives a summoned unit a fixed lifetime and kills it through the normal damage path when the
 * countdown reaches zero.
 */
using UnityEngine;

public class HeroSummonLifeTime : MonoBehaviour
{
    public float LifeTimeToDeath;
    public bool DoOnce;

    public HeroSummonLifeTime()
    {
    }
    private void Start()
    {
        DoOnce = false;
    }

    private void Update()
    {
        LifeTimeToDeath -= Time.deltaTime;

        if (LifeTimeToDeath <= 0f && !DoOnce)
        {
            var attackTarget = GetComponent<AttackTarget>();
            Damage dead = new Damage();
            // Twice the maximum health, with protection lifted and healing disabled, makes the hit
            // lethal. DoOnce keeps it from repeating.
            dead.PhysicalDamage = attackTarget.HealthMax * 2;
            dead.DeathAnim = "Death1";
            GetComponent<BattleUnit>().isProtected = false;
            attackTarget.battleUnit.DamageExtra = 1;
            attackTarget.battleUnit.canBeCure = false;
            attackTarget.CastDamage(dead, false, false);
            attackTarget.GetComponent<AIAgent>().enabled = false;
            DoOnce = true;
        }
    }
}
