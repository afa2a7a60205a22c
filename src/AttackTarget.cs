/*
 * Stores one combat unit's health, defenses, energy and loot values and applies hits to it, both
 * in a live battle and in a replay. CastDamage reduces raw damage by defense, applies hero buffs
 * and the damage multiplier, and drains ExtraHealth before Health. It then updates the blood bar,
 * records the change, feeds the settlement statistics and, at zero health, runs the monster or
 * building death handling. CastDamageForPlayback and CastDeathForPlayback apply recorded values
 * and deaths directly, with no defense math. Awake and OnDestroy keep the static Instances list in
 * step with live objects, and Start creates the blood bar and caches the components that some
 * later calls read through fields.
 */
using UnityEngine;
using System.Collections.Generic;
//单个战斗单位的数据管理
public class AttackTarget : MonoBehaviour {

    /// <summary>
    /// Each AttackTarget adds itself here in Awake and removes itself in OnDestroy, so the list
    /// holds the components whose objects have not been destroyed; the one list is shared by all
    /// units.
    /// </summary>
    public static List<AttackTarget> Instances = new List<AttackTarget>();

    /// <summary>
    /// Health as a fraction of HealthMax; the setter scales by HealthMax, so setting 0.5 with
    /// HealthMax 800 stores Health 400. Neither direction clamps the value.
    /// </summary>
    public float HealthPercent
    {
        get { return Health / HealthMax; }
        set { Health = HealthMax * value; }
    }

    /// <summary>
    /// Absorbs damage before Health in CastDamage; when a hit uses it up on a monster with
    /// isUseTech, the shield effect is switched off.
    /// </summary>
    public float ExtraHealth; //额外生命值
    /// <summary>
    /// CastDamage and CastDamageForPlayback clamp it to [0, HealthMax]; at zero or below CastDamage
    /// ignores further hits unless reBornCure is passed.
    /// </summary>
    public float Health; //单位生命值
    public float OriginalHealth; //原生命值
    /// <summary>
    /// Hero skill energy, kept in [0, 1] by SetHeroEnergy; OnMonsterDamage compares it with exactly
    /// 1, a value the clamp makes reachable.
    /// </summary>
    public float Energy; //单位魔力值
    public float Weight; //体重
    /// <summary>
    /// Subtracted from positive physical damage in CastDamage, with the result floored at zero; a
    /// negative physical value, which heals, ignores it.
    /// </summary>
    public float PhysicalDefense; //物理防御
    /// <summary>
    /// Applied to magical damage the same way as PhysicalDefense is to physical damage.
    /// </summary>
    public float MagicalDefense; //魔法防御
    public int ExperienceValue; //杀死怪物获得的经验
    /// <summary>
    /// When above zero, each positive physical hit on this unit as a building spawns a gold falling
    /// effect in OnBuildingDamage; GameApp.BattleSystem.Plunder also receives this component when a
    /// building dies.
    /// </summary>
    public int GoldAmount; //杀死可玩对象可以获得的金币数量
    public float GoldRatio; //该对象的GOLD产出系数
    /// <summary>
    /// Works like GoldAmount but spawns the Liqueur effects on building hits.
    /// </summary>
    public int MeatAmount; //杀死可玩对象可以获得的干肉数量
    public float MeatRatio;//该对象的合成材料产出系数
    public int MarcasiteAmout;//战斗胜利获得的堡垒晶石数量
    /// <summary>
    /// Filled on first read of HostAttackCaster.
    /// </summary>
    AttackCaster mAttackCaster;
    MovementAgent mHostMovementAgent;
    /// <summary>
    /// Upper bound for Health; CastDamage, the playback path and HealthPercent all read it.
    /// </summary>
    public float HealthMax; //单位最大生命值
    /// <summary>
    /// Created and parented in Start; shown only while Health is above zero and below HealthMax.
    /// </summary>
    public BloodBar mBloodbar;
    public MovementAgent movementAgent;
    /// <summary>
    /// Filled in Start from this object's BattleUnit. The target selection methods read it as
    /// b.battleUnit for buildings, and so does the summoned-monster death report in CastDamage,
    /// which otherwise uses a local of the same name.
    /// </summary>
    public BattleUnit battleUnit;
    /// <summary>
    /// Filled in Start; CastDamageForPlayback reads it when a non-hero monster reaches zero health.
    /// </summary>
    public Monster monster;

    /// <summary>
    /// Returns the AttackCaster on the same object, looked up on first use and cached in
    /// mAttackCaster; OnBuildingDeath goes through it to reach this target for door damage.
    /// </summary>
    public AttackCaster HostAttackCaster
    {
        get
        {
            // Unity's overloaded == also treats a destroyed component as null, so in that case the
            // lookup runs again.
            if (mAttackCaster == null)
                mAttackCaster = GetComponent<AttackCaster>();
            return mAttackCaster;
        }
    }

