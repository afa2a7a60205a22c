/// <summary>
/// There is no member for 0, so default(EBufferType) matches no buff.
/// </summary>
public enum EBufferType
{
    Speed = 1,//加速
    SkillHelthBuff =2,//技能加血
    /// <summary>
    /// Speed and SkillSpeedBuff share a description but have different values, so code must test
    /// the exact one it means.
    /// </summary>
    SkillSpeedBuff = 3,//加速
    SkillMonsterDamageBuff = 4,//增加士兵伤害
    SkillBuildingDamageBuff = 5,//增加建筑伤害和弩箭数
    SkillAddBloodBuff = 6,//吸附生命
    SkillCoolDownBuff =7,//技能CD
    SkillTalentBuff =8,//建筑专心
    SkillSplashRangeBuff = 9,//扩散范围
    SkillSplashDamageBuff = 10,	//扩散伤害
    SkillAddDamageBuff = 11,	//增加磁场强度
    SkillAddAttackRangeBuff = 12,	//增加攻击范围
    SkillMagicDamageBuff = 13,//伤害波动
    SkillArcaneNumBuff = 14,	//增加奥术数量
    SkillAddMagicTimeBuff = 15, //增加奥术持续时间
    SkillGlodBuff = 16,	//永久增加金币
    SkillMeatBuff = 17, //永久增加食物
    SkillResourceBuff = 18,	//金子铁、红晶石生产效率
    SkillResInfo = 19, //资源生产效率增益
    SkillMaxManaBuff = 20,	//女王最大法力
    SkillManaInfo = 21,	//女王最大法力增益
    SkillIgnoreDamageBuff = 22,//无视单段伤害
    /// <summary>
    /// Members 23 and 24 differ only in order of steps: 23 applies the percentage first and the
    /// flat amount last; 24 does the reverse.
    /// </summary>
    SkillIgnoreDamagePercentNBuff = 23,//无视伤害百分比（先计算百分比，最后计算数值）
    SkillIgnoreDamagePercentMBuff = 24,//无视伤害百分比（先计算数值，最后计算百分比）
    SkillReduceDamagePercentBuff = 25,//减少伤害百分比
    SkillResumeHelthBuff = 26,//生命值上限恢复
    SkillHpChangeToDamageBuff = 27,//护盾消失变成伤害
    SkillCounterattackPercentBuff = 28,//反击概率（）
    SkillCounterattackDamagePercentBuff = 29,//反击伤害
    SkillInvincibleTimeBuff = 30,//无敌术持续时间
    SkillTreatPercentBuff = 31,//治疗术概率
    SkillTreatRangePercentBuff = 32,//治疗术范围
    SkillTreatRangeHelthBuff =33,//治疗术%
    SkillAttackTimeBuff = 34,//单位时间攻击次数
    SkillAttackDamageAddBuff =35,//单次攻击伤害增加%
    SkillDoubleDamagePercentBuff = 36,//攻击翻倍概率
    SkillAttackDamageIncreaseBuff = 37,//单次攻击伤害增加
    SkillDeathDamageBuff = 38,//死亡增加攻击力
    SkillDeathForHelthBuff =39,//代替生命
    SkillLifeStealBuff =40,//生命偷取
    SkillHeroDamageBuff =41,//英雄攻击伤害
    /// <summary>
    /// Members 42 and 43 carry no description; their meaning rests on the code that reads them.
    /// </summary>
    SkillAddAllHeroExpBuff = 42,
    SkillAddAllResourceBuff = 43,
    /// <summary>
    /// New buffs continue from 45 (below) so existing numbers keep their meaning.
    /// </summary>
    TechBuffSlowDownAttack = 44,	//陨石
    /// <summary>
    /// Names BufferManager tests; each is the buff of the same meaning above (the TarBuff value it
    /// reads, and the buffTypeId_N comments there: 9 splash range, 10 splash damage, 20 max mana,
    /// 27 health to damage). The two with no such buff take the next numbers.
    /// </summary>
    SkillCoolDownTime = SkillCoolDownBuff,
    SkillSplashRange = SkillSplashRangeBuff,
    SkillSplashDamagePercent = SkillSplashDamageBuff,
    SkillGlodAdd = SkillGlodBuff,
    SkillMeatAdd = SkillMeatBuff,
    SkillResourceAdd = SkillResourceBuff,
    SkillResMagicBuff = SkillResInfo,
    SkillMaxManaNum = SkillMaxManaBuff,
    SkillMagicCrystalDropBuff = SkillManaInfo,
    SkillIgnoreDamagePercent = SkillIgnoreDamageBuff,
    SkillIgnoreDamagePercentN = SkillIgnoreDamagePercentNBuff,
    SkillIgnoreDamagePercentM = SkillIgnoreDamagePercentMBuff,
    SkillSplashIngoreDamagePercent = SkillReduceDamagePercentBuff,
    SkillResumeHelth = SkillResumeHelthBuff,
    SkillHpChangeToDamage = SkillHpChangeToDamageBuff,
    SkillCounterattackPercent = SkillCounterattackPercentBuff,
    SkillCounterattackDamagePercent = SkillCounterattackDamagePercentBuff,
    SkillInvincibleTime = SkillInvincibleTimeBuff,
    SkillTreatPercent = SkillTreatPercentBuff,
    SkillTreatRangePercent = SkillTreatRangePercentBuff,
    SkillTreatRangeHelth = SkillTreatRangeHelthBuff,
    SkillExtraHitTime = SkillAttackTimeBuff,
    SkillExtraHitDamage = SkillAttackDamageAddBuff,
    SkillDoubleDamagePercent = SkillDoubleDamagePercentBuff,
    SkillDeathDamage = SkillDeathDamageBuff,
    SkillDeathForHelth = SkillDeathForHelthBuff,
    SkillLifeSteal = SkillLifeStealBuff,
    SkillAddAllHeroExp = SkillAddAllHeroExpBuff,
    SkillAddAllResource = SkillAddAllResourceBuff,
    SkillAttackSpeedStillPercent = 45,
    SkillExperience = 46,
}
