/*
 * Applies spell effects in a battle: picking targets, dealing damage or healing, freezing,
 * protecting, and revealing hidden facilities. Each instance registers itself in the static
 * Instances list on Awake, and DestroyAll tears them all down. The selection methods build lists
 * from Monster.Instances and the current town's buildings, filtered by mType, and pass them to the
 * effect methods. CastDamage is the central path: it applies shields and clamps health, records
 * the hit, updates the blood bar, and on a kill runs the settlement statistics, task points,
 * plunder and destruction percentage. Most steps check GameApp.BattleSystem.Context.Settlement for
 * null and for the Replay battle type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//统一特效管理脚本
public class Magic : MonoBehaviour
{

    //持久型技能持续时间
    public float BuffTime = 0;
    //伤害加成百分比
    public float BuffDamage = 0;
    //召唤怪物数量增加数量
    public float BuffMonsterNum = 0;

    protected List<AttackTarget> mTarget;
    //特效内动态生成的GameObject
    public List<GameObject> needDestoryObj = new List<GameObject>();
    /// <summary>
    /// Shared across all spells: each Magic adds itself in Awake, and DestroyAll destroys every
    /// listed GameObject and then empties the list.
    /// </summary>
    public static List<Magic> Instances = new List<Magic>();

    public Vector2 Postion
    {
        get
        {
            return mPostion;
        }
    }
    [HideInInspector]
    public Vector2 mPostion;

    public MagicTemplate Template
    {
        get
        {
            return mTemplate;
        }
    }
    [HideInInspector]
    public MagicTemplate mTemplate;

    /// <summary>
    /// Rewritten at the start of every DamgeOnTarget call. It stays 0 when Settlement is null or
    /// the battle type matches none of the branches, and then every hit passes 0 to CastDamage.
    /// </summary>
    [HideInInspector]
    public int mDamage;

    public GameObject OwnMagic
    {
        get
        {
            return mOwnMagic;
        }
    }
    [HideInInspector]
    public GameObject mOwnMagic;

    public int Type
    {
        get
        {
            return mType;
        }
    }
    /// <summary>
    /// Side selector for the Select methods: 1 and 2 choose which side's monsters, and whether
    /// buildings, land in a target list. Any other value gives lists with no monsters and no
    /// buildings.
    /// </summary>
    [HideInInspector]
    public int mType;

    /// <summary>
    /// A null or empty name plays nothing, so callers can pass a template's sound field unchecked.
    /// </summary>
    protected void PlayAttackAudio(string message)
    {
        if (!string.IsNullOrEmpty(message))
        {
            GameApp.PlaySound(message);
        }
    }

    /// <summary>
    /// Works out one base damage for the whole list, then deals it to each valid target, with
    /// resource buildings taking a configured share of it.
    /// </summary>
    public void DamgeOnTarget(List<AttackTarget> targets)
    {
        mDamage = 0;
        //计算技能伤害
        if (GameApp.BattleSystem.Context.Settlement != null) //Online 战斗
        {
            if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Online)
            {
                // PvP damage with the buff percentage added on, truncated. For example, Pvpdamage
                // 100 and BuffDamage 0.25 give 100 + (int)25 = 125.
                mDamage = mTemplate.Pvpdamage + (int)(mTemplate.Pvpdamage * BuffDamage);
            }
            if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcAttack
                || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcDefense
                || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.CastleIntrude
                || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle
                || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeJim
                || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeHeroSam
                || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.GuildInternalChallenge //【异界远征】战斗类型
                || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss
                || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.AttackFriend)
            {
                // The same formula on Pvedamage for the listed PvE battle types. These checks are
                // separate ifs, but one battle type matches at most one branch.
                mDamage = mTemplate.Pvedamage + (int)(mTemplate.Pvedamage * BuffDamage);
            }
            if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NGAttack)
            {
                // NGAttack uses the raw Pvedamage and ignores BuffDamage.
                mDamage = mTemplate.Pvedamage;
            }
        }

        // Targets that are null, already at zero health or have no BattleUnit are skipped by
        // IsValidTargetBattleUnit.
        for (int i = 0; i < targets.Count; i++)
        {
            if (IsValidTargetBattleUnit(targets[i]))
            {
                //计算资源建筑伤害
                if (targets[i].GetComponent<BattleUnit>().Type == BattleUnitType.Building)  //当技能目标为建筑时，需要进行伤害加成
                {
                    // The facility is looked up from the hit GameObject so its build type can pick
                    // the damage rule. Gold and meat mines, their storages and the alchemy room
                    // take a percentage of the damage.
                    var f = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(targets[i].gameObject);  //获取建筑
                    if (f.FacilityTemplate.BuildType == EBuildingType.GoldMine || f.FacilityTemplate.BuildType == EBuildingType.GoldStorage || f.FacilityTemplate.BuildType == EBuildingType.MeatMine ||
                        f.FacilityTemplate.BuildType == EBuildingType.MeatStorage || f.FacilityTemplate.BuildType == EBuildingType.AlchemyRoom)
                    {
                        //从表里读取录取百分比
                        var g = GameApp.InvokeFunction(EClientConfig_FuncName.LightningDamage.ToString());
                        // The configured value comes back boxed and is unboxed as double, then
                        // truncated to an int percentage.
                        int bonusPercent = (int)(double)g;
                        // mDamage * bonusPercent is multiplied as integers before the float
                        // division. For example, 120 damage at 50 percent gives (int)(6000 / 100f)
                        // = 60.
                        CastDamage(targets[i], (int)(mDamage * bonusPercent / 100f));
                    }
                    else //非典型建筑技能照常触发
                    {
                        CastDamage(targets[i], mDamage);
                    }
                }
                else
                {
                    CastDamage(targets[i], mDamage);
                }
            }
        }
    }

    /// <summary>
    /// 技能效果：目标单位冰冻
    /// </summary>
    /// <param name="targets"></param>
    /// <param name="time"></param>
    public void FreezingTarget(List<BattleUnit> targets, float time)
    {
        // Units that pass the freezing filter are frozen for the same time. Each one adds the
        // whole seconds of time to UseMagicTime2, so freezing 3 units for 2.5 s adds 2 three
        // times, 6 in all.
        for (int i = 0; i < targets.Count; i++)
        {
            BattleUnit battleUnit = targets[i];
            if (IsValidTargetFreezingBattleUnit(battleUnit))
            {
                Freezing(battleUnit, time);
                //统计
                if (GameApp.BattleSystem.Context.Settlement != null)
                {
                    GameApp.BattleSystem.Context.Settlement.UseMagicTime2 += (int)time;
                }
            }
        }
    }
    public void Freezing(BattleUnit at, float time)
    {
        // Protected units are neither frozen nor given a lifetime component or ice effect.
        if (at.isProtected) return;

        //设定冰冻特效跟随时间
        if (at.gameObject.GetComponent<MagicLifeTime>() == null)
        {
            at.gameObject.AddComponent<MagicLifeTime>();
        }
        else
        {
            at.gameObject.GetComponent<MagicLifeTime>().DoOnce = true;
        }
        // LiftTime is overwritten with the new time, not added, whether the component was just
        // added or reused with DoOnce set back to true.
        at.GetComponent<MagicLifeTime>().LiftTime = time;

        // Buildings other than the four listed traps lose their AIAgent when they have one. Those
        // four traps keep their AI and are flagged isFreezing instead. SwingingMace is not among
        // the four, so it takes the AIAgent path.
        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
        {
            var take = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(at.gameObject);
            if (at.GetComponent<AIAgent>() != null)
            {
                if (take.FacilityTemplate.BuildType != EBuildingType.SpikeTrap && take.FacilityTemplate.BuildType != EBuildingType.TarTrap
                    && take.FacilityTemplate.BuildType != EBuildingType.Guillotine && take.FacilityTemplate.BuildType != EBuildingType.CircularSaw)
                {
                    at.GetComponent<AIAgent>().enabled = false; //archer中被冰冻的单位都需要一个AIAgent，而且关闭后不可以goto ON：陷阱等特殊建筑则不需要
                }
            }
            //【add】陷阱类建筑被冰冻后危险性逐渐下降
            if (take.FacilityTemplate.BuildType == EBuildingType.SpikeTrap || take.FacilityTemplate.BuildType == EBuildingType.TarTrap
                    || take.FacilityTemplate.BuildType == EBuildingType.Guillotine || take.FacilityTemplate.BuildType == EBuildingType.CircularSaw)
            {
                at.GetComponent<BattleUnit>().isFreezing = true;
            }
            //生成冰冻特效
            if (take.FacilityTemplate.BuildType == EBuildingType.Autoballista)
            {
                // The ice effect depends on the build type: Autoballista gets Ice6 and Guillotine
                // gets Ice7, each placed at the facility's RootPoint child.
                var go = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice6");
                go.transform.position = take.GameObject.transform.FindChild("RootPoint").position;
                needDestoryObj.Add(go);
            }
            else if (take.FacilityTemplate.BuildType == EBuildingType.Guillotine)
            {
                var go = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice7");
                go.transform.position = take.GameObject.transform.FindChild("RootPoint").position;
                needDestoryObj.Add(go);
            }
            else
            {
                // Random.Range with int arguments excludes the maximum, so other buildings get
                // Ice3, Ice4 or Ice5.
                var go = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice" + UnityEngine.Random.Range(3, 6));
                go.transform.position = take.GameObject.transform.FindChild("RootPoint").position;
                needDestoryObj.Add(go);
            }
        }
        // A monster stops thinking, moving and animating and is flagged isFreezing. The stop-move
        // is recorded only when it has an AIAgent.
        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
        {
            if (at.GetComponent<AIAgent>() != null)
            {
                at.GetComponent<AIAgent>().enabled = false;
                GameApp.BattleSystem.Recorder.Record_StopMove(at.GetComponent<MovementAgent>()); //停止行动
            }
            if (at.GetComponent<MovementAgent>() != null)
            {
                at.GetComponent<MovementAgent>().enabled = false;
            }

            at.GetComponent<BattleUnit>().isFreezing = true;
            at.GetComponent<Animation>().Stop();  //冰冻单位停止播放动画
            // Monsters get Ice1 or Ice2, since the upper bound 3 is excluded, placed at the
            // StandPoint child.
            var go = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice" + UnityEngine.Random.Range(1, 3));
            go.transform.position = at.transform.FindChild("StandPoint").position;
            needDestoryObj.Add(go);
        }
    }

    /// <summary>
    /// 删除隐藏陷阱
    /// </summary>
    /// <param name="r"></param>
    public void RemoveTargets(Room r)
    {
        // r.Floor serves as a key into the town's Facilities, and 0 means the room has nothing to
        // reveal. Only a facility whose AIAgent is both hidden and enabled is handled.
        if (r.Floor != 0)
        {
            var f = GameApp.GameWorld.CurrentTown.Facilities[r.Floor];
            if (f.GameObject.GetComponent<AIAgent>() != null)
            {
                if (f.GameObject.GetComponent<AIAgent>().HiddenInBattle && f.GameObject.GetComponent<AIAgent>().enabled)
                {
                    // Revealing clears HiddenInBattle, stops its AI and makes the whole hierarchy
                    // visible again, so it is no longer a hidden threat.
                    f.GameObject.GetComponent<AIAgent>().HiddenInBattle = false;
                    f.GameObject.GetComponent<AIAgent>().enabled = false;
                    XUtility.SetVisibleRecursively(f.GameObject, true);
                    //移除链锯
                    if (f.FacilityTemplate.BuildType == EBuildingType.CircularSaw)
                    {
                        // A circular saw is removed outright: destroyed when it is a Building, and
                        // its GameObject deactivated either way.
                        var B = f as Building;
                        if (B != null)
                        {
                            B.Destroy();
                        }
                        f.GameObject.SetActive(false);
                    }
                    if (f.FacilityTemplate.SubType == 1) //自动弩箭会触发一次攻击
                    {
                        // A facility with SubType 1 fires one default attack with null arguments
                        // when revealed, and each such reveal adds one to UseMagicNum5.
                        f.GameObject.GetComponent<AttackCaster>().CastDefaultAttack(null, null);

                        if (GameApp.BattleSystem.Context.Settlement != null)  //【Add】消灭隐藏怪统计
                        {
                            GameApp.BattleSystem.Context.Settlement.UseMagicNum5++;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 技能效果：目标单位保护
    /// </summary>
    /// <param name="targets"></param>
    /// <param name="SumProtectTime"></param>
    public float ProtectTargets(List<AttackTarget> targets, float SumProtectTime)
    {
        // Can be called repeatedly, for example once per frame. Each call adds one frame's
        // deltaTime per valid target, so 4 targets held for about 1 s add about 4 s. Buildings
        // count toward the sum even though PretectTarget only flags monsters.
        for (int i = 0; i < targets.Count; i++)
        {
            AttackTarget attackTarget = targets[i];
            if (IsValidTargetBattleUnit(attackTarget))
            {
                PretectTarget(attackTarget);
                SumProtectTime += Time.deltaTime;  //【Add】保护统计
            }
        }
        return SumProtectTime;
    }
    public void UnProtectTargets(List<AttackTarget> targets)
    {
        // Targets already at zero health fail IsValidTargetBattleUnit and so keep their
        // isProtected flag.
        for (int i = 0; i < targets.Count; i++)
        {
            AttackTarget attackTarget = targets[i];
            if (IsValidTargetBattleUnit(attackTarget))
            {
                UnPretectTarget(attackTarget);
            }
        }
    }

    /// <summary>
    /// Only monsters get isProtected, which makes CastDamage and Freezing ignore them. Buildings
    /// are left as they are.
    /// </summary>
    public void PretectTarget(AttackTarget at)
    {
        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
        {
            at.GetComponent<BattleUnit>().isProtected = true;
        }
    }
    public void UnPretectTarget(AttackTarget at)
    {
        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
        {
            at.GetComponent<BattleUnit>().isProtected = false;
        }
    }
    /// <summary>
    /// Positive damage hurts and negative damage heals. This runs the shield, the health clamp, the
    /// recording and the bar, then the full kill handling when health reaches 0.
    /// </summary>
    public void CastDamage(AttackTarget at, int damage)
    {
        BattleUnit bu = at.GetComponent<BattleUnit>();
        // Nothing happens to protected units, units flagged isLostTarget, any hit during a Replay
        // battle, or a unit already at or below zero health. A dead unit therefore cannot die
        // twice here.
        if (bu.isProtected || bu.isLostTarget) return;
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Replay) return;
        if (at.Health <= 0)
            return;

        //GM秒杀单位
        if (GameApp.BattleSystem.IsStartLightGm)
        {
            // The GM switch replaces whatever value was passed, including a heal.
            damage = 999999;
        }

        // A zero amount skips everything, including the kill handling, even for a unit at 1
        // health.
        if (damage != 0)
        {
            //monster unit damage need multiply by DamageExtra
            int realDamage = (int)(damage * bu.DamageExtra);
            // 治疗时，实际治疗值小于传递过来的治疗值
            if (at.Health - damage > at.HealthMax)
            {
                // Heal cap: with Health 90, HealthMax 100 and damage -30, 90 + 30 exceeds 100, so
                // realDamage = 90 - 100 = -10.
                realDamage = (int)at.Health - (int)at.HealthMax;
            }
            // 伤害时，实际伤害小于传递过来的伤害值
            if (at.Health - damage < 0)
            {
                // Overkill cap: with Health 90 and damage 120, realDamage is 90. realDamage is
                // worked out before the shield absorbs anything and feeds only OnMonsterDamage.
                realDamage = (int)at.Health;
            }

            #region   护盾Buff特殊处理
            // tempDamage stays 0 when there is no shield. The else branch then sets ExtraHealth to
            // 0 and runs the shield-off check on every hit, not only on the hit that breaks a
            // shield.
            float tempDamage = 0;
            if (at.ExtraHealth > 0)
            {
                tempDamage = at.ExtraHealth - damage;
                // The shield soaks damage first. With ExtraHealth 30 and damage 50, tempDamage =
                // -20, so the shield is emptied and damage becomes max(0, 20) = 20. With damage
                // 10, tempDamage = 20 stays as the shield and damage becomes 0.
                damage = damage > 0 ? (int)Mathf.Max(0, damage - at.ExtraHealth) : (int)(damage - at.ExtraHealth);
            }
            if (tempDamage > 0)
            {
                at.ExtraHealth = tempDamage;
            }
            else
            {
                at.ExtraHealth = 0; //设置护盾值为0

                //收到伤害后，判断护盾是否生效
                if (bu.Type == BattleUnitType.Monster && bu.isUseTech)
                {
                    // A monster using its tech loses its shield visuals once its shield is gone:
                    // the shield effect is hidden, the disappear effect is shown, and the hide is
                    // recorded.
                    if (bu.gameObject.GetComponent<ShieldBuff>() != null && bu.gameObject.GetComponent<ShieldBuff>().EffectShield.activeSelf)
                    { //如果开启护盾，则关闭护盾
                        bu.gameObject.GetComponent<ShieldBuff>().EffectShield.gameObject.SetActive(false);//取消护盾特效
                        bu.gameObject.GetComponent<ShieldBuff>().EffectShieldDisAppear.SetActive(true);
                        GameApp.BattleSystem.Recorder.Record_ShieldShow(bu.HostAttackTarget, false);
                    }
                }
            }
            #endregion

            // Health is clamped to the range 0..HealthMax after the shield has taken its part,
            // scaled by DamageExtra for damage.
            if (damage > 0)
            {
                damage = (int)(damage * bu.DamageExtra);
            }
            // After the shield and DamageExtra, 20 damage on Health 100 leaves 80. The two checks
            // that follow keep the result within 0..HealthMax.
            at.Health = at.Health - damage;
            if (at.Health > at.HealthMax)
            {
                at.Health = at.HealthMax;
            }
            if (at.Health < 0)
            {
                at.Health = 0;
            }

            if (GameApp.BattleSystem.Context.Settlement == null || GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                GameApp.BattleSystem.Recorder.Record_Damage(at, damage);  //此函数中AP加Damage的值，会导致攻击反弹伤害瞬间也被加上，致使出现攻击反弹客户端和服务器端伤害不一致的现象
            }
            if (at.mBloodbar != null)
            {
                // The bar shows only while the unit is hurt but alive. A world-boss palace's bar
                // is always hidden.
                at.mBloodbar.gameObject.SetActive(at.Health > 0 && at.Health < at.HealthMax);
                at.mBloodbar.UpdateBlood((int)at.Health, (int)at.HealthMax);
                if (GameApp.BattleSystem.Context.Settlement != null && (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss) && at.battleUnit.Type == BattleUnitType.Building && at.battleUnit.HostFacility.FacilityTemplate.BuildType == EBuildingType.Palace)
                {
                    at.mBloodbar.gameObject.SetActive(false);
                }
            }
            // Monsters bleed only on positive damage, so heals show no blood. Buildings play their
            // hurt reaction and resource drops.
            if (bu.Type == BattleUnitType.Monster)
            {
                Monster mon = at.GetComponent<Monster>();
                if (mon != null && damage > 0)
                {
                    mon.PlayBleedFx();
                }
            }
            //如果被攻击对象是建筑
            else if (bu.Type == BattleUnitType.Building)
            {
                OnBuildingDamage(at);
            }

            //如果是世界bos
            if (bu.Type == BattleUnitType.Building && GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss && at.Health <= 0)
            {
                // In a world-boss battle, every building that reaches 0 adds to the resource
                // score.
                var f = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(bu.gameObject);
                Building b = f as Building;

                GameApp.BattleSystem.AddWorldBossResource_Score(f);
                //新添代码 完成世界宝座的指定
                if (GameApp.BattleSystem.Context.Settlement != null && (f.FacilityTemplate.BuildType == EBuildingType.Palace) && (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss))
                {
                    // Up to 20 coin effects are spawned at random points in the rectangle between
                    // the building's LeftTopPoint and RightBottomPoint, each keeping its own local
                    // z. Each pass appends one more random digit from 1 to 3 to the prefab name
                    // before loading it, and a failed load is skipped.
                    string message = "Screws";
                    for (int i = 0; i < 20; i++)
                    {
                        message = message + UnityEngine.Random.Range(1, 4);
                        GameObject effect = GameApp.InstantiatePrefab("Effect/Prefabs/" + message);
                        if (effect != null)
                        {
                            float x = UnityEngine.Random.Range(f.GameObject.GetComponent<BattleUnit>().LeftTopPoint.transform.position.x, f.GameObject.GetComponent<BattleUnit>().RightBottomPoint.transform.position.x);
                            float y = UnityEngine.Random.Range(f.GameObject.GetComponent<BattleUnit>().LeftTopPoint.transform.position.y, f.GameObject.GetComponent<BattleUnit>().RightBottomPoint.transform.position.y);
                            effect.transform.position = new Vector3(x, y, effect.transform.localPosition.z);
                            effect.AddComponent<CoinFx>();
                        }
                    }
                }
                //世界boss宝座被摧毁后恢复满血
                // Only the palace, which never reaches the death handling, is counted as destroyed here.
                if (f.FacilityTemplate.BuildType == EBuildingType.Palace)
                {
                    GameApp.BattleSystem.Context.Settlement.AddDestoryBuilding(b);
                    // The palace is brought back to full health and that health is recorded. The
                    // return then skips OnMonsterDamage and the whole death block, so this
                    // building is never plundered or deactivated.
                    at.Health = at.HealthMax;
                    GameApp.BattleSystem.Recorder.Record_ObjHealth(at, (int)at.HealthMax);
                    GlobalEvent.DispatchPalaceDestoryed();
                    return;
                }
            }
            //怪物持技能对周围友军的影响
            OnMonsterDamage(at, realDamage);
            // Death handling: AI and movement are switched off first so the dead unit stops
            // acting, whatever side it is on.
            if (at.Health <= 0)
            {
                var ai = at.GetComponent<AIAgent>();
                if (ai != null)
                {
                    ai.enabled = false;
                }
                var m = at.GetComponent<MovementAgent>();
                if (m != null)
                {
                    m.enabled = false;
                }

                if (bu.Side == BattleUnitSide.SideB) //SideB方死亡统计
                {
                    // Every SideB death lowers the count of remaining attack targets, for
                    // buildings as well as monsters.
                    GameApp.BattleSystem.Context.AttackTargetCount--;

                    if (bu.Type == BattleUnitType.Monster)
                    {
                        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                        {
                            // The monster's template ID keys the expedition army entry whose Death
                            // is reported. Heroes and prop-created monsters never report.
                            int live = at.GetComponent<Monster>().Template.TemplateID;     //修改指向到副本读取到的怪物
                            if (at.GetComponent<Monster>().Template.IsItHero == false)
                            {
                                if (GameApp.BattleSystem.Context.Settlement.ExpeditionsArmy.ContainsKey(ECombatUnitType.Monster))
                                {
                                    var dic = GameApp.BattleSystem.Context.Settlement.ExpeditionsArmy[ECombatUnitType.Monster];
                                    if (dic != null)
                                    {
                                        //当该怪物死亡次数大于0时则减一
                                        if (dic.ContainsKey(live))
                                        {
                                            //【技能加入后增加保护】为防止同一个Id的怪物重复执行"怪物死亡"动作:
                                            //isPropCreat为假，且在deathMonster的列表里没有这个id，则可以执行"怪物死亡"动作
                                            if (at.GetComponent<Monster>().isPropCreat == false && !GameApp.BattleSystem.MonsterDic.ContainsKey(at.gameObject.GetInstanceID()))
                                            {
                                                // MonsterDic, keyed by GameObject instance ID,
                                                // ensures each object reports Death at most once
                                                // even when hit again at zero health.
                                                GameApp.BattleSystem.MonsterDic.Add(at.gameObject.GetInstanceID(), 1);
                                                dic[live].Death(at.gameObject.GetComponent<AttackTarget>().battleUnit);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Covers every side except SideA, so SideB and neutral units both count as enemy
                // kills.
                if (bu.Side != BattleUnitSide.SideA) //SideB方死亡统计  Monster Or Barrack  
                {
                    GameApp.BattleSystem.EnemyTargetKilled++;
                    if (bu.Type == BattleUnitType.Monster)
                    {
                        var m1 = at.GetComponent<Monster>();

                        //【发生错误】Dungeon建筑发布的obj也会继续添加到援军队列，这里需要判断是否添加到domain的统计，并排除非Dungeon（ownerId不等于0）发布的obj
                        if (m1.OwnerId != 0)
                        {
                            // A monster with a non-zero OwnerId undoes the kill count just added
                            // and is recorded as a defense loss for that owner and monster type
                            // instead.
                            GameApp.BattleSystem.EnemyTargetKilled--;  //重置	
                            GameApp.BattleSystem.Context.Settlement.AddDefenseLose(m1.OwnerId, m1.Template.MonsterType, 1);
                        }

                        if (m1 != null)
                        {
                            //邪恶光晕死亡特效
                            bool left = false;
                            // The spell's Type picks the death effect's direction: 1 plays it
                            // facing left.
                            if (Type == 1)
                            {
                                left = true;
                            }
                            m1.PlayDeathFx("Death1", left);
                            m1.PlayDeathSound("Death1");
                            // Hides the Horror1..Horror5 children on the dying monster and
                            // Swirl1..Swirl7 under this spell's own GameObject, each only when
                            // found.
                            for (int i = 1; i <= 5; i++)
                            {
                                if (XUtility.FindGameObjectInChildrenRecursively(m1.gameObject, "Horror" + i) != null)
                                {
                                    XUtility.FindGameObjectInChildrenRecursively(m1.gameObject, "Horror" + i).gameObject.SetActive(false);
                                }
                            }
                            for (int i = 1; i < 8; i++)
                            {
                                if (XUtility.FindGameObjectInChildrenRecursively(gameObject, "Swirl" + i) != null)
                                {
                                    XUtility.FindGameObjectInChildrenRecursively(gameObject, "Swirl" + i).gameObject.SetActive(false);
                                }
                            }
                        }
                        OnMonsterDeath(m1);
                    }
                    //如果死亡对象是建筑
                    else if (bu.Type == BattleUnitType.Building)
                    {
                        // A destroyed building triggers its death effects, is destroyed as a
                        // Building, and is counted in the settlement, with world-boss battles also
                        // counting it in NormalBuildingDestoryNum.
                        OnBuildingDeath(bu.HostAttackTarget);
                        var f = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(bu.gameObject);
                        var b = f as Building;
                        if (b != null)
                        {
                            b.Destroy();
                            if (GameApp.BattleSystem.Context.Settlement != null)   //世界bos死亡建筑统计
                            {
                                if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
                                {
                                    GameApp.BattleSystem.Context.NormalBuildingDestoryNum++;
                                }
                                GameApp.BattleSystem.Context.Settlement.AddDestoryBuilding(b);
                            }

                            //问题：goblinSaw自毁时会导致无声音播放，这里加上gameObject.SetActive(false)来保证可以听到爆炸音。
                            //意图：这是由于建筑死亡时，会检测xcray里的配置，在playdeath后再次激活该GameObject，导致爆炸音可以被听到。
                            //但是对于goblinSaw自毁时，配置里是没有按钮被激活的，客户端无法听到爆炸音。
                            //对于autoBalista，即使在配置里有按钮，爆炸音也是无法听到的。
                            //原因：但是XCray里配置的autoBalista的死亡，配置的是AntiAirSilo,而AntiAirSilo没有声音，
                            b.PlayDeathSound("Death1");
                            at.gameObject.SetActive(false);
                        }

                        if (GameApp.BattleSystem.Context.Settlement != null && (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Online
                                || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle
                                || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.CastleIntrude
                                || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeJim
                                || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeHeroSam
                                || GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss))//【任务】打爆建筑
                        {
                            // Task points, one for the facility's template type and one for any
                            // building, are given only in the listed battle types.
                            GameApp.TaskSystem.AddPoint(ETaskType.DestroyBuilding, GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(b.GameObject.gameObject).FacilityTemplate.Type, 1);
                            GameApp.TaskSystem.AddPoint(ETaskType.DestroyAnyBuilding, 0, 1);
                        }
                        // Plunder runs for every destroyed building, whatever the Settlement
                        // state.
                        GameApp.BattleSystem.Plunder(at);
                        GameApp.BattleSystem.Context.AliveWightNum -= GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(at.gameObject).FacilityTemplate.DestroyWeight;
                        // Destruction share of the total weight. For example, AllWightNum 200 with
                        // 150 still alive gives 1 - 0.75 = 0.25. The cap keeps it at 1 if the
                        // alive weight goes negative.
                        GameApp.BattleSystem.Context.DestoryPercent = 1 - (GameApp.BattleSystem.Context.AliveWightNum / (float)(GameApp.BattleSystem.Context.AllWightNum));
                        if (GameApp.BattleSystem.Context.DestoryPercent > 1)
                        {
                            GameApp.BattleSystem.Context.DestoryPercent = 1;
                        }
                        GameApp.BattleSystem.EnemyBuildingKilled++;  //【Add】统计死亡建筑数量

                        // Killing the building whose template matches the town's palace ends in
                        // the palace destruction handling.
                        if (bu.TemplateId == GameApp.GameWorld.CurrentTown.Palace.FacilityTemplate.TemplateID)
                        {
                            GameApp.BattleSystem.DestoryPalace();
                        }
                    }
                }

                if (GameApp.BattleSystem.Context.Settlement == null || GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    // Every death is recorded with the same animation name, buildings and monsters
                    // alike.
                    GameApp.BattleSystem.Recorder.Record_Death(at, "Death1");
                }
            }
        }
    }

    /// <summary>
    /// 怪物死亡时对周围造成的影响
    /// </summary>
    /// <param name="monster"></param>
    void OnMonsterDeath(Monster monster)
    {
        //【技能】死灵法师召唤怪物
        BufferManager.GetInstance().ShamanSummonMonster(monster.BattleUnitComp.Side, monster.AttackTargetComp);
    }

    /// <summary>
    /// 建筑死亡时对周围造成的影响
    /// </summary>
    /// <param name="target"></param>
    void OnBuildingDeath(AttackTarget target)
    {
        // Only a Door does anything on death: it deals range damage keyed by its FacilityId.
        if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.BuildType == EBuildingType.Door)
        {
            //id查表逻辑判断：门对周围造成伤害效果
            var floor = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityId;
            BufferManager.GetInstance().DoorRangeDamage(target, floor);
        }
    }

    /// <summary>
    /// 当怪物被伤害时
    /// </summary>
    /// <param name="at"></param>
    /// <param name="damageValue"></param>
    void OnMonsterDamage(AttackTarget at, int damageValue)
    {
        // A hero dropping to 0 starts its immortal phase once, guarded by mIsHeroImm. A non-hero
        // at 0 calls GhostReBorn each time it is hit there. Neither happens outside a settlement
        // or during Replay.
        if (at.battleUnit.Type == BattleUnitType.Monster)
        {
            Monster mons = at.GetComponent<Monster>();
            if (mons.Template.IsItHero)
            {
                //【主角复活】
                if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    //主角死而不僵特效
                    if (mons.GetComponent<AttackTarget>().Health <= 0 && mons.mIsHeroImm == false)
                    {
                        mons.mIsHeroImm = true;
                        BufferManager.GetInstance().HeroImmortal(mons);
                    }
                }
            }
            else
            {
                //【幽灵复活】
                if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    if (mons.GetComponent<AttackTarget>().Health <= 0)
                    {
                        //幽灵死而重生
                        BufferManager.GetInstance().GhostReBorn(mons.BattleUnitComp.Side, mons.AttackTargetComp);
                    }
                }
            }
        }
        // Statistics need a settlement. UseMagicDamage1 grows by the signed damageValue for
        // buildings and monsters alike.
        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            //【统计】
            if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
            {
                GameApp.BattleSystem.Context.Settlement.UseMagicDamage1 += damageValue;
            }
            else
            {
                GameApp.BattleSystem.Context.Settlement.UseMagicDamage1 += damageValue;

                if (at.GetComponent<Monster>() != null)
                {
                    var mon = at.GetComponent<Monster>();
                    if (mon.GetComponent<BattleUnit>().Side == BattleUnitSide.SideB)
                    {
                        //统计主角对怪物造成的伤害
                        if (mon.Template.IsItHero)
                        {
                            // Damage to SideB heroes accumulates per template Type.
                            if (GameApp.BattleSystem.Context.Settlement.UseHeroDamageTotal.ContainsKey(mon.Template.Type))
                            {
                                GameApp.BattleSystem.Context.Settlement.UseHeroDamageTotal[mon.Template.Type] += damageValue;
                            }
                            else
                            {
                                GameApp.BattleSystem.Context.Settlement.UseHeroDamageTotal.Add(mon.Template.Type, damageValue);
                            }
                        }
                    }
                    else
                    {
                        //统计主角受到伤害
                        if (GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageTotal1.ContainsKey(mon.Template.Type))
                        {
                            // Monsters not on SideB, hero or not, accumulate absolute damage and a
                            // hit count per template Type, starting a new entry on their first
                            // hit.
                            GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageTotal1[mon.Template.Type] += Mathf.Abs(damageValue);
                        }
                        else
                        {
                            GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageTotal1.Add(mon.Template.Type, damageValue);
                        }

                        //统计主角命中次数
                        if (GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageCount1.ContainsKey(mon.Template.Type))
                        {
                            GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageCount1[mon.Template.Type]++;
                        }
                        else
                        {
                            GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageCount1.Add(mon.Template.Type, 1);
                        }
                    }
                }
            }
        }
    }
    void OnBuildingDamage(AttackTarget at)
    {
        // The hurt clip plays once, cross-faded over 0.4 s. After a voluntary quit the building
        // returns to Stand instead.
        at.GetComponent<Animation>().wrapMode = WrapMode.Once;
        if (GameApp.BattleSystem.Context.VoluntarilyQuit)
        {
            at.GetComponent<Animation>().Play("Stand");
        }
        else
        {
            at.GetComponent<Animation>().CrossFadeQueued("Hurt", 0.4f, QueueMode.PlayNow);
        }

        //创建受伤害的掉落物
        if (at.GoldAmount > 0)
        {
            // A building holding gold drops one Goldwine effect, variant 1 to 3, and one holding
            // meat drops one Liqueur effect. Each appears 5 units below HeadPoint with CoinFx
            // attached.
            string s = "Goldwine";
            s = s + UnityEngine.Random.Range(1, 4);
            GameObject go = GameApp.InstantiatePrefab("Effect/Prefabs/" + s);
            if (go != null)
            {
                go.transform.position = at.GetComponent<BattleUnit>().HeadPoint.transform.position + new Vector3(0, -5, 0);
                go.AddComponent<CoinFx>();
            }
        }
        if (at.MeatAmount > 0)
        {
            string s = "Liqueur";
            s = s + UnityEngine.Random.Range(1, 4);
            GameObject go = GameApp.InstantiatePrefab("Effect/Prefabs/" + s);
            if (go != null)
            {
                go.transform.position = at.GetComponent<BattleUnit>().HeadPoint.transform.position + new Vector3(0, -5, 0);
                go.AddComponent<CoinFx>();
            }
        }
    }

    void Awake()
    {
        // Registration happens on Awake, so any Magic that becomes awake is reachable through
        // DestroyAll.
        Instances.Add(this);
    }

    public static void DestroyAll()
    {
        for (int i = 0; i < Instances.Count; i++)
        {
            // Unity's Destroy takes effect after the current update, so the list can be walked
            // safely before it is cleared.
            GameObject.Destroy(Instances[i].gameObject);
        }
        Instances.Clear();
    }
    /// <summary>
    /// Accepts a target only if it exists, has health above 0 and carries a BattleUnit. Unity's ==
    /// null also rejects destroyed objects.
    /// </summary>
    public bool IsValidTargetBattleUnit(AttackTarget target)
    {
        //对象是否无效
        if (target == null || target.Health <= 0)
        {
            return false;
        }

        //对象是否可选作目标
        BattleUnit battle = target.gameObject.GetComponent<BattleUnit>();
        if (null == battle) return false;

        return true;
    }

    /// <summary>
    /// 冰冻过滤器
    /// </summary>
    /// <param name="b"></param>
    /// <returns></returns>
    public bool IsValidTargetFreezingBattleUnit(BattleUnit b)
    {
        //【add】如果是陷阱
        if (b.Type == BattleUnitType.Building)
        {
            // Guillotine, SpikeTrap, TarTrap, CircularSaw and SwingingMace pass immediately, even
            // at zero health or with no AttackTarget.
            var f = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(b.gameObject);
            if (f.FacilityTemplate.BuildType == EBuildingType.Guillotine || f.FacilityTemplate.BuildType == EBuildingType.SpikeTrap ||
                    f.FacilityTemplate.BuildType == EBuildingType.TarTrap || f.FacilityTemplate.BuildType == EBuildingType.CircularSaw ||
                    f.FacilityTemplate.BuildType == EBuildingType.SwingingMace)
            {
                return true;
            }
        }

        //对象是否无效
        AttackTarget target = b.GetComponent<AttackTarget>();
        // Anything else needs a live AttackTarget with health above 0 on the same object.
        if (target == null || target.Health <= 0)
        {
            return false;

        }

        //对象是否可选作目标
        BattleUnit battle = target.gameObject.GetComponent<BattleUnit>();
        if (null == battle) return false;

        return true;
    }

    /// <summary>
    /// 根据技能类型筛选方案1：范围内目标 Targets  单体
    /// </summary>
    /// <param name="p"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    public List<AttackTarget> SelectSplashTargets(Vector2 p, float range)
    {
        // Only x and y count toward distance, and a target exactly at the range is kept. For
        // example, p (0,0) with range 5 keeps a target at (3,4).
        List<AttackTarget> targets = SelectAllTargets();
        targets.RemoveAll(target =>
        {
            Vector2 delta = target.transform.position;
            return (delta - p).magnitude > range;
        });
        return targets;
    }

    /// <summary>
    /// 筛选冰冻目标（排除哥布林及建筑周遭）
    /// </summary>
    /// <param name="room"></param>
    /// <returns></returns>
    public List<BattleUnit> SelectFreezingTargets(Room room)
    {
        // Keeps units in the room's row that fall within a window of about three columns around
        // the room. Units in other rows are dropped.
        List<BattleUnit> targets = SelectAllBattleUnitTargets();
        targets.RemoveAll(target =>
        {
            BattleUnit bu = target.GetComponent<BattleUnit>();
            if (room.Columns == 0 && bu.PosR == room.Rows)//若技能释放在第一间房的第R行，排除第R行1-3
            {
                // Room in the first column: keeps PosC 0, 1 and 2.
                return bu.PosC >= 3 || bu.PosC < 0;
            }
            else if (room.Columns == GameApp.GameWorld.CurrentTown.ColumnsNumber - 1 && bu.PosR == room.Rows) //若技能释放在最后一间房的第R行，排除第R行的C-4 - C
            {
                // Room in the last column: with ColumnsNumber 10, room 9 drops PosC up to 6 and
                // keeps 7, 8 and 9.
                return bu.PosC <= GameApp.GameWorld.CurrentTown.ColumnsNumber - 4;
            }
            else if (room.Columns > 0 && room.Columns < (GameApp.GameWorld.CurrentTown.ColumnsNumber - 1) && bu.PosR == room.Rows)
            {
                // Middle room: room 4 keeps PosC 3, 4 and 5.
                return (bu.PosC < room.Columns - 1) || (bu.PosC > room.Columns + 1);
            }
            else//例行
            {
                return bu.PosR != room.Rows;
            }
        });
        return targets;
    }


    //选取监牢本该的范围内的目标
    public List<AttackTarget> SelectProtectTargets(Room room)
    {
        List<AttackTarget> targets = SelectAllMonsters();
        targets.RemoveAll(target =>
        {
            // Keeps only the monsters standing exactly in the room's cell, where both PosC and
            // PosR match.
            if (room.Columns == target.GetComponent<BattleUnit>().PosC && room.Rows == target.GetComponent<BattleUnit>().PosR)
            {
                return false;
            }
            return true;
        });
        return targets;
    }
    //去掉监牢本来范围内的目标
    public List<AttackTarget> SelectUnProtectTargets(Room room)
    {
        List<AttackTarget> targets = SelectAllMonsters();
        targets.RemoveAll(target =>
        {
            // The complement of SelectProtectTargets: every monster from the same side filter
            // except those in the room's cell.
            if (room.Columns == target.GetComponent<BattleUnit>().PosC && room.Rows == target.GetComponent<BattleUnit>().PosR)
            {
                return true;
            }
            return false;
        });
        return targets;
    }
    //选取战场上全部的怪
    List<AttackTarget> SelectAllMonsters(bool IsFreezing = false)
    {
        List<AttackTarget> target = new List<AttackTarget>();
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            Monster m = Monster.Instances[i];
            // mType值代表技能性质，1为我方，2为敌方
            if (mType == 1 && m.BattleUnitComp.Side == BattleUnitSide.SideB)
            {
                // Here mType 1 picks SideB monsters, the opposite of SelectAllTargets, where mType
                // 1 picks SideA. Buildings are never included.
                target.Add(m.GetComponent<AttackTarget>());
            }
            if (mType == 2 && m.BattleUnitComp.Side != BattleUnitSide.SideB)
            {
                target.Add(m.GetComponent<AttackTarget>());
            }
        }
        return target;
    }

    List<AttackTarget> SelectAllTargets()
    {
        List<AttackTarget> target = new List<AttackTarget>();
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            Monster m = Monster.Instances[i];
            // Monsters are added only while a settlement exists, but the building loop below runs
            // regardless.
            if (GameApp.BattleSystem.Context.Settlement != null)
            {
                if (mType == 1)
                {
                    if (m.BattleUnitComp.Side == BattleUnitSide.SideA)
                    {
                        target.Add(m.GetComponent<AttackTarget>());
                    }
                    // Neutral monsters count for mType 1 only when they were not summoned.
                    if (m.BattleUnitComp.Side == BattleUnitSide.SideNeutrality && m.isSummon == false)
                    {//Neturality怪不会有简直Lv5阵营变化
                        target.Add(m.GetComponent<AttackTarget>());
                    }
                }
                if (mType == 2 && m.BattleUnitComp.Side == BattleUnitSide.SideB)
                {
                    target.Add(m.GetComponent<AttackTarget>());
                }
            }
        }
        for (int i = 0; i < GameApp.GameWorld.CurrentTown.Buildings.Count; i++)
        {
            Building b = GameApp.GameWorld.CurrentTown.Buildings[i];
            // mType 1 also takes every building whose template can be attacked.
            if (mType == 1 && b.FacilityTemplate.CanBeAttacked)
            {
                target.Add(b.GameObject.GetComponent<AttackTarget>());
            }
        }
        return target;
    }

    List<BattleUnit> SelectAllBattleUnitTargets()
    {
        List<BattleUnit> target = new List<BattleUnit>();
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            Monster m = Monster.Instances[i];
            // Same side rules as SelectAllTargets, but with no settlement check, and returning
            // BattleUnit components.
            if (mType == 1)
            {
                if (m.BattleUnitComp.Side == BattleUnitSide.SideA)
                {
                    target.Add(m.GetComponent<BattleUnit>());
                }
                if (m.BattleUnitComp.Side == BattleUnitSide.SideNeutrality && m.isSummon == false)
                {//Neturality怪不会有简直Lv5阵营变化
                    target.Add(m.GetComponent<BattleUnit>());
                }
            }
            if (mType == 2 && m.BattleUnitComp.Side == BattleUnitSide.SideB)
            {
                target.Add(m.GetComponent<BattleUnit>());
            }
        }
        for (int i = 0; i < GameApp.GameWorld.CurrentTown.Buildings.Count; i++)
        {
            Building b = GameApp.GameWorld.CurrentTown.Buildings[i];
            // For mType 1 every building is added, whether or not it can be attacked.
            // SelectFreezingTargets then narrows the list by position.
            if (mType == 1)
            {
                target.Add(b.GameObject.GetComponent<BattleUnit>());
            }
        }
        return target;
    }
}