    //通过血池来控制整体血量
    public void CastDamage(Damage damage,bool isFightBack = false, bool reBornCure = false)
    {
        //战斗结束后，不做任何处理了
        if (GameApp.BattleSystem.Player.IsRunning)
            return;

        // This local lookup does not depend on Start having filled the battleUnit field. The hit
        // is dropped before any math while GameApp.BattleSystem.Player.IsRunning is true. It is
        // also dropped when a protected monster or a unit with isLostTarget takes positive
        // physical damage (heals still pass), and when the unit is already at zero health and
        // reBornCure is false.
        BattleUnit battleUnit = GetComponent<BattleUnit>();

        //如果怪物处于保护期
        if (battleUnit.Type == BattleUnitType.Monster && battleUnit.isProtected && damage.PhysicalDamage > 0)
            return;
        //如果怪物不攻击
        if (battleUnit.isLostTarget && damage.PhysicalDamage > 0)
            return;

        //如果死了 （打的时候可以受伤，转身的时候不减，重生的时候调用）
        if (Health <= 0 && !reBornCure)
            return;

        float newPhysicalDamage = damage.PhysicalDamage;
        float newPhysicalDefense = PhysicalDefense;

        float newMagicalDamage = damage.MagicalDamage;
        float newMagicalDefense = MagicalDefense;

        //最终伤害值，包括物理攻击和魔法攻击
        float deltaDamageValue;
        float realDamageValue;

        // Defense only applies to a positive component and never pushes it below zero: physical 50
        // against defense 20 gives 30, and 15 against 20 gives 0. A negative component is a heal
        // and passes through unreduced, so physical -40 stays -40.
        deltaDamageValue = damage.PhysicalDamage > 0 ? Mathf.Max(0, newPhysicalDamage - newPhysicalDefense) : newPhysicalDamage;
        // A zero magical component stays zero.
        realDamageValue = damage.MagicalDamage > 0 ? Mathf.Max(0, newMagicalDamage - newMagicalDefense) : newMagicalDamage;

        // The two results are summed into one signed value: positive drains health, negative
        // restores it, so 30 physical plus 12 magical gives 42. damageValue1 copies this sum
        // before the hero buffs, the multiplier and ExtraHealth, and the statistics use that copy.
        float curDeltaDamage = deltaDamageValue + realDamageValue;

        //保证当伤害值为0时，还能飘出伤害为0的数字
        float damageValue1 = curDeltaDamage;

        //如果此怪物是英雄
        if (battleUnit.Type == BattleUnitType.Monster)
        {
            // When the hit has a positive physical part, the whole sum, magical part included,
            // goes through HeroBuffDamageExtend for a hero monster without isIgnoreDamageBuff;
            // hits with no positive physical part skip it.
            Monster m = GetComponent<Monster>();

            if (m != null && m.Template.IsItHero && damage.PhysicalDamage > 0 && !m.isIgnoreDamageBuff)
            {
                curDeltaDamage = HeroBuffDamageExtend(m, curDeltaDamage);

                // A stone hero that also has a HeroAttackStone component then scales the buffed
                // value by its ReduceDamgage factor, so 40 with a factor of 0.5 becomes 20.
                if (m.Template.HeroType == EHeroType.Stone && GetComponent<HeroAttackStone>() != null)
                {
                    curDeltaDamage = curDeltaDamage * GetComponent<HeroAttackStone>().ReduceDamgage;
                }
            }
        }


        //增加伤害倍率
        if (curDeltaDamage > 0)
            curDeltaDamage = (int)(curDeltaDamage * battleUnit.DamageExtra);

        // By here a positive total has been multiplied by DamageExtra and truncated, so 30 with
        // DamageExtra 1.5 becomes 45; heals skip the multiplier. A zero total skips all health
        // changes, feedback and statistics below, but the world boss and death checks after this
        // block still run.
        if (curDeltaDamage != 0)
        {
            //伤害值大于生命上限就把差值赋予ExtraHurt
            if (Health - (int)curDeltaDamage > HealthMax)
            {
                // An overheal is cut to what fits. With Health 90, HealthMax 100 and a total of
                // -40, 90 - (-40) = 130 is above 100, so the recorded value becomes 90 - 100 =
                // -10.
                damageValue1 = Health - HealthMax;
            }
            //飘血伤害大于实际伤害
            if (Health - (int)curDeltaDamage < 0)
            {
                // An overkill is cut to the health that remains: Health 20 with a total of 45
                // gives 20 - 45 < 0, so the recorded value becomes 20. Both checks use the total
                // before ExtraHealth absorbs any of it.
                damageValue1 = Health;
            }

            //怪物有额外生命值先扣怪物的额外生命值
            float damageValue2 = 0;
            // ExtraHealth takes the hit first. With ExtraHealth 30 and a total of 45, damageValue2
            // = -15 and the total falls to max(0, 45 - 30) = 15. With ExtraHealth 60, damageValue2
            // is 15 and the total drops to 0.
            if (ExtraHealth > 0)
            {
                damageValue2 = ExtraHealth - curDeltaDamage;
                curDeltaDamage = curDeltaDamage > 0 ? Mathf.Max(0, curDeltaDamage - ExtraHealth) : curDeltaDamage - ExtraHealth;
            }

            // A positive remainder becomes the new ExtraHealth; otherwise ExtraHealth is zeroed.
            // Because damageValue2 starts at 0, a unit without ExtraHealth also takes the else
            // branch on every nonzero hit.
            if (damageValue2 > 0)
            {
                ExtraHealth = damageValue2;
            }
            else
            {
                ExtraHealth = 0;
                // For a monster using its tech, an active shield effect is swapped for its
                // disappear effect and the hide is recorded, so the shield visuals follow
                // ExtraHealth running out.
                if (battleUnit.Type == BattleUnitType.Monster && battleUnit.isUseTech)
                {
                    if (battleUnit.GetComponent<ShieldBuff>() != null && battleUnit.GetComponent<ShieldBuff>().EffectShield.activeSelf)
                    {
                        battleUnit.GetComponent<ShieldBuff>().EffectShield.gameObject.SetActive(false);
                        battleUnit.GetComponent<ShieldBuff>().EffectShieldDisAppear.SetActive(true);
                        GameApp.BattleSystem.Recorder.Record_ShieldShow(battleUnit.HostAttackTarget, false);
                    }
                }
            }

            //把额外扣除的血量转正
            Health -= ((int)curDeltaDamage);

            // Health dropped by the total truncated toward zero, so 15.8 removes 15 and -10.6 adds
            // 10. It is then clamped to [0, HealthMax].
            if (Health > HealthMax)
                Health = HealthMax;
            if (Health < 0)
                Health = 0;

            // The total left after ExtraHealth is recorded only when a settlement exists and the
            // battle is not a replay.
            if (GameApp.BattleSystem.Context.Settlement != null)
            {
                if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    //记录受伤消息
                    GameApp.BattleSystem.Recorder.Record_Damage(this, curDeltaDamage); 
                }
            }
            // The bar shows only while the unit is hurt but alive, so it is hidden at full health
            // and at zero.
            if (mBloodbar != null)
            {
                mBloodbar.gameObject.SetActive(Health > 0 && Health < HealthMax);
                if (GameApp.BattleSystem.Context.Settlement != null)
                {
                    // World boss buildings get their bar moved to local z 20, keeping x and y.
                    if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss && battleUnit.Type == BattleUnitType.Building)
                        mBloodbar.gameObject.transform.localPosition = new Vector3(mBloodbar.gameObject.transform.localPosition.x, mBloodbar.gameObject.transform.localPosition.y, 20);
                }
                mBloodbar.UpdateBlood((int)Health,(int)HealthMax);

                if (GameApp.BattleSystem.Context.Settlement != null)
                {
                    // The world boss palace never shows its bar. This check runs after
                    // UpdateBlood, so the hidden bar still receives the new values.
                    if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss && battleUnit.Type == BattleUnitType.Building && battleUnit.HostFacility.FacilityTemplate.BuildType == EBuildingType.Palace)
                        mBloodbar.gameObject.SetActive(false);
                }               
            }

            //目标受伤反馈
            if (battleUnit.Type == BattleUnitType.Monster)
            {
                // Hit feedback runs before the death block below. A monster reaching zero health
                // therefore gets OnMonsterDamage's immortality or rebirth calls first.
                // OnDataDamage then receives damageValue1, the capped pre-shield amount, truncated
                // to int.
                OnMonsterDamage(damage);
            }
            else if (battleUnit.Type == BattleUnitType.Building)
            {
                OnBuildingDamage(damage);
            }
            //伤害统计
            OnDataDamage(damage,(int)damageValue1);
        }

        if (battleUnit.Type == BattleUnitType.Building)
        {
            //部分建筑不直接算作胜利条件之一
            if (GameApp.BattleSystem.Context.Settlement != null)
            {
                if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
                {
                    // In world boss battles a building that reaches zero health is scored here, before
                    // the general death handling, which counts it as destroyed.
                    if (Health <= 0)
                    {
                        // The building's Facility is looked up from its GameObject and passed to
                        // the world boss score. tmp_building is its Building cast, which the
                        // palace branch hands to AddDestoryBuilding.
                        Facility tmp_facility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(battleUnit.gameObject);
                        Building tmp_building = tmp_facility as Building;
                        GameApp.BattleSystem.AddWorldBossResource_Score(tmp_facility);
                        // When the palace itself falls, 20 coin effects are spawned at random
                        // points inside the rectangle between the unit's LeftTopPoint and
                        // RightBottomPoint.
                        if (GameApp.BattleSystem.Context.Settlement != null && tmp_facility.FacilityTemplate.BuildType == EBuildingType.Palace && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
                        {
                            string strPrefabPath = "Screws";
                            for (int i = 0; i < 20; i++)
                            {
                                strPrefabPath = strPrefabPath + Random.Range(1, 4);
                                GameObject star = GameApp.InstantiatePrefab("Effect/Prefabs/" + strPrefabPath);
                                if (star != null)
                                {
                                    // Random.Range with float arguments picks a value between the
                                    // two corner coordinates, bounds included; the effect keeps
                                    // its own z.
                                    float temp_x = Random.Range(tmp_facility.GameObject.GetComponent<BattleUnit>().LeftTopPoint.transform.position.x, tmp_facility.GameObject.GetComponent<BattleUnit>().RightBottomPoint.transform.position.x);
                                    float temp_y = Random.Range(tmp_facility.GameObject.GetComponent<BattleUnit>().LeftTopPoint.transform.position.y, tmp_facility.GameObject.GetComponent<BattleUnit>().RightBottomPoint.transform.position.y);
                                    star.transform.position = new Vector3(temp_x, temp_y, star.transform.localPosition.z);
                                    star.AddComponent<CoinFx>();
                                }
                            }
                        }
                        if (tmp_facility.FacilityTemplate.BuildType == EBuildingType.Palace)
                        {
                            // The world boss palace is counted as destroyed here, refilled to full
                            // health and the method returns. The general death handling below never
                            // runs for it, so it is never destroyed.
                            //将摧毁的建筑添加到摧毁列表
                            GameApp.BattleSystem.Context.Settlement.AddDestoryBuilding(tmp_building);
                            Health = HealthMax;
                            GameApp.BattleSystem.Recorder.Record_ObjHealth(this, (int)HealthMax);
                            GlobalEvent.DispatchPalaceDestoryed();
                            return;
                        }
                    }    
                }             
            }
        }

        //目标死亡表现
        if (Health <= 0)
        {
            // Death handling, reading Health after the clamp. AI and movement are disabled first
            // so the unit stops acting.
            AIAgent ai = GetComponent<AIAgent>();
            if (ai != null)
                ai.enabled = false;
            MovementAgent ma = GetComponent<MovementAgent>();
            if (ma != null)
                ma.enabled = false;

            // Units not on SideB count toward EnemyTargetKilled. A monster with a nonzero OwnerId
            // undoes that increment and is recorded as a defense loss instead, so for it the net
            // change in the count is zero.
            if (battleUnit.Side != BattleUnitSide.SideB)
            {
                GameApp.BattleSystem.EnemyTargetKilled++;

                //处理本据点守卫英雄的死亡记录
                if (battleUnit.Type == BattleUnitType.Monster)
                {
                    Monster monster = battleUnit.GetComponent<Monster>();
                    if (monster.OwnerId != 0)
                    {//本据点守卫英雄的死亡处理
                        GameApp.BattleSystem.EnemyTargetKilled--;
                        GameApp.BattleSystem.Context.Settlement.AddDefenseLose(monster.OwnerId, monster.Template.MonsterType, 1);
                    }
                }
            }

            if (battleUnit.Type == BattleUnitType.Monster)
            {
                // SideB monster deaths decrement AttackTargetCount. A non-hero SideB monster whose
                // template id is in the settlement's expedition army also reports Death to its
                // CombatUnit, unless it was created with isPropCreat.
                if (battleUnit.Side == BattleUnitSide.SideB)
                {
                    GameApp.BattleSystem.Context.AttackTargetCount--;
                    if (battleUnit.Type == BattleUnitType.Monster)
                    {
                        int tmp_id = battleUnit.GetComponent<Monster>().Template.TemplateID;
                        if (GameApp.BattleSystem.Context.Settlement != null)
                        {
                          
                            //召唤师召唤的怪物id
                            if (battleUnit.GetComponent<Monster>().Template.IsItHero == false)
                            {
                                if (GameApp.BattleSystem.Context.Settlement.ExpeditionsArmy.ContainsKey(ECombatUnitType.Monster))
                                {
                                    Dictionary<int, CombatUnit> tmp_combatUnitDic4 = GameApp.BattleSystem.Context.Settlement.ExpeditionsArmy[ECombatUnitType.Monster];
                                    if (tmp_combatUnitDic4 != null)
                                    {                             
                                        if (tmp_combatUnitDic4.ContainsKey(tmp_id))
                                        {
                                            if (!gameObject.GetComponent<Monster>().isPropCreat)
                                            {
                                                //因为死亡动画有时是两段播放的，防止Animation回调了两次
                                                if (!GameApp.BattleSystem.MonsterDic.ContainsKey(gameObject.GetInstanceID()))
                                                {
                                                    // MonsterDic is keyed by the GameObject's instance
                                                    // id. A second call for the same object finds the
                                                    // key and skips Death, so each object's death is
                                                    // reported once.
                                                    GameApp.BattleSystem.MonsterDic.Add(gameObject.GetInstanceID(), 1);
                                                    // The battleUnit read here is the field Start
                                                    // filled, not the local of the same name.
                                                    tmp_combatUnitDic4[tmp_id].Death(gameObject.GetComponent<AttackTarget>().battleUnit);
                                                }                                                                                              
                                            }
                                        }
                                    }                                                                        
                                }
                            }
                        }                                          
                    }
                }

                // OnMonsterDeath runs for any dead monster of either side, after the side-specific
                // counters.
                Monster monster = GetComponent<Monster>();
                OnMonsterDeath(monster,damage);
            }
            else if (battleUnit.Type == BattleUnitType.Building)
            {
                // Buildings run their kill bookkeeping (tasks, loot, destroy percent, palace)
                // before the visual destruction further down.
                OnBuildingDeath(battleUnit.HostAttackTarget);
            }

            // Buildings always record Death1; monsters use damage.DeathAnim when it is not null or
            // empty. The death record stores this name.
            string deathAnimation = "Death1";
            if (battleUnit.Type == BattleUnitType.Monster)
            {
                if (!string.IsNullOrEmpty(damage.DeathAnim))
                    deathAnimation = damage.DeathAnim;
                //获得死亡动画上的特效
                Monster monster = GetComponent<Monster>();
                if (monster != null)
                {
                    //如果怪物死于基兰城的DOT
                    if (damage.DamageCaster != null && damage.DamageCaster.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
                    {
                        // A killing blow from a building caster passes that building's FacilityId
                        // to ZumaDamageUp, along with the caster and this monster.
                        int idTemp = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(damage.DamageCaster.gameObject).FacilityId;

                        BufferManager.GetInstance().ZumaDamageUp(idTemp, damage.DamageCaster,monster);
                    }

                    // The effect and the sound are chosen from damage.DeathAnim directly, not from
                    // the defaulted deathAnimation.
                    monster.PlayDeathFx(damage.DeathAnim, false);
                    monster.PlayDeathSound(damage.DeathAnim);
                    // Present monsters and the harpy hero hide their child named Charactershadow
                    // when it exists.
                    if (monster.Template.MonsterType == EMonsterType.Present || monster.Template.HeroType == EHeroType.Harpy)
                    {
                        GameObject go = XUtility.FindGameObjectInChildren(monster.gameObject, "Charactershadow");
                        if (go != null)
                            go.SetActive(false);
                    }

                    // Children named Horror1 to Horror5 are searched at any depth and hidden, and
                    // absent ones are skipped. Each name is looked up twice, once to test and once
                    // to hide.
                    for (int i = 1; i <= 5; i++)
                    {
                        if (XUtility.FindGameObjectInChildrenRecursively(monster.gameObject, "Horror" + i) != null)
                        {
                            XUtility.FindGameObjectInChildrenRecursively(monster.gameObject, "Horror" + i).gameObject.SetActive(false);
                        }
                    }

                    // The same happens for Swirl1 to Swirl7, since the loop bound is i < 8.
                    for (int i = 1; i < 8; i++)
                    {
                        if (XUtility.FindGameObjectInChildrenRecursively(gameObject, "Swirl" + i) != null)
                        {
                    XUtility.FindGameObjectInChildrenRecursively(gameObject, "Swirl" + i).gameObject.SetActive(false);
                        }
                    }

                    // A dying FerventWizard hides all three shield effects and clears StartSymbol
                    // so the shield can appear again.
                    if (monster.Template.MonsterType == EMonsterType.FerventWizard && monster.GetComponent<ShieldBuff>() != null)
                    {
                        monster.GetComponent<ShieldBuff>().EffectShield.SetActive(false);
                        monster.GetComponent<ShieldBuff>().EffectShieldAppear.SetActive(false);
                        monster.GetComponent<ShieldBuff>().EffectShieldDisAppear.SetActive(false);
                        //修改标记，出现护盾后再次出现护盾
                        monster.GetComponent<ShieldBuff>().StartSymbol = false;
                    }
                }            
            }
            else if (battleUnit.Type == BattleUnitType.Building)
            {
                // A Facility that is not a Building makes the cast give null and skips this block,
                // so it gets no visual destruction here.
                Facility facility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(gameObject);
                Building building = facility as Building;//因为Palace不是Building所以要转类型
                if (building != null)
                {
                    // Destroy runs first. Then world boss battles count the building in
                    // NormalBuildingDestoryNum, the settlement lists it as destroyed, its death
                    // sound plays and the GameObject is deactivated.
                    building.Destroy();
                    //攻城掠地界面数据显示
                    if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
                    {
                        GameApp.BattleSystem.Context.NormalBuildingDestoryNum++;
                    }
                    //将摧毁的建筑添加到摧毁列表
                    GameApp.BattleSystem.Context.Settlement.AddDestoryBuilding(building);

                    building.PlayDeathSound(damage.DeathAnim);
                    //为了处理寸土不让action和建筑物模块的action冲突问题，将GameObject设为不可见，播完子弹特效后再设置回来
                    gameObject.SetActive(false);
                }
            }
            if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                //记录死亡消息
                GameApp.BattleSystem.Recorder.Record_Death(this, deathAnimation);
            }
        }
    }

    

    //处理战斗回放下的攻击力值表现
    public void CastDamageForPlayback(float damageValue)
    {
          // Applies a replayed health change with no defenses, buffs, ExtraHealth or death
          // handling. The value is subtracted as given and clamped to [0, HealthMax], so a
          // negative value heals; Health 100 with a value of 35 leaves 65.
          Health -= damageValue;

        if (Health > HealthMax)
            Health = HealthMax;
        if (Health < 0)
            Health = 0;

        // 飘血
        if (mBloodbar != null)
        {
            // The blood bar handling matches CastDamage, but the world boss checks read
            // GameApp.BattleSystem.ReplayBattleTpye instead of the settlement.
            mBloodbar.gameObject.SetActive(Health > 0 && Health < HealthMax);
            if (GameApp.BattleSystem.ReplayBattleTpye == EBattleType.WorldBoss)
            {
                if(battleUnit.Type == BattleUnitType.Building)
                    mBloodbar.gameObject.transform.localPosition = new Vector3(mBloodbar.gameObject.transform.localPosition.x, mBloodbar.gameObject.transform.localPosition.y,20);
            }
            mBloodbar.UpdateBlood((int)Health,(int)HealthMax);
            if (GameApp.BattleSystem.ReplayBattleTpye == EBattleType.WorldBoss)
            {
                if (battleUnit.Type == BattleUnitType.Building && battleUnit.HostFacility.FacilityTemplate.BuildType == EBuildingType.Palace)
                {
                    mBloodbar.gameObject.SetActive(false);
                }
            }
                 
        }

        // Feedback plays only for positive values: a monster bleeds, and a building cross-fades
        // into Hurt once.
        BattleUnit unit = GetComponent<BattleUnit>();
         //目标受伤反馈
        if (unit.Type == BattleUnitType.Monster)
        {
            Monster bleedMonster = GetComponent<Monster>();

            if (bleedMonster != null)
            {
                if (damageValue > 0)
                {
                    bleedMonster.PlayBleedFx();
                }
            }
        }
        else if (unit.Type == BattleUnitType.Building)
        {
            GetComponent<Animation>().wrapMode = WrapMode.Once;
            if (damageValue > 0)
            {
                GetComponent<Animation>().CrossFadeQueued("Hurt", 0.4f, QueueMode.PlayNow);
            }        
        }

        // On reaching zero health a hero gets HeroImmortal once, guarded by mIsHeroImm. A non-hero
        // gets GhostReBorn on each call that finds it at zero, using the monster field filled in
        // Start.
        if (unit.Type == BattleUnitType.Monster)
        {
            Monster m = GetComponent<Monster>();
            if (m.Template.IsItHero)
            {
                //重连，英雄叠加不死buf
                if (GetComponent<AttackTarget>().Health <= 0 && !m.mIsHeroImm)
                {
                    m.mIsHeroImm = true;
                    BufferManager.GetInstance().HeroImmortal(m);
                }
            }
            else
            {
                if (GetComponent<AttackTarget>().Health <= 0)
                {
                    BufferManager.GetInstance().GhostReBorn(monster.BattleUnitComp.Side, monster.AttackTargetComp);
                }
            }
        }
    }

    //处理战斗回放下的死亡表现
    public void CastDeathForPlayback(string deathAnim)
    {
        // Plays a recorded death. A monster stops moving and cross-fades into the given clip,
        // which ClampForever holds on its last frame; its GameObject is destroyed five seconds
        // later.
        BattleUnit battleUnit = GetComponent<BattleUnit>();
        if (battleUnit.Type == BattleUnitType.Monster)
        {
            Monster monster = GetComponent<Monster>();
            if (monster != null)
            {
                monster.GetComponent<MovementAgent>().enabled = false;  //不再移动
                monster.GetComponent<Animation>().wrapMode = WrapMode.ClampForever;
                monster.GetComponent<Animation>().CrossFade(deathAnim);
                Destroy(monster.gameObject, 5);
            }
        }
        else if (battleUnit.Type == BattleUnitType.Building)
        {
            Facility facility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(gameObject);
            Building building = facility as Building;//因为Palace不是Building所以要转类型
            // A Building is destroyed and hidden. The palace flags all buildings as destroyed and
            // sets DestoryPercent to 1; any other building removes its DestroyWeight from
            // AliveWightNum and recomputes the percent.
            if (building != null)
            {
                building.Destroy();
                gameObject.SetActive(false);

                if (facility.FacilityTemplate.BuildType == EBuildingType.Palace)
                {
                    CommonSettings.DestoryAllBuildings = true;
                    GameApp.BattleSystem.Context.IsEnemyPalaceDestroyed = true;
                    //复现寸土不让就是没事播放死亡动画  
                    GameApp.BattleSystem.Context.DestoryPercent = 1f;
                }
                else
                {
                    //复现寸土不让 血量是累计beidamage计算的要使用战斗内实际权重值计算
                    GameApp.BattleSystem.Context.AliveWightNum -= GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(gameObject).FacilityTemplate.DestroyWeight;
                    // The percent destroyed is 1 minus the surviving weight share. With
                    // AllWightNum 200 and AliveWightNum 150, losing a building of weight 30 leaves
                    // 120 and gives 1 - 120/200 = 0.4. The float cast keeps the fraction, and the
                    // result is capped at 1.
                    GameApp.BattleSystem.Context.DestoryPercent = 1 - (float)GameApp.BattleSystem.Context.AliveWightNum / GameApp.BattleSystem.Context.AllWightNum;
                    if (GameApp.BattleSystem.Context.DestoryPercent > 1)
                        GameApp.BattleSystem.Context.DestoryPercent = 1;
                }
            }
        }
    }


    /// <summary>
    /// Registers this component in Instances when the object awakes, before Start, so it can be
    /// found before its blood bar exists.
    /// </summary>
    private void Awake()
    {
        // 记录本脚本挂载的战斗物体
        Instances.Add(this);
    }

    // Use this for initialization
    private void Start()
    {
        // Creates this unit's blood bar, passing whether the unit is on SideB, parents it to the
        // HeadPoint at zero offset and hides it until a hit leaves health between zero and full.
        // The same Start fills the movementAgent, battleUnit and monster fields that other methods
        // read.
        BattleUnit battleUnit = GetComponent<BattleUnit>();
        // 创建飘血的预设
        mBloodbar = GameApp.BattleSystem.Assist.InitBloodBar(battleUnit.Side == BattleUnitSide.SideB);
        // 飘血挂靠的节点
        mBloodbar.transform.parent = battleUnit.HeadPoint.transform;
        mBloodbar.transform.localPosition = Vector3.zero;
        mBloodbar.gameObject.SetActive(false);

        movementAgent = GetComponent<MovementAgent>();
        this.battleUnit = GetComponent<BattleUnit>();
        monster = GetComponent<Monster>();
    }

    // Update is called once per frame
    private void Update()
    {
        // 怪物飘血不跟随怪物方向
        if (mBloodbar != null)
        {
            // Keeps the sign of the bar's x scale equal to this unit's while keeping its size. A
            // unit mirrored with localScale.x -2 gets a bar with negative x too, which cancels the
            // flip when the bar inherits this transform's scale.
            Vector3 tMonsterScale = mBloodbar.transform.localScale;
            // 把绝对值加进去
            tMonsterScale.x = transform.localScale.x >= 0 ? Mathf.Abs(tMonsterScale.x) : -Mathf.Abs(tMonsterScale.x);

            mBloodbar.transform.localScale = tMonsterScale;
        }
    }

    /// <summary>
    /// Removes this component from Instances so the static list drops destroyed units.
    /// </summary>
    private void OnDestroy() //游戏物体被销毁时自动调用的方法，类似于析构函数，他处理游戏对象被卸载时的工作。你的对象可能会被卸载因为场景切换或者被手动销毁。
    {
        Instances.Remove(this);
    }

    /// <summary>
    /// Reacts to a hit on a monster. Only hits with a positive physical or magical part do
    /// anything, so pure heals are ignored; each such hit plays the bleed effect.
    /// </summary>
    private void OnMonsterDamage(Damage damage)
    {
        Monster monster = GetComponent<Monster>();
        if (monster != null)
        {
            if (damage.MagicalDamage > 0 || damage.PhysicalDamage > 0)
            {
                monster.PlayBleedFx();

                // A hero at exactly full energy (1) whose ReleaseSkillRules is 3 casts its skill
                // automatically. Its energy then drops to 0 and the cast is recorded with the same
                // mode number.
                if (monster.Template.IsItHero)
                {
                    //满魔技的英雄受伤后自动释放技能
                    if (GetComponent<AttackTarget>().Energy == 1 && GetComponent<Monster>().Template.ExtendTemplate.ReleaseSkillRules == 3)
                    {
                        // In these attack battle types only SideA heroes auto cast, with mode 1.
                        if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Online || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle ||
                           GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcAttack || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.CastleIntrude ||
                           GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeJim || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeHeroSam ||
                           GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.GuildInternalChallenge ||
                           GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.AttackFriend)
                        {
                            if (GetComponent<BattleUnit>().Side == BattleUnitSide.SideA)
                            {
                                GameApp.BattleSystem.CheckSkillTypeAndAddSkill(GetComponent<Monster>(), 1); //1代表英雄自动释放
                                GetComponent<AttackTarget>().SetHeroEnergy(0);
                                GameApp.BattleSystem.Recorder.RecordHeroSkill(GetComponent<Monster>().Template.HeroType, 1);
                            }
                        }
                        //防守方被打时自动释放技能
                        if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NGDefense || (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcDefense && GetComponent<BattleUnit>().Side == BattleUnitSide.SideB))
                        {
                            // Defense battles use mode 2: NGDefense heroes of either side,
                            // NpcDefense heroes only on SideB. Neither battle type is in the list
                            // above, so a hit never triggers both casts.
                            GameApp.BattleSystem.CheckSkillTypeAndAddSkill(GetComponent<Monster>(), 2); //2代表防守方自动释放
                            GetComponent<AttackTarget>().SetHeroEnergy(0);
                            GameApp.BattleSystem.Recorder.RecordHeroSkill(GetComponent<Monster>().Template.HeroType, 2);
                        }
                    }

                    //处理英雄重连时设置Hero的Health
                    if(GameApp.BattleSystem.Context.Settlement != null)
                    {
                        // Outside replays a hero already at zero health gets HeroImmortal once,
                        // guarded by mIsHeroImm.
                        if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                        {
                            if (GetComponent<AttackTarget>().Health <= 0)
                            {
                                if (!monster.mIsHeroImm)
                                {
                                    monster.mIsHeroImm = true;
                                    BufferManager.GetInstance().HeroImmortal(monster);
                                }
                            }
                        }
                    }
                }
                else//普通怪物
                {
                    // Outside replays a non-hero at zero health triggers GhostReBorn for its side;
                    // this happens before CastDamage's death block.
                    if (GameApp.BattleSystem.Context.Settlement != null)
                    {
                        if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                        {
                            if (GetComponent<AttackTarget>().Health <= 0)
                            {
                                BufferManager.GetInstance().GhostReBorn(monster.BattleUnitComp.Side, monster.AttackTargetComp);
                            }
                        }
                    }
                }
            }
        }
    }

    //挨打的数据统计
    private void OnDataDamage(Damage damage, int damageValue)
    {
        // Adds a hit to the settlement statistics, keyed by the caster's Template.Type. Positive
        // values count as damage, and zero or negative values as healing. Nothing happens without
        // a caster, when the caster has no Monster, or when there is no settlement.
        if (damage.DamageCaster == null)
            return;

        Monster attacker = damage.DamageCaster.GetComponent<Monster>();
        if (attacker != null && GameApp.BattleSystem.Context.Settlement != null)
        {
            if (GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
            {
                // For a monster target, hero casters add to the hero damage or heal totals and
                // other casters to the soldier ones. Each dictionary entry is created on first use
                // and then accumulated.
                if (attacker.Template.IsItHero)
                {
                    if (damageValue > 0)
                    {
                        if (GameApp.BattleSystem.Context.Settlement.UseHeroDamageTotal.ContainsKey(attacker.Template.Type))
                        {
                            GameApp.BattleSystem.Context.Settlement.UseHeroDamageTotal[attacker.Template.Type] += Mathf.Abs(damageValue);
                        }
                        else
                        {
                            GameApp.BattleSystem.Context.Settlement.UseHeroDamageTotal.Add(attacker.Template.Type, damageValue);
                        }
                        //防守方英雄受击总次数
                        if (attacker.GetComponent<BattleUnit>().Side != BattleUnitSide.SideB)
                        {
                            // Hero casters not on SideB also add one to EnemyHeroTotalDamageCount1
                            // for each positive hit.
                            if (GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageCount1.ContainsKey(attacker.Template.Type))
                            {
                                GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageCount1[attacker.Template.Type] += 1;
                            }
                            else
                            {
                                GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageCount1.Add(attacker.Template.Type, 1);
                            }
                        }                     
                    }
                    else //加血量
                    {
                        // Hero heal totals store the absolute value, so a value of -10 adds 10; a
                        // zero value still creates an entry of 0.
                        if (GameApp.BattleSystem.Context.Settlement.UseHeroTotalHealHP.ContainsKey(attacker.Template.Type))
                        {
                            GameApp.BattleSystem.Context.Settlement.UseHeroTotalHealHP[attacker.Template.Type] += Mathf.Abs(damageValue);
                        }
                        else
                        {
                            GameApp.BattleSystem.Context.Settlement.UseHeroTotalHealHP.Add(attacker.Template.Type, Mathf.Abs(damageValue));
                        }
                    }
                }
                else //不是英雄
                {
                    if (damageValue > 0)
                    {
                        if (GameApp.BattleSystem.Context.Settlement.UseSoldiersDamageTotal.ContainsKey(attacker.Template.Type))
                        {
                            GameApp.BattleSystem.Context.Settlement.UseSoldiersDamageTotal[attacker.Template.Type] += Mathf.Abs(damageValue);
                        }
                        else
                        {
                            GameApp.BattleSystem.Context.Settlement.UseSoldiersDamageTotal.Add(attacker.Template.Type, damageValue);
                        }
                    }
                    else //加血量
                    {
                        if (GameApp.BattleSystem.Context.Settlement.UseSoldiersTotalHealHP.ContainsKey(attacker.Template.Type))
                        {
                            GameApp.BattleSystem.Context.Settlement.UseSoldiersTotalHealHP[attacker.Template.Type] += Mathf.Abs(damageValue);
                        }
                        else
                        {
                            GameApp.BattleSystem.Context.Settlement.UseSoldiersTotalHealHP.Add(attacker.Template.Type, damageValue);
                        }
                    }
                }

                //伤害发起方的数据统计
                if (damage.DamageCaster != null && damage.DamageCaster.GetComponent<Monster>() != null)
                {
                    // Caster-side stats are kept only for SideB casters. Positive values add to
                    // the attack total and raise the attack count by one; other values add to the
                    // add-health total.
                    Monster m = damage.DamageCaster.GetComponent<Monster>();
                    if (m.Template.IsItHero)
                    {
                        if (m.GetComponent<BattleUnit>().Side == BattleUnitSide.SideB)
                        {
                            if (damageValue > 0)
                            {
                                //英雄伤害总量
                                if (GameApp.BattleSystem.Context.Settlement.UseHeroAttackTotal1.ContainsKey(m.Template.Type))
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseHeroAttackTotal1[m.Template.Type] += Mathf.Abs(damageValue);
                                }
                                else
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseHeroAttackTotal1.Add(m.Template.Type, damageValue);
                                }
                                //英雄攻击总次数
                                if (GameApp.BattleSystem.Context.Settlement.UseHeroAttackCount1.ContainsKey(m.Template.Type))
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseHeroAttackCount1[m.Template.Type] += 1;
                                }
                                else
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseHeroAttackCount1.Add(m.Template.Type, 1);
                                }
                            }
                            else
                            {
                                //英雄补血总量
                                if (GameApp.BattleSystem.Context.Settlement.UseHeroAddHealthTotal.ContainsKey(m.Template.Type))
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseHeroAddHealthTotal[m.Template.Type] += Mathf.Abs(damageValue);
                                }
                                else
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseHeroAddHealthTotal.Add(m.Template.Type, damageValue);
                                }
                            }
                        }                  
                    }
                    else
                    {
                        if (m.GetComponent<BattleUnit>().Side == BattleUnitSide.SideB)
                        {
                            if (damageValue > 0)
                            {
                                //小兵伤害总量
                                if (GameApp.BattleSystem.Context.Settlement.UseSoldiersAttackTotal.ContainsKey(m.Template.Type))
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseSoldiersAttackTotal[m.Template.Type] += Mathf.Abs(damageValue);
                                }
                                else
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseSoldiersAttackTotal.Add(m.Template.Type, damageValue);
                                }
                                //小兵攻击总次数
                                if (GameApp.BattleSystem.Context.Settlement.UseSoldiersAttackCount.ContainsKey(m.Template.Type))
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseSoldiersAttackCount[m.Template.Type] += 1;
                                }
                                else
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseSoldiersAttackCount.Add(m.Template.Type, 1);
                                }
                            }
                            else
                            {
                                //小兵补血总量
                                if (GameApp.BattleSystem.Context.Settlement.UseSoldiersAddHealthTotal.ContainsKey(m.Template.Type))
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseSoldiersAddHealthTotal[m.Template.Type] += Mathf.Abs(damageValue);
                                }
                                else
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseSoldiersAddHealthTotal.Add(m.Template.Type, damageValue);
                                }
                            }
                        }                  
                    }
                }
            }
            else
            {
                // A target that is not a monster, such as a building, feeds only the SideB caster
                // stats; these branches match the caster-side ones above.
                if (damage.DamageCaster != null && damage.DamageCaster.GetComponent<Monster>() != null)
                {
                    Monster m = damage.DamageCaster.GetComponent<Monster>();
                    if (m.Template.IsItHero)
                    {
                        if (m.GetComponent<BattleUnit>().Side == BattleUnitSide.SideB)
                        {
                            if (damageValue > 0)
                            {
                                //英雄伤害总量
                                if (GameApp.BattleSystem.Context.Settlement.UseHeroAttackTotal1.ContainsKey(m.Template.Type))
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseHeroAttackTotal1[m.Template.Type] += Mathf.Abs(damageValue);
                                }
                                else
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseHeroAttackTotal1.Add(m.Template.Type, damageValue);
                                }
                                //英雄攻击总次数
                                if (GameApp.BattleSystem.Context.Settlement.UseHeroAttackCount1.ContainsKey(m.Template.Type))
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseHeroAttackCount1[m.Template.Type] += 1;
                                }
                                else
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseHeroAttackCount1.Add(m.Template.Type, 1);
                                }
                            }
                            else
                            {
                                //英雄补血总量
                                if (GameApp.BattleSystem.Context.Settlement.UseHeroAddHealthTotal.ContainsKey(m.Template.Type))
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseHeroAddHealthTotal[m.Template.Type] += Mathf.Abs(damageValue);
                                }
                                else
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseHeroAddHealthTotal.Add(m.Template.Type, damageValue);
                                }
                            }
                        }                    
                    }
                    else
                    {
                        if (m.GetComponent<BattleUnit>().Side == BattleUnitSide.SideB)
                        {
                            if (damageValue > 0)
                            {
                                //小兵伤害总量
                                if (GameApp.BattleSystem.Context.Settlement.UseSoldiersAttackTotal.ContainsKey(m.Template.Type))
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseSoldiersAttackTotal[m.Template.Type] += Mathf.Abs(damageValue);
                                }
                                else
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseSoldiersAttackTotal.Add(m.Template.Type, damageValue);
                                }
                                //小兵攻击总次数
                                if (GameApp.BattleSystem.Context.Settlement.UseSoldiersAttackCount.ContainsKey(m.Template.Type))
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseSoldiersAttackCount[m.Template.Type] += 1;
                                }
                                else
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseSoldiersAttackCount.Add(m.Template.Type, 1);
                                }
                            }
                            else
                            {
                                //小兵补血总量
                                if (GameApp.BattleSystem.Context.Settlement.UseSoldiersAddHealthTotal.ContainsKey(m.Template.Type))
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseSoldiersAddHealthTotal[m.Template.Type] += Mathf.Abs(damageValue);
                                }
                                else
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseSoldiersAddHealthTotal.Add(m.Template.Type, damageValue);
                                }
                            }
                        }                  
                    }
                }
            }
        }
    }

    //建筑受伤
    private void OnBuildingDamage(Damage damage)
    {
        // Building hit feedback, only for positive physical damage. The animation plays once:
        // after a voluntary quit the building returns to Stand, a SwingingMace plays Hurt at once,
        // and any other building cross-fades into Hurt over 0.4 seconds.
        if (damage.PhysicalDamage <= 0)
            return;
        GetComponent<Animation>().wrapMode = WrapMode.Once;
        if(GameApp.BattleSystem.Context.VoluntarilyQuit)
        {
            GetComponent<Animation>().Play("Stand");
        }
        else
        {
            Facility facility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(gameObject);

            if (facility.FacilityTemplate.BuildType == EBuildingType.SwingingMace)
            {
                GetComponent<Animation>().Play("Hurt");
            }
            else
            {
                GetComponent<Animation>().CrossFadeQueued("Hurt", 0.4f, QueueMode.PlayNow);
            }
        }
       

        //已破坏建筑物的黄金（金币）掉落表现
        if (GoldAmount > 0)
        {
            //加载雨滴效果
            string strPrefabPath = "Goldwine";
            // Random.Range with int arguments excludes the upper bound, so the effect name gets a
            // suffix of 1, 2 or 3. The effect is placed 5 units below the HeadPoint.
            strPrefabPath = strPrefabPath  + Random.Range(1, 4);
            GameObject gold = GameApp.InstantiatePrefab("Effect/Prefabs/" + strPrefabPath);
            if (gold != null)
            {
                    gold.transform.position = GetComponent<BattleUnit>().HeadPoint.transform.position + new Vector3(0, -5, 0);
                    gold.AddComponent<CoinFx>();
            }
        }

        if (MeatAmount > 0)
        {
            //加载雨滴效果
            string strPrefabPath = "Liqueur";
            // Meat uses the same pattern with the Liqueur effects.
            strPrefabPath = strPrefabPath + Random.Range(1, 4);
            GameObject meat = GameApp.InstantiatePrefab("Effect/Prefabs/" + strPrefabPath);
            if (meat != null)
            {
                meat.transform.position = GetComponent<BattleUnit>().HeadPoint.transform.position + new Vector3(0, -5, 0);
                meat.AddComponent<CoinFx>();
            }
        }

        //修改占领皇宫标记
        BattleUnit battleUint = GetComponent<BattleUnit>();
        // A building whose template id matches the town palace's template counts as the palace.
        // The damaged flag is set, and PalaceDamagedAction fires on each such hit, not only the
        // first.
        if (battleUint.TemplateId == GameApp.GameWorld.CurrentTown.Palace.FacilityTemplate.TemplateID)
        {
            if (!GameApp.BattleSystem.IsEnemyPalaceDamaged)
            {
                GameApp.BattleSystem.IsEnemyPalaceDamaged = true;
            }
            if (GameApp.BattleSystem.PalaceDamagedAction != null)
            {
                GameApp.BattleSystem.PalaceDamagedAction(); //触发击中皇宫的事件
            }
        }
    }

    //怪物死亡回调
    private void OnMonsterDeath(Monster monster,Damage damage)
    {
        // Death side effects through BufferManager: heroes trigger HeroDeathAttack, other monsters
        // call MonsterDeathAddHelthToHero, and any monster triggers ShamanSummonMonster for its
        // side.
        if (monster.Template.IsItHero)
        {
            BufferManager.GetInstance().HeroDeathAttack(monster);
        }
        else
        {
            BufferManager.GetInstance().MonsterDeathAddHelthToHero(monster);
            // A Pumpkin using its tech hands PumkinJackDamageRangeUp the units not on its side
            // within 20 units of its AttackPoint, plus the buildings near its room and the eight
            // rooms around it.
            if(monster.Template.MonsterType == EMonsterType.Pumpkin && monster.BattleUnitComp.isUseTech)
            {
                Room room = GameApp.GameWorld.CurrentTown.GetRoomByLocation(monster.BattleUnitComp.PosR, monster.BattleUnitComp.PosC);
                List<AttackTarget> tmp_List = SelectRangeTargets(monster.BattleUnitComp.AttackPoint.transform.position, 20, monster.BattleUnitComp.Side,Get9RoomList(room));
                BufferManager.GetInstance().PumkinJackDamageRangeUp(monster,EMonsterType.Pumpkin, tmp_List);
            }       
        }
        BufferManager.GetInstance().ShamanSummonMonster(monster.BattleUnitComp.Side, monster.AttackTargetComp);
    }

    /// <summary>
    /// Building kill bookkeeping called from CastDamage's death block. In the listed battle types
    /// the kill adds task points both for the facility type and for any building.
    /// </summary>
    private void OnBuildingDeath(AttackTarget target)
    {
        if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Online || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle ||
             GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.CastleIntrude || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeJim ||
             GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeHeroSam || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.GuildInternalChallenge
             || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.AttackFriend)
        {
            //统计建筑摧毁数量
            GameApp.TaskSystem.AddPoint(ETaskType.DestroyBuilding, GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(gameObject).FacilityTemplate.Type, 1);
            GameApp.TaskSystem.AddPoint(ETaskType.DestroyAnyBuilding, 0, 1);
        }
        //夺宝奇兵门破坏，修改开门状态
        if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.BuildType == EBuildingType.Door)
        {
            // A destroyed Door passes its FacilityId to DoorRangeDamage together with this target,
            // reached through its own AttackCaster.
            int id = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityId;
            BufferManager.GetInstance().DoorRangeDamage(HostAttackCaster.HostAttackTarget, id);
        }
        //战利品掉落
        GameApp.BattleSystem.Plunder(this);

        //用于统计摧毁百分比
        GameApp.BattleSystem.Context.AliveWightNum -= GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(gameObject).FacilityTemplate.DestroyWeight;
        // Plunder has just run with this component. The facility's DestroyWeight now leaves the
        // alive weight and DestoryPercent is recomputed as in CastDeathForPlayback, capped at 1.
        GameApp.BattleSystem.Context.DestoryPercent = 1 - (float)GameApp.BattleSystem.Context.AliveWightNum / GameApp.BattleSystem.Context.AllWightNum;

        if (GameApp.BattleSystem.Context.DestoryPercent > 1)
            GameApp.BattleSystem.Context.DestoryPercent = 1;

        GameApp.BattleSystem.EnemyBuildingKilled++;

        // DestoryPalace runs only while IsEnemyPalaceDestroyed is false, and only for the building
        // that matches the palace template id.
        if (!GameApp.BattleSystem.IsEnemyPalaceDestroyed)
        {
            BattleUnit tBattleUnit = GetComponent<BattleUnit>();
            if (tBattleUnit.TemplateId == GameApp.GameWorld.CurrentTown.Palace.FacilityTemplate.TemplateID)
            {
                GameApp.BattleSystem.DestoryPalace();
            }
        }
        //震动效果播放
        Facility facility = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(gameObject);
        // A nonzero ShakeID adds an XShake to the shake camera and copies the time length, range,
        // frequency and damping of that shake level.
        if (facility.FacilityTemplate.ShakeID != 0)
        {
            ShakeInfo.shakeInfo.CameraObj.AddComponent<XShake>();
            XShake shakeCom = ShakeInfo.shakeInfo.CameraObj.GetComponent<XShake>();
            shakeCom.TimeLength = ShakeInfo.GetShakeLevelInfo(facility.FacilityTemplate.ShakeID).TimeLength;
            shakeCom.ShakeRange = ShakeInfo.GetShakeLevelInfo(facility.FacilityTemplate.ShakeID).ShakeRange;
            shakeCom.Frequency = ShakeInfo.GetShakeLevelInfo(facility.FacilityTemplate.ShakeID).Frequency;
            shakeCom.Damping = ShakeInfo.GetShakeLevelInfo(facility.FacilityTemplate.ShakeID).Damping;
        }
    }

    //-------------------------3068英雄塔格斯被动技能  免疫一定概率的伤害开始---------------------

    //buff技能的伤害值免疫  四种情况  三种英雄都不会直接在HP上扣血
    public float HeroBuffDamageExtend(Monster monster, float damageValue)
    {
        //免疫所有伤害
        damageValue = BufferManager.GetInstance().IgnoreAllDamageByProbability(monster, damageValue);
        
        //免疫一部分伤害（战术形态下）
        damageValue = BufferManager.GetInstance().IgnoreSomeDamageByProbability(monster, damageValue);
        // Passes the damage through two BufferManager checks in order, the first one's output
        // feeding the second: one ignores all damage by probability, the other ignores part of it.
        // CastDamage calls this only for positive physical hits on heroes.
        return damageValue;
    }  

    /// <summary>
    /// Collects the units a blast around monster reaches. These are monsters not on bu's side
    /// within 10 units, excluding monster itself, and attackable buildings not on monster's side in
    /// its row whose columns cover its column or a neighbour. A building at PosC 4 with Tile 3
    /// spans columns 4 to 6, so a monster in column 3 reaches it through column + 1.
    /// </summary>
    public List<AttackTarget> SelectBoomRangeTargets(Monster monster,BattleUnit bu)//爆炸炸的怪物
    {
        List<AttackTarget> returnList = new List<AttackTarget>();

        foreach (Monster m in Monster.Instances)
        {
            if (bu.Side != m.BattleUnitComp.Side)
            {
                if (m != monster)
                {
                    // Vector2.Distance ignores z, so the distance is measured in the x-y plane,
                    // and exactly 10 still counts.
                    float number = Vector2.Distance(m.transform.position, monster.transform.position);
                    if (number <= 10f)
                    {
                        returnList.Add(m.AttackTargetComp);
                    }
                }
            }                         
        }
        
        foreach (Building bd in GameApp.GameWorld.CurrentTown.Buildings)
        {
            // Buildings without CanBeAttacked are skipped, and Contains keeps each building in the
            // list only once.
            if (bd.FacilityTemplate.CanBeAttacked)
            {
                AttackTarget b = bd.GameObject.GetComponent<AttackTarget>();

                if (b.battleUnit.Side != monster.BattleUnitComp.Side)
                {
                    if (monster.BattleUnitComp.PosR == b.battleUnit.PosR)
                    {
                        if (monster.BattleUnitComp.PosC >= b.battleUnit.PosC && monster.BattleUnitComp.PosC <= (b.battleUnit.PosC + bd.FacilityTemplate.Tile - 1))
                        {
                            if (!returnList.Contains(b))
                            {
                                returnList.Add(b);
                            }
                        }
                        else if (monster.BattleUnitComp.PosC + 1 >= b.battleUnit.PosC && monster.BattleUnitComp.PosC + 1 <= (b.battleUnit.PosC + bd.FacilityTemplate.Tile - 1))
                        {
                            if (!returnList.Contains(b))
                            {
                                returnList.Add(b);
                            }
                        }
                        else if (monster.BattleUnitComp.PosC - 1 >= b.battleUnit.PosC && monster.BattleUnitComp.PosC - 1 <= (b.battleUnit.PosC + bd.FacilityTemplate.Tile - 1))
                        {
                            if (!returnList.Contains(b))
                            {
                                returnList.Add(b);
                            }
                        }
                    }
                }
            } 
        }

        return returnList;
    }


    //选择正方形攻击范围的目标
    public List<AttackTarget> SelectRangeTargets(Vector2 pos, float range, BattleUnitSide bus, List<Room> roomList)//爆炸炸的怪物
    {
        //怪物矩形范围  用于爆炸炸的怪物死亡
        List<AttackTarget> returnList = new List<AttackTarget>();
        // Same idea around a point: monsters not on side bus strictly closer than range, a circle
        // rather than a square. It adds buildings not on bus whose span in a listed room's row
        // covers that room's column or either neighbour. With range 20 a monster 19.9 units away
        // is kept and one at 20 is not.
        foreach (Monster m in Monster.Instances)
        {
            if (bus != m.BattleUnitComp.Side)
            {
                float number = Vector2.Distance(pos, m.transform.position);
                if (number < range)
                {
                    returnList.Add(m.AttackTargetComp);
                }
            }                         
        }

        foreach (Building bd in GameApp.GameWorld.CurrentTown.Buildings)
        {
            if (bd.FacilityTemplate.CanBeAttacked)
            {
                AttackTarget b = bd.GameObject.GetComponent<AttackTarget>();

                for (int i = 0; i < roomList.Count; i++)
                {
                    // Each building is tested against each room, and Contains stops a building
                    // that matches several rooms from being added twice.
                    if (b.battleUnit.Side != bus)
                    {
                        if (roomList[i].Rows == b.battleUnit.PosR)
                        {
                            // The span is PosC to PosC + Tile - 1 inclusive: PosC 2 with Tile 2
                            // covers columns 2 and 3, so a room in column 4 still matches through
                            // column - 1.
                            if (roomList[i].Columns >= b.battleUnit.PosC && roomList[i].Columns <= (b.battleUnit.PosC + bd.FacilityTemplate.Tile - 1))
                            {
                                if (!returnList.Contains(b))
                                {
                                    returnList.Add(b);
                                }
                            }
                            else if (roomList[i].Columns + 1 >= b.battleUnit.PosC && roomList[i].Columns + 1 <= (b.battleUnit.PosC + bd.FacilityTemplate.Tile - 1))
                            {
                                if (!returnList.Contains(b))
                                {
                                    returnList.Add(b);
                                }
                            }
                            else if (roomList[i].Columns - 1 >= b.battleUnit.PosC && roomList[i].Columns - 1 <= (b.battleUnit.PosC + bd.FacilityTemplate.Tile - 1))
                            {
                                if (!returnList.Contains(b))
                                {
                                    returnList.Add(b);
                                }
                            }
                        }
                    }
                }
            } 
        }

        return returnList;
    }

    //获得以目标所有的九宫格room列表
    public List<Room> Get9RoomList(Room centerRoom)
    {
        // Builds the room list for the 3x3 block around centerRoom: the center first, then each of
        // the eight neighbours that GetRoomByLocation finds. A room with no rooms on two sides, as
        // at a grid corner, yields 4 entries and an inner room yields 9. centerRoom itself must be
        // non-null because its Rows and Columns are read.
        List<Room> returnList = new List<Room>();

        returnList.Add(centerRoom);

        //水平
        if(GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows, centerRoom.Columns-1) != null)
        {
            returnList.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows, centerRoom.Columns - 1));
        }
        if (GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows, centerRoom.Columns + 1) != null)
        {
            returnList.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows, centerRoom.Columns + 1));
        }

        //垂直
        if (GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows + 1, centerRoom.Columns) != null)
        {
            returnList.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows + 1, centerRoom.Columns));
        }
        if (GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows - 1, centerRoom.Columns) != null)
        {
            returnList.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows - 1, centerRoom.Columns));
        }

        //贴左边
        if (GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows + 1, centerRoom.Columns - 1) != null)
        {
            returnList.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows + 1,centerRoom.Columns - 1));
        }
        if (GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows - 1, centerRoom.Columns - 1) != null)
        {
            returnList.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows - 1, centerRoom.Columns - 1));
        }

        //贴右边
        if (GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows + 1,centerRoom.Columns + 1) != null)
        {
            returnList.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows + 1,centerRoom.Columns + 1));
        }
        if (GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows - 1,centerRoom.Columns + 1) != null)
        {
            returnList.Add(GameApp.GameWorld.CurrentTown.GetRoomByLocation(centerRoom.Rows - 1,centerRoom.Columns + 1));
        }

        return returnList;
    }
    
    #region 获得和设置与英雄技能相关属性
    /// <summary>
    /// Clamps hero energy into [0, 1]: 1.3 stores 1, -0.2 stores 0 and 0.4 stores 0.4. Storing
    /// exactly 1 lets OnMonsterDamage's full-energy test match.
    /// </summary>
    public void SetHeroEnergy(float energy)
    {
        if (energy >= 1f)
            Energy = 1f;
        else if (energy <= 0f)
            Energy = 0f; 
        else
            Energy = energy;
    }

    public float GetHeroEnergy()
    {
        return Energy;
    }

    /// <summary>
    /// Sets Health through HealthPercent, so 0.25 with HealthMax 800 gives 200; there is no clamp,
    /// blood bar update or record here.
    /// </summary>
    public void SetHeroBloodPercent(float bloodPercent)
    {
        HealthPercent = bloodPercent;
    }

    public float GetHeroBloodPercent()
    {
        return HealthPercent;
    }

    /// <summary>
    /// Sets Health directly, with no clamp, blood bar update or death handling.
    /// </summary>
    public void SetHeroBlood(float blood)
    {
        Health = blood;
    }

    public float GetHeroBlood()
    {
        return Health;
    }
    #endregion

    //怪物有自己特性免疫某中伤害
    public bool MonsterAbilityReduceDamage(Monster m)
    {
        // Rolls an int from 0 to 99 and dodges when the roll is below the template's AbilityDodge
        // plus the unit's ExtraProblityMis, unless isIgnoreBuff is set. With 15 + 5 = 20, rolls 0
        // to 19 dodge, a 20% chance. A dodge returns true even without a settlement or in a
        // replay; only the floating MISS effect is skipped then.
        int target = Random.Range(0,100);
        if (target < m.Template.AbilityDodge + m.BattleUnitComp.ExtraProblityMis && !m.isIgnoreBuff)
        {
            if (GameApp.BattleSystem.Context.Settlement != null)
            {
                if (GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    //参考屏蔽文字表现的代码 闪避
                    GameObject go;
                    // This channel and language combination shows the MISS_ch effect and all
                    // others show MISS; both record the same MISS effect name.
                    if (CommonSettings.ServerType == EChannelType.Android_Tencent_China || (CommonSettings.ServerType == EChannelType.IOS_Tencent && GameApp.msLanguage == LanguageType.Chinese))
                    {
                        go = BufferManager.GetInstance().CreateSelfPlayEffect("MISS_ch", m.transform.localPosition);
                        //这里做消息记录
                        GameApp.BattleSystem.Recorder.Record_AddBuffEffect(m.GetComponent<AttackTarget>(), "MISS"); 
                    }
                    else
                    {
                        go = BufferManager.GetInstance().CreateSelfPlayEffect("MISS", m.transform.localPosition);
                        GameApp.BattleSystem.Recorder.Record_AddBuffEffect(m.GetComponent<AttackTarget>(), "MISS");
                    }

                    // The effect is scaled by 6.7 and moved by a random -2 to 2 in x and 7 to 9
                    // upward in y.
                    go.transform.localScale = Vector3.one * 6.7f;
                    //摆放位置的随机值
                    Vector3 vtemp = go.transform.localPosition;
                    go.transform.localPosition = new Vector3(vtemp.x + Random.Range(-2f, 2f), vtemp.y + Random.Range(7f, 9f), vtemp.z);
                }              
            }
            return true;
        }
        return false;
    }

   
}
