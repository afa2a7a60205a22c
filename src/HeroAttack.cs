/*
 * Gives a hero unit its skill logic as a MonoBehaviour: picking targets, dealing damage and
 * healing, and applying freeze, stone, protect and damage-reduction effects. Each selector starts
 * from one of four pools, built from Monster.Instances and the current town's buildings according
 * to mType. It then prunes that pool with RemoveAll by row, column, distance or building type.
 * Effect methods act on the chosen lists, and every health change in this class goes through
 * CastDamage. CastDamage applies defenses, the extra-health shield and DamageExtra, records the
 * change and updates the blood bar, then runs death handling that updates battle context counters,
 * settlement statistics and tasks. Every instance adds itself to the static Instances list on
 * Awake.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 伤害类型技能
/// </summary>
public class HeroAttack : MonoBehaviour
{
    /// <summary>
    /// Skill data behind the Template property. DamgeOnTarget branches on its SkillType and reads
    /// its damage values, and ReduceDamage reads PercentA, so it must be assigned before either
    /// runs.
    /// </summary>
    public SkillTemplate mTemplate;
	/// <summary>
	/// Chooses which side the pools collect. With 2, SelectAllTargets, SelectAllBattleUnitTargets
	/// and SelectAllDamageTargets gather SideA monsters, non-summoned Neutral monsters and
	/// buildings, while SelectAllTreatMentTargets gathers SideB monsters. With 1 the damage pools
	/// gather SideB monsters only, and the treatment pool gathers SideA and non-summoned Neutral
	/// monsters plus most buildings. Any other value leaves every pool empty.
	/// </summary>
	public int mType;
    //伤害
	public float mDamage;
    //物理
    public float mPhysicDamage;
    //魔法
    public float mMagicDamage;

    public float mCdTimeByBuff;
    // 召唤物
    public GameObject HeroAttackObj;

    /// <summary>
    /// Multiplier that the list overload of DamgeOnTarget reloads from
    /// CommonSettings.SpiritEffects.f_ActiveSkill on every call. It scales damage whenever the
    /// caster's Monster has mIsHaveSprite set, so a value set in the Inspector would be overwritten
    /// anyway.
    /// </summary>
    [HideInInspector]
    public float mSpriteNum;
    public int SelectNum = 1;

    //对群体Miss 持续性除外
    public List<GameObject> needDestoryObj = new List<GameObject>();

    public float SkillCDTime;
    
    /// <summary>
    /// 施法模板
    /// </summary>
    public SkillTemplate Template
    {
        get
        {
            return mTemplate;
        }
    }

    #region Mono Methods

    /// <summary>
    /// Adds each instance to the static Instances list. No method in this class removes entries
    /// from it.
    /// </summary>
    void Awake()
    {
        // Add to instances.
        Instances.Add(this);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion Mono Methods
    #region 公求方法
    /// <summary>
    /// 创建一个技能
    /// </summary>
    public virtual void CreatAttack()
    {
        // The base version only returns early when the caster's own AttackTarget has no health
        // left, and does nothing else. It requires an AttackTarget on the same GameObject.
        if (GetComponent<AttackTarget>().Health <= 0)
        {
            return;
        }
    }

    /// <summary>
    /// 选择潮汐范围目标
    /// </summary>
    /// <param name="room"></param>
    /// <returns></returns>
    public List<AttackTarget> SelectPowerGeyserTargets(Room room)
    {
        // Keeps enemy units on the single cell given by room.Rows and room.Columns. A monster must
        // stand exactly on that cell, while a building counts when the cell lies within its span
        // of columns.
        List<AttackTarget> targets = SelectAllTargets();
        targets.RemoveAll(target =>
        {
            if (target == null)
            {
                return true;
            }
            //阵营
            if (target.GetComponent<BattleUnit>().Side == GetComponent<BattleUnit>().Side)
            {
                // Besides the side choice made by mType, this drops any pooled unit whose
                // BattleUnit.Side equals the caster's. With mType 2 the pool holds every building,
                // so this check matters most there.
                return true;
            }
            if (target.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
            {
                // A monster must match both coordinates exactly: PosR equal to room.Rows and PosC
                // equal to room.Columns.
                if (room.Rows==target.GetComponent<BattleUnit>().PosR &&
                    room.Columns == target.GetComponent<BattleUnit>().PosC)
                {
                    return false;
                }
                return true;
            }
            else
            {
               
                // A building counts when room.Columns lies in PosC..PosC + Tile, both ends
                // inclusive. Example: PosC 4 and Tile 2 match columns 4, 5 and 6, one column more
                // than the span used in SelectTaurenTargets. Every non-monster target must have a
                // facility registered for its GameObject in the current town.
                if (room.Rows == target.GetComponent<BattleUnit>().PosR &&
                    room.Columns >= target.GetComponent<BattleUnit>().PosC &&
                    room.Columns <= (target.GetComponent<BattleUnit>().PosC + GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.Tile))
                {
                    return false;
                }
                return true;
            }
        });
        return targets;
    }

    /// <summary>
    /// 选择奶牛吼叫范围目标
    /// </summary>
    /// <param name="room"></param>
    /// <param name="orientation"></param>
    /// <param name="roomNum"></param>
    /// <returns></returns>
    public List<AttackTarget> SelectTaurenTargets(Room room, MovementAgent.Orientation orientation, int roomNum)
    {
        // Keeps enemies on the room's row within roomNum columns of the room, on the side given by
        // orientation. A left orientation looks toward lower columns and any other value looks
        // toward higher ones.
        List<AttackTarget> targets = SelectAllTargets();
        targets.RemoveAll(target =>
        {
            if (target == null)
            {
                return true;
            }
            //阵营
            if (target.GetComponent<BattleUnit>().Side == GetComponent<BattleUnit>().Side)
            {
                return true;
            }
            if (target.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
            {
                if (room.Rows == target.GetComponent<BattleUnit>().PosR)
                {
                    // Monster window, ends inclusive. Example: Columns 5 and roomNum 2 keep PosC
                    // 3..5 when facing left and PosC 5..7 otherwise.
                    if (orientation == MovementAgent.Orientation.left)
                    {
                        if (target.GetComponent<BattleUnit>().PosC >= room.Columns - roomNum && target.GetComponent<BattleUnit>().PosC <= room.Columns)
                        {
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        if (target.GetComponent<BattleUnit>().PosC <= room.Columns + roomNum && target.GetComponent<BattleUnit>().PosC >= room.Columns)
                        {
                            return false;
                        }
                        return true;
                    }
                }
                return true;
            }
            else
            {

                if (room.Rows == target.GetComponent<BattleUnit>().PosR)
                {
                    if (orientation == MovementAgent.Orientation.left)
                    {
                        // A building whose span PosC..PosC + Tile - 1 covers the room's own column
                        // is always kept, whatever the orientation.
                        if (room.Columns >= target.GetComponent<BattleUnit>().PosC &&
                    room.Columns <= target.GetComponent<BattleUnit>().PosC + GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.Tile - 1)
                        {
                            return false;
                        }
                        // Left overlap uses strict bounds: the span's right end must exceed
                        // Columns - roomNum and its left end must be below Columns. Example with
                        // Columns 5 and roomNum 2: a building at PosC 2 with Tile 3 spans 2..4,
                        // and 4 > 3 keeps it. At PosC 1 it spans 1..3, and 3 > 3 fails, so it is
                        // removed.
                        if (target.GetComponent<BattleUnit>().PosC + GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.Tile - 1 > room.Columns - roomNum && target.GetComponent<BattleUnit>().PosC < room.Columns)
                        {
                            return false;
                        }
                        return true;
                    }
                    else
                    {
                        if (room.Columns >= target.GetComponent<BattleUnit>().PosC &&
                  room.Columns <= target.GetComponent<BattleUnit>().PosC + GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.Tile - 1)
                        {
                            return false;
                        }
                            // Right overlap, also strict. Example with Columns 5 and roomNum 2: a
                            // one-tile building at PosC 6 passes 6 < 7 and 6 > 5, but one at PosC
                            // 7 fails 7 < 7. A monster at column 7 would still be kept by the
                            // inclusive monster window.
                            if (target.GetComponent<BattleUnit>().PosC < room.Columns + roomNum && target.GetComponent<BattleUnit>().PosC + GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.Tile - 1 > room.Columns)
                        {
                            return false;
                        }
                        return true;
                    }
                }
                return true;
               
            }
        });
        return targets;
    }

    /// <summary>
    /// 选择范围目标
    /// </summary>
    /// <param name="p"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    public List<AttackTarget> SelectRangeTargets(Vector2 p, float range)
    {
        // Keeps enemy monsters that are not frozen, plus four kinds of attacking building, whose
        // transform position lies within range of p. The distance is center to center, and a
        // target at exactly range is kept.
        List<AttackTarget> targets = SelectAllTargets();
        targets.RemoveAll(target =>
        {
            if (target == null)
            {
                return true;
            }
            if (target.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
            {
                // A monster with isFreezing set is excluded regardless of distance.
                if (target.GetComponent<BattleUnit>().isFreezing)
                {
                    return true;
                }
                Vector2 pt = (Vector2)target.transform.position;
                return ((pt - p).magnitude > range);
            }
            else
            {
                // Only Autoballista, Cannon, MagicStand and SwingingMace buildings can be chosen.
                // Every other building type is always removed.
                if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.BuildType == EBuildingType.Autoballista ||
                    GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.BuildType == EBuildingType.Cannon ||
                    GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.BuildType == EBuildingType.MagicStand||
                    GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.BuildType == EBuildingType.SwingingMace)
                {
                    Vector2 pt = (Vector2)target.transform.position;
                    // In NpcDefense battles no building is ever kept, so only monsters can be
                    // returned.
                    if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.NpcDefense)
                    {
                        return true;
                    }
                    return ((pt - p).magnitude > range);
                }
                else
                {
                    return true;
                }
            }
        });
        return targets;
    }

    /// <summary>
    /// 选择爆炸范围目标
    /// </summary>
    /// <param name="p"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    public List<AttackTarget> SelectBoomRangeTargets(Vector2 p, float range)
    {
        // Draws on the damage pool, which leaves out trap-type buildings, and keeps any target
        // within range of p, boundary included. The pool takes no account of which side the caster
        // is on.
        List<AttackTarget> targets = SelectAllDamageTargets();
        targets.RemoveAll(target =>
        {
            // The caster drops out only while its health is above zero, so a dead caster that lies
            // within range stays in the list.
            if (target == GetComponent<AttackTarget>() && target.Health > 0)
            {
                return true;
            }
            if (target == null)
            {
                return true;
            }
            Vector2 pt = (Vector2)target.transform.position;
            return ((pt - p).magnitude > range);
        });
        return targets;
    }


    /// <summary>
    /// 减伤
    /// </summary>
    /// <param name="targets"></param>
    public void ReduceDamageTargets(List<AttackTarget> targets)
    {
        // Sets DamageExtra on every live target. CastDamage multiplies positive damage by
        // DamageExtra, so this reduction applies to all later hits until it is cleared.
        for (int i = 0; i < targets.Count; i++)
        {
            AttackTarget target = targets[i];
            if (IsValidTargetBattleUnit(target))
            {
                ReduceDamage(target.GetComponent<BattleUnit>());
            }
        }
    }

    /// <summary>
    /// Targets that have died are skipped by IsValidTargetBattleUnit, so they keep whatever
    /// DamageExtra they had.
    /// </summary>
    public void UnReduceDamageTargets(List<AttackTarget> targets)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            AttackTarget target = targets[i];
            if (IsValidTargetBattleUnit(target))
            {
                UnReduceDamage(target.GetComponent<BattleUnit>());
            }
        }
    }

    public void ReduceDamage(BattleUnit bu)
    {
        // DamageExtra is assigned, not multiplied, so overlapping reductions never stack. Example:
        // PercentA 0.3 gives 0.7, and a 100-point hit that gets past defense and shield lands as
        // 70.
        bu.DamageExtra = 1 - Template.PercentA;
    }

    public void UnReduceDamage(BattleUnit bu)
    {
        // Resets to the neutral factor 1 instead of restoring an earlier value, so one call ends
        // every reduction on the unit.
        bu.DamageExtra = 1;
    }

    /// <summary>
    /// 保护目标，物理伤害无效
    /// </summary>
    /// <param name="targets"></param>
    public void ProtectTargets(List<AttackTarget> targets)
    {
        // A protected unit makes CastDamage ignore any call whose physical part is positive, even
        // when a magic part comes with it, and makes Freezing and StoneTarget return early. Heals
        // still pass, because their physical part is negative.
        for (int i = 0; i < targets.Count; i++)
        {
            AttackTarget target = targets[i];
            if (IsValidTargetBattleUnit(target))
            {
                ProtectTarget(target.GetComponent<BattleUnit>());
            }
        }
    }

    /// <summary>
    /// Clears the flag outright. No count is kept, so a single call ends every earlier protection.
    /// </summary>
    public void UnProtectTargets(List<AttackTarget> targets)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            AttackTarget target = targets[i];
            if (IsValidTargetBattleUnit(target))
            {
                UnProtectTarget(target.GetComponent<BattleUnit>());
            }
        }
    }

    public void ProtectTarget(BattleUnit bu)
    {
        bu.isProtected = true;
    }
    public void UnProtectTarget(BattleUnit bu)
    {
        bu.isProtected = false;
    }

    /// <summary>
    /// 飞射目标
    /// </summary>
    /// <param name="Range"></param>
    /// <returns></returns>
    public List<AttackTarget> SelectMissileTargets(float Range)
    {
        // First pass: keeps live enemies whose RoomDistance from the caster is at most Range. Both
        // the caster and each target need a BattleUnit for that grid distance.
        List<AttackTarget> targets = SelectAllTargets();
        targets.RemoveAll(target =>
        {
            if (target == null)
            {
                return true;
            }
            if (target.GetComponent<AttackTarget>().Health <= 0)
            {
                return true;
            }
            // RoomDistance measures in grid cells with rows scaled by 1.4, not in world units.
            if (RoomDistance(target) > Range)
            {
                return true;
            }
          
            return false;
        });
        // If nothing was found, a fresh pool is built and the limit doubled. Example: Range 2 with
        // no target within 2 retries at 4. The result can still be empty.
        if (targets.Count <= 0)
        {
            targets = SelectAllTargets();
            targets.RemoveAll(target =>
            {
                if (target == null)
                {
                    return true;
                }
                if (target.GetComponent<AttackTarget>().Health <= 0)
                {
                    return true;
                }
                if (RoomDistance(target) > Range*2)
                {
                    return true;
                }
                return false;
            });

        }
        return targets;
    }

    /// <summary>
    /// 对目标造成伤害
    /// </summary>
    /// <param name="targets"></param>
    public void DamgeOnTarget(List<AttackTarget> targets)
    {
        // Clears the shared damage fields before the loop. A target whose skill type has no branch
        // below therefore takes no damage, and after the call the fields hold the values for the
        // last target handled.
        mDamage = 0;
        mPhysicDamage = 0;
        mMagicDamage = 0;
        // Read once per call, so all targets in this batch share one multiplier.
        mSpriteNum = CommonSettings.SpiritEffects.f_ActiveSkill;

        for (int i = 0; i < targets.Count; i++)
        {
            AttackTarget target = targets[i];
            if (IsValidTargetBattleUnit(target))
            {
                // These four skill types share one rule: MonsterDamage against monsters and
                // BuildingDamage against buildings, multiplied by mSpriteNum when the caster's
                // Monster has mIsHaveSprite. Example: BuildingDamage 200 with a multiplier of 1.5
                // gives 300 physical before defense. The caster must carry a Monster component.
                if ((Template.SkillType == EHeroSkillType.PowerGeyser) || (Template.SkillType == EHeroSkillType.YetiSkill)
                    || (Template.SkillType == EHeroSkillType.FrankensteinSkill) || (Template.SkillType == EHeroSkillType.VampireSkill))
                {
                    if (target.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
                    {
                        if (GetComponent<Monster>().mIsHaveSprite)
                        {
                            mDamage = Template.MonsterDamage * mSpriteNum;
                        }
                        else
                        {
                            mDamage = Template.MonsterDamage;
                        }
                    }
                    if (target.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
                    {
                        if (GetComponent<Monster>().mIsHaveSprite)
                        {
                            mDamage = Template.BuildingDamage * mSpriteNum;
                        }
                        else
                        {
                            mDamage = Template.BuildingDamage;
                        }
                    }

                    CastDamage(target, mDamage, 0);
                
                }
                // Missile deals a physical and a magic part, and both are scaled by the same
                // multiplier. With isProtected set the whole hit is ignored, magic part included,
                // because the physical part is positive.
                if (Template.SkillType == EHeroSkillType.Missile)
                {
                    if (GetComponent<Monster>().mIsHaveSprite)
                    {
                        mPhysicDamage = Template.MagicBulletPhysicalDamage * mSpriteNum;
                        mMagicDamage = Template.MagicBulletMagicDamage * mSpriteNum;
                    }
                    else
                    {
                        mPhysicDamage = Template.MagicBulletPhysicalDamage;
                        mMagicDamage = Template.MagicBulletMagicDamage;
                    }
                    CastDamage(target, mPhysicDamage, mMagicDamage);
                    
                }

                // Mummy damage uses MonsterDamage for every target, buildings included.
                if (Template.SkillType == EHeroSkillType.MummySkill)
                {
                    if (GetComponent<Monster>().mIsHaveSprite)
                    {
                        mDamage = Template.MonsterDamage * mSpriteNum;
                    }
                    else
                    {
                        mDamage = Template.MonsterDamage;
                    }
                
                    CastDamage(target, mDamage, 0);
                }

                // Unlike the first group, any target that is not a monster gets BuildingDamage
                // here, without checking that it is a building.
                if (Template.SkillType==EHeroSkillType.CentaurSkill)
                {
                    if (target.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
                    {
                        if (GetComponent<Monster>().mIsHaveSprite)
                        {
                            mDamage = Template.MonsterDamage * mSpriteNum;
                        }
                        else
                        {

                            mDamage = Template.MonsterDamage;
                        }
                        
                    }
                    else
                    {
                        if (GetComponent<Monster>().mIsHaveSprite)
                        {
                            mDamage = Template.BuildingDamage * mSpriteNum;
                        }
                        else
                        {
                            mDamage = Template.BuildingDamage;
                        }
                    }                    
                    CastDamage(target, mDamage, 0);
                }
                // Same rule as the Centaur branch: MonsterDamage for monsters, BuildingDamage for
                // everything else. Only one SkillType can match, so each target takes at most one
                // CastDamage per call.
                if (Template.SkillType == EHeroSkillType.TaurenSkill)
                {
                    if (target.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
                    {
                        if (GetComponent<Monster>().mIsHaveSprite)
                        {
                            mDamage = Template.MonsterDamage * mSpriteNum;
                        }
                        else
                        {
                            mDamage = Template.MonsterDamage;
                        }
                    }
                    else
                    {
                        if (GetComponent<Monster>().mIsHaveSprite)
                        {
                            mDamage = Template.BuildingDamage * mSpriteNum;
                        }
                        else
                        {
                            mDamage = Template.BuildingDamage;
                        }
                    }
                    CastDamage(target, mDamage, 0);
                }

            }
        }
    }

    /// <summary>
    /// 显示战斗中隐藏的设施
    /// </summary>
    /// <param name="room"></param>
    /// <param name="isMe"></param>
    public void RemoveTargets(Room room, bool isMe = true)
    {
        // Reveals a facility that was hidden for battle. It runs only when room.Floor is non-zero
        // and isMe is true, and it uses room.Floor to look up the town's Facilities.
        if (room.Floor != 0)
        {
            if (isMe)
            {
                Facility f = GameApp.GameWorld.CurrentTown.Facilities[room.Floor];
                if (f.GameObject.GetComponent<AIAgent>() != null)
                {
                    if (f.GameObject.GetComponent<AIAgent>().HiddenInBattle)
                    {
                        // The reveal happens only while the agent is still hidden and enabled.
                        // Clearing HiddenInBattle and disabling the agent makes later calls for
                        // the same room do nothing.
                        if (f.GameObject.GetComponent<AIAgent>().enabled)
                        {
                            f.GameObject.GetComponent<AIAgent>().HiddenInBattle = false;
                            f.GameObject.GetComponent<AIAgent>().enabled = false;
                            XUtility.SetVisibleRecursively(f.GameObject, true);
                            // Facilities with SubType 1 fire their default attack once at reveal
                            // with null arguments, and the settlement's UseMagicNum5 counter is
                            // raised when a settlement exists.
                            if (f.FacilityTemplate.SubType == 1)
                            {
                                f.GameObject.GetComponent<AttackCaster>().CastDefaultAttack(null, null);


                                if (GameApp.BattleSystem.Context.Settlement != null)
                                {
                                    GameApp.BattleSystem.Context.Settlement.UseMagicNum5++;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Heals by sending a negative physical amount through CastDamage, so defenses, protection and
    /// the shield do not reduce it.
    /// </summary>
    public void TreatMentTarget(AttackTarget target, int treatNum)
    {
        Vector3 pos = target.transform.position;
        // The restore effect is spawned and recorded only outside replays and only when a
        // settlement exists.
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            GameObject EffectAfterAttack = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, "AttackFx/Restore1", new Vector3(pos.x, pos.y, -350), target.GetComponent<BattleUnit>());
            GameApp.BattleSystem.Recorder.Record_AddBuffEffect(target, "Restore1");
            if (EffectAfterAttack != null)
            {
                // The effect is moved onto the target's local x and y at depth -350 after it is
                // created.
                EffectAfterAttack.transform.position = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y, -350f);
            }
        }
        // Example: treatNum 50 on a unit with 80 of 100 health passes -50. CastDamage raises
        // health to 130, caps it at 100, and reports -20 through OnMonsterDamage. A dead target
        // cannot be healed, because CastDamage returns when health is zero or below.
        CastDamage(target, -treatNum, 0);
    }

    /// <summary>
    /// 对目标造成伤害
    /// </summary>
    /// <param name="targets"></param>
    public void DamgeOnTarget(AttackTarget targets)
    {
        // Single-target overload. Only the Missile skill deals damage here, and unlike the list
        // overload it ignores the sprite multiplier.
        if (IsValidTargetBattleUnit(targets))
        {
            if (Template.SkillType == EHeroSkillType.Missile)
            {
                mPhysicDamage = Template.MagicBulletPhysicalDamage;
                mMagicDamage = Template.MagicBulletMagicDamage;
                CastDamage(targets, mPhysicDamage, mMagicDamage);
            }
        }
    }




    /// <summary>
    /// 造成伤害
    /// </summary>
    public void CastDamage(AttackTarget at, float PhysicalDamage, float MagicDamage)
    {
        // During replays no damage is applied at all. The recorder stream is what drives the
        // changes then.
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Replay)
        {
            return;
        }
        // The target must carry a BattleUnit. Every flag and factor below is read from it.
        BattleUnit bu = at.GetComponent<BattleUnit>();
        //是否被保护
        if (bu.isProtected && PhysicalDamage > 0)
        {
            return;
        }
        //是否失去目标
        if (bu.isLostTarget)
        {
            // Units flagged isLostTarget ignore both damage and heals.
            return;
        }

        // Units already at zero health are left alone, so death handling cannot run twice for the
        // same unit through this method.
        if (at.Health <= 0)
        {
            return;
        }
        // A call whose two parts cancel, such as 10 physical and -10 magic, changes nothing and
        // triggers no effects.
        if ((PhysicalDamage + MagicDamage) != 0)
        {

            // Each positive part is reduced by its own defense and floored at zero, while zero or
            // negative parts (heals) pass through unchanged. Example: 120 physical against 30
            // defense and 50 magic against 60 magic defense give 90 and 0, so damageSum is 90.
            float pd = PhysicalDamage;
            float pa = at.PhysicalDefense;
            float md = MagicDamage;
            float mdef = at.MagicalDefense;
            //物理伤害
            float damageP = PhysicalDamage > 0 ? Mathf.Max(0, pd - pa) : pd;
            //魔法伤害
            float damageM = MagicDamage > 0 ? Mathf.Max(0, md - mdef) : md;
            // 总的伤害 = 物理伤害 + 魔法伤害
            float damageSum = damageP + damageM;
            // 收到的伤害值(Extra值可以用来处理一些伤害增强和伤害减免计算)
            int damageValue = (int)(damageSum * bu.DamageExtra);
            // damageValue is the amount reported to OnMonsterDamage. It is scaled by DamageExtra,
            // then bounded using the unscaled sum. Example heal: health 40 of 100 with damageSum
            // -80 gives 120, which is over 100, so it reports 40 - 100 = -60.
            if (at.Health - (int)(damageSum) > at.HealthMax)
            {
                damageValue = (int)at.Health - (int)at.HealthMax;
            }
            // Overkill reports only the health that was left. Example: health 30 and damageSum 50
            // report 30.
            if (at.Health - (int)(damageSum) < 0)
            {
                damageValue = (int)at.Health;
            }
            //是否能掉护盾
            float aED = 0;
            // Extra health absorbs positive damage before health does, and a heal absorbs nothing.
            // Example: shield 25 against 90 leaves the shield at 0 and 65 for health. A shield of
            // 100 against 90 leaves the shield at 10 and 0 for health.
            if (at.ExtraHealth > 0)
            {
                float absorbed = Mathf.Min(at.ExtraHealth, Mathf.Max(0, damageSum));
                aED = at.ExtraHealth - absorbed;
                damageSum -= absorbed;
            }
            // When no shield remains, ExtraHealth is forced to 0. This also runs when there was no
            // shield to begin with, but the visual swap below happens only while the ShieldBuff
            // effect is still active on a monster with isUseTech set.
            if (aED > 0)
            {
                at.ExtraHealth = aED;
            }
            else
            {
                at.ExtraHealth = 0;
                if (bu.Type == BattleUnitType.Monster && bu.isUseTech)
                {
                    if (bu.GetComponent<ShieldBuff>() != null && bu.GetComponent<ShieldBuff>().EffectShield.activeSelf)
                    {
                        bu.GetComponent<ShieldBuff>().EffectShield.gameObject.SetActive(false);
                        bu.GetComponent<ShieldBuff>().EffectShieldDisAppear.SetActive(true);
                        GameApp.BattleSystem.Recorder.Record_ShieldShow(bu.HostAttackTarget, false);
                    }
                }
            }

            // Health drops by the defense-adjusted sum left after the shield, scaled by DamageExtra
            // for damage, and is then clamped to the range
            // 0..HealthMax. A heal therefore never exceeds the maximum.
            damageSum = damageSum > 0 ? damageSum * bu.DamageExtra : damageSum;
            at.Health = at.Health - damageSum;
            if (at.Health > at.HealthMax)
            {
                at.Health = at.HealthMax;
            }
            if (at.Health < 0)
            {
                at.Health = 0;
            }
            if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                // The recorder stores the health change, truncated to an integer.
                GameApp.BattleSystem.Recorder.Record_Damage(at, (int)damageSum);
            }
            // The blood bar is visible only while the unit is alive and below full health. In
            // WorldBoss battles the palace building's bar is always hidden.
            if (at.mBloodbar != null)
            {
                at.mBloodbar.gameObject.SetActive(at.Health > 0 && at.Health < at.HealthMax);
                at.mBloodbar.UpdateBlood((int)at.Health, (int)at.HealthMax);
                if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
                {
                    if (at.battleUnit.Type == BattleUnitType.Building)
                    {
                        if (at.battleUnit.HostFacility.FacilityTemplate.BuildType == EBuildingType.Palace)
                        {
                            at.mBloodbar.gameObject.SetActive(false);
                        }
                    }
                }
            }

            // 如果目标当前是怪物. 让怪物播放一下被击中流血特性.
            if (bu.Type == BattleUnitType.Monster)
            {
                // The bleed effect uses the defense-adjusted sum before the shield, so a hit fully
                // absorbed by the shield still bleeds, while heals and hits fully stopped by
                // defense do not.
                Monster monster = at.GetComponent<Monster>();
                if (monster != null && (damageP + damageM) > 0)
                {
                    monster.PlayBleedFx();
                }
            }
            else if(bu.Type == BattleUnitType.Building)
            {
                // Buildings play their hurt reaction on every nonzero call, heals included.
                OnBuildingDamage(at);
            }

            if(GameApp.BattleSystem.Context.Settlement != null && bu.Type == BattleUnitType.Building)
            {
                // In WorldBoss battles a building at zero health is scored right here, and the
                // palace, which never reaches the death handling, is counted as destroyed here.
                if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss && at.Health <= 0)
                {
                    // Scoring happens before the palace check, so the palace scores too. Because
                    // the palace is restored below, every later hit that brings it to zero scores
                    // again.
                    Facility f = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(bu.gameObject);
                    Building destoryBuilding = f as Building;
                    GameApp.BattleSystem.AddWorldBossResource_Score(f);
                    if (GameApp.BattleSystem.Context.Settlement != null && f.FacilityTemplate.BuildType == EBuildingType.Palace &&
                        GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
                    {
                        // Spawns 20 coin-style effects, each picked from variants 1 to 3 (the
                        // integer Random.Range excludes its upper bound), scattered at random
                        // within the palace's LeftTopPoint to RightBottomPoint rectangle.
                        for (int i = 0; i < 20; i++)
                        {
                            string e = "Screws" + UnityEngine.Random.Range(1, 4);
                            var effect2 = GameApp.InstantiatePrefab("Effect/Prefabs/" + e);
                            if (effect2 != null)
                            {
                                float x = Random.Range(f.GameObject.GetComponent<BattleUnit>().LeftTopPoint.transform.position.x, f.GameObject.GetComponent<BattleUnit>().RightBottomPoint.transform.position.x);
                                float y = Random.Range(f.GameObject.GetComponent<BattleUnit>().LeftTopPoint.transform.position.y, f.GameObject.GetComponent<BattleUnit>().RightBottomPoint.transform.position.y);
                                effect2.transform.position = new Vector3(x, y, effect2.transform.localPosition.z);
                                effect2.AddComponent<CoinFx>();
                            }
                        }
                    }
                    // The palace is refilled to full health and the refill is recorded. The early
                    // return skips OnMonsterDamage and all death handling for it.
                    if (f.FacilityTemplate.BuildType == EBuildingType.Palace)
                    {
                        GameApp.BattleSystem.Context.Settlement.AddDestoryBuilding(destoryBuilding);
                        at.Health = at.HealthMax;
                        GameApp.BattleSystem.Recorder.Record_ObjHealth(at,(int)at.HealthMax);
                        GlobalEvent.DispatchPalaceDestoryed();
                        return;
                    }
                }
            }

            // Runs for every target type despite its name, recording the clamped amount in the
            // settlement's damage and heal tables.
            OnMonsterDamage(at,damageValue);
            
            // Death handling runs once, on the call that brings health to zero. Later calls return
            // early at the health check above.
            if (at.Health <= 0)
            {
                AIAgent ai = at.GetComponent<AIAgent>();
                if (ai != null)
                {
                    ai.enabled = false;
                }
                MovementAgent ma = at.GetComponent<MovementAgent>();
                if (ma != null)
                {
                    ma.enabled = false;
                }
                //士气
                if (bu.Side == BattleUnitSide.SideB)
                {
                    // Any SideB unit that dies lowers AttackTargetCount, whether it is a monster
                    // or a building.
                    GameApp.BattleSystem.Context.AttackTargetCount--;
                    if (bu.Type == BattleUnitType.Monster)
                    {
                        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                        {
                            int heroID = bu.GetComponent<Monster>().Template.TemplateID;
                            // Only non-hero monsters that belong to the settlement's expedition
                            // army, and that were not created by a prop, report their death to
                            // their CombatUnit.
                            if (!bu.GetComponent<Monster>().Template.IsItHero)
                            {
                                if (GameApp.BattleSystem.Context.Settlement.ExpeditionsArmy.ContainsKey(ECombatUnitType.Monster))
                                {
                                    Dictionary<int, CombatUnit> combatList = GameApp.BattleSystem.Context.Settlement.ExpeditionsArmy[ECombatUnitType.Monster];
                                    if (combatList != null && combatList.ContainsKey(heroID))
                                    {
                                        if (!bu.GetComponent<Monster>().isPropCreat)
                                        {
                                            // MonsterDic, keyed by GameObject instance ID, makes
                                            // sure Death is reported at most once per GameObject.
                                            if (!GameApp.BattleSystem.MonsterDic.ContainsKey(bu.gameObject.GetInstanceID()))
                                            {
                                                GameApp.BattleSystem.MonsterDic.Add(bu.gameObject.GetInstanceID(), 1);
                                                combatList[heroID].Death(bu.gameObject.GetComponent<AttackTarget>().battleUnit);
                                            }
                                          
                                        }

                                    }
                                }
                            }
                        }
                    }
                }

                //击杀数
                if (bu.Side != BattleUnitSide.SideA)
                {
                    // Kills are counted for every side except SideA, so Neutral units count too.
                    GameApp.BattleSystem.EnemyTargetKilled++;
                    if (bu.Type == BattleUnitType.Monster)
                    {
                        Monster m = bu.GetComponent<Monster>();
                        // A monster with a non-zero OwnerId cancels the kill just counted and is
                        // booked as a defense loss for that owner and monster type.
                        if (m.OwnerId != 0)
                        {
                            GameApp.BattleSystem.EnemyTargetKilled--;
                            GameApp.BattleSystem.Context.Settlement.AddDefenseLose(m.OwnerId, m.Template.MonsterType);
                        }
                        if (m != null)
                        {
                            m.PlayDeathFx("Death1", false);
                            m.PlayDeathSound("Death1");
                            // Hides child objects named Horror1 through Horror5 on the dead
                            // monster, then Swirl1 through Swirl7 found under this component's own
                            // GameObject.
                            for (int i = 1; i <= 5; i++)
                            {
                                if (XUtility.FindGameObjectInChildrenRecursively(m.gameObject,"Horror"+i)!=null)
                                {
                                    XUtility.FindGameObjectInChildrenRecursively(m.gameObject, "Horror" + i).gameObject.SetActive(false);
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
                        // Hands the dead monster to BufferManager's shaman summon logic with its
                        // side and AttackTarget.
                        OnMonsterDeath(m);
                    }
                    else if( bu.Type == BattleUnitType.Building)
                    {
                        // Door buildings trigger range damage through OnBuildingDeath before the
                        // building is destroyed, recorded and deactivated.
                        OnBuildingDeath(bu.HostAttackTarget);
                        Facility f = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(bu.gameObject);
                        Building destoryBuilding = f as Building;
                        if (destoryBuilding != null)
                        {
                            // Only facilities that cast to Building are destroyed, added to the
                            // settlement's destroyed list, and have their GameObject deactivated.
                            // In WorldBoss battles NormalBuildingDestoryNum is raised as well.
                            destoryBuilding.Destroy();
                            if (GameApp.BattleSystem.Context.Settlement != null)
                            {
                                if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss)
                                {
                                    GameApp.BattleSystem.Context.NormalBuildingDestoryNum++;
                                }
                                GameApp.BattleSystem.Context.Settlement.AddDestoryBuilding(destoryBuilding);
                            }
                            destoryBuilding.PlayDeathSound("Death1");
                            at.gameObject.SetActive(false);
                        }
                        // Building-destruction task points are awarded only in the six listed
                        // battle types.
                        if (GameApp.BattleSystem.Context.Settlement != null &&
                            (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Online ||
                            GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.DomainBattle ||
                             GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.CastleIntrude ||
                             GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeJim ||
                             GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeHeroSam ||
                             GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.WorldBoss))
                        {
                            GameApp.TaskSystem.AddPoint(ETaskType.DestroyBuilding, GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(bu.gameObject).FacilityTemplate.Type, 1);
                            GameApp.TaskSystem.AddPoint(ETaskType.DestroyAnyBuilding, 0, 1);

                        }
                        // Plunder needs a settlement. Replays never reach this point, because
                        // CastDamage returned at its start.
                        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                        {
                            GameApp.BattleSystem.Plunder(at);
                        }
                        // Destruction percent is one minus the alive weight over the total.
                        // Example: a total of 200 with 150 left after this building gives 0.25. If
                        // the alive weight drops below zero the result would exceed 1, so it is
                        // capped.
                        GameApp.BattleSystem.Context.AliveWightNum -= GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(at.gameObject).FacilityTemplate.DestroyWeight;
						GameApp.BattleSystem.Context.DestoryPercent = 1-(float)GameApp.BattleSystem.Context.AliveWightNum/GameApp.BattleSystem.Context.AllWightNum;
						if(GameApp.BattleSystem.Context.DestoryPercent>1)
						{
							GameApp.BattleSystem.Context.DestoryPercent = 1;
						}
                        GameApp.BattleSystem.EnemyBuildingKilled++;
                        // Matching the town palace's template ID marks the palace as destroyed in
                        // the battle system.
                        if (bu.TemplateId == GameApp.GameWorld.CurrentTown.Palace.FacilityTemplate.TemplateID)
                        {
                            GameApp.BattleSystem.DestoryPalace();
                        }
                    }
                }

                if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    // The death is recorded outside replays, so that replays can reproduce it.
                    GameApp.BattleSystem.Recorder.Record_Death(at, "Death1");
                }
            }
        }

    }
    /// <summary>
    /// 怪物受到伤害事件
    /// </summary>
    /// <param name="at"></param>
    /// <param name="damageValue"></param>
    private void OnMonsterDamage(AttackTarget at,int damageValue)
    {
        // Adds the clamped amount to per-type totals in the settlement, and does nothing without a
        // settlement. Positive values go to damage tables and zero or negative values to heal
        // tables as absolute amounts, so a zero adds 0 to a heal total.
        if (GameApp.BattleSystem.Context.Settlement != null)
        {
            if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
            {
                // When the target is a building, the caster must have a Monster component. Its
                // template type keys the totals.
                Monster m = GetComponent<Monster>();
                if (damageValue > 0)
                {
                    if (GameApp.BattleSystem.Context.Settlement.UseHeroAttackTotal2.ContainsKey(m.Template.Type))
                    {
                        GameApp.BattleSystem.Context.Settlement.UseHeroAttackTotal2[m.Template.Type] += damageValue;
                    }
                    else
                    {
                        GameApp.BattleSystem.Context.Settlement.UseHeroAttackTotal2.Add(m.Template.Type, damageValue);
                    }
                }
                else
                {
                    if (GameApp.BattleSystem.Context.Settlement.UseHeroAddHealthTotal.ContainsKey(m.Template.Type))
                    {
                        GameApp.BattleSystem.Context.Settlement.UseHeroAddHealthTotal[m.Template.Type] += Mathf.Abs(damageValue);
                    }
                    else
                    {
                        GameApp.BattleSystem.Context.Settlement.UseHeroAddHealthTotal.Add(m.Template.Type, Mathf.Abs(damageValue));
                    }
                }
            }
            //防守 攻武
            else
            {
                if (at.GetComponent<Monster>() != null)
                {
                    Monster m = at.GetComponent<Monster>();
                    // For monster targets the key is the target's template type, and the caster's
                    // side picks the table: UseHero tables for a SideB caster and the EnemyHero
                    // tables for any other side.
                    if (GetComponent<BattleUnit>().Side == BattleUnitSide.SideB)
                    {
                        if (damageValue > 0)
                        {
                            if (GameApp.BattleSystem.Context.Settlement.UseHeroDamageTotal.ContainsKey(m.Template.Type))
                            {
                                GameApp.BattleSystem.Context.Settlement.UseHeroDamageTotal[m.Template.Type] += damageValue;
                            }
                            else
                            {
                                GameApp.BattleSystem.Context.Settlement.UseHeroDamageTotal.Add(m.Template.Type, damageValue);
                            }
                        }
                        else
                        {
                            if (GameApp.BattleSystem.Context.Settlement.UseHeroTotalHealHP.ContainsKey(m.Template.Type))
                            {
                                GameApp.BattleSystem.Context.Settlement.UseHeroTotalHealHP[m.Template.Type] += Mathf.Abs(damageValue);
                            }
                            else
                            {
                                GameApp.BattleSystem.Context.Settlement.UseHeroTotalHealHP.Add(m.Template.Type, Mathf.Abs(damageValue));
                            }
                        }
                    }
                    //敌人 防守
                    else
                    {
                        // On the non-SideB path each damaging hit also raises a hit count per
                        // target type, beside the damage total.
                        if (damageValue > 0)
                        {
                            if (GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageTotal1.ContainsKey(m.Template.Type))
                            {
                                GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageTotal1[m.Template.Type] += Mathf.Abs(damageValue);
                            }
                            else
                            {
                                GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageTotal1.Add(m.Template.Type, Mathf.Abs(damageValue));
                            }
                            //总数
                            if (GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageCount1.ContainsKey(m.Template.Type))
                            {
                                GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageCount1[m.Template.Type] += 1;
                            }
                            else
                            {
                                GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalDamageCount1.Add(m.Template.Type, 1);
                            }
                        }
                        else
                        {
                            if (GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalHealHP1.ContainsKey(m.Template.Type))
                            {
                                GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalHealHP1[m.Template.Type] += Mathf.Abs(damageValue);
                            }
                            else
                            {
                                GameApp.BattleSystem.Context.Settlement.EnemyHeroTotalHealHP1.Add(m.Template.Type, Mathf.Abs(damageValue));
                            }
                        }
                    }

                }
                // Separately, when the caster is a monster, its own template type collects the
                // same amount in the caster tables used for building hits, so a monster-on-monster
                // hit is counted twice, once per type.
                if (GetComponent<Monster>() != null)
                {
                    Monster m = GetComponent<Monster>();
                    if (damageValue > 0)
                    {
                        if (GameApp.BattleSystem.Context.Settlement.UseHeroAttackTotal2.ContainsKey(m.Template.Type))
                        {
                            GameApp.BattleSystem.Context.Settlement.UseHeroAttackTotal2[m.Template.Type] += Mathf.Abs(damageValue);
                        }
                        else
                        {
                            GameApp.BattleSystem.Context.Settlement.UseHeroAttackTotal2.Add(m.Template.Type, damageValue);
                        }
                    }
                    else
                    {
                        if (GameApp.BattleSystem.Context.Settlement.UseHeroAddHealthTotal.ContainsKey(m.Template.Type))
                        {
                            GameApp.BattleSystem.Context.Settlement.UseHeroAddHealthTotal[m.Template.Type] += Mathf.Abs(damageValue);
                        }
                        else
                        {
                            GameApp.BattleSystem.Context.Settlement.UseHeroAddHealthTotal.Add(m.Template.Type, Mathf.Abs(damageValue));
                        }
                    }

                }
            }
        }

    }


    /// <summary>
    /// 建筑受到伤害事件
    /// </summary>
    /// <param name="at"></param>
    private void OnBuildingDamage(AttackTarget at)
    {
        //非动画播放
        at.GetComponent<Animation>().wrapMode = WrapMode.Once;
        // Requires an Animation component on the building. After a voluntary quit it plays Stand
        // instead of queuing the 0.4-second Hurt crossfade.
        if (GameApp.BattleSystem.Context.VoluntarilyQuit)
        {
            at.GetComponent<Animation>().Play("Stand");
        }
        else
        {
            at.GetComponent<Animation>().CrossFadeQueued("Hurt", 0.4f, QueueMode.PlayNow);
        }
        // Buildings holding gold, and separately meat, spawn a pickup effect chosen from three
        // variants, placed 5 units below the HeadPoint.
        if (at.GoldAmount > 0)
        {
            string e = "Goldwine";
            e += UnityEngine.Random.Range(1, 4);
            var effect = GameApp.InstantiatePrefab("Effect/Prefabs/" + e);
            if (effect != null)
            {
                effect.transform.position = at.GetComponent<BattleUnit>().HeadPoint.transform.position + new Vector3(0, -5, 0);
                effect.AddComponent<CoinFx>();
            }
        }
        if (at.MeatAmount > 0)
        {
            string e = "Liqueur";
            e += UnityEngine.Random.Range(1, 4);
            var effect = GameApp.InstantiatePrefab("Effect/Prefabs/" + e);
            if (effect != null)
            {
                effect.transform.position = at.GetComponent<BattleUnit>().HeadPoint.transform.position + new Vector3(0, -5, 0);
                effect.AddComponent<CoinFx>();
            }
        }
    }

    /// <summary>
    /// 怪物死亡事件
    /// </summary>
    /// <param name="monster"></param>
    private void OnMonsterDeath(Monster monster)
    {
        //萨满召唤怪物
        BufferManager.GetInstance().ShamanSummonMonster(monster.BattleUnitComp.Side, monster.AttackTargetComp);
    }

    /// <summary>
    /// 建筑死亡事件
    /// </summary>
    /// <param name="target"></param>
    private void OnBuildingDeath(AttackTarget target)
    {
        // Only doors react to their own death, passing their FacilityId to BufferManager's door
        // range damage.
        if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.BuildType == EBuildingType.Door)
        {
            int doorId = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityId;
            BufferManager.GetInstance().DoorRangeDamage(target, doorId);
        }
    }

    /// <summary>
    /// A unit is valid when it is not null, has health above zero and carries a BattleUnit. Every
    /// effect loop in this class skips the rest.
    /// </summary>
    public bool IsValidTargetBattleUnit(AttackTarget target)
    {
        if (target == null || target.Health <= 0)
        {
            return false;
        }
        BattleUnit bu = target.gameObject.GetComponent<BattleUnit>();
        if (null == bu)
        {
            return false;
        }
        return true;
    }
    #endregion 公求方法

    #region 私求方法
    /// <summary>
    /// Keeps units standing exactly on the room's cell, except the caster itself. The pool includes
    /// only trap and turret buildings, and they match by their PosC alone, with no Tile span.
    /// </summary>
    public List<BattleUnit> SelectFreezingTargets(Room room)
    {
        List<BattleUnit> targets = SelectAllBattleUnitTargets();
        targets.RemoveAll(target =>
        {
            BattleUnit bu = target.GetComponent<BattleUnit>();
            if (room.Columns == bu.PosC && bu.PosR == room.Rows)
            {
                if (bu != GetComponent<BattleUnit>())
                {
                    return false;
                }
                return true;

            }
            return true;
        });
        return targets;
    }

    /// <summary>
    /// Applies Freezing with the same duration to every unit that passes
    /// IsValidTargetFreezingBattleUnit.
    /// </summary>
    public void FreezingTarget(List<BattleUnit> targets, float time)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            BattleUnit target = targets[i];
            if (IsValidTargetFreezingBattleUnit(target))
            {
                Freezing(target, time);
            }
        }
    }
    public bool IsValidTargetFreezingBattleUnit(BattleUnit b)
    {
        // The five trap types are always valid, even with no health left or no AttackTarget.
        if (b.Type == BattleUnitType.Building)
        {
            Facility f = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(b.gameObject);
            if (f.FacilityTemplate.BuildType == EBuildingType.Guillotine ||
           f.FacilityTemplate.BuildType == EBuildingType.SpikeTrap ||
           f.FacilityTemplate.BuildType == EBuildingType.TarTrap ||
           f.FacilityTemplate.BuildType == EBuildingType.CircularSaw ||
           f.FacilityTemplate.BuildType == EBuildingType.SwingingMace)
            {
                return true;
            }
        }
        // Any other unit needs an AttackTarget with health above zero.
        AttackTarget target = b.GetComponent<AttackTarget>();
        if (null == target || target.Health <= 0)
        {
            return false;
        }
        BattleUnit bu = target.gameObject.GetComponent<BattleUnit>();
        if (null == bu)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 冰冻某个目标
    /// </summary>
    /// <param name="at"></param>
    /// <param name="time"></param>
    public void Freezing(BattleUnit at, float time)
    {
        //被保护
        if (at.isProtected)
        {
            return;
        }
        // MagicLifeTime is added only once per GameObject and its LiftTime is overwritten, so
        // freezing an already frozen unit restarts the timer instead of adding time.
        if (at.gameObject.GetComponent<MagicLifeTime>() == null)
        {
            at.gameObject.AddComponent<MagicLifeTime>();
        }
        at.gameObject.GetComponent<MagicLifeTime>().LiftTime = time;
        //建筑冰冻
        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
        {
            Facility f = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(at.gameObject);
            // Attacking buildings lose their AI while frozen. SpikeTrap, TarTrap, Guillotine and
            // CircularSaw keep it and rely on the isFreezing flag instead.
            if (at.GetComponent<AIAgent>() != null)
            {
                if (f.FacilityTemplate.BuildType != EBuildingType.SpikeTrap &&
                    f.FacilityTemplate.BuildType != EBuildingType.TarTrap &&
                    f.FacilityTemplate.BuildType != EBuildingType.Guillotine &&
                    f.FacilityTemplate.BuildType != EBuildingType.CircularSaw)
                {
                    at.GetComponent<AIAgent>().enabled = false;
                }
            }
            // SwingingMace both has its AI disabled above and gets isFreezing, since it is missing
            // from the first list but present in this one.
            if (f.FacilityTemplate.BuildType == EBuildingType.SpikeTrap ||
                f.FacilityTemplate.BuildType == EBuildingType.TarTrap ||
                f.FacilityTemplate.BuildType == EBuildingType.Guillotine ||
                f.FacilityTemplate.BuildType == EBuildingType.CircularSaw ||
                f.FacilityTemplate.BuildType == EBuildingType.SwingingMace)
            {
                at.GetComponent<BattleUnit>().isFreezing = true;
            }
            // The ice effect is parented to the unit at its RootPoint child and stored in
            // needDestoryObj. Autoballista uses Ice6, Guillotine uses Ice7, and every other
            // building gets Ice3 to Ice5 at random.
            if (f.FacilityTemplate.BuildType == EBuildingType.Autoballista)
            {
                GameObject fx = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice6", false);
                fx.transform.parent = at.transform;
                fx.transform.position = f.GameObject.transform.FindChild("RootPoint").position;
                needDestoryObj.Add(fx);
            }
            else if( f.FacilityTemplate.BuildType == EBuildingType.Guillotine)
            {
                GameObject fx = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice7", false);
                fx.transform.parent = at.transform;
                fx.transform.position = f.GameObject.transform.FindChild("RootPoint").position;
                needDestoryObj.Add(fx);
            }
            else
            {
                GameObject fx = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice" + Random.Range(3, 6), false);
                fx.transform.parent = at.transform;
                fx.transform.position = f.GameObject.transform.FindChild("RootPoint").position;
                needDestoryObj.Add(fx);
            }
        }

        //怪物冰冻
        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
        {
            // Monsters lose AI and movement. The stop-move record is written only when an AIAgent
            // exists, and the monster needs a MovementAgent for it.
            if (at.GetComponent<AIAgent>() != null)
            {
                at.GetComponent<AIAgent>().enabled = false;
                GameApp.BattleSystem.Recorder.Record_StopMove(at.GetComponent<MovementAgent>());
            }
            if (at.GetComponent<MovementAgent>() != null)
            {
                at.GetComponent<MovementAgent>().enabled = false;
            }
            // Animation is stopped rather than disabled, and an Ice1 or Ice2 effect is placed at
            // the StandPoint child.
            at.GetComponent<Animation>().Stop();
            GameObject fx = EffectControl.Instance.CreatNormalEffect("MagicFx/Ice" + Random.Range(1, 3), false);
            fx.transform.parent = at.transform;
            fx.transform.position = at.transform.FindChild("StandPoint").position;
            needDestoryObj.Add(fx);
        }
    }

    /// <summary>
    /// 解除冰冻怪物
    /// </summary>
    /// <param name="at"></param>
    public void ReFreezing(BattleUnit at)
    {
       

        // Reverses Freezing and StoneTarget. AI is re-enabled only outside replays when a
        // settlement exists. Ice effects in needDestoryObj and the Animation state are not touched
        // here.
        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
        {
            Facility f = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(at.gameObject);
            if (at.GetComponent<AIAgent>() != null)
            {
                if (f.FacilityTemplate.BuildType != EBuildingType.SpikeTrap &&
                    f.FacilityTemplate.BuildType != EBuildingType.TarTrap &&
                    f.FacilityTemplate.BuildType != EBuildingType.Guillotine &&
                    f.FacilityTemplate.BuildType != EBuildingType.CircularSaw)
                {
                    if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                    {
                        at.GetComponent<AIAgent>().enabled = true;
                    }
                }
            }
            // isFreezing is cleared on every building, including types that never had it set.
            f.GameObject.GetComponent<BattleUnit>().isFreezing = false;
        }

        //怪物冰冻
        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
        {
            // MovementAgent is re-enabled unconditionally, even when the AI stays off.
            if (at.GetComponent<AIAgent>() != null)
            {
                if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    at.GetComponent<AIAgent>().enabled = true;
                }
            }
            if (at.GetComponent<MovementAgent>() != null)
            {
                at.GetComponent<MovementAgent>().enabled = true;
            }
        }

    }

    /// <summary>
    /// 石化
    /// </summary>
    /// <param name="at"></param>
    /// <param name="time"></param>
    public void StoneTarget(BattleUnit at, float time)
    {
        //被保护
        if (at.isProtected)
        {
            return;
        }


        // Same timer and building rules as Freezing, but with no ice effect.
        if (at.gameObject.GetComponent<MagicLifeTime>() == null)
        {
            at.gameObject.AddComponent<MagicLifeTime>();
        }
        at.gameObject.GetComponent<MagicLifeTime>().LiftTime = time;
        //建筑石化
        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
        {
            Facility f = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(at.gameObject);
            if (at.GetComponent<AIAgent>() != null)
            {
                if (f.FacilityTemplate.BuildType != EBuildingType.SpikeTrap &&
                    f.FacilityTemplate.BuildType != EBuildingType.TarTrap &&
                    f.FacilityTemplate.BuildType != EBuildingType.Guillotine &&
                    f.FacilityTemplate.BuildType != EBuildingType.CircularSaw
                )
                {
                    at.GetComponent<AIAgent>().enabled = false;
                }
            }
            if (f.FacilityTemplate.BuildType == EBuildingType.SpikeTrap ||
                f.FacilityTemplate.BuildType == EBuildingType.TarTrap ||
                f.FacilityTemplate.BuildType == EBuildingType.Guillotine ||
                f.FacilityTemplate.BuildType == EBuildingType.CircularSaw ||
                f.FacilityTemplate.BuildType == EBuildingType.SwingingMace)
            {
                at.GetComponent<BattleUnit>().isFreezing = true;
            }
        }
        //怪物石化
        if (at.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
        {
            if (at.GetComponent<AIAgent>() != null)
            {
                at.GetComponent<AIAgent>().enabled = false;
                GameApp.BattleSystem.Recorder.Record_StopMove(at.GetComponent<MovementAgent>());
            }
            if (at.GetComponent<MovementAgent>() != null)
            {
                at.GetComponent<MovementAgent>().enabled = false;
            }
            // Stone disables the Animation component instead of stopping it.
            at.GetComponent<Animation>().enabled = false;
        }
    }

    #endregion 私求方法

    #region 治疗技能
    public List<AttackTarget> SelectSameFloorTargets(Room room)
    {
        // Keeps allies from the treatment pool that stand on the room's row, in any column.
        List<AttackTarget> targets = SelectAllTreatMentTargets();
        targets.RemoveAll(target =>
        {
            if (target == null)
            {
                return true;
            }
            if (target.GetComponent<BattleUnit>().PosR != room.Rows)
            {
                return true;
            }
            return false;
        });
        return targets;
    }

    public List<AttackTarget> SelectRoomTargets(List<Room> roomlist)
    {
        List<AttackTarget> targets = SelectAllTreatMentTargets();
        // A target is kept when it stands in any of the rooms in the list.
        targets.RemoveAll(target =>
        {
            if (target == null)
            {
                return true;
            }
            for (int i = 0; i < roomlist.Count; i++)
            {
                if ((target.GetComponent<BattleUnit>().PosR == roomlist[i].Rows) && (target.GetComponent<BattleUnit>().PosC == roomlist[i].Columns))
                {
                    return false;
                }
            }
            // An empty room list removes nothing, so every non-null target in the pool is kept.
            return roomlist.Count > 0;
        });
        return targets;
    }
    /// <summary>
    /// 范围
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    public List<AttackTarget> SelectRoundTargets(Vector2 pos, float range)
    {
        // Uses the damage pool. The pool is assigned at once, so the list created on the line
        // before is never filled.
        List<AttackTarget> targets = new List<AttackTarget>();
        targets = SelectAllDamageTargets();
        targets.RemoveAll(target =>
        {
            if (target == null)
            {
                return true;
            }
            if (target.battleUnit.Type == BattleUnitType.Monster)
            {
                // Monsters get a margin of 10 on top of range, measured from their transform
                // position.
                return Vector2.Distance(pos, (Vector2)target.transform.position) > (range + 10);
            }
            else
            {
                // A building is tested at six points around its position from Building6AngerPos
                // and kept if any point lies within range. It is removed only when all six are
                // outside.
                List<Vector2> listP = Building6AngerPos((Vector2)target.transform.position, GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.Tile);
                int outsideCount = 0;
                for (int i = 0; i < listP.Count; i++)
                {
                    if (Vector2.Distance(pos, listP[i]) > range)
                    {
                        outsideCount++;
                    }
                }
                if (outsideCount >= 6)
                {
                    return true;
                }
                return false;
            }
        });
        return targets;
    }

    /// <summary>
    /// Same test as SelectRoundTargets, but over the BattleUnit pool, which limits buildings to
    /// trap and turret types.
    /// </summary>
    public List<BattleUnit> SelectRangeUnits(Vector2 pos, float range)
    {
        List<BattleUnit> targets = SelectAllBattleUnitTargets();
        targets.RemoveAll(target =>
        {
            if (target == null)
            {
                return true;
            }
            if (target.Type == BattleUnitType.Monster)
            {
                return Vector2.Distance(pos, (Vector2)target.transform.position) > (range + 10);
            }
            else
            {
                List<Vector2> listP = Building6AngerPos((Vector2)target.transform.position, GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.Tile);
                int outsideCount = 0;
                for (int i = 0; i < listP.Count; i++)
                {
                    if (Vector2.Distance(pos, listP[i]) > range)
                    {
                        outsideCount++;
                    }
                }
                if (outsideCount >= 6)
                {
                    return true;
                }
                return false;
            }
        });
        return targets;
    }
    /// <summary>
    /// 暴怒需要用到多点位置
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="buildingLength"></param>
    /// <returns></returns>
    public List<Vector2> Building6AngerPos(Vector2 pos, int buildingLength)
    {
        // Returns four corners and the two edge midpoints of a box centered on pos, 10 units wide
        // per tile, running from 8 above to 6 below pos.y. Example: pos (100, 50) with length 3
        // gives x from 85 to 115, y from 44 to 58, and midpoints (100, 58) and (100, 44).
        List<Vector2> listPos = new List<Vector2>();
        Vector2 A = new Vector2(pos.x - 10 * buildingLength / 2f, pos.y + 8);
        Vector2 B = new Vector2(pos.x - 10 * buildingLength / 2f, pos.y - 6);
        Vector2 C = new Vector2(pos.x + 10 * buildingLength / 2f, pos.y + 8);
        Vector2 D = new Vector2(pos.x + 10 * buildingLength / 2f, pos.y - 6);
        Vector2 U = (A + C) / 2;
        Vector2 V = (B + D) / 2;

        listPos.Add(A);
        listPos.Add(B);
        listPos.Add(C);
        listPos.Add(D);
        listPos.Add(U);
        listPos.Add(V);

        return listPos;
    }
    //范围保护目标
    public List<AttackTarget> SelectProtectRangeTargets(float Range, float posX, Room room)
    {
        // Keeps allies on the room's row whose horizontal distance from posX is strictly below
        // Range. Vertical position is ignored.
        List<AttackTarget> targets = SelectAllTreatMentTargets();
        targets.RemoveAll(target =>
        {
            if (target == null)
            {
                return true;
            }
            if (target.GetComponent<BattleUnit>().PosR != room.Rows)
            {
                return true;
            }
            return Mathf.Abs(target.transform.position.x - posX) >= Range;
        });

        return targets;
    }

    /// <summary>
    /// 
    /// 范围不保护目标
    /// </summary>
    /// <param name="Range"></param>
    /// <param name="posX"></param>
    /// <param name="room"></param>
    /// <returns></returns>
    public List<AttackTarget> SelectUnProtectRangeTargets(float Range, float posX, Room room)
    {
        // Exact complement of SelectProtectRangeTargets within the non-null pool. Allies on other
        // rows are always kept, and same-row allies are kept only at a horizontal distance of
        // Range or more.
        List<AttackTarget> targets = SelectAllTreatMentTargets();
        targets.RemoveAll(target =>
        {
            if (target == null)
            {
                return true;
            }
            if (target.GetComponent<BattleUnit>().PosR != room.Rows)
            {
                return false;
            }
            return Mathf.Abs(target.transform.position.x - posX) < Range;
        });

        return targets;
    }

    /// <summary>
    /// 不是本层目标
    /// </summary>
    /// <param name="room"></param>
    /// <returns></returns>
    public List<AttackTarget> SelectOtherFloorTargets(Room room)
    {
        // Keeps allies whose row differs from the room's row.
        List<AttackTarget> targets = SelectAllTreatMentTargets();
        targets.RemoveAll(target =>
        {
            if (target == null)
            {
                return true;
            }
            if (target.GetComponent<BattleUnit>().PosR == room.Rows)
            {
                return true;
            }
            return false;
        });
        return targets;
    }

    /// <summary>
    /// 伤害技能
    /// </summary>
    /// <param name="room"></param>
    /// <returns></returns>
    public List<AttackTarget> SelectSameFloorTargetsDamage(Room room)
    {
        // Keeps enemies on the room's row, in any column, while excluding the caster.
        List<AttackTarget> targets = SelectAllTargets();
        targets.RemoveAll(target =>
        {
            if (target == null
               )
            {
                return true;
            }
            if (target == GetComponent<AttackTarget>())
            {
                return true;
            }
            if (target.GetComponent<BattleUnit>().PosR != room.Rows)
            {
                return true;
            }
            return false;
        });
        return targets;
    }

    /// <summary>
    /// 选择所有目标
    /// </summary>
    /// <returns></returns>
    List<AttackTarget> SelectAllTargets()
    {
        // Enemy pool for damage selectors. Neutral monsters are included only when they are not
        // summons. With mType 2 every building is added whatever its type, and GetComponent can
        // add null entries, which each selector removes with its null check.
        List<AttackTarget> targets = new List<AttackTarget>();
        foreach (Monster monster in Monster.Instances)
        {
            if (mType == 2)
            {
                if (monster.BattleUnitComp.Side == BattleUnitSide.SideA)
                {
                    targets.Add(monster.GetComponent<AttackTarget>());
                }
                if (monster.BattleUnitComp.Side == BattleUnitSide.Neutral&&!monster.isSummon)
                {
                    targets.Add(monster.GetComponent<AttackTarget>());
                }
            }
            if (mType == 1)
            {
                if (monster.BattleUnitComp.Side == BattleUnitSide.SideB)
                {
                    targets.Add(monster.GetComponent<AttackTarget>());
                }
            }
        }
        foreach (Building buildings in GameApp.GameWorld.CurrentTown.Buildings)
        {
            if (mType == 2)
            {
                targets.Add(buildings.GameObject.GetComponent<AttackTarget>());
            }
        }
        return targets;
    }

    /// <summary>
    /// 选择所有战斗单元目标  
    /// </summary>
    /// <returns></returns>
    List<BattleUnit> SelectAllBattleUnitTargets()
    {
        // BattleUnit pool used by freeze and range-unit selection. With mType 2 it includes only
        // the nine listed trap and turret building types.
        List<BattleUnit> targets = new List<BattleUnit>();
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            Monster monster = Monster.Instances[i];
            if (mType == 2)
            {
                if (monster.BattleUnitComp.Side == BattleUnitSide.SideA)
                {
                    targets.Add(monster.GetComponent<BattleUnit>());
                }
                if (monster.BattleUnitComp.Side == BattleUnitSide.Neutral&&!monster.isSummon)
                {
                    targets.Add(monster.GetComponent<BattleUnit>());
                }
            }
            if (mType == 1)
            {
                if (monster.BattleUnitComp.Side == BattleUnitSide.SideB)
                {
                    targets.Add(monster.GetComponent<BattleUnit>());
                }
            }
        }
        for (int i = 0; i < GameApp.GameWorld.CurrentTown.Buildings.Count; i++)
        {
            Building building = GameApp.GameWorld.CurrentTown.Buildings[i];
            if (mType == 2)
            {
                if (building.FacilityTemplate.BuildType == EBuildingType.SpikeTrap ||
                     building.FacilityTemplate.BuildType == EBuildingType.SwingingMace ||
                    building.FacilityTemplate.BuildType == EBuildingType.TarTrap ||
                    building.FacilityTemplate.BuildType == EBuildingType.Guillotine ||
                    building.FacilityTemplate.BuildType == EBuildingType.CircularSaw ||
                    building.FacilityTemplate.BuildType == EBuildingType.Autoballista ||
                    building.FacilityTemplate.BuildType == EBuildingType.Cannon ||
                    building.FacilityTemplate.BuildType == EBuildingType.MagicStand ||
                    building.FacilityTemplate.BuildType == EBuildingType.RollingStone)
                {
                    targets.Add(building.GameObject.GetComponent<BattleUnit>());
                }
            }
        }
        return targets;
    }

    /// <summary>
    /// 选择群体伤害目标
    /// </summary>
    /// <returns></returns>
    List<AttackTarget> SelectAllDamageTargets()
    {
        // Damage pool. With mType 2 it includes every building except SpikeTrap, TarTrap,
        // Guillotine, CircularSaw and RollingStone.
        List<AttackTarget> targets = new List<AttackTarget>();
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            Monster monster = Monster.Instances[i];
            if (mType == 2)
            {
                if (monster.BattleUnitComp.Side == BattleUnitSide.SideA)
                {
                    targets.Add(monster.GetComponent<AttackTarget>());
                }
                if (monster.BattleUnitComp.Side == BattleUnitSide.Neutral && !monster.isSummon)
                {
                    targets.Add(monster.GetComponent<AttackTarget>());
                }
            }
            if (mType == 1)
            {
                if (monster.BattleUnitComp.Side == BattleUnitSide.SideB)
                {
                    targets.Add(monster.GetComponent<AttackTarget>());
                }
            }
        }
        for (int i = 0; i < GameApp.GameWorld.CurrentTown.Buildings.Count; i++)
        {
            Building building = GameApp.GameWorld.CurrentTown.Buildings[i];
            if (mType == 2)
            {
                if (building.FacilityTemplate.BuildType != EBuildingType.SpikeTrap &&
                    building.FacilityTemplate.BuildType != EBuildingType.TarTrap &&
                    building.FacilityTemplate.BuildType != EBuildingType.Guillotine &&
                    building.FacilityTemplate.BuildType != EBuildingType.CircularSaw &&
                        building.FacilityTemplate.BuildType != EBuildingType.RollingStone
                    )
                {
                    targets.Add(building.GameObject.GetComponent<AttackTarget>());
                }
            }
        }
        return targets;
    }

    /// <summary>
    /// 选择所有治疗目标
    /// </summary>
    /// <returns></returns>
    public List<AttackTarget> SelectAllTreatMentTargets()
    {
        // Ally pool, with sides swapped relative to the damage pools. With mType 1 buildings are
        // added except SpikeTrap, TarTrap, Guillotine and RollingStone, so CircularSaw can appear
        // here but not in the damage pool.
        List<AttackTarget> targets = new List<AttackTarget>();
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            Monster monster = Monster.Instances[i];
            if (mType == 1)
            {
                if (monster.BattleUnitComp.Side == BattleUnitSide.SideA)
                {
                    targets.Add(monster.GetComponent<AttackTarget>());
                }
                if (monster.BattleUnitComp.Side == BattleUnitSide.Neutral&&!monster.isSummon)
                {
                    targets.Add(monster.GetComponent<AttackTarget>());
                }
            }
            if (mType == 2)
            {
                if (monster.BattleUnitComp.Side == BattleUnitSide.SideB)
                {
                    targets.Add(monster.GetComponent<AttackTarget>());
                }
            }
        }
        for (int i = 0; i < GameApp.GameWorld.CurrentTown.Buildings.Count; i++)
        {
            Building building = GameApp.GameWorld.CurrentTown.Buildings[i];
            if (mType == 1)
            {
                if (building.FacilityTemplate.BuildType != EBuildingType.SpikeTrap &&
                    building.FacilityTemplate.BuildType != EBuildingType.TarTrap &&
                    building.FacilityTemplate.BuildType != EBuildingType.Guillotine &&
                    building.FacilityTemplate.BuildType != EBuildingType.RollingStone)
                {
                    targets.Add(building.GameObject.GetComponent<AttackTarget>());
                }
            }
        }
        return targets;
    }

    /// <summary>
    /// //自然法杖
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    public List<AttackTarget> SelectRangeProtectTarget(Vector2 pos, float range)
    {
        // Keeps allies strictly within range of pos, measured center to center.
        List<AttackTarget> targets = new List<AttackTarget>();
        targets = SelectAllTreatMentTargets();
        targets.RemoveAll(target =>
        {
            if (target == null)
            {
                return true;
            }
            Vector2 pt = (Vector2)target.transform.position;
            return (Mathf.Abs(Vector2.Distance(pt, pos)) >= range);
        });
        return targets;
    }
    #endregion

    #region 计算系列方法
    /// <summary>
    /// 怪物之间距离
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public float DistanceFrom(AttackTarget target)
    {
        // Without a full bounding box on the target, this returns the plain distance between
        // centers.
        Vector2 from = (Vector2)this.transform.position;
        Vector2 to = (Vector2)target.transform.position;
        BattleUnit bu = target.GetComponent<BattleUnit>();
        if (bu == null || bu.LeftTopPoint == null || bu.RightBottomPoint == null)
        {
            float tempdDistance1 = (from - to).magnitude;
            return Mathf.Abs(tempdDistance1);
        }
        Vector2 LUPos = (Vector2)bu.LeftTopPoint.transform.position;
        Vector2 RBPos = (Vector2)bu.RightBottomPoint.transform.position;
        // Subtracts half the box diagonal and takes the absolute value. Example: centers 50 apart
        // with a 40-unit diagonal give 30. Centers only 10 apart give |10 - 20| = 10, so overlap
        // still reads as a positive distance.
        float tempDistance = (from - to).magnitude - (LUPos - RBPos).magnitude * 0.5f;
        return Mathf.Abs(tempDistance);
    }

    /// <summary>
    /// 房间位置距离
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public float RoomDistance(AttackTarget target)
    {

        // Grid distance with columns as x and rows scaled by 1.4 as y. Example: caster at column
        // 2, row 1 and a monster at column 2, row 2 are 1.4 apart.
        BattleUnit mu = GetComponent<BattleUnit>();
        BattleUnit tu = target.GetComponent<BattleUnit>();
        Vector2 from = new Vector2(mu.PosC, mu.PosR * 1.4f);
        if (mu.Type == BattleUnitType.Building)
        {

            // When the caster is a building, the target is expanded across its Tile columns using
            // the target's facility, and the nearest column wins. Example: caster at column 2 and
            // a target at column 4 with Tile 2 on the same row give min(2, 3) = 2.
            List<Vector2> listP = new List<Vector2>();
            int posLength = GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(target.gameObject).FacilityTemplate.Tile;
            for (int i = 0; i < posLength; i++)
            {
                listP.Add(new Vector2(tu.PosC + i, tu.PosR * 1.4f));
            }
            if (posLength == 1)
            {
                return Vector2.Distance(from, listP[0]);
            }
            else
            {
                float tempD = Vector2.Distance(from, listP[0]); ;
                float A = 0;
                for (int i = 1; i < listP.Count; i++)
                {
                    A = Vector2.Distance(from, listP[i]);
                    if (A <= tempD)
                    {
                        tempD = A;
                    }
                }
                return tempD;
            }
        }
        // Other casters measure to the target's own cell only.
        Vector2 to = new Vector2(tu.PosC, tu.PosR * 1.4f);
        return Vector2.Distance(from, to);
    }
    #endregion 计算方法




    #region EffectMothed
    /// <summary>
    /// Shows or hides effects through HeroEffectPoint on the same GameObject, and does nothing when
    /// that component is absent.
    /// </summary>
    public void ShowEffect()
    {
        if (GetComponent<HeroEffectPoint>() != null)
        {
            GetComponent<HeroEffectPoint>().ShowEffect();
        }
    }


    public void HideEffect()
    {
        if (GetComponent<HeroEffectPoint>() != null)
        {
            GetComponent<HeroEffectPoint>().HideEffect();
        }
    }
    #endregion EffectMothed

    /// <summary>
    /// Static list shared by every HeroAttack, filled in Awake.
    /// </summary>
    public static List<HeroAttack> Instances = new List<HeroAttack>();
}
