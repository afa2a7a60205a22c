/*
 * Runs a room trap. DoStart reads the stun interval from the building tech template for this
 * facility. Each DoUpdate keeps a list of attack targets in the same room, periodically stuns them
 * through BufferManager, sets their SlowDown and fires one room attack. Outside replays, it also
 * poisons and dulls living SideB units in the trap's cell once per second. Nothing runs while
 * AttackCount or TargetCount is zero or while ProcessAttackTimes returns true.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomContiniousAttackAI : AIAgent
{

    /// <summary>
    /// Makes AttackForRoomAttack fire at most once for this component.
    /// </summary>
    private bool CreatOnce=false;
    public float time;



    /// <summary>
    /// Starts equal to the interval in DoStart, so the first update that has targets passes the
    /// interval test and stuns at once. After that, a stun pass comes each TimeInterverl seconds.
    /// </summary>
    public float StopMovingTime;
    public float TimeInterverl;
    public int Fid;
    private List<AttackTarget> targetlist = new List<AttackTarget>();
    private float EverySecond = 1;
    public override void DoStart()
    {
        base.DoStart();
        Fid = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(gameObject).FacilityId;
        if (BufferManager.GetInstance().GetBuildingTechTemplate(Fid) != null)
        {
            // Without a template TimeInterverl stays 0, and the TimeInterverl > 0 check then turns
            // stunning off.
            TimeInterverl = BufferManager.GetInstance().GetBuildingTechTemplate(Fid).Interval;

            StopMovingTime =TimeInterverl;
        }
        

    }
    public override void DoUpdate(float elapse)
    {
        if (AttackCount <= 0 || TargetCount <= 0)
            return;

        if (ProcessAttackTimes("Death1"))
            return;



        // Counts down by a fixed 0.02 per call rather than by elapse and is reset to 0.08, so
        // targets are refreshed about every fourth call.
        time -= 0.02f;
        if (time <= 0)
        {
            ReduceAttackTargets(target => (target == null || target.Health <= 0 || !IsInTheSameRoom(target) || target.battleUnit.isLostTarget));
            if (AttackTargets.Count < TargetCount)
                ReplenishAttackTargets(target => (target != null && target.Health > 0 && IsInTheSameRoom(target) && !target.battleUnit.isLostTarget));
            time = 0.08f;
        }
        CumulateSpeedTime();
        StopMovingTime += Time.deltaTime;
        if (AttackTargets.Count > 0)
        {
            // targetlist keeps each target once, so a target repeated in AttackTargets is stunned
            // and slowed once per pass.
            targetlist.Clear();
            for (int i = 0; i < AttackTargets.Count; i++)
            {
                if (!targetlist.Contains(AttackTargets[i]))
                {
                    targetlist.Add(AttackTargets[i]);
                }
            }
            //通过配置减速时间，控制地刺的减速力度
            if (StopMovingTime > TimeInterverl && TimeInterverl>0)
            {
                StopMovingTime = 0f;
                for (int i = 0; i < targetlist.Count; i++)
                {
                    BufferManager.GetInstance().TarTrapStunTarget(Fid, targetlist[i],gameObject);
                    
                }
            }
            #region 地刺的状态
            // Only a target in the trap's own row and column whose unit has isUseTech gets the
            // GoblinSpeedUp factor; every other tracked target has SlowDown set to 1.
            for (int i = 0; i < targetlist.Count; i++)
            {
                if (targetlist[i].battleUnit.Pos.Row == AiBattleUnit.Pos.Row)
                {
                    if (targetlist[i].battleUnit.Pos.Column == AiBattleUnit.Pos.Column)
                    {
                        if (targetlist[i].battleUnit.isUseTech)
                        {
                            targetlist[i].battleUnit.SlowDown = BufferManager.GetInstance().GoblinSpeedUp(targetlist[i].battleUnit.Side, 1f, targetlist[i].monster.Template.MonsterType);
                        }
                        else
                        {
                            targetlist[i].battleUnit.SlowDown = 1;
                        }
                    }
                    else
                        targetlist[i].battleUnit.SlowDown = 1;
                   
                }
                else
                    targetlist[i].battleUnit.SlowDown = 1;
            }
            #endregion
        }

        if (AttackTargets.Count > 0 && CreatOnce == false && TestSpeedTime())
        {
            CreatOnce = true;

            AttackForRoomAttack(null);

            AttackTimes--;

            ClearSpeedTime();
            
        }

        // There is no poison pulse without a Settlement or in a replay. targetlist is reused here
        // from SelectAttackTargets, replacing the stun list built above.
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            EverySecond -= Time.deltaTime;
            if (EverySecond < 0)
            {
                List<AttackTarget> trueTargetList = SelectAttackTargets();
                targetlist.Clear();
                for (int i = 0; i < trueTargetList.Count; i++)
                {
                    if (!targetlist.Contains(trueTargetList[i]))
                    {
                        targetlist.Add(trueTargetList[i]);
                    }
                }
                for (int j = 0; j < targetlist.Count; j++)
                {
                    if (targetlist[j].battleUnit.Side == BattleUnitSide.SideB && targetlist[j].Health > 0 && targetlist[j].battleUnit.PosC == AiBattleUnit.PosC && targetlist[j].battleUnit.PosR == AiBattleUnit.PosR)
                    {
                        BufferManager.GetInstance().TarTrapPoison(Fid,targetlist[j]);
                        BufferManager.GetInstance().TarTrapTargetDull(Fid, targetlist[j]);
                    }
                }
                EverySecond = 1;
            }



        }
       
    }



}
