/*
 * Update does nothing until InitRoomBuff supplies the duration, defense and heal amounts, room and
 * HeroAttack, and then runs a countdown. About once a second it heals each treatment target
 * standing in the room's row and column and gives it a DefenseUpBuff. When BuffTime runs out it
 * sets the PlayDeath animator flag and adds an AutoDestroy with a 2.2 second delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomBuffAI : AIAgent 
{

    public float OriginDefense;
    //以下是技能使用的三个值,分别对应持续时间,防御,回复量
    public float OriginBuffTime;
    public float BuffTime;
    public float DefenseValue;
    public float AddHealthValue;

    /// <summary>
    /// False until InitRoomBuff runs, so Update is idle before setup; it is cleared on expiry so
    /// the death flag and AutoDestroy are set up only once.
    /// </summary>
    private bool IsStart;
    private HeroAttack HeroAttacks;
    private float EverySecond = 1;
    private bool DoOnce;
    public List<AttackTarget> TargetList = new List<AttackTarget>();
    public Room room;
   
   
    void Start () {
    }

    void Update () {
        if (IsStart == true)
        {
            BuffTime -= Time.deltaTime;
            EverySecond -= Time.deltaTime;
            if (BuffTime < 0)
            {
                if (transform.GetComponent<Animator>() != null)
                {
                    transform.GetComponent<Animator>().SetBool("PlayDeath",true);
                }
                IsStart = false;
                AutoDestroy auto= gameObject.AddComponent<AutoDestroy>();
                auto.DelayTime = 2.2f;
            }
            // The BuffTime check keeps the expiry frame from pulsing: with buffTime 3.5,
            // heal-and-defense pulses land near 1, 2 and 3 seconds and none after.
            if (EverySecond < 0 && BuffTime >= 0)
            {
                EverySecond = 1;
                
                TargetList = HeroAttacks.SelectAllTreatMentTargets();
                for (int i = 0; i < TargetList.Count; i++)
                {
                    if (TargetList[i]!=null && TargetList[i].battleUnit != null && TargetList[i].battleUnit.PosR == room.Rows && TargetList[i].battleUnit.PosC == room.Columns)
                    {
                        // Only curable, living, wounded targets are healed, with AddHealthValue
                        // truncated to an int.
                        if ((TargetList[i].battleUnit.canBeCure) && (TargetList[i].Health > 0) && (TargetList[i].Health < TargetList[i].HealthMax))
                        {
                            HeroAttacks.TreatMentTarget(TargetList[i], (int)AddHealthValue);
                        }
                        // A target that already has a DefenseUpBuff only gets its timer reset to
                        // OriginBuffTime, so this code never adds a second one.
                        if ((TargetList[i].gameObject.GetComponent<DefenseUpBuff>()) != null)
                        {
                            TargetList[i].gameObject.GetComponent<DefenseUpBuff>().BuffTime = OriginBuffTime;
                        }
                        else
                        {
                            // OriginDefense is scratch space: it takes each new target's current
                            // PhysicalDefense just before that value goes into InitBuff.
                            OriginDefense = (TargetList[i]).PhysicalDefense;
                            TargetList[i].gameObject.AddComponent<DefenseUpBuff>().InitBuff(OriginBuffTime, OriginDefense, DefenseValue);
                        }
                    }
                }
            }
        }
    }
    public void InitRoomBuff(float buffTime, float defenseValue, float addHealthValue,Room r,HeroAttack ha)
    {
        OriginBuffTime = buffTime;
        BuffTime = buffTime;
        DefenseValue = defenseValue;
        AddHealthValue = addHealthValue;
        room = r;
        HeroAttacks = ha;
        IsStart = true;
    }
    bool IsInSameRoom(AttackTarget target)
    {
        if (target.battleUnit.PosC == room.Columns && target.battleUnit.PosR == room.Rows)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Heals by casting negative physical damage with the Death1 animation name.
    /// </summary>
    public void CureTarget(AttackTarget target)
    {
        Damage treat = new Damage();
        treat.PhysicalDamage = -AddHealthValue;
        treat.DeathAnim = "Death1";
        target.CastDamage(treat, false, false);
    }

}
