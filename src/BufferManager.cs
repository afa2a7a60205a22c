/*
 * Holds every passive-skill and tech bonus for one battle and applies them to units, towers and
 * rewards. InitEnemyAllBuff (or RefreshSelfAllBuff) and InitAllTechBuff clear the shared tables
 * and refill them from the towns' heroes and techs; combat code then calls the per-effect methods,
 * which read those tables and return an adjusted number or act on the unit directly. Most per-unit
 * queries choose the table by side: SideB reads the Attack tables and any other side reads the
 * Defence tables. Stat bonuses take two passes: InitBuffPercent empties the percentage lists,
 * AddAttritubte fills them object by object, and AddBuffPercent sums them per object and writes
 * the stats. Tech methods look up a TechTemplate by side and monster type, or by facility id, and
 * act only when its TechType matches their case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// One shared instance, reached through GetInstance, carries all buff and tech state, so every
/// caller reads and writes the same dictionaries. Tables keep their contents until one of the Init
/// or Refresh methods clears them, so a battle sees whatever the last initialisation put there.
/// </summary>
public class BufferManager
{
    /// <summary>
    /// Stays null until the first GetInstance call, which creates the object; later calls return
    /// that same object.
    /// </summary>
    private static BufferManager instance = null;
    /// <summary>
    /// Creates the instance on first use. The constructor is public, so a BufferManager built with
    /// new has its own separate tables and is not what GetInstance returns.
    /// </summary>
    public static BufferManager GetInstance()
    {
        if (instance == null)
        {
            instance = new BufferManager();
        }
        return instance;
    }
    public BufferManager()
    {
    }
    public BuffTemplate buffTemplate;
    /// <summary>
    /// Overwritten by HeroImmortal each time it spawns an effect outside replays, so it refers only
    /// to the most recent one.
    /// </summary>
    public GameObject ImmortalEffectObj;
    /// <summary>
    /// Per hero type, the passive skill templates of the attacking hero of that type. When two
    /// attacking heroes share a HeroType, the one processed later replaces the earlier list.
    /// </summary>
    public Dictionary<EHeroType, List<PassiveSkillTemplate>> AttackBuffDic = new Dictionary<EHeroType, List<PassiveSkillTemplate>>();
    /// <summary>
    /// Defence side of AttackBuffDic, keyed the same way. ReFreshDefenceBuff and the queries that
    /// call it rebuild this table from the current town's battle heroes.
    /// </summary>
    public Dictionary<EHeroType, List<PassiveSkillTemplate>> DefenceBuffDic = new Dictionary<EHeroType, List<PassiveSkillTemplate>>();

    /// <summary>
    /// Per buff type, one entry for each (object, percent) grant that AddAttritubte records for
    /// attackers. An object can appear several times under one type; AddBuffPercent adds its
    /// entries together before applying them.
    /// </summary>
    public Dictionary<EBufferType, List<GameObjAndPercent>> AttackBufferAddPercentDic = new Dictionary<EBufferType, List<GameObjAndPercent>>();
    /// <summary>
    /// Defence side of AttackBufferAddPercentDic, filled and consumed in the same way.
    /// </summary>
    public Dictionary<EBufferType, List<GameObjAndPercent>> DefenceBufferAddPercentDic = new Dictionary<EBufferType, List<GameObjAndPercent>>();
    private List<GameObjAndPercent> AttackHelthBuffList = new List<GameObjAndPercent>();
    private List<GameObjAndPercent> DefenceHelthBuffList = new List<GameObjAndPercent>();
    private List<GameObjAndPercent> AttackMonsterDamageBuffList = new List<GameObjAndPercent>();
    private List<GameObjAndPercent> DefenceMonsterDamageBuffList = new List<GameObjAndPercent>();
    private List<GameObjAndPercent> AttackBuildingDamageBuffList = new List<GameObjAndPercent>();
    private List<GameObjAndPercent> DefenceBuildingDamageBuffList = new List<GameObjAndPercent>();
    private List<GameObjAndPercent> AttackAddDamageBuffList = new List<GameObjAndPercent>();
    private List<GameObjAndPercent> DefenceAddDamageBuffList = new List<GameObjAndPercent>();
    //攻守兼备的被动全局技能
    public List<PassiveSkillTemplate> AttackBuffList = new List<PassiveSkillTemplate>();
    /// <summary>
    /// Flat lists of every passive skill of every hero on each side, so town-wide bonuses can be
    /// summed without knowing which hero owns a skill. A skill carried by two heroes appears twice.
    /// </summary>
    public List<PassiveSkillTemplate> DefenceBuffList = new List<PassiveSkillTemplate>();

    /// <summary>
    /// Tech template per monster type for the attacking side; filled from the attacker's town only
    /// when the two towns differ.
    /// </summary>
    public Dictionary<EMonsterType, TechTemplate> AttackMonsterTechDic = new Dictionary<EMonsterType, TechTemplate>();
    /// <summary>
    /// Tech template per monster type for the defending side; GetMonsterTechTemplate falls back to
    /// this table for any side other than SideB.
    /// </summary>
    public Dictionary<EMonsterType, TechTemplate> DefenseMonsterTechDic = new Dictionary<EMonsterType, TechTemplate>();
    /// <summary>
    /// Building techs keyed by facility id. Only the defending town's buildings are read into it,
    /// so GetBuildingTechTemplate finds nothing for a facility that is not in that town.
    /// </summary>
    public Dictionary<int, TechTemplate> DefenseBuildingTechDic = new Dictionary<int, TechTemplate>();

    #region BufferManager

    /// <summary>
    /// Reads each hero's skill ids, turns them into templates, and stores them in both the
    /// per-hero-type dictionary and the flat list for the chosen side. Each template is also passed
    /// to PassiveSkill, which builds the TarBuff lists that AddAttritubte reads later. The caller
    /// must clear the target tables first, because the flat lists are only appended to.
    /// </summary>
    private void InitPassiveBuffList(List<Hero> heroes, bool isAttackBuff)
    {
        foreach (var hero in heroes)
        {
            if (isAttackBuff)
            {
                // Both branches make the same per-hero pass; they differ only in which tables,
                // replay flag and PassiveSkill method they write to.
                List<int> skillIds = hero.GetSkillsUse();
                var HeroBuffList = new List<PassiveSkillTemplate>();
                foreach (var skillId in skillIds)
                {
                    // Id 0 is skipped, so it never reaches PassiveSkillTemplate.GetTemplate and
                    // never adds an entry.
                    if (skillId != 0)
                    {
                        PassiveSkillTemplate currentAttackPassiveSkillTemplate = PassiveSkillTemplate.GetTemplate(skillId);
                        HeroBuffList.Add(currentAttackPassiveSkillTemplate);
                        AttackBuffList.Add(currentAttackPassiveSkillTemplate);
                        #region 战斗设置类型
                        // SpiritStartTime decides how the skill is registered: 0 passes 1 to
                        // PassiveSkill, anything else passes
                        // CommonSettings.SpiritEffects.f_PassiveSkill. The replay flag is written
                        // once per skill, so after the loop it holds the value from the last hero
                        // that had a nonzero skill id.
                        if (hero.SpiritStartTime == 0)
                        {
                            CommonSettings.ReplayAttackSprite = 1;
                            PassiveSkill.GetInstance().InitAttackPassiveSkills(currentAttackPassiveSkillTemplate,1);
                        }
                        else
                        {
                            CommonSettings.ReplayAttackSprite = 2;
                            PassiveSkill.GetInstance().InitAttackPassiveSkills(currentAttackPassiveSkillTemplate, CommonSettings.SpiritEffects.f_PassiveSkill);
                        }
                        #endregion
                    }
                }
                // A hero type seen again replaces the stored list instead of extending it, so with
                // two heroes of one type only the later hero's skills answer per-hero lookups.
                // Both heroes' skills stay in AttackBuffList.
                if (!AttackBuffDic.ContainsKey(hero.mMonsterTemplate.HeroType))
                {
                    AttackBuffDic.Add(hero.mMonsterTemplate.HeroType, HeroBuffList);
                }
                else
                {
                    AttackBuffDic[hero.mMonsterTemplate.HeroType] = HeroBuffList;
                }
            }
            else
            {
                List<int> skillIds = hero.GetSkillsUse();
                var HeroBuffList = new List<PassiveSkillTemplate>();
                foreach (var skillId in skillIds)
                {
                    if (skillId != 0)
                    {
                        PassiveSkillTemplate currentDefencePassiveSkillTemplate = PassiveSkillTemplate.GetTemplate(skillId);
                        HeroBuffList.Add(currentDefencePassiveSkillTemplate);
                        // Same as the attack branch, writing to the defence tables and
                        // ReplayDefenceSprite.
                        DefenceBuffList.Add(currentDefencePassiveSkillTemplate);
                        #region 战斗设置类型
                        if (hero.SpiritStartTime == 0)
                        {
                            CommonSettings.ReplayDefenceSprite = 1;
                            PassiveSkill.GetInstance().InitDefencePassiveSkills(currentDefencePassiveSkillTemplate, 1);
                        }
                        else
                        {
                            CommonSettings.ReplayDefenceSprite = 2;
                            PassiveSkill.GetInstance().InitDefencePassiveSkills(currentDefencePassiveSkillTemplate, CommonSettings.SpiritEffects.f_PassiveSkill);
                        }
                        #endregion
                    }
                }
                // As on the attack side, a second hero of the same type replaces the stored list.
                if (!DefenceBuffDic.ContainsKey(hero.mMonsterTemplate.HeroType))
                {
                    DefenceBuffDic.Add(hero.mMonsterTemplate.HeroType, HeroBuffList);
                }
                else
                {
                    DefenceBuffDic[hero.mMonsterTemplate.HeroType] = HeroBuffList;
                }
            }
        }
    }
    /// <summary>
    /// Copies the town's monster techs (and, for the defender, building techs) into the lookup
    /// tables, resolving each through GetTechTemplateUse. Keys already present are overwritten, so
    /// calling this for two towns on the same side lets the second one win.
    /// </summary>
    private void InitTechBuffDic(Town town, bool isAttack)
    {
        if (isAttack)
        {
            // The attacker contributes monster techs only; building techs for the attacker are
            // never copied.
            foreach (var tech in town.mMonsterTechs.Keys)
            {
                if (AttackMonsterTechDic.ContainsKey(tech))
                {
                    AttackMonsterTechDic[tech] = town.mMonsterTechs[tech].GetTechTemplateUse();
                }
                else
                {
                    AttackMonsterTechDic.Add(tech, town.mMonsterTechs[tech].GetTechTemplateUse());
                }
            }
        }
        else
        {
            foreach (var tech in town.mMonsterTechs.Keys)
            {
                if (DefenseMonsterTechDic.ContainsKey(tech))
                {
                    DefenseMonsterTechDic[tech] = town.mMonsterTechs[tech].GetTechTemplateUse();
                }
                else
                {
                    DefenseMonsterTechDic.Add(tech, town.mMonsterTechs[tech].GetTechTemplateUse());
                }
            }
            // Building techs are keyed by the town's own dictionary key, which
            // GetBuildingTechTemplate later matches against a facility id.
            foreach (var key in town.mBuildingTechs.Keys)
            {
                if (DefenseBuildingTechDic.ContainsKey(key))
                {
                    DefenseBuildingTechDic[key] = town.mBuildingTechs[key].GetTechTemplateUse();
                }
                else
                {
                    DefenseBuildingTechDic.Add(key, town.mBuildingTechs[key].GetTechTemplateUse());
                }
            }
        }
    }
    /// <summary>
    /// Clears both sides but refills only the defence tables from the current town. The attack
    /// tables stay empty until InitEnemyAllBuff runs, so attack-side queries return their zero or
    /// unchanged results meanwhile.
    /// </summary>
    public void RefreshSelfAllBuff()
    {
        DefenceBuffDic.Clear();
        AttackBuffDic.Clear();
        DefenceBuffList.Clear();
        AttackBuffList.Clear();
        // The defence lists get the current town's battle heroes; PassiveSkill registration
        // therefore runs again for each of their skills.
        InitPassiveBuffList(GameApp.GameWorld.CurrentTown.GetBattleHero(), false);
    }
    /// <summary>
    /// Rebuilds only the defence tables from the current town. GetHpAddPercent,
    /// GetDamageAddPercent, GetSpeedAddPercent and GetResValue_ManaMaxNum call it first, so after
    /// any of them the defence tables hold the current town's heroes, whatever InitEnemyAllBuff had
    /// put there.
    /// </summary>
    public void ReFreshDefenceBuff()
    {
        DefenceBuffDic.Clear();
        DefenceBuffList.Clear();
        InitPassiveBuffList(GameApp.GameWorld.CurrentTown.GetBattleHero(), false);
    }
    /// <summary>
    /// Sets up both sides for a battle. All four skill tables are cleared first, because
    /// InitPassiveBuffList only adds.
    /// </summary>
    public void InitEnemyAllBuff(Town myTown, Town targetTown)
    {
        DefenceBuffDic.Clear();
        AttackBuffDic.Clear();
        DefenceBuffList.Clear();
        AttackBuffList.Clear();
        // Reference comparison: when both arguments are the same Town object, only the defence
        // tables are filled from it and the attack tables stay empty.
        if (myTown != targetTown)
        {
            if (GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.ChallengeHeroSam)
            {
                //攻方选取太阳镇的技能
                InitPassiveBuffList(GameApp.ActivitiesSystem.SamHeroTreasure.GetAllReadyHeros(), true);
            }
            else
            {
                //攻方选取我方的技能
                InitPassiveBuffList(myTown.GetBattleHero(), true);
            }
            //守方选取守方的技能
            InitPassiveBuffList(targetTown.GetBattleHero(), false);
        }
        else
        {
            // Same-town case: my own heroes fill the defence side only.
            InitPassiveBuffList(myTown.GetBattleHero(), false);
        }
    }
    /// <summary>
    /// Tech counterpart of InitEnemyAllBuff. All three tech tables are emptied before refilling.
    /// </summary>
    public void InitAllTechBuff(Town myTown, Town targetTown)
    {
        AttackMonsterTechDic.Clear();
        DefenseMonsterTechDic.Clear();
        DefenseBuildingTechDic.Clear();
        // Different towns: my town supplies the attack monster techs, the target town supplies
        // defence monster and building techs. Same town: only the defence tables are filled from
        // it.
        if (myTown != targetTown)
        {
            InitTechBuffDic(myTown, true);
            InitTechBuffDic(targetTown, false);
        }
        else
        {
            InitTechBuffDic(myTown, false);
        }
    }
    /// <summary>
    /// Records, for one game object, the percentages granted by the first two effects of a passive
    /// skill, or applies the speed effect at once. The TarBuff list comes from PassiveSkill's
    /// dictionary for the chosen side; tarbuff[i] supplies the values for Effects[i]. Recorded
    /// percentages do nothing until AddBuffPercent runs, and InitBuffPercent should run before a
    /// new collection pass so that old entries are not applied again.
    /// </summary>
    public void AddAttritubte(GameObject go, PassiveSkillTemplate pst, bool isAttackBuff)
    {
        var tarbuff = new List<TarBuff>();
        if (isAttackBuff)
        {
            // The dictionary is keyed by the template object, so pst must be the same instance
            // that InitPassiveBuffList registered.
            if (PassiveSkill.GetInstance().AttactPassiveSkillTarBuffDic.ContainsKey(pst))
            {
                tarbuff = PassiveSkill.GetInstance().AttactPassiveSkillTarBuffDic[pst];
            }
        }
        else
        {
            if (PassiveSkill.GetInstance().DefencePassiveSkillTarBuffDic.ContainsKey(pst))
            {
                tarbuff = PassiveSkill.GetInstance().DefencePassiveSkillTarBuffDic[pst];
            }
        }
        // A skill that PassiveSkill did not register for this side yields an empty list, and the
        // object gets nothing.
        if (tarbuff.Count == 0)
        {
            return;
        }
        // Exactly two effect slots are read; index 0 and index 1 of Effects pair with index 0 and
        // index 1 of tarbuff.
        for (int i = 0; i < 2; i++)
        {
            int id = pst.Effects[i];
            // An id that resolves to no BuffTemplate is skipped, as is any buff type outside the
            // five cases below.
            BuffTemplate btemp = BuffTemplate.GetTemplate(id);
            if (btemp != null)
            {
                switch ((EBufferType)btemp.BuffType)
                {
                    case EBufferType.SkillHelthBuff:
                        // Health entries need an AttackTarget, which AddBuffPercent then scales;
                        // objects without one get no entry.
                        if (go.GetComponent<AttackTarget>() != null)
                        {
                            if (tarbuff[i] != null)
                            {
                                if (isAttackBuff)
                                {
                                    // The first grant for a buff type creates its list; later
                                    // grants for the same type, for any object, are appended to
                                    // it.
                                    if (!AttackBufferAddPercentDic.ContainsKey(EBufferType.SkillHelthBuff))
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillHelth;
                                        var percentList = new List<GameObjAndPercent>();
                                        percentList.Add(gjo);
                                        AttackBufferAddPercentDic.Add(EBufferType.SkillHelthBuff, percentList);
                                    }
                                    else
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillHelth;
                                        AttackBufferAddPercentDic[EBufferType.SkillHelthBuff].Add(gjo);
                                    }
                                }
                                else
                                {
                                    if (!DefenceBufferAddPercentDic.ContainsKey(EBufferType.SkillHelthBuff))
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillHelth;
                                        var percentList = new List<GameObjAndPercent>();
                                        percentList.Add(gjo);
                                        DefenceBufferAddPercentDic.Add(EBufferType.SkillHelthBuff, percentList);
                                    }
                                    else
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillHelth;
                                        DefenceBufferAddPercentDic[EBufferType.SkillHelthBuff].Add(gjo);
                                    }
                                }
                            }
                        }
                        break;
                    case EBufferType.SkillSpeedBuff:
                        // Speed is applied here rather than recorded, by writing
                        // MovementAgent.BaseSpeed straight away; the object must also carry a
                        // Monster component, because its template speed is read as the base.
                        if (go.GetComponent<MovementAgent>() != null)
                        {
                            if (tarbuff[i] != null)
                            {
                                float speedAlter = 0;
                                #region 战斗设置类型：如果没有经过速度加成
                                // BaseSpeed 0 is read as "not yet boosted", so the template speed
                                // is taken as the starting value.
                                if (go.GetComponent<MovementAgent>().BaseSpeed == 0)
                                {
                                    go.GetComponent<MovementAgent>().BaseSpeed = go.GetComponent<Monster>().Template.Speed;
                                }
                                // The ceiling is template speed times (1 + buffTypeId_22 / 100).
                                // Example with template speed 10 and a setting of 50: the ceiling
                                // is 15. A BaseSpeed already above it is pulled down to 15 and
                                // this skill adds nothing.
                                if (go.GetComponent<MovementAgent>().BaseSpeed > go.GetComponent<Monster>().Template.Speed * (1 + (CommonSettings.TeamMaxNumbers.buffTypeId_22 / 100f)))
                                {
                                    go.GetComponent<MovementAgent>().BaseSpeed = go.GetComponent<Monster>().Template.Speed * (1 + (CommonSettings.TeamMaxNumbers.buffTypeId_22 / 100f));
                                }
                                else
                                {
                                    // Otherwise the boost compounds on the current BaseSpeed and
                                    // is clamped again. Example with ceiling 15 and SpeedAlter
                                    // 0.2: 10 becomes 12, a second grant gives 14.4, and a third
                                    // gives 17.28, which is clamped to 15.
                                    go.GetComponent<MovementAgent>().BaseSpeed = go.GetComponent<MovementAgent>().BaseSpeed * (1 + tarbuff[i].SpeedAlter);
                                    if (go.GetComponent<MovementAgent>().BaseSpeed > go.GetComponent<Monster>().Template.Speed * (1 + (CommonSettings.TeamMaxNumbers.buffTypeId_22 / 100f)))
                                    {
                                        go.GetComponent<MovementAgent>().BaseSpeed = go.GetComponent<Monster>().Template.Speed * (1 + (CommonSettings.TeamMaxNumbers.buffTypeId_22 / 100f));
                                    }
                                }
                                #endregion
                            }
                        }
                        break;
                    case EBufferType.SkillMonsterDamageBuff:
                        // Monster-damage entries are recorded only for attackers whose BattleUnit
                        // type is Monster.
                        if (go.GetComponent<AttackCaster>() != null && go.GetComponent<BattleUnit>() != null && go.GetComponent<BattleUnit>().Type == BattleUnitType.Monster)
                        {
                            if (tarbuff[i] != null)
                            {
                                if (isAttackBuff)
                                {
                                    if (!AttackBufferAddPercentDic.ContainsKey(EBufferType.SkillMonsterDamageBuff))
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillDamage;
                                        var percentList = new List<GameObjAndPercent>();
                                        percentList.Add(gjo);
                                        AttackBufferAddPercentDic.Add(EBufferType.SkillMonsterDamageBuff, percentList);
                                    }
                                    else
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillDamage;
                                        AttackBufferAddPercentDic[EBufferType.SkillMonsterDamageBuff].Add(gjo);
                                    }
                                }
                                else
                                {
                                    if (!DefenceBufferAddPercentDic.ContainsKey(EBufferType.SkillMonsterDamageBuff))
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillDamage;
                                        var percentList = new List<GameObjAndPercent>();
                                        percentList.Add(gjo);
                                        DefenceBufferAddPercentDic.Add(EBufferType.SkillMonsterDamageBuff, percentList);
                                    }
                                    else
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillDamage;
                                        DefenceBufferAddPercentDic[EBufferType.SkillMonsterDamageBuff].Add(gjo);
                                    }
                                }
                            }
                        }
                        break;
                    case EBufferType.SkillBuildingDamageBuff:
                        // Building-damage entries are recorded only for attackers whose BattleUnit
                        // type is Building; the percentage comes from SkillDamage as in the
                        // monster case.
                        if (go.GetComponent<AttackCaster>() != null && go.GetComponent<BattleUnit>() != null && go.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
                        {
                            if (tarbuff[i] != null)
                            {
                                if (isAttackBuff)
                                {
                                    if (!AttackBufferAddPercentDic.ContainsKey(EBufferType.SkillBuildingDamageBuff))
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillDamage;
                                        var percentList = new List<GameObjAndPercent>();
                                        percentList.Add(gjo);
                                        AttackBufferAddPercentDic.Add(EBufferType.SkillBuildingDamageBuff, percentList);
                                    }
                                    else
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillDamage;
                                        AttackBufferAddPercentDic[EBufferType.SkillBuildingDamageBuff].Add(gjo);
                                    }
                                }
                                else
                                {
                                    if (!DefenceBufferAddPercentDic.ContainsKey(EBufferType.SkillBuildingDamageBuff))
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillDamage;
                                        var percentList = new List<GameObjAndPercent>();
                                        percentList.Add(gjo);
                                        DefenceBufferAddPercentDic.Add(EBufferType.SkillBuildingDamageBuff, percentList);
                                    }
                                    else
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillDamage;
                                        DefenceBufferAddPercentDic[EBufferType.SkillBuildingDamageBuff].Add(gjo);
                                    }
                                }
                            }
                        }
                        break;
                    case EBufferType.SkillAddDamageBuff:
                        // Any object with an AttackCaster qualifies; AddBuffPercent later treats
                        // it as a monster or a building depending on whether it has a Monster
                        // component.
                        if (go.GetComponent<AttackCaster>() != null)
                        {
                            if (tarbuff[i] != null)
                            {
                                if (isAttackBuff)
                                {
                                    if (!AttackBufferAddPercentDic.ContainsKey(EBufferType.SkillAddDamageBuff))
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillDamage;
                                        var percentList = new List<GameObjAndPercent>();
                                        percentList.Add(gjo);
                                        AttackBufferAddPercentDic.Add(EBufferType.SkillAddDamageBuff, percentList);
                                    }
                                    else
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillDamage;
                                        AttackBufferAddPercentDic[EBufferType.SkillAddDamageBuff].Add(gjo);
                                    }
                                }
                                else
                                {
                                    if (!DefenceBufferAddPercentDic.ContainsKey(EBufferType.SkillAddDamageBuff))
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillDamage;
                                        var percentList = new List<GameObjAndPercent>();
                                        percentList.Add(gjo);
                                        DefenceBufferAddPercentDic.Add(EBufferType.SkillAddDamageBuff, percentList);
                                    }
                                    else
                                    {
                                        var gjo = new GameObjAndPercent();
                                        gjo.gameObj = go.gameObject;
                                        gjo.Percent = tarbuff[i].SkillDamage;
                                        DefenceBufferAddPercentDic[EBufferType.SkillAddDamageBuff].Add(gjo);
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }
    }
    
    /// <summary>
    /// 初始化所有加成比值
    /// </summary>
    public void InitBuffPercent()
    {
        // Empties both percentage tables. Without this, entries from an earlier pass stay, and
        // AddBuffPercent multiplies the stats by them again.
        AttackBufferAddPercentDic.Clear();
        DefenceBufferAddPercentDic.Clear();
    }
    /// <summary>
    /// 修改所有加成值
    /// </summary>
    public void AddAllBuffPercent()
    {
        // The attack table is applied before the defence table; an object present in both gets
        // both multipliers one after the other.
        AddBuffPercent(true);
        AddBuffPercent(false);
    }
    /// <summary>
    /// Applies the recorded percentages for one side. For each buff type the entries are first
    /// added up per game object, and the total is then applied once per object. Stats are
    /// multiplied, not reset, so each call on the same recorded entries compounds them again.
    /// </summary>
    public void AddBuffPercent(bool isAttackBuff)
    {
        Dictionary<EBufferType, List<GameObjAndPercent>> dic = new Dictionary<EBufferType, List<GameObjAndPercent>>();
        if (isAttackBuff)
        {
            // The dictionary created above is replaced at once by one of the shared tables, so
            // changes made here go to the real stats and the tables themselves are only read.
            dic = AttackBufferAddPercentDic;
        }
        else
        {
            dic = DefenceBufferAddPercentDic;
        }
        // Ceiling for an object's combined percentage in every case below. Example: a setting of
        // 20 gives 0.2.
        float maxPercent = (CommonSettings.TeamMaxNumbers.buffTypeId_22) / 100f;
        // Only the buff types listed in the cases are applied. Speed is never recorded in these
        // tables because AddAttritubte applies it at once.
        foreach (var type in dic.Keys)
        {
            switch (type)
            {
                case EBufferType.SkillHelthBuff://加血
                    if (dic.ContainsKey(type))
                    {
                        Dictionary<GameObject, float> dic1 = new Dictionary<GameObject, float>();
                        // Entries for the same object are summed. Example with a ceiling of 0.2:
                        // entries of 0.1 and 0.15 sum to 0.25 and are cut to 0.2. An object's
                        // first entry is stored as it is.
                        foreach (var go in dic[type])
                        {
                            if (!dic1.ContainsKey(go.gameObj))
                            {
                                dic1.Add(go.gameObj, go.Percent);
                            }
                            else
                            {
                                dic1[go.gameObj] = dic1[go.gameObj] + go.Percent;
                                if (dic1[go.gameObj] > maxPercent)
                                {
                                    dic1[go.gameObj] = maxPercent;
                                }
                            }
                        }
                        // Health and maximum health are scaled by the same factor, so the health
                        // ratio stays the same. Example: 800/1000 with 0.2 becomes 960/1200.
                        foreach (var go in dic1.Keys)
                        {
                            go.GetComponent<AttackTarget>().Health = go.GetComponent<AttackTarget>().Health * (1 + dic1[go]);
                            go.GetComponent<AttackTarget>().HealthMax = go.GetComponent<AttackTarget>().HealthMax * (1 + dic1[go]);
                        }
                    }
                    break;
                case EBufferType.SkillMonsterDamageBuff://对怪兽单位加攻击力
                    if (dic.ContainsKey(type))
                    {
                        Dictionary<GameObject, float> dic1 = new Dictionary<GameObject, float>();
                        foreach (var go in dic[type])
                        {
                            if (!dic1.ContainsKey(go.gameObj))
                            {
                                dic1.Add(go.gameObj, go.Percent);
                            }
                            else
                            {
                                dic1[go.gameObj] = dic1[go.gameObj] + go.Percent;
                                if (dic1[go.gameObj] > maxPercent)
                                {
                                    dic1[go.gameObj] = maxPercent;
                                }
                            }
                        }
                        foreach (var go in dic1.Keys)
                        {
                            // PhysicalDamage 0 is read as "never set", so the template damage is
                            // the base. Example: template damage 50 with 0.1 gives 55; a nonzero
                            // value of 60 would become 66.
                            if (go.GetComponent<AttackCaster>().PhysicalDamage == 0)
                            {
                                go.GetComponent<AttackCaster>().PhysicalDamage = go.GetComponent<Monster>().Template.Damage * (1 + dic1[go]);
                            }
                            else
                            {
                                go.GetComponent<AttackCaster>().PhysicalDamage = go.GetComponent<AttackCaster>().PhysicalDamage * (1 + dic1[go]);
                            }
                        }
                    }
                    break;
                case EBufferType.SkillBuildingDamageBuff://对建筑单位加攻击力
                    if (dic.ContainsKey(type))
                    {
                        Dictionary<GameObject, float> dic1 = new Dictionary<GameObject, float>();
                        foreach (var go in dic[type])
                        {
                            if (!dic1.ContainsKey(go.gameObj))
                            {
                                dic1.Add(go.gameObj, go.Percent);
                            }
                            else
                            {
                                dic1[go.gameObj] = dic1[go.gameObj] + go.Percent;
                                if (dic1[go.gameObj] > maxPercent)
                                {
                                    dic1[go.gameObj] = maxPercent;
                                }
                            }
                        }
                        foreach (var go in dic1.Keys)
                        {
                            Debug.Log("建筑初始值" + go.name + "：go.GetComponent<AttackCaster>().PhysicalDamage:" + go.GetComponent<AttackCaster>().PhysicalDamage);
                            // Tech bonus for this facility: AddDamage plus AddAOEDamage, or 0 when
                            // the facility has no building tech. The object must be a facility of
                            // the current town, since its facility record is looked up again for
                            // every check below.
                            TechTemplate cannonTemp = BufferManager.GetInstance().GetBuildingTechTemplate(GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityId);
                            float AddDamage = 0;
                            if (cannonTemp != null)
                            {
                                AddDamage += cannonTemp.AddDamage;
                                AddDamage += cannonTemp.AddAOEDamage;
                            }
                            // For the listed trap and splash buildings, the template's splash
                            // damage is first added to the current value and the sum is scaled.
                            // Other buildings are scaled only when they already have positive
                            // damage.
                            if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.Cannon || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.BoomBarrel || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.SpikeTrap || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.Guillotine || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.CircularSaw || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.RollingStone)
                            {
                                go.GetComponent<AttackCaster>().PhysicalDamage += GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.AttackTemplate.SplashPhysicalDamage;
                                go.GetComponent<AttackCaster>().PhysicalDamage = go.GetComponent<AttackCaster>().PhysicalDamage * (1 + dic1[go]);
                            }
                            else if(go.GetComponent<AttackCaster>().PhysicalDamage > 0)
                            {
                                go.GetComponent<AttackCaster>().PhysicalDamage = go.GetComponent<AttackCaster>().PhysicalDamage * (1 + dic1[go]);
                            }
                            // This second check then sets the final value from template numbers,
                            // replacing the result above whenever its inner condition holds.
                            // Splash types use the default attack's splash damage; others use
                            // FacilityTemplate.Damage. Example: Damage 100, tech bonus 20, total
                            // 0.1 gives (100 + 20) × 1.1 = 132.
                            if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.Cannon || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.BoomBarrel || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.SpikeTrap || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.Guillotine || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.CircularSaw || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.RollingStone || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.SpikeTrap)
                            {
                                // When the default attack has no positive splash damage, the value
                                // computed in the block above is kept.
                                if (AttackTemplate.GetTemplate(go.GetComponent<AttackCaster>().DefaultAttackId).SplashPhysicalDamage > 0)
                                {
                                    go.GetComponent<AttackCaster>().PhysicalDamage = (AttackTemplate.GetTemplate(go.GetComponent<AttackCaster>().DefaultAttackId).SplashPhysicalDamage + AddDamage) * (1 + dic1[go]);
                                }
                            }
                            else
                            {
                                // A building with template damage 0 keeps the value from the first
                                // block.
                                if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.Damage > 0)
                                {
                                    go.GetComponent<AttackCaster>().PhysicalDamage = (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.Damage + AddDamage) * (1 + dic1[go]);
                                }
                            }
                            
                        }
                    }
                    break;
                case EBufferType.SkillAddDamageBuff://加攻击力
                    if (dic.ContainsKey(type))
                    {
                        Dictionary<GameObject, float> dic1 = new Dictionary<GameObject, float>();
                        foreach (var go in dic[type])
                        {
                            if (!dic1.ContainsKey(go.gameObj))
                            {
                                dic1.Add(go.gameObj, go.Percent);
                            }
                            else
                            {
                                dic1[go.gameObj] = dic1[go.gameObj] + go.Percent;
                                if (dic1[go.gameObj] > maxPercent)
                                {
                                    dic1[go.gameObj] = maxPercent;
                                }
                            }
                        }
                        foreach (var go in dic1.Keys)
                        {
                            // Units with a Monster component follow the monster-damage rule;
                            // everything else is handled as a facility of the current town,
                            // exactly as in the building-damage case.
                            if (go.GetComponent<Monster>() != null)
                            {
                                if (go.GetComponent<AttackCaster>().PhysicalDamage == 0)
                                {
                                    go.GetComponent<AttackCaster>().PhysicalDamage = go.GetComponent<Monster>().Template.Damage * (1 + dic1[go]);
                                }
                                else
                                {
                                    go.GetComponent<AttackCaster>().PhysicalDamage = go.GetComponent<AttackCaster>().PhysicalDamage * (1 + dic1[go]);
                                }
                            }
                            else
                            {
                                // Same tech bonus lookup as the building-damage case; the log line
                                // reports the sum that feeds the formula below.
                                TechTemplate cannonTemp = BufferManager.GetInstance().GetBuildingTechTemplate(GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityId);
                                float AddDamage = 0;
                                if (cannonTemp != null)
                                {
                                    AddDamage += cannonTemp.AddDamage;
                                    AddDamage += cannonTemp.AddAOEDamage;
                                    Debug.Log(cannonTemp.TechType + "科技加成值：" + AddDamage);
                                }
                                if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.Cannon || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.BoomBarrel || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.SpikeTrap || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.Guillotine || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.CircularSaw || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.RollingStone)
                                {
                                    go.GetComponent<AttackCaster>().PhysicalDamage += GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.AttackTemplate.SplashPhysicalDamage;
                                    go.GetComponent<AttackCaster>().PhysicalDamage = go.GetComponent<AttackCaster>().PhysicalDamage * (1 + dic1[go]);
                                }
                                else if (go.GetComponent<AttackCaster>().PhysicalDamage > 0)
                                {
                                    go.GetComponent<AttackCaster>().PhysicalDamage = go.GetComponent<AttackCaster>().PhysicalDamage * (1 + dic1[go]);
                                }
                                if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.Cannon || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.BoomBarrel || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.SpikeTrap || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.Guillotine || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.CircularSaw || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.RollingStone || GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.BuildType == EBuildingType.SpikeTrap)
                                {
                                    if (AttackTemplate.GetTemplate(go.GetComponent<AttackCaster>().DefaultAttackId).SplashPhysicalDamage > 0)
                                    {
                                        go.GetComponent<AttackCaster>().PhysicalDamage = (AttackTemplate.GetTemplate(go.GetComponent<AttackCaster>().DefaultAttackId).SplashPhysicalDamage + AddDamage) * (1 + dic1[go]);
                                    }
                                }
                                else
                                {
                                    if (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.Damage > 0)
                                    {
                                        go.GetComponent<AttackCaster>().PhysicalDamage = (GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(go).FacilityTemplate.Damage + AddDamage) * (1 + dic1[go]);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }

        }
    }

    /// <summary>
    /// 获取被动技能 Type：2 对我方怪兽单位加血
    /// </summary>
    public float GetHpAddPercent(EObjectType et, int type)
    {
        // The defence tables are rebuilt from the current town before summing, so this answers for
        // the current town's heroes, not for whichever towns InitEnemyAllBuff last loaded.
        ReFreshDefenceBuff();
        var HpAddPercent = 0f;
        // Only each skill's first effect and first target string are inspected.
        foreach (var skill in DefenceBuffList)
        {
            if (skill != null)
            {
                // The target text decides who is buffed: text containing "Monster" is matched
                // against the type number through CheckExistAndReturn, and text containing
                // "Building" grants the health percentage to every building.
                BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                string Target = skill.Targets[0];
                if (Target.Contains("Monster") && et == EObjectType.Monster)
                {
                    HpAddPercent = CheckExistAndReturn(Buffbuff, HpAddPercent, Target, type);

                }
                // A building bonus comes from any defence skill whose target mentions buildings
                // and whose first effect is a health buff; no type number is compared.
                if (Target.Contains("Building") && et == EObjectType.Building && Buffbuff.BuffType == (int)EBufferType.SkillHelthBuff)
                {
                    TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                    if (Buffbuff != null)
                    {
                        HpAddPercent += tarBuff.SkillHelth;
                    }
                }
            }
        }
        // For heroes only the skills of that hero type count, read from the per-hero table; type
        // is cast to EHeroType for the lookup and used as a number for the text match.
        if (et == EObjectType.Hero && DefenceBuffDic.ContainsKey((EHeroType)type))
        {
            foreach (var skill in DefenceBuffDic[(EHeroType)type])
            {
                BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                string Target = skill.Targets[0];
                if (Target.Contains("Hero") && et == EObjectType.Hero)
                {
                    HpAddPercent = CheckExistAndReturn(Buffbuff, HpAddPercent, Target, type);
                }
            }
        }
        // The total is capped at buffTypeId_19 / 100. Example: a setting of 30 caps a 0.45 total
        // at 0.3.
        float maxAdd = CommonSettings.TeamMaxNumbers.buffTypeId_19/100f;
        if (HpAddPercent > maxAdd)
        {
            return maxAdd;
        }
        return HpAddPercent;
    }

    /// <summary>
    /// 获取被动技能 根据英雄的血量增加魔王王座的强力量 buffTypeId_27
    /// </summary>
    public float GetHpAddQiangli(EHeroType type, int hp)
    {
        // Sums the SkillHpChangeToDamage values of the defending hero's skills and multiplies hp
        // by the sum. Example: hp 1000 and a sum of 0.05 give 50. It reads the defence table as it
        // stands, with no refresh and no cap.
        var qiangli = 0f;
        if (DefenceBuffDic.ContainsKey(type))
        {
            foreach (var skill in DefenceBuffDic[type])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillHpChangeToDamage)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            qiangli += tarBuff.SkillHpChangeToDamage;
                        }
                    }
                }
            } 
        }
        return hp * qiangli;
    }

    /// <summary>
    /// 血量加成
    /// </summary>
    public float CheckExistAndReturn(BuffTemplate template, float HpAddPercent, string str, int et)
    {
        // Adds the template's health percentage to the running total when it is a health buff
        // aimed at this type, and returns the total unchanged otherwise.
        if (template.BuffType == (int)EBufferType.SkillHelthBuff)
        {
            // Matching is by substring. The type number matches anywhere in the target text, so 1
            // also matches text containing 12. Any text containing both "0" and "Hero" matches
            // every type.
            if (str.Contains(et.ToString()) || (str.Contains("0") && str.Contains("Hero")))
            {
                TarBuff tarBuff = new TarBuff(template, 1);
                if (template != null)
                {
                    HpAddPercent += tarBuff.SkillHelth;
                }
            }
        }
        return HpAddPercent;
    }

    /// <summary>
    /// 对我方单位加攻击力
    /// </summary>
    public float GetDamageAddPercent(EObjectType et, int type)
    {
        // Like GetHpAddPercent, the defence tables are rebuilt from the current town before
        // summing.
        ReFreshDefenceBuff();
        var DamageAddPercent = 0f;
        //这是对怪兽和建筑物的加成
        if (et != EObjectType.Hero)
        {
            // Monsters and buildings draw on the flat defence list; heroes, in the else branch,
            // draw only on their own type's skills.
            foreach (var skill in DefenceBuffList)
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    string Target = skill.Targets[0];
                    if (Target.Contains("Monster") && et == EObjectType.Monster)
                    {
                        DamageAddPercent = CheckExistAndReturnDamage(Buffbuff, DamageAddPercent, Target, type);
                    }
                    // Building bonuses come from monster-damage buffs whose target mentions
                    // buildings, added without a type match.
                    if (Target.Contains("Building") && et == EObjectType.Building && Buffbuff.BuffType == (int)EBufferType.SkillMonsterDamageBuff)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            DamageAddPercent += tarBuff.SkillDamage;
                        }
                    }
                }
            }
            // A fixed cap of 0.4 applies in both branches, on top of the buffTypeId_23 cap that
            // CheckExistAndReturnDamage applies to the running total.
            if (DamageAddPercent > 0.4f)
            {
                DamageAddPercent = 0.4f;
            }
            return DamageAddPercent;
        }
        else//这是对英雄的加成
        {
            // A hero type missing from the defence table leaves the result at 0.
            if (DefenceBuffDic.ContainsKey((EHeroType)type))
            {
                foreach (var skill in DefenceBuffDic[(EHeroType)type])
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    string Target = skill.Targets[0];
                    if (Target.Contains("Hero") && et == EObjectType.Hero)
                    {
                        DamageAddPercent = CheckExistAndReturnDamage(Buffbuff, DamageAddPercent, Target, type);
                    }
                }
            }
            if (DamageAddPercent > 0.4f)
            {
                DamageAddPercent = 0.4f;
            }
            return DamageAddPercent;
        }
    }

    /// <summary>
    /// 获取我方怪兽增强对建筑的伤害
    /// </summary>
    public float GetBuildingDamageAddPercent(Monster m, float damage)
    {
        // Reads only the attack table, keyed by the monster's hero type, whatever side the monster
        // is on, and sums the SkillDamage of building-damage buffs. Example: damage 200 with 0.15
        // gives 230.
        var DamageAddPercent = 0f;
        if (AttackBuffDic.ContainsKey(m.Template.HeroType))
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillBuildingDamageBuff)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            DamageAddPercent += tarBuff.SkillDamage;
                        }
                    }
                }
            }
        }
        // With no matching skill the damage is returned exactly as passed in.
        if (DamageAddPercent > 0)
        {
            return damage * (1 + DamageAddPercent);
        }
        return damage;
    }

    /// <summary>
    /// 伤害加成对象
    /// </summary>
    public float CheckExistAndReturnDamage(BuffTemplate template, float DamageAddPercent, string str, int type)
    {
        // Two buff types add to the total: monster-damage buffs add SkillDamage and hero-damage
        // buffs add SkillHeroDamage. Both use the same substring match as CheckExistAndReturn.
        if (template.BuffType == (int)EBufferType.SkillMonsterDamageBuff)
        {
            if (str.Contains(type.ToString()) || (str.Contains("0") && str.Contains("Hero")))
            {
                TarBuff tarBuff = new TarBuff(template, 1);
                if (template != null)
                {
                    DamageAddPercent += tarBuff.SkillDamage;
                }
            }
        }
        if (template.BuffType == (int)EBufferType.SkillHeroDamageBuff)
        {
            if (str.Contains(type.ToString()) || (str.Contains("0") && str.Contains("Hero")))
            {
                TarBuff tarBuff = new TarBuff(template, 1);
                if (template != null)
                {
                    DamageAddPercent += tarBuff.SkillHeroDamage;
                }
            }
        }
        // The running total is capped on every call, so repeated calls from one loop can never
        // raise it above buffTypeId_23 / 100.
        float maxAdd = CommonSettings.TeamMaxNumbers.buffTypeId_23/100f;
        if (DamageAddPercent > maxAdd)
        {
            return maxAdd;
        }
        return DamageAddPercent;
    }

    /// <summary>
    /// 速度加成
    /// </summary>
    public float GetSpeedAddPercent(EObjectType et, int type)
    {
        // Rebuilds the defence tables and sums speed percentages: monsters from the flat list,
        // heroes from their own type's skills.
        ReFreshDefenceBuff();
        var SpeedAddPercent = 0f;
        foreach (var skill in DefenceBuffList)
        {
            if (skill != null)
            {
                BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                string Target = skill.Targets[0];
                if (Target.Contains("Monster") && et == EObjectType.Monster)
                {
                    SpeedAddPercent = CheckExistAndReturnSpeed(Buffbuff, SpeedAddPercent, Target, type);
                }
            }
        }
        // Buildings fall through both branches and always get 0.
        if (et == EObjectType.Hero && DefenceBuffDic.ContainsKey((EHeroType)type))
        {
            foreach (var skill in DefenceBuffDic[(EHeroType)type])
            {
                BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                string Target = skill.Targets[0];
                if (Target.Contains("Hero") && et == EObjectType.Hero)
                {
                    SpeedAddPercent = CheckExistAndReturnSpeed(Buffbuff, SpeedAddPercent, Target, type);
                }
            }
        }
        // Uses the same ceiling setting as the speed clamp in AddAttritubte and the percentage cap
        // in AddBuffPercent.
        float maxAdd = CommonSettings.TeamMaxNumbers.buffTypeId_22/100f;
        if (SpeedAddPercent > maxAdd)
        {
            return maxAdd;
        }
        return SpeedAddPercent;
    }

    /// <summary>
    /// 速度加成对象
    /// </summary>
    public float CheckExistAndReturnSpeed(BuffTemplate template, float SpeedAddPercent, string str, int type)
    {
        // Only SkillSpeedBuff templates count; the target text is matched as in
        // CheckExistAndReturn. No cap is applied here; callers cap the total.
        if (template.BuffType == (int)EBufferType.SkillSpeedBuff)
        {
            if (str.Contains(type.ToString()) || (str.Contains("0") && str.Contains("Hero")))
            {
                TarBuff tarBuff = new TarBuff(template, 1);
                if (template != null)
                {
                    SpeedAddPercent += tarBuff.SpeedAlter;
                }
            }
        }
        return SpeedAddPercent;
    }

    /// <summary>
    /// 金币加成
    /// </summary>
    public float GetResValue_Glod()
    {
        // Sums the gold bonus of the defence flat list without refreshing it, so it reflects the
        // last initialisation. The same first effect is checked once as a gold buff and once as an
        // all-resources buff, so each skill can add through either path.
        var glodAddPercent = 0f;
        foreach (var skill in DefenceBuffList)
        {
            if (skill != null)
            {
                BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                if (Buffbuff.BuffType == (int)EBufferType.SkillGlodAdd)
                {
                    TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                    if (Buffbuff != null)
                    {
                        glodAddPercent += tarBuff.SkillGlodAdd;
                    }
                }
                // Same template as above, looked up again and tested for the all-resources type.
                // Example: one gold skill at 0.1 and one all-resources skill at 0.05 give 0.15.
                BuffTemplate Buffbuff1 = BuffTemplate.GetTemplate(skill.Effects[0]);
                if (Buffbuff1 != null)
                {
                    if (Buffbuff1.BuffType == (int)EBufferType.SkillAddAllResource)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff1, 1);
                        if (Buffbuff1 != null)
                        {
                            glodAddPercent += tarBuff.SkillAddAllResource;
                        }
                    }
                }
            }
        }
        // Capped at buffTypeId_21 / 100; GetResValue_Meat uses the same cap.
        float maxAdd = CommonSettings.TeamMaxNumbers.buffTypeId_21/100f;
        if (glodAddPercent > maxAdd)
        {
            return maxAdd;
        }
        return glodAddPercent;
    }
    /// <summary>
    /// 肉加成
    /// </summary>
    public float GetResValue_Meat()
    {
        // Meat counterpart of GetResValue_Glod: meat buffs and all-resources buffs from the
        // defence flat list, summed and capped with the same setting.
        var meatAddPercent = 0f;
        foreach (var skill in DefenceBuffList)
        {
            if (skill != null)
            {
                BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                if (Buffbuff.BuffType == (int)EBufferType.SkillMeatAdd)
                {
                    TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                    if (Buffbuff != null)
                    {
                        meatAddPercent += tarBuff.SkillMeatAdd;
                    }
                }
                BuffTemplate Buffbuff1 = BuffTemplate.GetTemplate(skill.Effects[0]);
                if (Buffbuff1 != null)
                {
                    if (Buffbuff1.BuffType == (int)EBufferType.SkillAddAllResource)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff1, 1);
                        if (Buffbuff1 != null)
                        {
                            meatAddPercent += tarBuff.SkillAddAllResource;
                        }
                    }
                }
            }
        }
        float maxAdd = CommonSettings.TeamMaxNumbers.buffTypeId_21 / 100f;
        if (meatAddPercent > maxAdd)
        {
            return maxAdd;
        }
        return meatAddPercent;
    }

    /// <summary>
    /// 英雄出战冷却加成
    /// </summary>
    public float GetHeroCdTime(Monster m,EHeroType et)
    {
        // Chooses the table by the unit's side (SideB is the attacker) and looks for cooldown
        // buffs among that hero type's skills.
        var coolDown = 0f;
        var currentBattleUnit = m.GetComponent<BattleUnit>();
        if (currentBattleUnit.Side == BattleUnitSide.SideB)//攻击方
        {
            if (AttackBuffDic.ContainsKey(et))
            {
                foreach (var skill in AttackBuffDic[et])
                {
                    if (skill != null)
                    {
                        BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                        if (Buffbuff.BuffType == (int)EBufferType.SkillCoolDownTime)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                            if (Buffbuff != null)
                            {
                                // Assigned, not added, so with several cooldown skills the last
                                // one in list order decides the result. Example: values 2 then 3
                                // return 3.
                                coolDown = tarBuff.SkillCoolDownTime;
                            }
                        }
                    }
                }
            }
        }
        else//防守方
        {
            if (DefenceBuffDic.ContainsKey(et))
            {
                foreach (var skill in DefenceBuffDic[et])
                {
                    if (skill != null)
                    {
                        BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                        if (Buffbuff.BuffType == (int)EBufferType.SkillCoolDownTime)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                            if (Buffbuff != null)
                            {
                                coolDown = tarBuff.SkillCoolDownTime;
                            }
                        }
                    }
                }
            }
        }
        return coolDown;
    }

    /// <summary>
    /// buffTypeId_20 增加我方魔力值最大数
    /// </summary>
    public int GetResValue_ManaMaxNum()
    {
        // Rebuilds the defence tables and returns the SkillMaxMana of the first skill whose first
        // effect has the max-mana type, or 0 when none has.
        ReFreshDefenceBuff();
        foreach (var skill in DefenceBuffList)
        {
            if (skill != null)
            {
                BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                if (Buffbuff.BuffType == (int)EBufferType.SkillMaxManaNum)
                {
                    TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                    if (Buffbuff != null)
                    {
                        // The first match ends the search; later max-mana skills are ignored.
                        return tarBuff.SkillMaxMana;
                    }
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// 英雄经验加成
    /// </summary>
    public float GetHeroExpUpPercent(EHeroType et, bool IsAttack = true)
    {
        // Adds the hero's own experience buffs to the side-wide all-hero experience buffs. Only
        // the all-hero part is compared against the cap.
        if (IsAttack)
        {
            var ExpAdd = 0f;
            float OneHeroAdd = 0f;
            if (AttackBuffDic.ContainsKey(et))
            {
                foreach (var skill in AttackBuffDic[et])
                {
                    if (skill != null)
                    {
                        BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                        if (Buffbuff.BuffType == (int)EBufferType.SkillExperience)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                            if (Buffbuff != null)
                            {
                                ExpAdd += tarBuff.SkillExperience;
                            }
                        }
                    }
                }
            }
            // The flat list is scanned for all-hero experience buffs from any hero on the side;
            // each also counts toward OneHeroAdd.
            foreach (var skill in AttackBuffList)
            {
                BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                if (Buffbuff != null)
                {
                    if (Buffbuff.BuffType == (int)EBufferType.SkillAddAllHeroExp)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            ExpAdd += tarBuff.SkillAddAllHeroExp;
                            OneHeroAdd += tarBuff.SkillAddAllHeroExp;
                        }
                    }
                }
            }
            // When the all-hero part alone exceeds buffTypeId_26 / 100, the cap is returned in
            // place of the whole sum. Example with a cap of 0.25: own 0.1 plus all-hero 0.3
            // returns 0.25, while own 0.1 plus all-hero 0.2 returns 0.3.
            float maxAdd = CommonSettings.TeamMaxNumbers.buffTypeId_26 / 100f;
            if (OneHeroAdd > maxAdd)
            {
                return maxAdd;
            }
            return ExpAdd;
        }
        else
        {
            var ExpAdd = 0f;
            float OneHeroAdd = 0f;
            if (DefenceBuffDic.ContainsKey(et))
            {
                foreach (var skill in DefenceBuffDic[et])
                {
                    if (skill != null)
                    {
                        BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                        if (Buffbuff.BuffType == (int)EBufferType.SkillExperience)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                            if (Buffbuff != null)
                            {
                                ExpAdd += tarBuff.SkillExperience;
                            }
                        }
                    }
                }
            }
            foreach (var skill in DefenceBuffList)
            {
                BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                if (Buffbuff != null)
                {
                    if (Buffbuff.BuffType == (int)EBufferType.SkillAddAllHeroExp)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            ExpAdd += tarBuff.SkillAddAllHeroExp;
                            OneHeroAdd += tarBuff.SkillAddAllHeroExp;
                        }
                    }
                }
            }
            float maxAdd = CommonSettings.TeamMaxNumbers.buffTypeId_26 / 100f;
            if (OneHeroAdd > maxAdd)
            {
                return maxAdd;
            }
            return ExpAdd;
        }
    }

    /// <summary>
    /// 资源加成
    /// </summary>
    public float GetResourceUpPercent()
    {
        // Sums the resource bonus of every attacking skill in the flat list and caps it at
        // buffTypeId_27 / 100.
        var ResourceUp = 0f;
        foreach (var skill in AttackBuffList)
        {
            if (skill != null)
            {
                BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                if (Buffbuff.BuffType == (int)EBufferType.SkillResourceAdd)
                {
                    TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                    if (Buffbuff != null)
                    {
                        ResourceUp += tarBuff.SkillResourceAdd;
                    }
                }
            }
        }
        float maxAdd = CommonSettings.TeamMaxNumbers.buffTypeId_27 / 100f;
        if (ResourceUp > maxAdd)
        {
            return maxAdd;
        }
        return ResourceUp;
    }

    /// <summary>
    /// 概率掉落资源
    /// </summary>
    public void GetResourceNum(Facility f, EHeroType et)
    {
        // Rolls for each matching skill of the attacking hero type whether destroying facility f
        // drops resources. The attack table must contain et, since it is indexed directly without
        // a ContainsKey check.
        foreach (var skill in AttackBuffDic[et])
        {
            // The filter is on the passive skill's own Type field, not on the type of its buff
            // template.
            if (skill != null && skill.Type == (int)EBufferType.SkillResMagicBuff)
            {
                BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                TarBuff tar1 = new TarBuff(Buffbuff, 1);
                // Integer Random.Range excludes its upper bound, so the roll is 1 to 99.
                int RandomNum = Random.Range(1, 100);
                // Each info string is read as "weight,min,max"; index 0 is the width of that
                // resource's band and indices 1 and 2 bound the amount.
                string[] cry = tar1.SkillCrystalInfo.Split(',');
                string[] gry = tar1.SkillGlodInfo.Split(',');
                string[] ml = tar1.SkillMeatInfo.Split(',');
                string[] y0 = tar1.SkillBlood1Info.Split(',');
                string[] y1 = tar1.SkillBlood2Info.Split(',');
                string[] y2 = tar1.SkillBlood3Info.Split(',');
                string[] y3 = tar1.SkillBlood4Info.Split(',');
                // SkillDropRate is a fraction. Example: 0.3 makes the threshold 30, so rolls 1 to
                // 29 drop (29 of 99 values).
                if (RandomNum < (tar1.SkillDropRate * 100))
                {
                    // A second roll picks one resource. Bands are laid downward from 100 in the
                    // order crystal, gold, meat, then the four blood types, each as wide as its
                    // weight.
                    int dropNum = Random.Range(1, 100);
                    int bandTop = 100;
                    // Both band edges are exclusive. Example with crystal weight 20 and gold
                    // weight 30: 85 gives crystal (80 < 85 < 100), 60 gives gold (50 < 60 < 80),
                    // and 80 falls on an edge and gives nothing. Bands do not overlap, so at most
                    // one resource drops per skill.
                    if (bandTop > dropNum && dropNum > bandTop - int.Parse(cry[0]) && GameApp.BattleSystem.EventGetResource != null)
                    {
                        // Amount is an integer from min up to max minus one, since the integer
                        // overload excludes the upper bound.
                        GameApp.BattleSystem.EventGetResource(f, ECurrencyType.Crystal, Random.Range(int.Parse(cry[1]), int.Parse(cry[2])));
                    }
                    // The band top moves down by the crystal weight before the gold band is
                    // tested.
                    bandTop = bandTop - int.Parse(cry[0]);
                    if (bandTop > dropNum && dropNum > bandTop - int.Parse(gry[0]) && GameApp.BattleSystem.EventGetResource != null)
                    {
                        GameApp.BattleSystem.EventGetResource(f, ECurrencyType.Gold, Random.Range(int.Parse(gry[1]), int.Parse(gry[2])));
                    }
                    bandTop = bandTop - int.Parse(gry[0]);
                    if (bandTop > dropNum && dropNum > bandTop - int.Parse(ml[0]) && GameApp.BattleSystem.EventGetResource != null)
                    {
                        GameApp.BattleSystem.EventGetResource(f, ECurrencyType.Meat, Random.Range(int.Parse(ml[1]), int.Parse(ml[2])));
                    }
                    bandTop = bandTop - int.Parse(ml[0]);
                    if (bandTop > dropNum && dropNum > bandTop - int.Parse(y0[0]) && GameApp.BattleSystem.EventGetResource != null)
                    {
                        GameApp.BattleSystem.EventGetResource(f, ECurrencyType.Blood1, Random.Range(int.Parse(y0[1]), int.Parse(y0[2])));
                    }
                    bandTop = bandTop - int.Parse(y0[0]);
                    if (bandTop > dropNum && dropNum > bandTop - int.Parse(y1[0]) && GameApp.BattleSystem.EventGetResource != null)
                    {
                        GameApp.BattleSystem.EventGetResource(f, ECurrencyType.Blood2, Random.Range(int.Parse(y1[1]), int.Parse(y1[2])));
                    }
                    bandTop = bandTop - int.Parse(y1[0]);
                    if (bandTop > dropNum && dropNum > bandTop - int.Parse(y2[0]) && GameApp.BattleSystem.EventGetResource != null)
                    {
                        GameApp.BattleSystem.EventGetResource(f, ECurrencyType.Blood3, Random.Range(int.Parse(y2[1]), int.Parse(y2[2])));
                    }
                    bandTop = bandTop - int.Parse(y2[0]);
                    if (bandTop > dropNum && dropNum > bandTop - int.Parse(y3[0]) && GameApp.BattleSystem.EventGetResource != null)
                    {
                        GameApp.BattleSystem.EventGetResource(f, ECurrencyType.Blood4, Random.Range(int.Parse(y3[1]), int.Parse(y3[2])));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 魔力值掉落物
    /// </summary>
    public void GetManaNum(EHeroType et)
    {
        // With no MagicRoom in the current town no mana can drop, and the method returns before
        // touching the attack table.
        if (GameApp.GameWorld.CurrentTown.MagicRoom == null)
        {
            return;
        }
        // et must be a key of the attack table, since it is indexed without a check.
        foreach (var skill in AttackBuffDic[et])
        {
            if (skill != null && skill.Type == (int)EBufferType.SkillMagicCrystalDropBuff)
            {
                // The drop settings come from the skill's second effect, not its first.
                BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[1]);
                TarBuff tar1 = new TarBuff(Buffbuff, 1);
                int RandomNum = Random.Range(1, 100);
                // Of the comma-separated SkillMana fields only indices 1 and 2 are read, as the
                // bounds of the amount.
                string[] mag = tar1.SkillMana.Split(',');
                if (RandomNum < (tar1.SkillDropRate * 100))
                {
                    if (GameApp.BattleSystem.EventGetManaNum != null)
                    {
                        // Random.Range on integers excludes the upper bound. Example: "x,5,10"
                        // yields 5 to 9 mana.
                        GameApp.BattleSystem.EventGetManaNum(Random.Range(int.Parse(mag[1]), int.Parse(mag[2])));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 是否概率免伤
    /// </summary>
    public float IgnoreAllDamageByProbability(Monster m, float damage)
    {
        // Decides whether a hit on m is cancelled outright. The chance is the sum of
        // SkillIgnoreDamage over m's hero-type skills in the table for its side.
        var IgnoreDamagePercent = 0f;
        // The roll is drawn on every call, before any table is read, whether or not the unit has a
        // matching skill.
        var Percent = Random.Range(0f, 1f);
        // SideB units read the attack table and all others read the defence table, so exactly one
        // block can add to the chance.
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillIgnoreDamagePercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            IgnoreDamagePercent += tarBuff.SkillIgnoreDamage;
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillIgnoreDamagePercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            IgnoreDamagePercent += tarBuff.SkillIgnoreDamage;
                        }
                    }
                }
            }
        }
        // Example: a summed chance of 0.15 cancels a hit when the roll is below 0.15, about 15
        // percent of the time.
        if (Percent < IgnoreDamagePercent)
        {
            // Effects are skipped during replays; the damage is still cancelled.
            if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                GameObject hitmiss;
                // For the channel and language combination checked here, the "_ch" variant of the
                // effect is spawned; the recorder logs the plain "MISS" name either way.
                if (CommonSettings.ServerType == EChannelType.Android_Tencent_China || (CommonSettings.ServerType == EChannelType.IOS_Tencent && GameApp.msLanguage == LanguageType.Chinese))
                {
                    hitmiss = CreateSelfPlayEffect("MISS_ch", m.transform.localPosition);
                    GameApp.BattleSystem.Recorder.Record_AddBuffEffect(m.GetComponent<AttackTarget>(), "MISS");
                }
                else
                {
                    hitmiss = CreateSelfPlayEffect("MISS", m.transform.localPosition);
                    GameApp.BattleSystem.Recorder.Record_AddBuffEffect(m.GetComponent<AttackTarget>(), "MISS");
                }
                hitmiss.transform.parent = m.transform;
                Vector3 localPos = hitmiss.transform.localPosition;
                // The marker is parented to the unit and shifted 2 units or less sideways and 7 to
                // 9 units up at random.
                hitmiss.transform.localPosition = new Vector3(localPos.x + UnityEngine.Random.Range(-2f, 2f), localPos.y + UnityEngine.Random.Range(7f, 9f), localPos.z);
            }
            // 0 means the whole hit is ignored.
            return 0;
        }
        return damage;
    }

    /// <summary>
    /// 是否免伤某种百分比或数值
    /// </summary>
    public float IgnoreSomeDamageByProbability(Monster m, float damage)
    {
        // Two values are summed per side: from the first effect the chance to block (N), and from
        // the second effect the fraction M that sets the block size. A hit is cut by HealthMax ×
        // (1 − M) when the block roll succeeds.
        var IgnoreDamagePercentN = 0f;
        var IgnoreDamagePercentM = 0f;
        var Percent = Random.RandomRange(0f, 1f);
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillIgnoreDamagePercentN)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            IgnoreDamagePercentN += tarBuff.SkillIgnoreDamagePercentN;
                        }
                    }
                    // A second effect id of 0 means the skill has no block-size part.
                    if (skill.Effects[1] != 0)
                    {
                        BuffTemplate Buffbuff1 = BuffTemplate.GetTemplate(skill.Effects[1]);
                        if (Buffbuff1 != null && Buffbuff1.BuffType == (int)EBufferType.SkillIgnoreDamagePercentM)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff1, 1);
                            if (Buffbuff1 != null)
                            {
                                IgnoreDamagePercentM += tarBuff.SkillIgnoreDamagePercentM;
                            }
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillIgnoreDamagePercentN)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            IgnoreDamagePercentN += tarBuff.SkillIgnoreDamagePercentN;
                        }
                    }
                    if (skill.Effects[1] != 0)
                    {
                        BuffTemplate Buffbuff1 = BuffTemplate.GetTemplate(skill.Effects[1]);
                        if (Buffbuff1 != null && Buffbuff1.BuffType == (int)EBufferType.SkillIgnoreDamagePercentM)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff1, 1);
                            if (Buffbuff1 != null)
                            {
                                IgnoreDamagePercentM += tarBuff.SkillIgnoreDamagePercentM;
                            }
                        }
                    }
                }
            }
        }
        // Amount a successful block removes. Example: HealthMax 1000 and M 0.8 give 200.
        var Damage = m.GetComponent<AttackTarget>().HealthMax * (1 - IgnoreDamagePercentM);
        // The roll is drawn once per call, before the tables are read.
        if (Percent < IgnoreDamagePercentN)
        {
            if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                GameObject skill = CreateSelfPlayEffect("Block", m.transform.localPosition);
                skill.transform.parent = m.transform;
                skill.transform.localScale = new Vector3(-skill.transform.localScale.x, skill.transform.localScale.y, skill.transform.localScale.z);
                Vector3 localPos = skill.transform.localPosition;
                skill.transform.localPosition = new Vector3(localPos.x, localPos.y - 2, localPos.z);
            }
            // Example with a block of 200: damage 350 becomes 150, and damage 150 becomes 0
            // because the result is never negative.
            if (damage - Damage <= 0)
            {
                return 0;
            }
            return (damage - Damage);
        }
        return damage;
    }

    /// <summary>
    /// 溅射伤害是否免疫
    /// </summary>
    public float IgnoreSomeSplashDamage(Monster m, float damage)
    {
        // In replays splash damage passes through unchanged and the tables are not read.
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType == EBattleType.Replay)
        {
            return damage;
        }
        var IgnoreDamagePercent = 0f;
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillSplashIngoreDamagePercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            IgnoreDamagePercent += tarBuff.SkillReduceDamagePercent;
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillSplashIngoreDamagePercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            IgnoreDamagePercent += tarBuff.SkillReduceDamagePercent;
                        }
                    }
                }
            }
        }
        // Reduction is proportional. Example: damage 200 with a summed 0.25 becomes 150.
        if (IgnoreDamagePercent > 0)
        {
            return damage * (1 - IgnoreDamagePercent);
        }
        return damage;
    }

    /// <summary>
    /// 累计生命值转为伤害 buffTypeId_27
    /// </summary>
    public float HeroHelthToPhysicDamage(Monster m, float damage)
    {
        // Adds a share of the unit's maximum health to each hit, with the share summed from
        // SkillHpChangeToDamage on m's side. No cap is applied.
        var HeroHelthToPhysicDamagePercent = 0f;
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillHpChangeToDamage)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            HeroHelthToPhysicDamagePercent += tarBuff.SkillHpChangeToDamage;
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillHpChangeToDamage)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            HeroHelthToPhysicDamagePercent += tarBuff.SkillHpChangeToDamage;
                        }
                    }
                }
            }
        }
        // Example: HealthMax 2000 and share 0.02 add 40, so a 100 hit becomes 140.
        var MaxHp = m.GetComponent<AttackTarget>().HealthMax * HeroHelthToPhysicDamagePercent;
        return damage + MaxHp;
    }

    /// <summary>
    /// 是否概率反击
    /// </summary>
    public void Counterattack(Monster m, AttackCaster ac, AttackTarget at)
    {
        // A hero m may strike back at attacker ac. The chance comes from the first effect and the
        // strike size, as a fraction of m's maximum health, from the second effect.
        var CounterattackPercent = 0f;
        var CounterattackDamagePercent = 0f;
        // The roll is drawn before the null and hero checks below, so it is consumed even when the
        // method returns early.
        var Percent = Random.Range(0f, 1f);
        if (m == null)
        {
            return;
        }
        // Only heroes can counterattack.
        if (!m.Template.IsItHero)
        {
            return;
        }
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null )
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillCounterattackPercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            CounterattackPercent += tarBuff.SkillCounterattackPercent;
                        }
                    }
                    if (skill.Effects[1] != 0)
                    {
                        BuffTemplate Buffbuff1 = BuffTemplate.GetTemplate(skill.Effects[1]);
                        if (Buffbuff1 != null && Buffbuff1.BuffType == (int)EBufferType.SkillCounterattackDamagePercent)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff1, 1);
                            if (Buffbuff1 != null)
                            {
                                CounterattackDamagePercent += tarBuff.SkillCounterattackDamagePercent;
                            }
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillCounterattackPercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            CounterattackPercent += tarBuff.SkillCounterattackPercent;
                        }
                    }
                    if (skill.Effects[1] != 0)
                    {
                        BuffTemplate Buffbuff1 = BuffTemplate.GetTemplate(skill.Effects[1]);
                        if (Buffbuff1 != null && Buffbuff1.BuffType == (int)EBufferType.SkillCounterattackDamagePercent)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff1, 1);
                            if (Buffbuff1 != null)
                            {
                                CounterattackDamagePercent += tarBuff.SkillCounterattackDamagePercent;
                            }
                        }
                    }
                }
            }
        }
        // Counter damage is based on the defender's maximum health, not on the damage it took.
        // Example: HealthMax 3000 with 0.05 gives 150.
        var damageValue = m.GetComponent<AttackTarget>().HealthMax * CounterattackDamagePercent;
        if (Percent < CounterattackPercent)
        {
            Damage dmg = new Damage();
            dmg.DeathAnim = "Death1";
            dmg.DamageCaster = m.GetComponent<AttackCaster>();
            // Buildings receive half. Example: 150 becomes 75 against a tower.
            if (ac.GetComponent<BattleUnit>().Type == BattleUnitType.Building)
            {
                dmg.PhysicalDamage = damageValue / 2;
            }
            else
            {
                dmg.PhysicalDamage = damageValue;
            }
            // A counter is cast only at an attacker on the other side, through the attacker's own
            // AttackTarget.
            if (ac.GetComponent<BattleUnit>().Side != m.GetComponent<BattleUnit>().Side)
            {
                ac.HostAttackTarget.CastDamage(dmg, false);
                if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    BattleUnit bu = ac.GetComponent<BattleUnit>();
                    GameObject hit = null;
                    if (bu.Type == BattleUnitType.Monster)
                    {
                        Vector3 localpos = new Vector3(ac.transform.localPosition.x, ac.transform.localPosition.y, -350);
                        hit = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterBeenHit, "Hit" + Random.Range(1, 6), localpos, bu);
                    }
                    else
                    {
                        Vector3 localpos = new Vector3(ac.transform.localPosition.x, ac.transform.localPosition.y, -350);
                        hit = EffectControl.Instance.CreatSpecialEffect(EEffectType.FacilityBeenHit, "Hit" + Random.Range(1, 6), localpos, bu);
                    }
                    // The "fightback1" marker on the defender appears only when the hit effect was
                    // created.
                    if (hit != null)
                    {
                        GameObject counter = CreateSelfPlayEffect("fightback1", at.transform.localPosition);
                        GameApp.BattleSystem.Recorder.Record_AddBuffEffect(at, "fightback1");
                    }
                }
            }
        }
    }

    /// <summary>
    /// 概率暴击
    /// </summary>
    public float DoubleDamage(Monster m, float damage)
    {
        // Doubles the hit when a roll falls below the summed crit chance for m's side.
        var DoubleDamagePercent = 0f;
        var Percent = Random.RandomRange(0f, 1f);
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillDoubleDamagePercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            DoubleDamagePercent += tarBuff.SkillDoubleDamagePercent;
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillDoubleDamagePercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            DoubleDamagePercent += tarBuff.SkillDoubleDamagePercent;
                        }
                    }
                }
            }
        }
        // The crit marker is parented to the attacker and placed at its AttackPoint; replays skip
        // it but keep the doubled damage.
        if (Percent < DoubleDamagePercent)
        {
            if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                GameObject skill;
                if (CommonSettings.ServerType == EChannelType.Android_Tencent_China || (CommonSettings.ServerType == EChannelType.IOS_Tencent && GameApp.msLanguage == LanguageType.Chinese))
                {
                    skill = CreateSelfPlayEffect("Crit_ch", m.GetComponent<BattleUnit>().AttackPoint.transform.position);
                }
                else
                {
                    skill = CreateSelfPlayEffect("Crit", m.GetComponent<BattleUnit>().AttackPoint.transform.position);
                }
                skill.transform.parent = m.transform;
                GameApp.BattleSystem.Recorder.Record_AddBuffEffect(m.GetComponent<AttackTarget>(), "Crit");
            }
            
            // Example: 120 becomes 240 on a crit.
            return damage * 2;
        }
        return damage;
    }

    /// <summary>
    /// 血量越少伤害越高
    /// </summary>
    public float HelthToDamage(Monster m, float damage)
    {
        // Scales damage by how much health m has lost, using the SkillAttackSpeedStillPercent
        // values from m's side.
        var helthToDamagePercent = 0f;
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillAttackSpeedStillPercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            helthToDamagePercent += tarBuff.SkillAttackSpeedStillPercent;
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null )
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillAttackSpeedStillPercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            helthToDamagePercent += tarBuff.SkillAttackSpeedStillPercent;
                        }
                    }
                }
            }
        }
        // Fraction of health lost: 0 at full health, just under 1 near death.
        var helthToDamage = 1 - m.AttackTargetComp.HealthPercent;
        // The summed value is the bonus per percentage point of health lost. Example: 40 percent
        // lost with 0.005 gives 1 + 0.4 × 100 × 0.005 = 1.2, so damage rises by a fifth.
        return damage * (1 + helthToDamage * 100 * helthToDamagePercent);
    }
    #region 治疗
    //单体治疗
    public void TreatmentForOne(Monster m)
    {
        // Heals one wounded ally of m by a share of m's own maximum health, with the share from
        // SkillTreatPercent on m's side.
        var TreatmentPercent = 0f;
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillTreatPercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            TreatmentPercent += tarBuff.SkillTreatPercent;
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null )
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillTreatPercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            TreatmentPercent += tarBuff.SkillTreatPercent;
                        }
                    }
                }
            }
        }
        // A share of 0 leaves the method with no effect and no target search.
        var damageValue = m.GetComponent<AttackTarget>().HealthMax * TreatmentPercent;
        if(damageValue == 0)
        { }
        else
        {
            Damage dmg = new Damage();
            // Healing is sent as negative physical damage through CastDamage. Example: HealthMax
            // 2000 and 0.03 heal 60.
            dmg.PhysicalDamage = -damageValue;
            dmg.DeathAnim = "Death1";
            dmg.DamageCaster = m.GetComponent<AttackCaster>();
            // SelectTargetTreatment returns the first wounded, living ally in m's row, or null, in
            // which case nothing happens.
            AttackTarget on = SelectTargetTreatment(m);
            if (on != null)
            {
                // The chosen target already has health between 0 and full, so this check repeats
                // the selection rule.
                if (on.Health <= 0 || on.Health == on.HealthMax)
                {
                    return;
                }
                if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    GameObject hit = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, "AttackFx/Restore1", new Vector3(on.transform.localPosition.x, on.transform.localPosition.y, -350), m.BattleUnitComp);
                    GameApp.BattleSystem.Recorder.Record_AddBuffEffect(on.GetComponent<AttackTarget>(), "Restore1");
                }
                // The heal is applied in replays too; only the effect and record above are
                // skipped.
                on.CastDamage(dmg, false);
            }
        }
    }
    
    //范围治疗
    public void TreatmentForRange(Monster m)
    {
        // With a chance from the first effect, heals every same-side neighbour in m's row and
        // adjacent columns by a share of m's maximum health from the second effect.
        var TreatmentRangePercent = 0f;
        var TreatmentRangeHelthPercent = 0f;
        // One roll per call decides for the whole group.
        var Percent = Random.RandomRange(0f, 1f);
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null )
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillTreatRangePercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            TreatmentRangePercent += tarBuff.SkillTreatRangePercent;
                        }
                    }
                    if (skill.Effects[1] != 0)
                    {
                        BuffTemplate Buffbuff1 = BuffTemplate.GetTemplate(skill.Effects[1]);
                        if (Buffbuff1 != null && Buffbuff1.BuffType == (int)EBufferType.SkillTreatRangeHelth)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff1, 1);
                            if (Buffbuff1 != null)
                            {
                                TreatmentRangeHelthPercent += tarBuff.SkillTreatRangeHelth;
                            }
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillTreatRangePercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            TreatmentRangePercent += tarBuff.SkillTreatRangePercent;
                        }
                    }
                    if (skill.Effects[1] != 0)
                    {
                        BuffTemplate Buffbuff1 = BuffTemplate.GetTemplate(skill.Effects[1]);
                        if (Buffbuff1 != null && Buffbuff1.BuffType == (int)EBufferType.SkillTreatRangeHelth)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff1, 1);
                            if (Buffbuff1 != null)
                            {
                                TreatmentRangeHelthPercent += tarBuff.SkillTreatRangeHelth;
                            }
                        }
                    }
                }
            }
        }
        // Example: a chance of 0.2 triggers on about one call in five.
        if (Percent < TreatmentRangePercent)
        {
            // Every neighbour receives the same amount, taken from the healer's maximum health.
            var damageValue = m.GetComponent<AttackTarget>().HealthMax * TreatmentRangeHelthPercent;
            if (damageValue == 0)
            { }
            else
            {
                Damage dmg = new Damage();
                dmg.PhysicalDamage = -damageValue;
                dmg.DeathAnim = "Death1";
                dmg.DamageCaster = m.GetComponent<AttackCaster>();
                if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    // The aura effect is placed 5 units below the healer, whose local position it
                    // takes over.
                    GameObject skill = CreateSelfPlayEffect("Canadianbloodbuff");
                    skill.transform.localPosition = new Vector3(m.transform.localPosition.x, m.transform.localPosition.y -5, m.transform.localPosition.z);
                    GameApp.BattleSystem.Recorder.Record_AddBuffEffect(m.GetComponent<AttackTarget>(), "Canadianbloodbuff");
                }
                // The neighbour list is rebuilt on each call to SelsectRangeTargetTreatment, in
                // Monster.Instances order; the heals do not add or remove monsters, so the index j
                // keeps pointing at the same neighbour.
                if (SelsectRangeTargetTreatment(m).Count > 0)
                {
                    // The restore effect is spawned at the healer once for each neighbour,
                    // including neighbours the check below then skips.
                    for (int j = 0; j < SelsectRangeTargetTreatment(m).Count; j++)
                    {
                        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                        {
                            GameObject restore2 = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, "AttackFx/Restore1", new Vector3(m.transform.localPosition.x, m.transform.localPosition.y, -350), m.BattleUnitComp);
                            GameApp.BattleSystem.Recorder.Record_AddBuffEffect(m.GetComponent<AttackTarget>(), "Restore1");
                            if (restore2 != null)
                            {
                                restore2.transform.parent = m.transform;
                            }
                        }
                        // Dead neighbours and those at full health are skipped, and the same
                        // Damage object is reused for each healed target.
                        if (SelsectRangeTargetTreatment(m)[j].HealthPercent > 0 && SelsectRangeTargetTreatment(m)[j].HealthPercent < 1)
                        {
                            SelsectRangeTargetTreatment(m)[j].CastDamage(dmg, false);
                        }
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// 英雄死亡时对周围敌人造成伤害
    /// </summary>
    public void HeroDeathAttack(Monster m)
    {
        // Runs only while at least one of the two battle-wide flags is still false. The flags live
        // on BattleSystem, so they persist across calls; once both are true no death attack
        // happens.
        if (!GameApp.BattleSystem.HeroDeathAttackA || !GameApp.BattleSystem.HeroDeathAttackD)
        {
            var DeathPercent = 0f;
            if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
            {
                foreach (var skill in AttackBuffDic[m.Template.HeroType])
                {
                    if (skill != null)
                    {
                        BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                        if (Buffbuff.BuffType == (int)EBufferType.SkillDeathDamage)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                            if (Buffbuff != null)
                            {
                                DeathPercent += tarBuff.SkillDeathDamage;
                                // Finding a matching skill on either side sets that side's flag,
                                // even before any damage is dealt.
                                GameApp.BattleSystem.HeroDeathAttackA = true;
                            }
                        }
                    }
                }
            }
            if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
            {
                foreach (var skill in DefenceBuffDic[m.Template.HeroType])
                {
                    if (skill != null)
                    {
                        BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                        if (Buffbuff.BuffType == (int)EBufferType.SkillDeathDamage)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                            if (Buffbuff != null)
                            {
                                DeathPercent += tarBuff.SkillDeathDamage;
                                GameApp.BattleSystem.HeroDeathAttackD = true;
                            }
                        }
                    }
                }
            }
            // Damage is the hero's PhysicalDamage times the summed percentage. Example: 200 with
            // 0.5 deals 100 to each enemy nearby.
            var damageValue = m.GetComponent<AttackCaster>().PhysicalDamage * DeathPercent;
            if (damageValue == 0)
            { }
            else
            {
                // One of the flags is true whenever a matching skill was found, since a nonzero
                // amount needs at least one match.
                if (GameApp.BattleSystem.HeroDeathAttackA || GameApp.BattleSystem.HeroDeathAttackD)
                {
                    Damage dmg = new Damage();
                    dmg.PhysicalDamage = damageValue;
                    dmg.DeathAnim = "Death1";
                    dmg.DamageCaster = m.GetComponent<AttackCaster>();
                    if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                    {
                        CreateSelfPlayEffect("Deathsurprises", m.transform.localPosition);
                        GameApp.BattleSystem.Recorder.Record_AddBuffEffect(m.GetComponent<AttackTarget>(), "Deathsurprises");
                    }
                    // Targets are enemy monsters and attackable enemy buildings within 20 units of
                    // the dying hero.
                    List<AttackTarget> a = SelsectRangeTargetDamage(m);
                    if (a.Count > 0)
                    {
                        for (int i = 0; i < a.Count; i++)
                        {
                            // Targets already at 0 health are skipped; one Damage object is shared
                            // by all hits.
                            if (a[i].Health > 0)
                            {
                                a[i].CastDamage(dmg, false);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 英雄造成伤害吸血
    /// </summary>
    public void HeroAttackDamageToHelth(Monster m)
    {
        // Heals m by its own PhysicalDamage times the summed SkillLifeSteal, not by the damage of
        // the hit that triggered it.
        if (m == null)
        {
            return;
        }
        var AttackPercent = 0f;
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillLifeSteal)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            AttackPercent += tarBuff.SkillLifeSteal;
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillLifeSteal)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            AttackPercent += tarBuff.SkillLifeSteal;
                        }
                    }
                }
            }
        }
        // Example: PhysicalDamage 150 and 0.2 heal 30.
        var healthEnemy = m.GetComponent<AttackCaster>().PhysicalDamage * AttackPercent;
        if (healthEnemy == 0)
        {
        }
        else
        {
            Damage dmg = new Damage();
            dmg.PhysicalDamage = -healthEnemy;
            dmg.DeathAnim = "Death1";
            dmg.DamageCaster = m.GetComponent<AttackCaster>();
            // Dead units and units at full health get nothing, and no effect is shown.
            if (m.GetComponent<AttackTarget>().HealthPercent <= 0 || m.GetComponent<AttackTarget>().HealthPercent == 1)
            {
                return;
            }
            if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                GameObject sOne = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, "AttackFx/Restore1", new Vector3(m.transform.localPosition.x, m.transform.localPosition.y, -350), m.BattleUnitComp);
                if (sOne != null)
                {
                    sOne.transform.parent = m.transform;
                }
                GameApp.BattleSystem.Recorder.Record_AddBuffEffect(m.GetComponent<AttackTarget>(), "Restore1");
            }
            m.GetComponent<AttackTarget>().CastDamage(dmg, false);
        }
    }

    /// <summary>
    /// 增加对英雄伤害
    /// </summary>
    public float IncreaseHeroDamage(Monster m, float damage)
    {
        // Raises a hit by the summed SkillHeroDamage from m's side. Example: 100 with 0.25 returns
        // 125. The target is not checked here.
        var IncreaseHeroDamagePercent = 0f;
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillHeroDamageBuff)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            IncreaseHeroDamagePercent += tarBuff.SkillHeroDamage;
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillHeroDamageBuff)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            IncreaseHeroDamagePercent += tarBuff.SkillHeroDamage;
                        }
                    }
                }
            }
        }
        var Damage = damage * IncreaseHeroDamagePercent;
        return (damage + Damage);
    }

    /// <summary>
    /// 怪兽每死一个，英雄回复生命值
    /// </summary>
    /// <param name="deathMonster"></param>
    public void MonsterDeathAddHelthToHero(Monster deathMonster)
    {
        //所有该怪物死亡，我方怪物回血 
        if (deathMonster.Template.IsItHero)
        {
            // Only deaths of non-hero monsters trigger the heal.
            return;
        }
        // The percentage is reset for each hero, so a hero's heal includes only its own skills.
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            // Scans every monster for heroes in the dead monster's row; the row is compared but
            // the side is not, so heroes on either side are considered.
            var AddMonsterHelthToHeroPercent = 0f;
            Monster toAddMonster = null;
            // toAddMonster is set only when the hero has a matching skill, and marks the hero to
            // heal.
            if (Monster.Instances[i].Template.IsItHero && deathMonster.BattleUnitComp.PosR == Monster.Instances[i].BattleUnitComp.PosR)
            {
                if (AttackBuffDic.ContainsKey(Monster.Instances[i].Template.HeroType) && Monster.Instances[i].BattleUnitComp.Side == BattleUnitSide.SideB)
                {
                    foreach (var skill in AttackBuffDic[Monster.Instances[i].Template.HeroType])
                    {
                        if (skill != null)
                        {
                            BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                            if (Buffbuff.BuffType == (int)EBufferType.SkillDeathForHelth)
                            {
                                TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                                if (Buffbuff != null)
                                {
                                    AddMonsterHelthToHeroPercent += tarBuff.SkillDeathForHelth;
                                    toAddMonster = Monster.Instances[i];
                                }
                            }
                        }
                    }
                }
                if (DefenceBuffDic.ContainsKey(Monster.Instances[i].Template.HeroType) && Monster.Instances[i].BattleUnitComp.Side != BattleUnitSide.SideB)
                {
                    foreach (var skill in DefenceBuffDic[Monster.Instances[i].Template.HeroType])
                    {
                        if (skill != null)
                        {
                            BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                            if (Buffbuff.BuffType == (int)EBufferType.SkillDeathForHelth)
                            {
                                TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                                if (Buffbuff != null)
                                {
                                    AddMonsterHelthToHeroPercent += tarBuff.SkillDeathForHelth;
                                    toAddMonster = Monster.Instances[i];
                                }
                            }
                        }
                    }
                }
                // The heal is a flat amount equal to the summed SkillDeathForHelth values, not a
                // share of maximum health. Example: a sum of 50 heals 50 per non-hero death.
                var AddMonsterHelth = AddMonsterHelthToHeroPercent;
                if (AddMonsterHelth == 0)
                {
                }
                else
                {
                    if (toAddMonster == null)
                    {
                        // A hero that is dead or at full health ends the whole method, so later
                        // heroes in Monster.Instances get nothing.
                        return;
                    }
                    else if (toAddMonster.GetComponent<AttackTarget>().Health <= 0)
                    {
                        return;
                    }
                    Damage dmg = new Damage();
                    // Negative physical damage, so CastDamage raises health.
                    dmg.PhysicalDamage = -AddMonsterHelth;
                    dmg.DeathAnim = "Death1";
                    dmg.DamageCaster = Monster.Instances[i].GetComponent<AttackCaster>();
                    if (toAddMonster.GetComponent<AttackTarget>().HealthPercent <= 0 || toAddMonster.GetComponent<AttackTarget>().HealthPercent == 1)
                    {
                        return;
                    }
                    toAddMonster.GetComponent<AttackTarget>().CastDamage(dmg, false);
                    if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                    {
                        Vector3 mPos = Monster.Instances[i].transform.localPosition;
                        BattleUnit bu = Monster.Instances[i].BattleUnitComp;
                        GameObject sOne = EffectControl.Instance.CreatSpecialEffect(EEffectType.MonsterAttack, "AttackFx/Restore1", new Vector3(mPos.x, mPos.y, -350), bu);
                        if (sOne != null)
                        {
                            sOne.transform.parent = Monster.Instances[i].transform;
                            sOne.transform.localPosition = new Vector3(sOne.transform.localPosition.x, sOne.transform.localPosition.y, -350);
                        }
                        GameApp.BattleSystem.Recorder.Record_AddBuffEffect(Monster.Instances[i].GetComponent<AttackTarget>(),"Restore1");
                    }
                }
            }
        }
    }

    /// <summary>
    /// 回复生命值
    /// </summary>
    /// <param name="m"></param>
    public void ResumeHelth(Monster m)
    {
        // Starts a regeneration buff on m: the summed percentage of maximum health becomes a
        // whole-number amount that BufferExtend handles.
        var resumeHelthPercent = 0f;
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillResumeHelth)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            resumeHelthPercent += tarBuff.SkillResumeHelth;
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillResumeHelth)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            resumeHelthPercent += tarBuff.SkillResumeHelth;
                        }
                    }
                }
            }
        }
        // Nothing is attached when no skill matches, so units without this skill carry no extra
        // component.
        if (resumeHelthPercent > 0)
        {
            // AddComponent is called each time, so repeated calls attach further BufferExtend
            // components.
            BufferExtend bufferextend = m.gameObject.AddComponent<BufferExtend>();
            bufferextend.CurrentBuff = EnumExtendBuff.Resume;
            // The amount is truncated. Example: 0.015 of HealthMax 1000 gives 15, and 0.0015 of
            // the same gives 1.
            bufferextend.ResumeHelth = (int)(resumeHelthPercent * m.GetComponent<AttackTarget>().HealthMax);
            bufferextend.StartSymbol = true;
            bufferextend.ResetResumeTime = 1;
        }
    }

    /// <summary>
    /// 无敌时间
    /// </summary>
    /// <param name="m"></param>
    public bool HeroImmortal(Monster m)
    {
        // Sums SkillInvincibleTime for m's side; a positive total keeps the unit at 1 health and
        // starts an invulnerability buff for that long. The return value tells the caller whether
        // this happened.
        var ImmortalPercent = 0f;
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillInvincibleTime)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            ImmortalPercent += tarBuff.SkillInvincibleTime;
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillInvincibleTime)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            ImmortalPercent += tarBuff.SkillInvincibleTime;
                        }
                    }
                }
            }
        }
        // The total is used as a duration for both the colour change and
        // BufferExtend.ImmortalTime.
        if (ImmortalPercent > 0)
        {
            // Health is set to exactly 1 whatever it was before the call.
            m.GetComponent<AttackTarget>().Health = 1;
            BufferExtend bufferextend = m.gameObject.AddComponent<BufferExtend>();
            BuffColorChange bufferColorhange = m.gameObject.AddComponent<BuffColorChange>();
            bufferColorhange.time = ImmortalPercent;
            // isProtected on the BattleUnit marks the unit while the buff runs.
            m.GetComponent<BattleUnit>().isProtected = true;
            bufferextend.CurrentBuff = EnumExtendBuff.Immortal;
            bufferextend.StartSymbol = true;
            bufferextend.ImmortalTime = ImmortalPercent;
            
            if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                // The effect is parented to the unit and raised 4 units; it is kept in
                // ImmortalEffectObj, replacing any earlier one.
                ImmortalEffectObj = CreateSelfPlayEffect("Dying1", m.transform.localPosition);
                ImmortalEffectObj.transform.parent = m.transform;
                Vector3 localPos = ImmortalEffectObj.transform.localPosition;
                ImmortalEffectObj.transform.localPosition = new Vector3(localPos.x, localPos.y + 4, localPos.z);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 下一次命中怪兽伤害
    /// </summary>
    /// <param name="m"></param>
    public void NextHitDamageAdd(Monster m)
    {
        // Arms a periodic extra-damage hit: the first effect gives the hit interval and the second
        // effect the extra percentage. Both must be positive for anything to happen.
        var ExtraHitPercent = 0f;
        var ExtraHitDamagePercent = 0f;
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillExtraHitTime)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            ExtraHitPercent += tarBuff.SkillExtraHitTime;
                        }
                    }
                    if (skill.Effects[1] != 0)
                    {
                        BuffTemplate Buffbuff1 = BuffTemplate.GetTemplate(skill.Effects[1]);
                        if (Buffbuff1 != null && Buffbuff1.BuffType == (int)EBufferType.SkillExtraHitDamage)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff1, 1);
                            if (Buffbuff1 != null)
                            {
                                ExtraHitDamagePercent += tarBuff.SkillExtraHitDamage;
                            }
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillExtraHitTime)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            ExtraHitPercent += tarBuff.SkillExtraHitTime;
                        }
                    }
                    if (skill.Effects[1] != 0)
                    {
                        BuffTemplate Buffbuff1 = BuffTemplate.GetTemplate(skill.Effects[1]);
                        if (Buffbuff1 != null && Buffbuff1.BuffType == (int)EBufferType.SkillExtraHitDamage)
                        {
                            TarBuff tarBuff = new TarBuff(Buffbuff1, 1);
                            if (Buffbuff1 != null)
                            {
                                ExtraHitDamagePercent += tarBuff.SkillExtraHitDamage;
                            }
                        }
                    }
                }
            }
        }
        if (ExtraHitPercent > 0 && ExtraHitDamagePercent > 0)
        {
            BufferExtend bufferextend;
            // An existing BufferExtend is reused and its fields overwritten, so this buff replaces
            // any other state the component held.
            if (m.gameObject.GetComponent<BufferExtend>() == null)
            {
                bufferextend = m.gameObject.AddComponent<BufferExtend>();
            }
            else
            {
                bufferextend = m.gameObject.GetComponent<BufferExtend>();
            }
            // HitTime and ResetHitTime get the same value, so the first boosted hit comes one full
            // interval after arming.
            bufferextend.HitTime = ExtraHitPercent;
            bufferextend.ResetHitTime = ExtraHitPercent;
            bufferextend.DamageValue = ExtraHitDamagePercent;
            bufferextend.CurrentBuff = EnumExtendBuff.Hit;
            bufferextend.StartSymbol = true;
        }
    }
    /// <summary>
    /// 命中怪兽伤害
    /// </summary>
    public float NextHitDamageReturn(Monster m, float damage)
    {
        // Applies the extra hit armed by NextHitDamageAdd when the unit's BufferExtend has
        // MoreDamageHit set.
        var enment = m.GetComponent<BufferExtend>();
        if (enment != null)
        {
            if (enment.MoreDamageHit)
            {
                // The flag is cleared before the damage is returned, so only one hit is boosted
                // each time it is set.
                enment.MoreDamageHit = false;
                if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
                {
                    if (CommonSettings.ServerType == EChannelType.Android_Tencent_China || (CommonSettings.ServerType == EChannelType.IOS_Tencent && GameApp.msLanguage == LanguageType.Chinese))
                    {
                        CreateSelfPlayEffect("Slam_ch", m.GetComponent<BattleUnit>().AttackPoint.transform.position);
                        GameApp.BattleSystem.Recorder.Record_AddBuffEffect(m.GetComponent<AttackTarget>(), "Slam");
                    }
                    else
                    {
                        CreateSelfPlayEffect("Slam", m.GetComponent<BattleUnit>().AttackPoint.transform.position);
                        GameApp.BattleSystem.Recorder.Record_AddBuffEffect(m.GetComponent<AttackTarget>(), "Slam");
                    }

                }
                // Example: DamageValue 0.5 turns 80 into 120.
                return damage * (1 + enment.DamageValue);
            }
        }
        return damage;
    }

    /// <summary>
    /// 是否生成溅射范围 buffTypeId_9
    /// </summary>
    /// <param name="m"></param>
    public float DoSplashDamageRange(Monster m)
    {
        // Sums the splash radius for m's side and, through DoSplashDamage, sets the shared splash
        // percentage. Callers read CommonSettings.SplashDamagePercent after this call, so the
        // radius and the percentage always come from the same unit.
        var SplashRange = 0f;
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillSplashRange)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            SplashRange += tarBuff.SkillSplashRange;
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[0]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillSplashRange)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            SplashRange += tarBuff.SkillSplashRange;
                        }
                    }
                }
            }
        }
        // A positive radius shows the splash effect outside replays; a zero radius clears the
        // shared percentage.
        if (SplashRange > 0)
        {
            if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
            {
                CreateSelfPlayEffect("Sputtering1", m.GetComponent<BattleUnit>().AttackPoint.transform.position);
                GameApp.BattleSystem.Recorder.Record_AddBuffEffect(m.GetComponent<AttackTarget>(), "Sputtering1");
            }
        }
        else
        {
            CommonSettings.SplashDamagePercent = 0;
        }
        // DoSplashDamage runs in both cases and writes CommonSettings.SplashDamagePercent again.
        DoSplashDamage(m);
        return SplashRange;
    }
    /// <summary>
    /// 溅射伤害占比 buffTypeId_10
    /// </summary>
    /// <param name="m"></param>
    public void DoSplashDamage(Monster m)
    {
        // Writes the summed splash percentage, read from each skill's second effect, into
        // CommonSettings.SplashDamagePercent, shared game-wide state that stays set until the next
        // call.
        var SplashDamage = 0f;
        if (AttackBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            foreach (var skill in AttackBuffDic[m.Template.HeroType])
            {
                // Skills without a second effect are skipped before any lookup.
                if (skill != null && skill.Effects[1] != 0)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[1]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillSplashDamagePercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            SplashDamage += tarBuff.SkillSplashDamagePercent;
                        }
                    }
                }
            }
        }
        if (DefenceBuffDic.ContainsKey(m.Template.HeroType) && m.BattleUnitComp.Side != BattleUnitSide.SideB)
        {
            foreach (var skill in DefenceBuffDic[m.Template.HeroType])
            {
                if (skill != null && skill.Effects[1] != 0)
                {
                    BuffTemplate Buffbuff = BuffTemplate.GetTemplate(skill.Effects[1]);
                    if (Buffbuff.BuffType == (int)EBufferType.SkillSplashDamagePercent)
                    {
                        TarBuff tarBuff = new TarBuff(Buffbuff, 1);
                        if (Buffbuff != null)
                        {
                            SplashDamage += tarBuff.SkillSplashDamagePercent;
                        }
                    }
                }
            }
        }
        // A negative or zero sum stores 0, so the shared value is never negative.
        if (SplashDamage > 0)
        {
            CommonSettings.SplashDamagePercent = SplashDamage;
        }
        else
        {
            CommonSettings.SplashDamagePercent = 0;
        }
    }
    

    /// <summary>
    /// 选择治疗对象
    /// </summary>
    /// <param name="m"></param>
    public AttackTarget SelectTargetTreatment(Monster m)
    {
        // Returns the first monster in Monster.Instances order that is in m's row, on m's side,
        // not m itself, and wounded but alive; otherwise null.
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            if (Monster.Instances[i] != m && Monster.Instances[i].BattleUnitComp.PosR == m.BattleUnitComp.PosR)
            {
                if (Monster.Instances[i].BattleUnitComp.Side == m.BattleUnitComp.Side &&
                     Monster.Instances[i].GetComponent<AttackTarget>().HealthPercent < 1 
                     && Monster.Instances[i].GetComponent<AttackTarget>().HealthPercent > 0)
                {
                    // Only one ally is chosen, so healers of one row all pick the same first
                    // wounded ally.
                    return Monster.Instances[i].GetComponent<AttackTarget>();
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Collects same-side allies in m's row whose column is m's column or the one on either side of
    /// it; m itself is excluded.
    /// </summary>
    public List<AttackTarget> SelsectRangeTargetTreatment(Monster m)
    {
        List<AttackTarget> rangeOne = new List<AttackTarget>();
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            if (Monster.Instances[i] != m && Monster.Instances[i].BattleUnitComp.PosR == m.BattleUnitComp.PosR)
            {
                if (Monster.Instances[i].BattleUnitComp.Side == m.BattleUnitComp.Side)
                {
                    // The three column tests exclude each other, so each ally is added once.
                    if (Monster.Instances[i].BattleUnitComp.PosC == m.BattleUnitComp.PosC)
                    {
                        rangeOne.Add(Monster.Instances[i].GetComponent<AttackTarget>());
                    }
                    if (Monster.Instances[i].BattleUnitComp.PosC == m.BattleUnitComp.PosC - 1)
                    {
                        rangeOne.Add(Monster.Instances[i].GetComponent<AttackTarget>());
                    }
                    if (Monster.Instances[i].BattleUnitComp.PosC == m.BattleUnitComp.PosC + 1)
                    {
                        rangeOne.Add(Monster.Instances[i].GetComponent<AttackTarget>());
                    }                
                }
            }
        }
        return rangeOne;
    }
    
    /// <summary>
    /// 选择以怪物为中心一定范围内的敌人
    /// </summary>
    /// <param name="m"></param>
    public List<AttackTarget> SelsectRangeTargetDamage(Monster m)
    {
        // Starts from all enemies and keeps those within 20 world units of m.
        List<AttackTarget> rangeDamage = SelectAllTargets(m);
        // Converting to Vector2 drops z, so only the x and y distance counts.
        Vector2 mPos = m.transform.position;
        rangeDamage.RemoveAll(delegate (AttackTarget target)
           {
               Vector2 targetPos = target.transform.position;
               Vector2 diff = targetPos - mPos;
               // A target exactly 20 units away is kept.
               return (diff.magnitude > 20f);
           });
        return rangeDamage;
    }
    /// <summary>
    /// 选择以怪物为中心的一定范围内的敌人
    /// </summary>
    /// <param name="m"></param>
    /// <param name="range">设置范围</param>
    public List<AttackTarget> SelsectRangeTargetDamage(Monster m, float range)
    {
        // Same as the overload above with a caller-chosen radius; a target exactly at range is
        // kept.
        List<AttackTarget> rangeDamage = SelectAllTargets(m);
        Vector2 mPos = m.transform.position;
        rangeDamage.RemoveAll(delegate (AttackTarget target)
            {
                Vector2 targetPos = target.transform.position;
                Vector2 diff = targetPos - mPos;
                return (diff.magnitude > range);
            });
        return rangeDamage;
    }
    /// <summary>
    /// 选择所有敌人
    /// </summary>
    /// <param name="m"></param>
    private List<AttackTarget> SelectAllTargets(Monster m)
    {
        // Lists every enemy monster and every attackable enemy building of the current town as
        // AttackTarget components.
        var targetDicttance = new List<AttackTarget>();
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            var mon = Monster.Instances[i];
            // Sides are compared, so same-side units, m included, are left out.
            if (mon.BattleUnitComp.Side != m.BattleUnitComp.Side && mon != m)
            {
                targetDicttance.Add(mon.AttackTargetComp);
            }
        }
        for (int i = 0; i < GameApp.GameWorld.CurrentTown.Buildings.Count; i++)
        {
            var building = GameApp.GameWorld.CurrentTown.Buildings[i];
            // Buildings must carry a BattleUnit; those whose template has CanBeAttacked false are
            // left out.
            if (building.GameObject.GetComponent<BattleUnit>().Side != m.BattleUnitComp.Side && building.FacilityTemplate.CanBeAttacked)
            {
                targetDicttance.Add(building.GameObject.GetComponent<AttackTarget>());
            }
        }
        return targetDicttance;
    }
    /// <summary>
    /// Spawns a named passive-skill effect at position and always returns an object. When the
    /// effect cannot be created, an empty "Invisible Hit" object that destroys itself after 0.1 s
    /// is returned, so callers can set its parent and position safely.
    /// </summary>
    public GameObject CreateSelfPlayEffect(string effectName, Vector3 position)
    {
        // z is forced to -360 whatever the caller passed, placing the effect in a fixed depth
        // layer.
        position.z = -360;
        var go = CreateSelfPlayEffect(effectName);
        if (go == null)
        {
            go = new GameObject("Invisible Hit");
            AutoDestroy auto = go.AddComponent<AutoDestroy>();
            auto.DelayTime = 0.1f;
        }
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Prefixes "PassiveSkillFx/" and picks one of the comma-separated names; the result can be
    /// null when EffectControl creates nothing.
    /// </summary>
    public GameObject CreateSelfPlayEffect(string effectName)
    {
        var go = EffectControl.Instance.CreatNormalEffect("PassiveSkillFx/" + PickRandomName(effectName), true);
        return go;
    }

    public string PickRandomName(string names)
    {
        var namelist = names.Split(',');
        // Integer Random.Range excludes its upper bound, so every listed name can be chosen.
        // Example: "A,B" gives A or B, each half the time; a name without commas is returned as it
        // is.
        return namelist[Random.Range(0, namelist.Length)];
    }
    /// <summary>
    /// 怪兽的科技加成
    /// </summary>
    public void AddTechOnMonster(MonsterSkillBuff buff, Monster monster,TechTemplate template)
    {
        // Any tech type except Normal adds every stat delta of the template to the monster. The
        // additions stack, so applying the same tech twice doubles them.
        switch (buff)
        {
            case MonsterSkillBuff.Normal:
                break;
            default:
                monster.AttackCasterComp.PhysicalDamage += template.AddDamage;
                monster.AttackTargetComp.Health += template.AddHealth;
                monster.AttackTargetComp.HealthMax += template.AddHealth;
                monster.AIAgentComp.AttackRange += template.Range;
                monster.MovementAgentComp.BaseSpeed += template.AddSpeed;
                monster.AttackTargetComp.PhysicalDefense += template.PhysicalDefense;
                monster.AttackTargetComp.MagicalDefense += template.MagicDefense;
                break;
        }
    }
    /// <summary>
    /// 获取建筑的科技加成
    /// </summary>
    public void AddTechOnBuilding(BuildingSkillBuff buff, AttackTarget target, AttackCaster caster, TechTemplate template)
    {
        // Adds a building tech's deltas. With a target, its host caster's damage and the target's
        // health, range and defences change; with a null target only the caster's damage changes,
        // so caster must then be non-null.
        switch (buff)
        {
            case BuildingSkillBuff.Normal:
                break;
            default:
                // Health and HealthMax rise by the same amount, so a damaged building keeps its
                // missing health. AttackRange changes only if the target has an AIAgent.
                if (target != null)
                {
                    Debug.Log(target.gameObject.name + "建筑加前*：" + target.HostAttackCaster.PhysicalDamage);
                    target.HostAttackCaster.PhysicalDamage += template.AddDamage;
                    target.HostAttackCaster.PhysicalDamage += template.AddAOEDamage;
                    Debug.Log(target.gameObject.name + "建筑加后*：" + target.HostAttackCaster.PhysicalDamage);
                    target.Health += template.AddHealth;
                    target.HealthMax += template.AddHealth;
                    if (target.GetComponent<AIAgent>() != null)
                    {
                        target.GetComponent<AIAgent>().AttackRange += template.Range;
                    }
                    target.PhysicalDefense += template.PhysicalDefense;
                    target.MagicalDefense += template.MagicDefense;
                }
                else
                {
                    Debug.Log(caster.gameObject.name + "建筑加前&：" + caster.PhysicalDamage);
                    caster.PhysicalDamage += template.AddDamage;
                    caster.PhysicalDamage += template.AddAOEDamage;
                    Debug.Log(caster.gameObject.name + "建筑加前&：" + caster.PhysicalDamage);
                }
                break;
        }
    }

    #region 兽人技能：检测是否开启技能伤害
    /// <summary>
    /// 检测是否开启技能伤害
    /// </summary>
    public bool OrcDamageUp(BattleUnitSide side, EMonsterType monstertype)
    {
        // The tech for this side and monster type decides; only an Orc with the Orc_DamageUp tech
        // gets true.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        // Both branches make the same call; GetMonsterTechTemplate itself picks the attack or
        // defence table from side. The same pattern repeats in the monster-tech methods below.
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.Orc && type == MonsterSkillBuff.Orc_DamageUp)
        {
            return true;
        }
        return false;
    }
    #endregion
    #region 豺狗人技能：降低敌人范围攻击力
    /// <summary>
    /// 降低敌人范围攻击力
    /// </summary>
    public float GnollRangeHurtDown(BattleUnitSide side, float damage, EMonsterType monstertype)
    {
        // Reduces incoming area damage for Gnolls with the Gnoll_DefenseUp tech by tech.Percent
        // percent. Example: 200 with 25 gives 150.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.Gnoll)
        {
            if (type == MonsterSkillBuff.Gnoll_DefenseUp)
            {
                return damage * (1 - tech.Percent / 100f);
            }
            return damage;
        }
        return damage;
    }
    #endregion
    #region 豺狗人技能：技能开启概率
    /// <summary>
    /// True only for a Gnoll whose side has the Gnoll_DoubleArrow tech.
    /// </summary>
    public bool GnollDoubleArrow(BattleUnitSide side, EMonsterType monstertype)
    {
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.Gnoll && type == MonsterSkillBuff.Gnoll_DoubleArrow)
        {
            return true;
        }
        return false;
    }
    #endregion
    #region 哥布林：降低敌人群体攻击减速效果
    /// <summary>
    /// 降低敌人群体攻击减速效果
    /// </summary>
    public float GoblinSpeedUp(BattleUnitSide side, float speed, EMonsterType monstertype)
    {
        // Shrinks a speed value for Goblins with Goblin_SpeedEffectDown by tech.Percent percent.
        // Example: 0.5 with 40 gives 0.3.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.Goblin)
        {
            if (type == MonsterSkillBuff.Goblin_SpeedEffectDown)
            {
                return speed * (1 - tech.Percent / 100f);
            }
            return speed;
        }
        return speed;
    }
    #endregion
    #region 哥布林：提高资源建筑伤害
    /// <summary>
    /// 哥布林：提高资源建筑伤害
    /// </summary>
    public int GoblinDamageResUp(BattleUnitSide side, int damage, EMonsterType monstertype)
    {
        // Raises damage for Goblins with Goblin_IncreaseResBuildingDamage; the result is truncated
        // to an int. Example: 45 with 10 gives 49.5, returned as 49.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.Goblin)
        {
            if (type == MonsterSkillBuff.Goblin_IncreaseResBuildingDamage)
            {
                return (int)(damage * (1 + tech.Percent / 100f));
            }
            return damage;
        }
        return damage;
    }
    #endregion
    #region 熊：被攻击时，反弹一定比例的攻击伤害给攻击者
    /// <summary>
    /// 熊：被攻击时，反弹一定比例的攻击伤害给攻击者
    /// </summary>
    public void BearFightBack(BattleUnitSide side, float damageValue, EMonsterType monstertype, AttackTarget target)
    {
        // Reflects tech.Percent percent of damageValue onto target for a Grizzly with the
        // Bear_Counterattack tech. Example: 300 with 20 reflects 60.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.Grizzly && type == MonsterSkillBuff.Bear_Counterattack)
        {
            Damage dmg = new Damage();
            dmg.DeathAnim = "Death1";
            dmg.PhysicalDamage = damageValue * tech.Percent / 100f;
            target.CastDamage(dmg,true);
        }
    }
    #endregion
    #region 熊：概率不被弹飞
    /// <summary>
    /// 熊：概率不被弹飞
    /// </summary>
    public bool BearMissSpring(BattleUnitSide side, EMonsterType monstertype)
    {
        // Grizzlies with Bear_IngoreSpring avoid being knocked back when a roll beats the tech
        // probability.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.Grizzly && type == MonsterSkillBuff.Bear_IngoreSpring)
        {
            // The roll is 1 to 99; Probability 30 succeeds on 29 of the 99 values.
            int a = UnityEngine.Random.Range(1, 100);
            Debug.Log("随机出来的数字是" + a + "配置概率是" + tech.Probability + "前者小于后者则不会被弹飞");
            if (a < tech.Probability)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
    #region 南瓜人：攻击范围内的目标
    /// <summary>
    /// 南瓜人：攻击范围内的目标
    /// </summary>
    public void PumpkinJackIgnoreDoor(BattleUnitSide side, EMonsterType monstertype, List<AttackTarget> targetList)
    {
        // Pumpkins with PumpkinJack_IngoreDoor deal tech.AddAOEDamage as a flat hit to every
        // target in the list, using one shared Damage object.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.Pumpkin && type == MonsterSkillBuff.PumpkinJack_IngoreDoor)
        {
            Damage dmg = new Damage();
            dmg.DeathAnim = "Death1";
            dmg.PhysicalDamage = tech.AddAOEDamage;
            for (int x = 0; x < targetList.Count; x++)
            {
                targetList[x].CastDamage(dmg, false);
            }
        }
    }
    #endregion
    #region 南瓜人：范围伤害
    /// <summary>
    /// 南瓜人：范围伤害
    /// </summary>
    public void PumkinJackDamageRangeUp(Monster monster, EMonsterType monstertype, List<AttackTarget> targetList)
    {
        // Like PumpkinJackIgnoreDoor but checks PumpkinJack_DamageRangeUp, uses
        // tech.PumpkinDamage, and takes the side from the monster itself.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (monster.BattleUnitComp.Side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(monster.BattleUnitComp.Side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(monster.BattleUnitComp.Side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.Pumpkin && type == MonsterSkillBuff.PumpkinJack_DamageRangeUp)
        {
            Damage dmg = new Damage();
            dmg.DeathAnim = "Death1";
            dmg.PhysicalDamage = tech.PumpkinDamage;
            for (int x = 0; x < targetList.Count; x++)
            {
                targetList[x].CastDamage(dmg, false);
            }
            // The hit effect appears at the monster and is destroyed after 1.4 seconds; unlike
            // most effects here it is spawned in replays too.
            GameObject hitEffect = GameApp.InstantiatePrefab("Effect/Prefabs/AttackFx/PumpkinJackhit4");
            hitEffect.transform.position = monster.gameObject.transform.position;
            hitEffect.AddComponent<AutoDestroy>().DelayTime = 1.4f;
        }
    }
    #endregion
    #region 蝙蝠：概率躲避
    /// <summary>
    /// 蝙蝠：概率躲避
    /// </summary>
    public int BatAbilityMis(BattleUnitSide side)
    {
        // Returns the Bat tech's Probability for this side when its type is Bat_ProblityMis, else
        // 0. No monster-type test is needed because the lookup is already for Bat.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, EMonsterType.Bat);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, EMonsterType.Bat);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (type == MonsterSkillBuff.Bat_ProblityMis)
        {
            return tech.Probability;
        }
        return 0;
    }
    #endregion
    #region 女巫
    /// <summary>
    /// 女巫：范围伤害
    /// </summary>
    public bool WitchRangeDamage(BattleUnitSide side, EMonsterType monstertype)
    {
        // True only for a FerventWizard whose side has the Witch_RangeDamage tech.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.FerventWizard && type == MonsterSkillBuff.Witch_RangeDamage)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 女巫：给目标加护盾
    /// </summary>
    public void WitchShield(BattleUnitSide side, EMonsterType monstertype, AttackTarget target)
    {
        // For a FerventWizard with Witch_Shield, attaches a ShieldBuff that gives target
        // tech.Shield extra health, refreshed every tech.Interval, plus the three shield effects
        // parented to the target.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.FerventWizard && type == MonsterSkillBuff.Witch_Shield)
        {
            ShieldBuff shieldBuff = target.gameObject.AddComponent<ShieldBuff>();
            shieldBuff.ReSplashTime = tech.Interval;
            shieldBuff.ShieldOriginalHealth = tech.Shield;
            shieldBuff.target = target;
            // The target's ExtraHealth is set, not added, so a second shield replaces the first
            // amount.
            shieldBuff.target.ExtraHealth = shieldBuff.ShieldOriginalHealth;
            shieldBuff.StartSymbol = true;
            shieldBuff.EffectShield = GameApp.InstantiatePrefab("Effect/Prefabs/Tech", "Shield", false);
            shieldBuff.EffectShield.transform.parent = target.transform;
            shieldBuff.EffectShield.transform.localPosition = Vector3.zero;
            shieldBuff.EffectShield.GetComponent<Animation>().Play("Shield");
            shieldBuff.EffectShieldAppear = GameApp.InstantiatePrefab("Effect/Prefabs/Tech", "Shieldfx1", false);
            shieldBuff.EffectShieldAppear.transform.parent = target.transform;
            shieldBuff.EffectShieldAppear.transform.localPosition = Vector3.zero;
            shieldBuff.EffectShieldDisAppear = GameApp.InstantiatePrefab("Effect/Prefabs/Tech", "Shieldfx2", false);
            shieldBuff.EffectShieldDisAppear.transform.parent = target.transform;
            shieldBuff.EffectShieldDisAppear.transform.localPosition = Vector3.zero;
            // The disappear effect is created hidden at the start.
            shieldBuff.EffectShieldDisAppear.SetActive(false);
        }
    }
    /// <summary>
    /// 女巫：大魔法球攻击
    /// </summary>
    public bool WitchBigBullet(BattleUnitSide side, EMonsterType monstertype)
    {
        // True only for a FerventWizard whose side has the Witch_BallAttack tech.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.FerventWizard && type == MonsterSkillBuff.Witch_BallAttack)
        {
            return true;
        }
        return false;
    }
    #endregion
    #region 萨满
    /// <summary>
    /// 萨满：无范围限制治疗
    /// </summary>
    public bool ShamanNoRangeTreatment(BattleUnitSide side, EMonsterType monstertype)
    {
        // True only for a Shaman whose side has the Shaman_NoRangeTreatment tech.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.Shaman && type == MonsterSkillBuff.Shaman_NoRangeTreatment)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 萨满：同排友军死亡时，概率召唤怪兽
    /// </summary>
    public void ShamanSummonMonster(BattleUnitSide side, AttackTarget DeathTarget)
    {
        // When a monster dies, the first Shaman in its row that has isUseTech may summon a
        // temporary monster at the death spot. The tech is looked up by the side argument, not by
        // the Shaman's own side.
        for (int i = 0; i < Monster.Instances.Count; i++)
        {
            // Skeleton deaths never trigger a summon.
            if (Monster.Instances[i].Template.MonsterType == EMonsterType.Shaman && DeathTarget.monster.Template.MonsterType != EMonsterType.Skeleton && DeathTarget.battleUnit.PosR == Monster.Instances[i].BattleUnitComp.PosR && Monster.Instances[i].BattleUnitComp.isUseTech)
            {
                TechTemplate tech;
                MonsterSkillBuff type = MonsterSkillBuff.Normal;
                if (side == BattleUnitSide.SideB)
                {
                    tech = GetMonsterTechTemplate(side, EMonsterType.Shaman);
                    if (tech != null)
                    {
                        type = (MonsterSkillBuff)tech.TechType;
                    }
                }
                else
                {
                    tech = GetMonsterTechTemplate(side, EMonsterType.Shaman);
                    if (tech != null)
                    {
                        type = (MonsterSkillBuff)tech.TechType;
                    }
                }
                if (type == MonsterSkillBuff.Shaman_ProblityCreatMonster)
                {
                    // The roll is 0 to 99 and the test uses <=, so Probability 30 succeeds on 31
                    // of 100 values. The Shaman itself must still be alive.
                    int randomNum = Random.Range(0, 100);
                    MonsterTemplate summonTemplate = MonsterTemplate.GetTemplate(tech.MonsterID);
                    if (randomNum <= tech.Probability && Monster.Instances[i].AttackTargetComp.Health > 0)
                    {
                        CreatMonster(DeathTarget.battleUnit, tech.Duration, summonTemplate);
                    }
                }
                // The search stops at the first qualifying Shaman whether or not the roll
                // succeeded, so one death can produce at most one summon.
                break;
            }
        }
    }
    /// <summary>
    /// 召唤存活一定时间的怪兽
    /// </summary>
    public void CreatMonster(BattleUnit Deathbu, float LifeTime, MonsterTemplate monsterTemplate)
    {
        // Spawns a summon at the dead unit's row and column, lets it act at once, and attaches a
        // lifetime so it dies after LifeTime seconds.
        GameObject skill = GameApp.InstantiatePrefab("Effect/Prefabs/Tech/Weapon_M_8_Bfx");
        skill.transform.position = Deathbu.StandPoint.transform.position;
        skill.AddComponent<AutoDestroy>().DelayTime = 1.8f;
        // The position arguments place the summon on the dead unit's own grid cell and side.
        Monster m = Monster.Create(monsterTemplate, Deathbu.Side, CommonSettings.MonsterPosz, Deathbu.PosR, Deathbu.PosC
            , 0, 0, null, false, true, false, true, false);
        // A random shift of up to 10 units sideways keeps summons from stacking exactly on top of
        // each other.
        m.transform.position = new Vector3(m.transform.position.x + Random.Range(-10f, 10f), m.transform.position.y, m.transform.position.z);
        // Outside replays the summon is recorded and its type added once to UseSoldiersType.
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            GameApp.BattleSystem.Recorder.Record_CreateMonster(m, 0, 0, 0, 100);
            if (!GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Contains(m.Template.Type))
            {
                GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Add(m.Template.Type);
            }
        }
        // AI and movement are switched on explicitly so the new monster takes part straight away.
        m.gameObject.GetComponent<AIAgent>().enabled = true;
        m.gameObject.GetComponent<MovementAgent>().enabled = true;
        HeroSummonLifeTime lifeTime = m.gameObject.AddComponent<HeroSummonLifeTime>();
        lifeTime.LifeTimeToDeath = LifeTime;
    }
    #endregion
    #region 幽灵
    /// <summary>
    /// 幽灵：可以穿门
    /// </summary>
    public bool GhostCrossDoor(BattleUnitSide side, EMonsterType monstertype)
    {
        // True only for a Ghost whose side has the Ghost_CrossDoor tech.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, monstertype);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (monstertype == EMonsterType.Ghost && type == MonsterSkillBuff.Ghost_CrossDoor)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 幽灵：死亡一次后复活并回复一半血量
    /// </summary>
    public void GhostReBorn(BattleUnitSide side, AttackTarget DeathTarget)
    {
        // Revives a dead Ghost once: mIsReBorn blocks a second revival.
        if (DeathTarget.monster.mIsReBorn)
        {
            return;
        }
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, DeathTarget.monster.Template.MonsterType);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, DeathTarget.monster.Template.MonsterType);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        // The monster type is read from the dead unit itself, so only Ghosts with the
        // Ghost_ReCreatSelf tech on that side revive.
        if (DeathTarget.monster.Template.MonsterType == EMonsterType.Ghost && type == MonsterSkillBuff.Ghost_ReCreatSelf)
        {
            // The named child object is hidden when present.
            if (XUtility.FindGameObjectInChildrenRecursively(DeathTarget.gameObject, "Weapon_M_9_B") != null)
            {
                XUtility.FindGameObjectInChildrenRecursively(DeathTarget.gameObject, "Weapon_M_9_B").gameObject.SetActive(false);
            }
            GameObject skill = GameApp.InstantiatePrefab("Effect/Prefabs/Tech/Weapon_M_9_Bfx");
            skill.GetComponent<Animation>().Play("Hat");
            skill.transform.position = DeathTarget.battleUnit.StandPoint.transform.position;
            skill.AddComponent<AutoDestroy>().DelayTime = 1.8f;
            // The flag is set before the heal is cast, so the one-time rule holds even if the heal
            // causes this method to be called again.
            DeathTarget.monster.mIsReBorn = true;
            Damage dmg = new Damage();
            // Negative damage of half the maximum health, with the extra true argument passed to
            // CastDamage. Example: HealthMax 800 restores 400.
            dmg.PhysicalDamage = -DeathTarget.HealthMax * 0.5f;
            dmg.DeathAnim = "Death1";
            DeathTarget.CastDamage(dmg, false, true);
        }
    }
    /// <summary>
    /// 幽灵：概率躲避
    /// </summary>
    public int GhostAbilityMisUp(BattleUnitSide side)
    {
        // Returns the Ghost tech's Probability for this side when its type is Ghost_ProblityMis,
        // else 0.
        TechTemplate tech;
        MonsterSkillBuff type = MonsterSkillBuff.Normal;
        if (side == BattleUnitSide.SideB)
        {
            tech = GetMonsterTechTemplate(side, EMonsterType.Ghost);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        else
        {
            tech = GetMonsterTechTemplate(side, EMonsterType.Ghost);
            if (tech != null)
            {
                type = (MonsterSkillBuff)tech.TechType;
            }
        }
        if (type == MonsterSkillBuff.Ghost_ProblityMis)
        {
            return tech.Probability;
        }
        return 0;
    }
    #endregion
    #region 死亡时按比例生命值创建怪兽
    /// <summary>
    /// 死亡时按比例生命值创建怪兽
    /// </summary>
    public void CreatMonster(BattleUnit Deathbu, MonsterTemplate monsterTemplate, int Percent)
    {
        // Spawns a monster at the dead unit's cell with its health and maximum health scaled to
        // Percent percent.
        GameObject skill = GameApp.InstantiatePrefab("Effect/Prefabs/Tech/Weapon_M_9_Bfx");
        skill.GetComponent<Animation>().Play("Hat");
        skill.transform.position = Deathbu.StandPoint.transform.position;
        skill.AddComponent<AutoDestroy>().DelayTime = 1.8f;
        Monster m = Monster.Create(monsterTemplate, Deathbu.Side, CommonSettings.MonsterPosz, Deathbu.PosR, Deathbu.PosC
            , 0, 0, null, false, true, false, true, true);
        // Dividing by 100f keeps the fraction; integer division would give 0 for any Percent under
        // 100. Example: 40 turns 500/500 into 200/200.
        m.AttackTargetComp.Health = m.AttackTargetComp.Health * (Percent / 100f);
        m.AttackTargetComp.HealthMax = m.AttackTargetComp.HealthMax * (Percent / 100f);
        if (GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            GameApp.BattleSystem.Recorder.Record_CreateMonster(m, 0, 0, 0, 100);
            if (!GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Contains(m.Template.Type))
            {
                GameApp.BattleSystem.Context.Settlement.UseSoldiersType.Add(m.Template.Type);
            }
        }

        m.gameObject.GetComponent<AIAgent>().enabled = true;
        m.gameObject.GetComponent<MovementAgent>().enabled = true;
        // For SideB, a Door standing on the same row and column becomes the new monster's only
        // attack target.
        if (Deathbu.Side == BattleUnitSide.SideB)
        {
            foreach (Building bu in GameApp.GameWorld.CurrentTown.Buildings)
            {
                // Every building of the current town is checked; if several doors shared the cell,
                // the last one found would be the target.
                if (bu.FacilityTemplate.BuildType == EBuildingType.Door && bu.GameObject.GetComponent<BattleUnit>().PosC == Deathbu.PosC && bu.GameObject.GetComponent<BattleUnit>().PosR == Deathbu.PosR)
                {
                    m.GetComponent<AIAgent>().AttackTargets.Clear();
                    m.GetComponent<AIAgent>().AttackTargets.Insert(0, bu.GameObject.GetComponent<BattleUnit>().HostAttackTarget);
                    m.gameObject.GetComponent<MovableAttackerAI>().mAttackTarget = bu.GameObject.GetComponent<BattleUnit>().HostAttackTarget;
                }
            }
        }
    }
    #endregion
    #region 建筑技能：门
    /// <summary>
    /// 门：被攻击时反弹伤害
    /// </summary>
    public void DoorFightBack(BattleUnitSide side, float damageValue, int fid, AttackTarget target)
    {
        // Reflects tech.Percent percent of damageValue onto target when facility fid has the
        // Door_Counterattack tech. side is not used.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Door_Counterattack)
        {
            Damage dmg = new Damage();
            dmg.DeathAnim = "Death1";
            // Example: 500 damage with 10 reflects 50.
            dmg.PhysicalDamage = damageValue * tech.Percent / 100f;
            target.CastDamage(dmg, true);
        }
    }
    /// <summary>
    /// 门：被摧毁时对周围造成伤害
    /// </summary>
    public void DoorRangeDamage(AttackTarget target, int fid)
    {
        // When facility fid has Door_DeathDamage, deals tech.AddAOEDamage to units within
        // tech.AOERange of the destroyed door, taken from the nine-room area around its room.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Door_DeathDamage)
        {
            Damage dmg = new Damage();
            dmg.DeathAnim = "Death1";
            dmg.PhysicalDamage = tech.AddAOEDamage;
            GameObject effect = GameApp.InstantiatePrefab("Effect/Prefabs/Tech", "Weapon_14_Bfx", false);
            effect.transform.position = target.transform.position;
            Room room = GameApp.GameWorld.CurrentTown.GetRoomByLocation(target.battleUnit.PosR, target.battleUnit.PosC);
            // target.SelectRangeTargets receives the door's own side; which units it returns for
            // that side is up to that method.
            List<AttackTarget> targets = target.SelectRangeTargets((Vector2)target.transform.position, tech.AOERange, target.battleUnit.Side, target.Get9RoomList(room));
            for (int i = 0; i < targets.Count; i++)
            {
                targets[i].CastDamage(dmg, true);
            }
        }
    }
    #endregion
    #region 建筑技能：箭塔
    /// <summary>
    /// 箭塔：减速目标
    /// </summary>
    public void ArrowSlowDown(AttackTarget target, int fid)
    {
        // For Arrow_SlowDownTarget, adds every buff id of the tech to target and tints it green
        // for one more second.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Arrow_SlowDownTarget)
        {
            // The loop alone would handle an empty list; the Count check only skips it.
            if (tech.BuffIDs.Count > 0)
            {
                for (int i = 0; i < tech.BuffIDs.Count; i++)
                {
                    GameApp.GameWorld.AddBuff(target.gameObject, tech.BuffIDs[i]);
                }
            }
            // A target already tinted keeps its current colour, and only the timer is reset to 1.
            if (target.gameObject.GetComponent<MonsterColorChangeBuff>() != null)
            {
                MonsterColorChangeBuff colorBuff = target.gameObject.GetComponent<MonsterColorChangeBuff>();
                colorBuff.TimeStay = 1;
            }
            else
            {
                MonsterColorChangeBuff colorBuff = target.gameObject.AddComponent<MonsterColorChangeBuff>();
                colorBuff.Color = EColorType.green;
                colorBuff.TimeStay = 1;
                colorBuff.Init();
                colorBuff.StartCountDown = true;
            }
        }
    }
    /// <summary>
    /// 箭塔：直线攻击
    /// </summary>
    public bool ArrowLineAttack(int fid)
    {
        // True when facility fid has the Arrow_LineAttack tech.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Arrow_LineAttack)
        {
            return true;
        }
        return false;
    }
    #endregion
    #region 建筑技能：大炮
    /// <summary>
    /// 大炮：多发炮弹
    /// </summary>
    public bool CannonMoreBullet(int fid)
    {
        // True when facility fid has the Cannon_MoreBullet tech.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Cannon_MoreBullet)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 大炮：降低最小射程
    /// </summary>
    public float CannonMinRangeDown(int fid, float minRange)
    {
        // With Cannon_ReduceMinRange, the tech's MinRange replaces the given minimum range instead
        // of being subtracted from it.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Cannon_ReduceMinRange)
        {
            return tech.MinRange;
        }
        return minRange;
    }
    /// <summary>
    /// 大炮：锁定目标
    /// </summary>
    public bool CannonFollowAttack(int fid)
    {
        // True when facility fid has the Cannon_LockTarget tech.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Cannon_LockTarget)
        {
            return true;
        }
        return false;
    }
    #endregion
    #region 建筑技能：魔法屋
    /// <summary>
    /// 魔法屋：多目标
    /// </summary>
    public bool MagicRoomMoreTarget(int fid)
    {
        // True when facility fid has the MagicRoom_MoreBullet tech.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.MagicRoom_MoreBullet)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 魔法屋：目标血量不超过一半时直接击杀
    /// </summary>
    public void MagicRoomHeadShoot(int fid, AttackTarget target)
    {
        // With MagicRoom_HeadShoot, a target at half health or less takes damage equal to its full
        // maximum health.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        // Exactly half health qualifies. Example: 500 of 1000.
        if (type == BuildingSkillBuff.MagicRoom_HeadShoot && target.HealthPercent <= 0.5f)
        {
            GameObject effect = GameApp.InstantiatePrefab("Effect/Prefabs/Tech", "Weapon_17_Bfx", false);
            effect.transform.position = target.transform.position;
            effect.AddComponent<AutoDestroy>().DelayTime = 1.9f;
            Damage dmg = new Damage();
            dmg.PhysicalDamage = target.HealthMax;
            dmg.DeathAnim = "Death1";
            // DamageExtra is set to 1 on the target before the killing hit.
            target.battleUnit.DamageExtra = 1;
            target.CastDamage(dmg, false);
        }
    }
    /// <summary>
    /// 魔法屋：眩晕目标
    /// </summary>
    public void MagicRoomStun(int fid, AttackTarget target)
    {
        // With MagicRoom_StunTarget, stuns target for tech.Duration, applies the tech buffs and
        // shows a prison effect that lasts as long.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.MagicRoom_StunTarget)
        {
            // The LifeTimeBuff is attached before the buffs, so the stun is in place first.
            target.gameObject.AddComponent<LifeTimeBuff>().InitLifeTimeBuff(ELifeTimeBuff.Stun, tech.Duration, target, 0f, null);
            if (tech.BuffIDs.Count > 0)
            {
                for (int i = 0; i < tech.BuffIDs.Count; i++)
                {
                    GameApp.GameWorld.AddBuff(target.gameObject, tech.BuffIDs[i]);
                }
            }
            GameObject effect = GameApp.InstantiatePrefab("Effect/Prefabs/Tech", "Imprisonment", false);
            // The target must carry a Monster component; heroes get a 1.5 times larger effect.
            if (target.GetComponent<Monster>().Template.IsItHero)
            {
                effect.transform.localScale *= 1.5f;
            }
            effect.transform.position = target.transform.position;
            effect.AddComponent<AutoDestroy>().DelayTime = tech.Duration;
        }
    }
    #endregion
    #region 建筑技能：焦油陷阱
    /// <summary>
    /// 焦油陷阱：定住目标
    /// </summary>
    public void TarTrapStunTarget(int fid, AttackTarget target, GameObject TartrapObj)
    {
        // With TarTrap_StunTarget the target is held for tech.Duration.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.TarTrap_StunTarget)
        {
            target.gameObject.AddComponent<LifeTimeBuff>().InitLifeTimeBuff(ELifeTimeBuff.Stop, tech.Duration, target, 0f, null);
        }
        // The trap's Skill1 animation plays whether or not the tech applied.
        TartrapObj.GetComponent<Animation>().Play("Skill1");
    }
    /// <summary>
    /// 焦油陷阱：持续伤害
    /// </summary>
    public void TarTrapPoison(int fid, AttackTarget target)
    {
        // With TarTrap_ContinueDamage, each call deals one tick of tech.Dot and keeps the target
        // tinted purple, so repeated calls make the damage over time.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.TarTrap_ContinueDamage)
        {
            Damage dmg = new Damage();
            // Example: Dot 15 called every second for 4 seconds deals 60 in total.
            dmg.PhysicalDamage = tech.Dot;
            dmg.DeathAnim = "Death1";
            target.CastDamage(dmg, false);
            if (target.gameObject.GetComponent<MonsterColorChangeBuff>() != null)
            {
                MonsterColorChangeBuff colorBuff = target.gameObject.GetComponent<MonsterColorChangeBuff>();
                colorBuff.TimeStay = 1;
            }
            else
            {
                MonsterColorChangeBuff colorBuff = target.gameObject.AddComponent<MonsterColorChangeBuff>();
                colorBuff.Color = EColorType.purple;
                colorBuff.TimeStay = 1;
                colorBuff.Init();
                colorBuff.StartCountDown = true;
            }
        }
    }
    /// <summary>
    /// 焦油陷阱：使目标迟钝
    /// </summary>
    public void TarTrapTargetDull(int fid, AttackTarget target)
    {
        // With TarTrap_TargetDull, applies every buff id of the tech to target.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.TarTrap_TargetDull && tech.BuffIDs.Count > 0)
        {
            for (int i = 0; i < tech.BuffIDs.Count; i++)
            {
                GameApp.GameWorld.AddBuff(target.gameObject, tech.BuffIDs[i]);
            }
        }
    }
    #endregion
    #region 建筑技能：祖玛
    /// <summary>
    /// 祖玛：光箭
    /// </summary>
    public bool ZumaLightArrow(int fid)
    {
        // True when facility fid has the Zuma_LightArrow tech.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Zuma_LightArrow)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 祖玛：按目标类型增加伤害
    /// </summary>
    public void ZumaDamageUp(int fid, AttackCaster zumaCaster, Monster m)
    {
        // Continues only when the caster has no host target or its host is a SwingingMace
        // facility; any other host returns at once.
        if (zumaCaster.HostAttackTarget != null && GameApp.GameWorld.CurrentTown.GetFacilityByGameObject(zumaCaster.HostAttackTarget.gameObject).FacilityTemplate.BuildType != EBuildingType.SwingingMace)
        {
            return;
        }
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        // Adds a flat bonus to the caster's damage: Amounts[1] for heroes, Amounts[0] for others.
        // The bonus is added on every call, so it accumulates.
        if (type == BuildingSkillBuff.Zuma_Strong)
        {
            if (m.Template.IsItHero)
            {
                zumaCaster.PhysicalDamage += tech.Amounts[1];
            }
            else
            {
                zumaCaster.PhysicalDamage += tech.Amounts[0];
            }
        }
    }
    #endregion
    #region 建筑技能：刀
    /// <summary>
    /// 刀：按最大生命值百分比增加伤害
    /// </summary>
    public float KnifeHpMaxPercentDamage(int fid, float damage, float hpMax)
    {
        // With Knife_HpPercentDamage, adds tech.Percent percent of hpMax. Example: 100 damage,
        // Percent 5, hpMax 2000 gives 200.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Knife_HpPercentDamage)
        {
            // Percent / 100f keeps the fraction where integer division would drop it.
            return damage + tech.Percent / 100f * hpMax;
        }
        return damage;
    }
    /// <summary>
    /// 刀：按已损失生命值百分比增加伤害
    /// </summary>
    public float KnifeLostHpPercentDamage(int fid, float damage, float hpLost)
    {
        // With Knife_LoseHpDamage, adds tech.Percent percent of the health already lost. Example:
        // 100 damage, Percent 10, 600 lost gives 160.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Knife_LoseHpDamage)
        {
            return damage + tech.Percent / 100f * hpLost;
        }
        return damage;
    }
    /// <summary>
    /// 刀：概率眩晕目标
    /// </summary>
    public void KnifeStunTarget(int fid, AttackTarget target)
    {
        // With Knife_StunTarget, outside replays, a 1 to 99 roll below tech.Probability stuns
        // target for tech.Duration with a dizzy marker above its head.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Knife_StunTarget && GameApp.BattleSystem.Context.Settlement != null && GameApp.BattleSystem.Context.Settlement.BattleType != EBattleType.Replay)
        {
            // Probability 20 succeeds on rolls 1 to 19, that is 19 of 99 values.
            int randomNum = Random.Range(1, 100);
            if (randomNum < tech.Probability)
            {
                target.gameObject.AddComponent<LifeTimeBuff>().InitLifeTimeBuff(ELifeTimeBuff.Stun, tech.Duration, target, 0f, null);
                GameObject dizzy = GameApp.InstantiatePrefab("Effect/Prefabs/Tech", "Dizzy", false);
                dizzy.transform.parent = target.transform;
                dizzy.transform.position = target.battleUnit.HeadPoint.transform.position;
                dizzy.GetComponent<Animation>().Play("Dizzystand");
                if (target.monster.Template.IsItHero)
                {
                    dizzy.transform.localScale = new Vector3(15, 15, 15);
                }
                dizzy.AddComponent<AutoDestroy>().DelayTime = tech.Duration;
                target.gameObject.AddComponent<LifeTimeBuff>().InitLifeTimeBuff(ELifeTimeBuff.Stun, tech.Duration, target, 0f, null);
                GameApp.BattleSystem.Recorder.Record_Stun(target, fid);
            }
        }
    }
    #endregion
    #region 建筑技能：滚石
    /// <summary>
    /// 滚石：冰冻目标
    /// </summary>
    public void RollingStoneFrozen(int fid, AttackTarget target)
    {
        // With RollingStone_Frozen, BattleExpand freezes the target's unit for tech.Duration.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.RollingStone_Frozen)
        {
            Debug.Log("RollingStoneFrozen111111111111");
            BattleExpand.Instance.Freezing(target.battleUnit, tech.Duration);
        }
    }
    /// <summary>
    /// 滚石：火焰
    /// </summary>
    public bool RollingStoneFire(int fid)
    {
        // True when facility fid has the RollingStone_Fire tech.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.RollingStone_Fire)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 滚石：血量低于一定值时直接击杀
    /// </summary>
    public void RollingStoneKill(int fid, AttackTarget target)
    {
        // With RollingStone_Kill, a target whose health is below Amounts[0] takes overwhelming
        // damage.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        // Strictly below: health equal to Amounts[0] survives this check.
        if (type == BuildingSkillBuff.RollingStone_Kill && target.Health < tech.Amounts[0])
        {
            Damage dmg = new Damage();
            dmg.PhysicalDamage = 100000000f;
            dmg.MagicalDamage = 9999999f;
            dmg.DeathAnim = "Death1";
            target.CastDamage(dmg, false);
        }
    }
    #endregion
    #region 建筑技能：炸弹
    /// <summary>
    /// 炸弹：眩晕时间
    /// </summary>
    public float BoomStunTarget(int fid)
    {
        // Returns the stun duration for Boom_StunTarget, or 0, which callers read as no stun.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Boom_StunTarget)
        {
            return tech.Duration;
        }
        return 0;
    }
    /// <summary>
    /// 炸弹：增加伤害范围
    /// </summary>
    public float BoomRangeUp(int fid, float Range)
    {
        // With Boom_DamageRangeUp, tech.AOERange is added to the given radius. Example: 3 with 1.5
        // gives 4.5.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Boom_DamageRangeUp)
        {
            return Range + tech.AOERange;
        }
        return Range;
    }
    /// <summary>
    /// 炸弹：增加范围伤害
    /// </summary>
    public float BoomDamageUp(int fid)
    {
        // The same Boom_DamageRangeUp tech also drives BoomRangeUp, so one tech enlarges both
        // radius and damage; this returns tech.AddAOEDamage, or 0 without it.
        float damageUp = 0;
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Boom_DamageRangeUp)
        {
            return tech.AddAOEDamage;
        }
        return damageUp;
    }
    /// <summary>
    /// 炸弹：击飞目标
    /// </summary>
    public bool BoomFLy(int fid)
    {
        // True when facility fid has the Boom_MoveTarget tech.
        TechTemplate tech;
        BuildingSkillBuff type = BuildingSkillBuff.Normal;
        tech = GetBuildingTechTemplate(fid);
        if (tech != null)
        {
            type = (BuildingSkillBuff)tech.TechType;
        }
        if (type == BuildingSkillBuff.Boom_MoveTarget)
        {
            return true;
        }
        return false;
    }
    #endregion
    /// <summary>
    /// 获取怪兽的科技
    /// </summary>
    public TechTemplate GetMonsterTechTemplate(BattleUnitSide side, EMonsterType type)
    {
        // SideB reads the attack table and any other side reads the defence table; a monster type
        // missing from the chosen table gives null, which callers treat as the Normal tech type.
        if (side == BattleUnitSide.SideB)
        {
            if (AttackMonsterTechDic.ContainsKey(type))
            {
                return AttackMonsterTechDic[type];
            }
            return null;
        }
        if (DefenseMonsterTechDic.ContainsKey(type))
        {
            return DefenseMonsterTechDic[type];
        }
        return null;
    }
    /// <summary>
    /// 获取建筑的科技
    /// </summary>
    public TechTemplate GetBuildingTechTemplate(int fancilityId)
    {
        // Only the defence building table is read, keyed by facility id; null means no tech, which
        // callers treat as Normal.
        if (DefenseBuildingTechDic.ContainsKey(fancilityId))
        {
            return DefenseBuildingTechDic[fancilityId];
        }
        return null;
    }
    #endregion

    /// <summary>
    /// One grant recorded by AddAttritubte: the object it applies to and the fraction to add.
    /// </summary>
    public class GameObjAndPercent
    {
        /// <summary>
        /// Used as a dictionary key in AddBuffPercent, so all grants for one object add together
        /// there.
        /// </summary>
        public GameObject gameObj;
        /// <summary>
        /// A fraction, not a whole percent: 0.1 means plus ten percent.
        /// </summary>
        public float Percent;
    }
}
