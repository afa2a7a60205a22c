/*
 * Wraps a BuffTemplate as a buff instance. Each property reads one named entry from the template's
 * BuffParamXTable on every access, and most numeric ones multiply it by AddBuffEffect, the scale
 * given at construction. Expiry compares the Time.time captured at creation with the unscaled
 * LifeTime entry. Nothing is cached, so changing Template or AddBuffEffect changes every later
 * read.
 */
using UnityEngine;

public class TarBuff : IAttributeModifer
{
    /// <summary>
    /// Also exposed through the Template property; both refer to the same field.
    /// </summary>
    public BuffTemplate mTemplate;

    /// <summary>
    /// Holds Time.time at construction, the start point for IsExpire.
    /// </summary>
    private float mStartTime;


    public float LifeTime
    {
        get
        {
            // Read unscaled, so AddBuffEffect never stretches or shortens the buff's duration.
            return mTemplate.BuffParamXTable.Float("LifeTime");
        }
    }

    public bool IsExpire
    {
        get
        {
            // A LifeTime of 0 means the buff never expires. Otherwise, a buff started at 10 s with
            // LifeTime 3 is still active at exactly 13 s and expires after that, because the test
            // is strictly greater.
            if (0 == LifeTime) return false;
            return Time.time - mStartTime > LifeTime;
        }
    }

