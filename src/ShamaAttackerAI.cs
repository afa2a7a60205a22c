/*
 * Drives a moving monster whose targets are other monsters of its own side. SelectAllTargets
 * gathers them, filters them by GetAttackAersExists and sorts them by row distance and then room
 * distance, and SelectTarget prefers the nearest wounded one. Once a second, DoUpdate refreshes
 * this choice and starts a move to the target's room, or back to the palace room when there is
 * none. Every call it attacks when TargetAttackable holds, and otherwise stands idle on arrival.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShamaAttackerAI : AIAgent
{
    /// <summary>
    /// Set together with mApproachingTarget in SelectTarget; TargetAttackable needs the two to be
    /// the same object.
    /// </summary>
    public AttackTarget mAttackTarget;
    public AttackTarget mApproachingTarget;
    private MovementAgent mMovementAgent;
    public float time;
    public BattleUnit battleUnit;
    public Monster monster;

    public override void DoStart()
    {
        // Starting at 3 makes the first DoUpdate pass the one-second test and re-search at once.
        time = 3;
        AttackTargets.Clear();
        ReSearchTargets();
        SelectTarget();
        mMovementAgent = GetComponent<MovementAgent>();
        battleUnit = GetComponent<BattleUnit>();
        monster = GetComponent<Monster>();
    }

    public override void DoUpdate(float elapse)
    {
        if (AttackCount <= 0 || TargetCount <= 0)
            return;

        if (ProcessAttackTimes("Death1"))
            return;

        time += elapse;

        if (time > 1f)
        {
            AttackTargets.Clear();
            ReSearchTargets();
            SelectTarget();
            if (mAttackTarget != null)
            {
                BattleUnit bu = mAttackTarget.battleUnit;
                // Moves only when the target is in another room, and never starts a move while on
                // a stair.
                if ( bu.PosR != battleUnit.PosR || bu.PosC != battleUnit.PosC)
                {
                    if (!mMovementAgent.IsOnStair)
                    {
                        mMovementAgent.StartMove(bu.PosR, bu.PosC);
                    }
                }
            }
            else
            {
                // With no target, walk to the palace room. Once there, or while on a stair, play
                // Stand if it is not already playing.
                if ((GameApp.GameWorld.CurrentTown.Palace.LocationRows != battleUnit.PosR || GameApp.GameWorld.CurrentTown.Palace.LocationColumns != battleUnit.PosC)
                    && !mMovementAgent.IsOnStair)
                {
                    mMovementAgent.StartMove(GameApp.GameWorld.CurrentTown.Palace.LocationRows,
                        GameApp.GameWorld.CurrentTown.Palace.LocationColumns);
                }
                else if (!GetComponent<Animation>().IsPlaying("Stand"))
                {
                    GetComponent<Animation>().Play("Stand");   
                }
                
            }
            time = 0f;
        }

        if (mAttackTarget != null)
        {
            if (TargetAttackable())
            {
                AttackEnemy();
            }
            else
            {
                // When a target is chosen but not yet attackable and the move has ended in the
                // target's room, stand idle.
                if (mMovementAgent.ReachDestination)
                {
                    BattleUnit bu = mAttackTarget.battleUnit;
                    if (bu.PosR == battleUnit.PosR && bu.PosC == battleUnit.PosC && !GetComponent<Animation>().IsPlaying("Stand"))
                    {
                        GetComponent<Animation>().Play("Stand");
                    }
                }
            }
        }

        CumulateSpeedTime();
    }

    /// <summary>
    /// Disabling the AI also disables its MovementAgent; OnEnable does not turn it back on.
    /// </summary>
    private void OnDisable()
    {
        if (mMovementAgent != null)
        {
            mMovementAgent.enabled = false;
        }
    }

    private void OnEnable()
    {
        if (!GetComponent<Animation>().enabled)
        {
            GetComponent<Animation>().enabled = true;
        }
    }

    /// <summary>
    /// Any movement is stopped first. Then, when TestSpeedTime allows, each attack runs both
    /// AttackByDefault and a CastAttack with the default attack id, uses one of AttackTimes and
    /// restarts the speed timer.
    /// </summary>
    private void AttackEnemy()
    {
        if (mMovementAgent.IsMoving)
        {
            mMovementAgent.StopMove();
        }
         if (TestSpeedTime())
         {
             GetComponent<Animation>().Stop();
             AttackByDefault(null);
             AttackCaster.CastAttack(mAttackTarget, AttackCaster.DefaultAttackId,null);

             AttackTimes--;

             ClearSpeedTime();
         }
    }

    private bool TargetValid()
    {
        return mAttackTarget != null && mAttackTarget.Health > 0f && !mAttackTarget.battleUnit.isLostTarget;
    }

    public void ReSearchTargets()
    {
        if (monster != null)
        {
            AttackFavor = monster.Template.AttackFavorList;
            BattleUnit bu = battleUnit;
            mAttackTargets = SelectAllTargets(bu.Side);
        }
    }

    /// <summary>
    /// Every condition must hold: in range, same floor, inside the castle, target still the one
    /// approached, not lost, curable, not on a stair, and a height test. The height test needs the
    /// target's x above 0 and this unit's local y at least the room's row times 14, minus the
    /// StandPoint child's local y, plus 1. For example, row 2 and StandPoint y 3 give 28 - 3 + 1 =
    /// 26.
    /// </summary>
    private bool TargetAttackable()
    {
        return DistanceFrom(mAttackTarget) < AttackRange &&
               IsOnTheSameFloor(mAttackTarget) && mMovementAgent.InCastle && mApproachingTarget == mAttackTarget&& !mAttackTarget.battleUnit.isLostTarget&&!mMovementAgent.IsOnStair
               && mAttackTarget.battleUnit.canBeCure && mApproachingTarget != null && (mApproachingTarget.transform.position.x > 0f && transform.localPosition.y >=GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(mApproachingTarget.transform.position).Rows*14f - transform.FindChild("StandPoint").localPosition.y+1);
    }

    /// <summary>
    /// The first pass takes the first target in sort order with 0 &lt; Health &lt; HealthMax, and
    /// the second takes the first at exactly full health. If every listed target has Health &lt;=
    /// 0, the previous choice is kept; only an empty list clears mAttackTarget.
    /// </summary>
    private void SelectTarget()
    {
         if (AttackTargets.Count > 0)
         {
             for (int i = 0; i < AttackTargets.Count; i++)
             {
                 if (AttackTargets[i].Health > 0 && AttackTargets[i].Health < AttackTargets[i].HealthMax)
                 {
                   mAttackTarget=AttackTargets[i];
                   mApproachingTarget=mAttackTarget;
                   return;
                 }
             }
             for (int i = 0; i < AttackTargets.Count; i++)
             {
                 if (AttackTargets[i].Health == AttackTargets[i].HealthMax)
                 {
                   mAttackTarget = AttackTargets[i];
                   mApproachingTarget = mAttackTarget;
                   return;
                 }
             }
         }
         else
         {
             mAttackTarget = null;
         }
    }

    private List<AttackTarget> SelectAllTargets(BattleUnitSide bus)
    {
        List<AttackTarget> allTarges = new List<AttackTarget>();
        Monster me = monster;
        // SideB units collect other SideB monsters; SideA units collect other SideA monsters plus
        // non-summoned monsters of side None.
        foreach (Monster m in Monster.Instances)
        {
            if (bus == BattleUnitSide.SideB)
            {
                if (m != me && m.BattleUnitComp.Side == BattleUnitSide.SideB)
                {
                    allTarges.Add(m.GetComponent<AttackTarget>());
                }
            }
            if (bus == BattleUnitSide.SideA)
            {
                if (m != me)
                {
                    if (m.BattleUnitComp.Side == BattleUnitSide.SideA)
                    {
                        allTarges.Add(m.GetComponent<AttackTarget>());
                    }
                    if (m.BattleUnitComp.Side == BattleUnitSide.None&&m.isSummon==false)
                    {
                        allTarges.Add(m.GetComponent<AttackTarget>());
                    }
                }
            }
        }
         // Entries with no battleUnit are dropped; the rest are kept only when GetAttackAersExists
         // is false for their type and species.
         allTarges.RemoveAll((AttackTarget target) =>
         {
             BattleUnit u = target.battleUnit;
             if(u != null)
             {
                 if (u.Type == BattleUnitType.Monster && u.PosC < 0 && !GetAttackAersExists(u.Type, u.SpeciesId))
                 {
                     return false;
                 }
                 return GetAttackAersExists(u.Type, u.SpeciesId);
             }
             return true;
         });

        BattleUnit me2 = battleUnit;
        // Nearest row first, then fewer rooms by GetRoomsDistanceCount. From row 3, a target on
        // row 3 (difference 0) sorts before one on row 5 (difference 2).
        allTarges.Sort((a, b) =>
        {
            if (a == b)
            {
                return 0;
            }

            BattleUnit ao = a.battleUnit;
            BattleUnit bo = b.battleUnit;

            if (ao == null)
                return 1;
            if (bo == null)
                return -1;

            int ar = Mathf.Abs(ao.PosR - me2.PosR);
            int br = Mathf.Abs(bo.PosR - me2.PosR);

            if (ar != br)
            {
                return ar.CompareTo(br);
            }

            int ad = GameApp.GameWorld.CurrentTown.GetRoomsDistanceCount(
                ao.PosR, CheckSide(ao, me2), me2.PosR, me2.PosC);
            int bd = GameApp.GameWorld.CurrentTown.GetRoomsDistanceCount(
                bo.PosR, CheckSide(bo, me2), me2.PosR, me2.PosC);
            return ad.CompareTo(bd);
        });

        return allTarges;
    }
}
