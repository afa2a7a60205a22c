/*
 * Attacks targets in its own room whenever the speed timer allows. On a dragon tower, each attack
 * also creates a dragon whose creation arguments depend on the current battle type.
 */
using UnityEngine;

public class RoomAttackerAI : AIAgent
{
    public float time;

    public override void DoUpdate(float elapse)
    {
        if (AttackCount <= 0 || TargetCount <= 0)
        {
            return;
        }

        if (ProcessAttackTimes("Death1"))
        {
            return;
        }

        // The timer drops by a fixed 0.02 per frame, so targets are rescanned once every few
        // frames, counted in frames rather than seconds.
        time -= 0.02f;
        if (time <= 0)
        {
            ReduceAttackTargets(target => target == null || target.Health <= 0.0f || !IsInTheSameRoom(target) || target.battleUnit.isLostTarget);

            if (AttackTargets.Count < TargetCount)
            {
                // Flying bomb monsters are never added as new targets.
                ReplenishAttackTargets(target => target != null
                    && target.Health > 0.0f
                    && IsInTheSameRoom(target)
                    && !target.battleUnit.isLostTarget
                    && target.monster.Template.MonsterType != EMonsterType.FlyBoom);
            }

            time = 0.08f;

        }


        CumulateSpeedTime();

        if (AttackTargets.Count > 0 && TestSpeedTime())
        {
            AttackForRoomAttack(null);
            AttackTimes--;
            ClearSpeedTime();
            // Dragon creation needs the tower's dragon unit. It is skipped when the town has none.
            if(GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(this.gameObject).FacilityTemplate.BuildType ==  EBuildingType.DragonTower)
            {
                DragonCombatUnit dragon = GameApp.GameWorld.CurrentTown.GetDragonCombatUnit();
                if (dragon != null)
                {
                    ExtendFacilityTemplate template = dragon.Template;
                    int satiety = dragon.Satiety;
                    Vector2 position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);

                    // Without a settlement no dragon is made. Attacking battle types pass true.
                    // The two defense types also pass 0 and a second true. Any other type creates
                    // no dragon.
                    if(GameApp.BattleSystem.Context.Settlement != null)
                    {
                        var GET = GameApp.BattleSystem.Context.Settlement.BattleType;
                        if (GET == EBattleType.NGAttack
                        || GET == EBattleType.NpcAttack
                        || GET == EBattleType.Online
                        || GET == EBattleType.None
                        || GET == EBattleType.CastleIntrude
                        || GET == EBattleType.DomainBattle
                        || GET == EBattleType.ChallengeJim
                        || GET == EBattleType.ChallengeHeroSam
                        || GET == EBattleType.GuildInternalChallenge
                        || GET == EBattleType.WorldBoss
                        || GET == EBattleType.AttackFriend
                        )
                        {
                            GameApp.BattleSystem.CreatDragon(position, template, satiety, true);
                        }
                        else if (GET == EBattleType.NGDefense || GET == EBattleType.NpcDefense)
                        {
                            GameApp.BattleSystem.CreatDragon(position, template, satiety, true, 0, true);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Turns the Animation component back on whenever the object is enabled.
    /// </summary>
    void OnEnable()
    {
        if (!GetComponent<Animation>().enabled)
        {
            GetComponent<Animation>().enabled = true;
        }
    }
}
