/*
 * Runs a temporary fire area that damages every target standing in one room cell at a fixed
 * interval, then plays a death animation and destroys itself. DoUpdate counts down the lifetime, a
 * short stand delay and the attack timer. Once the lifetime ends, it waits DeathTime seconds
 * before destroying the object.
 */
using UnityEngine;
using System.Collections.Generic;
public class RollingStoneFireAI : AIAgent
{
    /// <summary>
    /// Seconds of active burning. It is counted down here but not assigned in this class.
    /// </summary>
    public float AiLifeTime;
    public float AttackInterval;
    private float CountTime;
    public BattleUnit BattleUnitAi;
    public float Damage;
    public Room room;
    /// <summary>
    /// Seconds between the start of the death animation and destruction.
    /// </summary>
    private float DeathTime = 2.5f;
    private float PlayStandTime = 0.4f;
    private bool PlayStandSymbol = true;
    private bool PlayOnceSymbol = true;
    public List<AttackTarget> targetList = new List<AttackTarget>();
    public override void DoStart()
    {
        PlayStandTime = 0.4f;
        CountTime = AttackInterval;
    }
   
    public override void DoUpdate(float elapse)
    {
        AiLifeTime -= Time.deltaTime;
        PlayStandTime -= Time.deltaTime;
        // Only the frame that sets PlayStand skips targeting and damage. Frames before and after
        // it run the else branch.
        if (PlayStandTime<0 && PlayStandSymbol)
        {
            Animator AnimationAi = this.GetComponent<Animator>();
            AnimationAi.SetBool("PlayStand", true);
            PlayStandSymbol = false;
           
        }
        else
        {
            if (AiLifeTime < 0)
            {
                DeathTime -= Time.deltaTime;
                if (PlayOnceSymbol)
                {
                    Animator AnimationAi = this.GetComponent<Animator>();
                    AnimationAi.SetBool("PlayDeath", true);
                    PlayOnceSymbol = false;
                }
                if (DeathTime < 0)
                {
                    GameObject.Destroy(this.gameObject);
                    return;
                }
            }
            ReduceAttackTargets(target => target == null || target.Health <= 0.0f || !IsInFireRoom(target) || target.battleUnit.isLostTarget);
            if (AttackTargets.Count < TargetCount)
            {
                ReplenishAttackTargets(target => target != null
                    && target.Health > 0.0f
                    && IsInFireRoom(target)
                    && !target.battleUnit.isLostTarget
                    );
            }
            CountTime -= Time.deltaTime;
            // Damage happens only while the fire is alive. Copying the targets without duplicates
            // means no unit is hit twice in one tick.
            if (AiLifeTime > 0 && CountTime < 0)
            {
                targetList.Clear();
                if (AttackTargets.Count > 0)
                {
                    for (int i = 0; i < AttackTargets.Count; i++)
                    {
                        if (!targetList.Contains(AttackTargets[i]))
                        {
                            targetList.Add(AttackTargets[i]);
                        }
                    }
                    for (int i = 0; i < targetList.Count; i++)
                    {
                        FireDamage(targetList[i]);
                    }
                }
                CountTime = AttackInterval;
            }
           
        }

    }
    /// <summary>
    /// A target counts as inside when its column and row equal the room's Columns and Rows.
    /// </summary>
    public bool IsInFireRoom(AttackTarget target)
    {
        if (target.battleUnit.PosC == room.Columns && target.battleUnit.PosR == room.Rows)
        {
            return true;
        }
        return false;

    }
    public void FireDamage(AttackTarget target)
    {
        // Physical and magical parts both equal Damage, and no caster is set.
        Damage d = new Damage();
        d.PhysicalDamage = this.Damage;
        d.MagicalDamage = this.Damage;
        d.DeathAnim = "Death1";
        Debug.Log("<color=#800000ff>" + d.PhysicalDamage + "</color>");
        target.CastDamage(d);
    }
}
