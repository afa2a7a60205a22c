/*
 * Combines the attribute modifiers attached to one unit into totals that other code reads as
 * properties. Every getter walks Modifers and counts only entries that are non-null and not
 * expired. Expired entries stay in the list but contribute nothing. Every numeric getter except
 * SpeedAlter sums its field. SpeedAlter takes the first active modifier only and scales it by the
 * host agent's base speed, and the string getters concatenate text. AddModifer first evicts the
 * buffs named by the new modifier's template through RemoveBuff, while AllowToAdd lets a caller
 * test whether an active modifier forbids an id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class AttributeModiferMgr
{
    /// <summary>
    /// Only checked for null: AttackIntervalAlter returns 0 while no AI is assigned.
    /// </summary>
    private AIAgent mAi;

    public AIAgent Ai
    {
        get
        {
            return mAi;
        }
        set
        {
            mAi = value;
        }
    }

    /// <summary>
    /// Source of BaseSpeed for SpeedAlter; while it is null, SpeedAlter is 0.
    /// </summary>
    private MovementAgent mHostAgent;

    public MovementAgent HostAgent
    {
        get
        {
            return mHostAgent;
        }
        set
        {
            mHostAgent = value;
        }
    }

    private AttackCaster mCaster;

    public AttackCaster Caster
    {
        get
        {
            return mCaster;
        }
        set
        {
            mCaster = value;
        }
    }

    private AttackTarget mTarget;

    public AttackTarget Target
    {
        get
        {
            return mTarget;
        }
        set
        {
            mTarget = value;
        }
    }

    /// <summary>
    /// Public and mutable, so entries can be added directly as well as through AddModifer; the
    /// getters skip null entries rather than failing on them.
    /// </summary>
    public List<IAttributeModifer> Modifers = new List<IAttributeModifer>();

    /// <summary>
    /// Unlike the other totals, the result comes from the first active modifier alone, and later
    /// ones are ignored. It is that modifier's value times BaseSpeed, except that any value at or
    /// below -1 is capped at a reduction of half the base speed. With BaseSpeed 4, SpeedAlter -0.25
    /// gives -1, and SpeedAlter -1.5 gives -2 rather than -6.
    /// </summary>
    public float SpeedAlter
    {
        get
        {
            float alter = 0.0f;
            if (HostAgent != null)
            {
                float speedAlter = 0.0f;
                foreach (IAttributeModifer modifer in Modifers)
                {
                    if ((modifer != null) && !modifer.IsExpire)
                    {
                        speedAlter = modifer.SpeedAlter;
                        if (speedAlter <= -1.0f)
                        {
                            alter = -HostAgent.BaseSpeed * 0.5f;
                        }
                        else
                        {
                            alter = speedAlter * HostAgent.BaseSpeed;
                        }
                        return alter;
                    }
                }
            }
            return alter;
        }
    }

    /// <summary>
    /// Sum of SkillHelth over active modifiers; 0 when the list is empty or every entry is expired.
    /// </summary>
    public float HelthAlter
    {
        get
        {
            float alter = 0.0f;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillHelth;
                }
            }
            return alter;
        }
    }

    public float DamageAlter
    {
        get
        {
            float alter = 0.0f;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillDamage;
                }
            }
            return alter;
        }
    }

    public float CoolDownTimeAlter
    {
        get
        {
            float alter = 0.0f;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillCoolDownTime;
                }
            }
            return alter;
        }
    }

    public float ExperienceAlter
    {
        get
        {
            float alter = 0.0f;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillExperience;
                }
            }
            return alter;
        }
    }

    public int SplashRangeAlter
    {
        get
        {
            float alter = 0.0f;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillSplashRange;
                }
            }
            // The parts are summed as float and truncated toward zero only here, so 0.6 and 0.7
            // give 1 rather than 0, and a total of -1.5 gives -1.
            return (int)(alter);
        }
    }

    public float SplashDamageAlter
    {
        get
        {
            float alter = 0.0f;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillSplashDamagePercent;
                }
            }
            return alter;
        }
    }

    public float MagicExistTimeAlter
    {
        get
        {
            float alter = 0.0f;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillExistTime;
                }
            }
            return alter;
        }
    }

    public int MagicMonsterNumAlter
    {
        get
        {
            int alter = 0;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillMonsterNum;
                }
            }
            return alter;
        }
    }

    public float GlodAlter
    {
        get
        {
            float alter = 0.0f;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillGlodAdd;
                }
            }
            return alter;
        }
    }

    public float MeatAlter
    {
        get
        {
            float alter = 0.0f;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillMeatAdd;
                }
            }
            return alter;
        }
    }

    public float ResourceAlter
    {
        get
        {
            float alter = 0.0f;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillResourceAdd;
                }
            }
            return alter;
        }
    }

    /// <summary>
    /// Joins each active modifier's text in list order with no separator; an empty list gives an
    /// empty string.
    /// </summary>
    public string CrystalInfo
    {
        get
        {
            string alter = string.Empty;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillCrystalInfo;
                }
            }
            return alter;
        }
    }

    /// <summary>
    /// Concatenates the numeric SkillGlodAdd values as text rather than adding them, so active
    /// values 5 and 10 give "510"; GlodAlter holds the numeric sum.
    /// </summary>
    public string GlodInfo
    {
        get
        {
            string alter = string.Empty;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillGlodAdd;
                }
            }
            return alter;
        }
    }
    /// <summary>
    /// Same text joining as GlodInfo, applied to SkillMeatAdd.
    /// </summary>
    public string MeatInfo
    {
        get
        {
            string alter = string.Empty;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillMeatAdd;
                }
            }
            return alter;
        }
    }
    /// <summary>
    /// Blood1Info to Blood4Info each join one text field of the active modifiers in list order.
    /// </summary>
    public string Blood1Info
    {
        get
        {
            string alter = string.Empty;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillBlood1Info;
                }
            }
            return alter;
        }
    }

    public string Blood2Info
    {
        get
        {
            string alter = string.Empty;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillBlood2Info;
                }
            }
            return alter;
        }
    }
    public string Blood3Info
    {
        get
        {
            string alter = string.Empty;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillBlood3Info;
                }
            }
            return alter;
        }
    }

    public string Blood4Info
    {
        get
        {
            string alter = string.Empty;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillBlood4Info;
                }
            }
            return alter;
        }
    }

    public float DropRate
    {
        get
        {
            float alter = 0.0f;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillDropRate;
                }
            }
            return alter;
        }
    }

    /// <summary>
    /// Integer sum of SkillMaxMana, whereas Mana below joins SkillMana values as text.
    /// </summary>
    public int MaxMana
    {
        get
        {
            int alter = 0;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillMaxMana;
                }
            }
            return alter;
        }
    }

    public string Mana
    {
        get
        {
            string alter = string.Empty;
            foreach (IAttributeModifer modifer in Modifers)
            {
                if ((modifer != null) && !modifer.IsExpire)
                {
                    alter += modifer.SkillMana;
                }
            }
            return alter;
        }
    }

    /// <summary>
    /// Sums TechIntervalAttack only when Ai is set; with no AI the modifiers are not consulted at
    /// all.
    /// </summary>
    public float AttackIntervalAlter
    {
        get
        {
            float alter = 0.0f;
            if (Ai != null)
            {
                foreach (IAttributeModifer modifer in Modifers)
                {
                    if ((modifer != null) && !modifer.IsExpire)
                    {
                        alter += modifer.TechIntervalAttack;
                    }
                }
            }
            return alter;
        }
    }

    /// <summary>
    /// Eviction runs before the add, so a template that lists its own TemplateID removes an older
    /// copy of itself and the new modifier replaces it. Each listed id removes at most one entry,
    /// and AllowToAdd is not consulted here. A null modifer throws when its Template is read.
    /// </summary>
    public void AddModifer(IAttributeModifer modifer)
    {
        foreach (var id in modifer.Template.RemoveExistBufferId)
        {
            RemoveBuff(id);
        }
        Modifers.Add(modifer);
    }

    /// <summary>
    /// Removes only the first entry whose template matches, even if that entry has expired; any
    /// further matches stay in the list.
    /// </summary>
    public void RemoveBuff(int buffId)
    {
        foreach (IAttributeModifer modifer in Modifers)
        {
            if (modifer.Template.TemplateID == buffId)
            {
                Modifers.Remove(modifer);
                // Returning straight after Remove keeps the foreach from advancing over a list it
                // has just modified, which would throw InvalidOperationException.
                return;
            }
        }
    }

    /// <summary>
    /// Returns false if any active modifier's NotAllowAddIdList contains the id, and true
    /// otherwise, including for an empty list. Expired modifiers no longer block anything.
    /// </summary>
    public bool AllowToAdd(int modiferId)
    {
        foreach (IAttributeModifer modifer in Modifers)
        {
            if ((modifer != null) && !modifer.IsExpire && modifer.Template.NotAllowAddIdList.Contains(modiferId))
            {
                return false;
            }
        }
        return true;
    }
}
