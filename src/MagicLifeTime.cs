/*
 * Limits how long a unit lives and undoes its freeze when that time is over. While the battle is
 * running or in a replay, Update counts LiftTime down. When it reaches zero, a summoned monster
 * has AI and movement turned off, takes an overwhelming physical hit and is scheduled for
 * destruction. Once LiftTime plus TimeToDestory reaches zero, the listed effects are destroyed and
 * ReFreezing runs a single time, guarded by DoOnce. After that a summoned monster is destroyed.
 * MagicSummon attaches this component with LiftTime set to the template's existence time and
 * TimeToDestory set to 1.1.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Collections;

public class MagicLifeTime : MonoBehaviour
{
    public float LiftTime;//存活时间；
    public float TimeToDestory;//消失时间
    public bool DoOnce;
    public List<GameObject> MonsterEffect = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        DoOnce = true;
    }

    // Update is called once per frame
    void Update()
    {
        // While a settlement exists, the battle has not started and this is not a replay, the
        // countdown is paused; with no settlement it runs.
        if (GameApp.BattleSystem.Context.Settlement != null
           && !GameApp.BattleSystem.Context.IsStarted
           && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            return;
        }
        // Destroy is deferred to the end of the frame, so the rest of this Update still runs for a
        // summon that is leaving on quit.
        if (GameApp.BattleSystem.Context.VoluntarilyQuit)
        {
            GameApp.BattleSystem.Context.AttackTargetCount = 0;
            if (GetComponent<BattleUnit>().Type == BattleUnitType.Monster && GetComponent<Monster>().isSummon)
            {
                Destroy(gameObject);
            }
        }
        // Once a monster's health is at or below zero its countdown stops, so the kill block below
        // does not repeat and the delayed destroy handles removal.
        if (GetComponent<BattleUnit>().Type == BattleUnitType.Monster && GetComponent<AttackTarget>().Health <= 0)
            return;
        LiftTime -= Time.deltaTime;
        // Only summoned monsters are killed; other units just keep counting down.
        if (LiftTime <= 0 && GetComponent<BattleUnit>().Type == BattleUnitType.Monster && GetComponent<Monster>().isSummon)
        {
            GetComponent<MovementAgent>().enabled = false;
            GetComponent<AIAgent>().enabled = false;
            Damage damage = new Damage();
            damage.PhysicalDamage = 9999999f;
            damage.DeathAnim = "Death1";
            GetComponent<AttackTarget>().battleUnit.DamageExtra = 1f;
            GetComponent<AttackTarget>().CastDamage(damage, false, false);
            // Only SideB units reduce the attack target count.
            if (GetComponent<BattleUnit>().Side == BattleUnitSide.SideB)
            {
                GameApp.BattleSystem.Context.AttackTargetCount--;
            }
            StartCoroutine(DestoryMonsterDelay());
        }
        // With LiftTime 10 and TimeToDestory 1.1, the kill happens at 10 s and this cleanup starts
        // at 11.1 s.
        if (LiftTime + TimeToDestory <= 0)
        {
            if (DoOnce)
            {
                if (MonsterEffect != null && MonsterEffect.Count > 0)
                {
                    for (int i = 0; i < MonsterEffect.Count; i++)
                    {
                        Destroy(MonsterEffect[i]);
                    }
                }
                //销毁时的一些处理(如解除冻结效果等)
                ReFreezing(GetComponent<BattleUnit>());
                // The condition stays true on later frames for units that are not destroyed, so
                // the flag keeps ReFreezing from running again.
                DoOnce = false;

            }
            if (GetComponent<BattleUnit>().Type == BattleUnitType.Monster && GetComponent<Monster>().isSummon)
            {

                Destroy(gameObject);
            }

        }
    }
    /// <summary>
    /// Restores a unit after a freeze. Trap-type buildings stay off, and nothing is re-enabled once
    /// the enemy palace is destroyed or the building is upgrading. For monsters it also checks
    /// health and a live, non-replay settlement. isFreezing is cleared and animation is re-enabled
    /// whether or not AI comes back.
    /// </summary>
    public void ReFreezing(BattleUnit at)
    {

        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
        {


            Facility f = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(at.gameObject);
            Building building = f as Building;
            // The four trap build types, a destroyed enemy palace and the Upgrade state all leave
            // the building's AI as it is.
            if (at.GetComponent<AIAgent>() != null && f.FacilityTemplate.BuildType != EBuildingType.SpikeTrap
                    && f.FacilityTemplate.BuildType != EBuildingType.TarTrap && f.FacilityTemplate.BuildType != EBuildingType.Guillotine
                    && f.FacilityTemplate.BuildType != EBuildingType.CircularSaw && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed && building.BuildingState != EBuildingState.Upgrade)
            {
                if (GameApp.BattleSystem.Context.Settlement != null &&
                    GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    at.GetComponent<AIAgent>().enabled = true;
                }
                // A SwingingMace gets its AI back even in a replay or with no settlement, and its
                // laser object is shown again if hidden.
                if (f.FacilityTemplate.BuildType == EBuildingType.SwingingMace)
                {
                    at.GetComponent<AIAgent>().enabled = true;
                    if (at.GetComponent<RayContiniousAttakAI>() != null && !at.GetComponent<RayContiniousAttakAI>().LaserObj.activeSelf)
                    {
                        at.GetComponent<RayContiniousAttakAI>().LaserObj.SetActive(true);
                    }
                }
            }

            // Cleared for every building, including those whose AI stayed off.
            f.GameObject.GetComponent<BattleUnit>().isFreezing = false;
        }
        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
        {

            if (at.GetComponent<AIAgent>() != null && at.GetComponent<AttackTarget>().Health > 0 && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed
                && GameApp.BattleSystem.Context.Settlement != null
                && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                at.GetComponent<AIAgent>().enabled = true;
            }
            if (at.GetComponent<MovementAgent>() != null && !GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed
                && GameApp.BattleSystem.Context.Settlement != null
                && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                at.GetComponent<MovementAgent>().enabled = true;
            }
            if (GameApp.BattleSystem.Context.Settlement != null &&
                GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                // The recorder gets a start-move entry only in a live, non-replay battle.
                GameApp.BattleSystem.Recorder.Record_StartMove(at.GetComponent<MovementAgent>());
            }
            at.gameObject.GetComponent<BattleUnit>().isFreezing = false;
        }
        // Animation is re-enabled for both buildings and monsters.
        at.GetComponent<Animation>().enabled = true;
    }
    public IEnumerator DestoryMonsterDelay()
    {
        yield return new WaitForSeconds(2.5f);
        Destroy(gameObject);
    }
}