    public float SpeedAlter
    {
        get
        {
            // Example: a table value of 0.2 with AddBuffEffect 1.5 gives 0.3. With the default
            // scale of 1 the table value passes through unchanged.
            return mTemplate.BuffParamXTable.Float("SpeedAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响生命
    /// </summary>
    public float SkillHelth
    {
        get
        {
            // Key strings are passed to the table as written, including spellings such as
            // HelthAlter and Glod. Renaming one changes which entry is read.
            return mTemplate.BuffParamXTable.Float("HelthAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响攻击伤害
    /// </summary>
    public float SkillDamage
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("AttackDamageAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响技能时间
    /// </summary>
    public float SkillCoolDownTime
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("CdtimeAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响经验幅度增加
    /// </summary>
    public float SkillExperience
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("ExperienceAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响攻击范围
    /// </summary>
    public float SkillSplashRange   
    {
        get
        {
            return  mTemplate.BuffParamXTable.Float("SplashRange") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响攻击百分比伤害
    /// </summary>
    public float SkillSplashDamagePercent

    {
        get
        {
            return mTemplate.BuffParamXTable.Float("DamagePercent") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响时间
    /// </summary>
    public float SkillExistTime
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("ExistTimeAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响数目
    /// </summary>
    public int SkillMonsterNum
    {
        // With MonsterNumAlter 3 and AddBuffEffect 1.5, the product 4.5 yields 4.
        get
        {
            // The table value is scaled by AddBuffEffect and the product is truncated to an
            // integer.
            return (int)(mTemplate.BuffParamXTable.Int("MonsterNumAlter") * AddBuffEffect);
        }
    }

    /// <summary>
    /// 影响金矿增加
    /// </summary>
    public float SkillGlodAdd
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("GoldMineAddAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响肉矿增加
    /// </summary>
    public float SkillMeatAdd
    {
        get
        { 
            return mTemplate.BuffParamXTable.Float("MeatMineAddAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响资源增加
    /// </summary>
    public float SkillResourceAdd
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("MineAddAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响 钻石
    /// </summary>
    public string SkillCrystalInfo

    {
        get
        {
            // The text entries, from here through SkillBlood4Info and also SkillMana, are returned
            // as stored. AddBuffEffect has no effect on them.
            return mTemplate.BuffParamXTable.String("Crystal");
        }
    }

    /// <summary>
    /// 影响 黄金
    /// </summary>
    public string SkillGlodInfo
    {
        get
        {
            return mTemplate.BuffParamXTable.String("Glod");
        }
    }

    /// <summary>
    /// 影响 肉
    /// </summary>
    public string SkillMeatInfo
    {
        get
        {
            return mTemplate.BuffParamXTable.String("Meat"); 
        }
    }

    /// <summary>
    /// 影响 掉紫色药水概率以及数量
    /// </summary>
    public string SkillBlood1Info
    {
        get
        {
            return mTemplate.BuffParamXTable.String("Blood1"); 
        }
    }

    /// <summary>
    /// 影响 掉蓝色药水概率以及数量
    /// </summary>
    public string SkillBlood2Info
    {
        get
        {
            return mTemplate.BuffParamXTable.String("Blood2");
        }
    }

    /// <summary>
    /// 影响 掉绿色药水概率以及数量
    /// </summary>
    public string SkillBlood3Info
    {
        get
        {
            return mTemplate.BuffParamXTable.String("Blood3");
        }
    }

    /// <summary>
    /// 影响 掉红色药水概率以及数量
    /// </summary>
    public string SkillBlood4Info
    {
        get
        {
            return mTemplate.BuffParamXTable.String("Blood4");
        }
    }

    /// <summary>
    /// 影响掉装备概率
    /// </summary>
    public float SkillDropRate
    {
        get
        {
            // Unlike its neighbours, the drop rate is not multiplied by AddBuffEffect.
            return mTemplate.BuffParamXTable.Float("DropRate");
        }
    }

    /// <summary>
    /// 影响最大魔法值
    /// </summary>
    public int SkillMaxMana
    {
        // Truncation goes toward zero, so a scaled -2.5 gives -2.
        get
        {
            // The same applies here: the scaled product is truncated to an integer.
            return (int)(mTemplate.BuffParamXTable.Int("MaxManaAlter") * AddBuffEffect);
        }
    }

    /// <summary>
    /// 影响魔法值
    /// </summary>
    public string SkillMana
    {
        get
        {
            return mTemplate.BuffParamXTable.String("Mana");
        }
    }

    /// <summary>
    /// 影响免疫一次攻击比率
    /// </summary>
    public float SkillIgnoreDamage
    {
        get
        {
            // A scale of 2 doubles a stored probability too, so 0.3 becomes 0.6. No property here
            // clamps the result to 1.
            return mTemplate.BuffParamXTable.Float("IgnoreDamageProbability") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响免疫一段伤害比率 消失的概率
    /// </summary>
    public float SkillIgnoreDamagePercentN
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("IgnoreDamageProbabilityN") * AddBuffEffect;
        } 
    }

    /// <summary>
    /// 影响免疫一段伤害比率 免疫伤害
    /// </summary>
    public float SkillIgnoreDamagePercentM
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("IgnoreDamageProbabilityM") * AddBuffEffect;
        } 
    }

    /// <summary>
    /// 影响减伤
    /// </summary>
    public float SkillReduceDamagePercent
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("ReduceDamagePercentAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响恢复生命恢复比
    /// </summary>
    public float SkillResumeHelth
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("ResumeHelthAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响血量越少伤害越高比率
    /// </summary>
    public float SkillHpChangeToDamage
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("HpChangeToDamageAlter") * AddBuffEffect;
        } 
    }

    /// <summary>
    /// 影响反击概率
    /// </summary>
    public float SkillCounterattackPercent
    {
        // Percent entries come back as the table stores them, times the scale. No conversion
        // between 0..1 and 0..100 happens here.
        get
        {
            return mTemplate.BuffParamXTable.Float("CounterattackPercentAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响 反击伤害（实际伤害的百分比）
    /// </summary>
    public float SkillCounterattackDamagePercent
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("CounterattackDamagePercentAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响 被攻击后获得X秒免疫其他攻击
    /// </summary>
    public float SkillInvincibleTime
    { 
        get
        {
            // Time values are scaled too, so AddBuffEffect 1.5 turns a stored 2 s invincibility
            // into 3 s, unlike LifeTime.
            return mTemplate.BuffParamXTable.Float("InvincibleTime") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响治疗范围血量回复
    /// </summary>
    public float SkillTreatPercent
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("TreatPercentAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响攻击单位血量回复一定百分比的血量
    /// </summary>
    public float SkillTreatRangePercent
    { 
        get
        {
            return mTemplate.BuffParamXTable.Float("TreatRangePercent") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响攻击x个单位回复自己Y真实点的血量
    /// </summary>
    public float SkillTreatRangeHelth
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("TreatRangeHelth") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响  击杀后有X%概率获得一次额外攻击
    /// </summary>
    public float SkillExtraHitTime
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("ExtraHitTime") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响击杀后有额外攻击获得的伤害比率
    /// </summary>
    public float SkillExtraHitDamage
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("ExtraHitDamage") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响 X%概率触发双倍伤害
    /// </summary>
    public float SkillDoubleDamagePercent
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("DoubleDamagePercent") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响 触发攻击增速效果
    /// </summary>
    public float SkillAttackSpeedStillPercent
    { 
        get
        {
            return mTemplate.BuffParamXTable.Float("AttackSpeedStillPercent") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响死亡后伤害周围单位伤害
    /// </summary>
    public float SkillDeathDamage
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("DeathDamageAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响死亡后治疗周围单位
    /// </summary>
    public float SkillDeathForHelth
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("DeathForHelthAlter") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响攻击吸血比率
    /// </summary>
    public float SkillLifeSteal
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("LifeSteal") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响 对英雄的格外攻击比例
    /// </summary>
    public float SkillHeroDamage
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("HeroDamage") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响 死亡时为所有存活的英雄增加经验
    /// </summary>
    public float SkillAddAllHeroExp
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("AllHeroExp") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响 死亡时增资源
    /// </summary>
    public float SkillAddAllResource
    {
        get
        {
            return mTemplate.BuffParamXTable.Float("AddAllResource") * AddBuffEffect;
        }
    }

    /// <summary>
    /// 影响 攻击间隔时间
    /// </summary>
    public float TechIntervalAttack
    {
        get
        {
            // The attack interval is scaled like the others, so a scale above 1 lengthens it: 0.8
            // × 1.25 = 1.0.
            return mTemplate.BuffParamXTable.Float("AttackInterval") * AddBuffEffect;
        }
    }

    /// <summary>
    /// Gets or sets the template.
    /// </summary>
    /// <value>The template.</value>
    public BuffTemplate Template
    {
        // A new template takes effect on the next property read, but mStartTime is not reset.
        // IsExpire then compares the original start time with the new template's LifeTime.
        get{ return mTemplate;}
        set{mTemplate = value;}
    }

    /// <summary>
    /// Public and writable after construction; every scaled property reads it on each access.
    /// </summary>
    public float AddBuffEffect;

    public TarBuff(BuffTemplate template, float addBuffEffect = 1)
    {
        // Captures the start time first. The default scale of 1 leaves table values unchanged.
        mStartTime = Time.time;
        mTemplate = template;
        AddBuffEffect = addBuffEffect;
    }
} 
