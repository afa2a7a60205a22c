/*
 * Keeps the caster looping Attack1 while it flies. Each time its attack point enters a new room
 * that yields targets, the caster deals one splash hit around itself. BeforeFly starts the loop,
 * and DoFly repeats until the caster is no longer a valid battle unit, which ends the attack.
 */
using UnityEngine;
using System.Collections.Generic;

public class CircleShootAttack : AttackObject
{
    /// <summary>
    /// The room of the last splash; a hit happens only when this changes, and a null room never
    /// replaces it.
    /// </summary>
    Room mCurrentRoom;

    public CircleShootAttack(AttackCaster caster, AttackTarget target)
        : base(caster, target)
    {

    }

    public override void Start()
    {
        base.Start();
        AttackParam = Template.AttackParamTable;
        GoToStage(AttackStage.BeforeFly);
    }

    public override void BeforeFly(float elapse)
    {
        if (!IsValidCasterBattleUnit(mCaster))
        {
            GoToStage(AttackStage.End);
            return;
        }
        // A frozen caster skips the animation but still moves on to Fly.
        if (!mCaster.gameObject.GetComponent<BattleUnit>().isFreezing)
        {
            mCaster.animation.Play(BattleUnitAction.Attack1.ToString());
            mCaster.animation.wrapMode = WrapMode.Loop;
        }

        GoToStage(AttackStage.Fly);
    }

    public override void DoFly(float elapse)
    {
        if (!IsValidCasterBattleUnit(mCaster))
        {
            GoToStage(AttackStage.End);
            return;
        }
        BattleUnit tBattleUnit = mCaster.GetComponent<BattleUnit>();
        if (tBattleUnit != null)
        {
            //同一个房间内的箭雨  如果箭雨的房间变了 就跳转到新房间
            Room tOnRoom = GameApp.GameWorld.CurrentTown.GetRoomByWorldPosition(tBattleUnit.AttackPoint.transform.position);
            if (tOnRoom != mCurrentRoom && tOnRoom != null)
            {
                mCurrentRoom = tOnRoom;
                // Targets are chosen from the room's rows and columns, not from a radius.
                List<AttackTarget> tempTarget = SelectSplashTargets(tOnRoom.Rows, tOnRoom.Columns);
                if (tempTarget != null && !mCaster.gameObject.GetComponent<BattleUnit>().isFreezing)
                {//创建箭雨
                    // One splash hit around the caster per room entry when any target is found in
                    // the room.
                    for (int i = 0; i < tempTarget.Count; i++)
                    {

                        // The check is on mTarget, not on the listed entry, so an immune mTarget
                        // makes every pass continue and the room gets no damage.
                        if (mTarget.battleUnit.Type == BattleUnitType.Monster)
                        {
                            if (mTarget.MonsterAbilityReduceDamage(mTarget.monster))
                            {
                                //攻击无效果
                                continue;
                            }
                            else
                            {
                                DamageOnSplashTargets(tBattleUnit.AttackPoint.transform.position, Template.DamageRadius, 0);
                            }
                        }
                        else
                        {
                            DamageOnSplashTargets(tBattleUnit.AttackPoint.transform.position, Template.DamageRadius, 0);
                        }
                        // Stops after the first entry, so a room is hit once however many targets
                        // it has.
                        break;
                    }
                }
            }
        }
    }
    public override void DoStop()
    {
        GoToStage(AttackStage.None);
    }

}
