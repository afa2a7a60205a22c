/*
 * Tracks the tech state of one troop type in a town: the levels of each tech type, the owned techs
 * and the one in use. After InitTech, UpgradeTech pays the item cost and hands the timing to the
 * current town's laboratory. FinishUpgrade switches to a newly unlocked tech, lets the base class
 * raise the level and then raises the troop-tech-changed event. Unlike building techs, no worker
 * hut takes part.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 怪物科技
/// </summary>
public class MonsterTech : Tech
{
    // 怪物类型枚举
    public EMonsterType mMonsterType;

    /// <summary>
    /// 构造函数
    /// </summary>
    public MonsterTech()
    {
        mObjectType = EObjectType.Monster;
        mTechTemplateDict = TechTemplate.MonsterTechDic;
    }

    /// <summary>
    /// 初始化，传入信息，得到科学技术信息
    /// </summary>
    /// <param name="info">所有部队信息</param>
    /// <param name="town">城镇，拥有这些的信息的城镇</param>
    public void InitTech(SprotoType.town.TroopTech info, Town town)
    {
        // The server field is cast to int first and then to the enum.
        mMonsterType = (EMonsterType)(int)info.troop_type;
        mTechUsed = (int)info.use_tech;
        mTown = town;
        // 避免策划更改怪物表，同时也需要和服务端进行同步
        mDefaultTechType = TechTemplate.GetDefaultTechMonster(mMonsterType);
        // Each listed tech starts at mDefaultLevel; Add throws on a key that is already present,
        // so this runs only once per object.
        foreach(int tt in TechTemplate.MonsterTypesDic[mMonsterType])
        {
            mTechAll.Add(tt, mDefaultLevel);
        }

        // 如果有科技的话，进行赋值
        foreach(SprotoType.town.TroopTechItem itemTech in info.techs.Values)
        {
            int tmpInt = (int)itemTech.ttype;
            // Unknown tech types are logged and skipped, not added.
            if (!mTechAll.ContainsKey(tmpInt))
            {
                Debug.Log("techTempate is error :" + tmpInt + mMonsterType);
                continue;
            }
            mTechAll[tmpInt] = (int)itemTech.level;
            mOwnTech.Add(tmpInt);
        }

        // 初始化默认的作为木棒
        mTechAll[mDefaultTechType] = 1;
        if (!mOwnTech.Contains(mDefaultTechType))
        {
            mOwnTech.Add(mDefaultTechType);
        }

        // 科技不存在，调用默认的
        if (mTechUsed == Tech.InvalidTech)
        {
            mTechUsed = mDefaultTechType;
        }
    }

    /// <summary>
    /// 得到模板
    /// </summary>
    /// <returns></returns>
    public override TechTemplate GetTechTemplateUse()
    {
        // The template comes from MonsterTechDic, indexed by the tech in use and then by its
        // level.
        if(mTechUsed != Tech.InvalidTech)
        {
            // 得到当前所使用科技模板的导表
            return TechTemplate.MonsterTechDic[mTechUsed][this.mTechAll[mTechUsed]];
        }

        Debug.LogError("mTechUsed is none");
        return null;
    }

    /// <summary>
    /// 初始化部队的科学技术
    /// </summary>
    /// <param name="monsterType">怪物类型</param>
    /// <param name="town">科学技术</param>
    public void InitTech(EMonsterType monsterType, Town town)
    {
        // Used for a troop type with no server data: only the default tech, at level 1 and in use.
        mMonsterType = monsterType;
        mTown = town;

        // 得到默认科技
        mDefaultTechType = TechTemplate.GetDefaultTechMonster(monsterType);
        foreach(int tt in TechTemplate.MonsterTypesDic[mMonsterType])
        {
            mTechAll.Add(tt, mDefaultLevel);
        }

        // 更改默认状态
        mTechAll[mDefaultTechType] = 1;
        mTechUsed = mDefaultTechType;
        mOwnTech.Add(mDefaultTechType);
    }

    /// <summary>
    /// 得到物体的等级
    /// </summary>
    /// <returns>物体等级</returns>
    public override int GetObjectLevel()
    {
        // On a miss, TryGetValue sets level to 0, which is why the check below puts 1 back; a
        // troop type that is not found therefore reports level 1.
        int level = 1;
        if(this.mTown.ResearchMonster.TryGetValue(mMonsterType, out level))
        {
            return level;
        }

        if (level == 0) 
            level = 1;
        return level;
    }


    #region 方法
    /// <summary>
    /// 使用科技，发送到服务端
    /// </summary>
    /// <param name="techType">科技枚举</param>
    public override void UseTechAndSendToServer(int techType)
    {
        // The town view and the event listeners are updated before the server request is sent.
        mTechUsed = techType;
        mTown.ChangeTechView(this.mMonsterType);
        GlobalEvent.DispatchMonsterTechChanged(mMonsterType);
        GameApp.SendToServer(new SprotoType.UseTroopTech.request 
        {
            troop_type = (int)(this.mMonsterType),
            tech_type = techType
        }, Protocol.UseTroopTech.Tag);
    }

    /// <summary>
    /// 升级现在科技，如果现在科技没有的时候，增加这个科技
    /// </summary>
    /// <param name="techType">现在科学技术类型</param>
    public override void UpgradeTech(int techType)
    {
        // The cost and the time are taken from the template at the tech's current level.
        TechTemplate tt = GetCurrentTechTemplate(techType);
        List<Item> items = Item.LoadItemByString(tt.UpgradeCost);

        // Items are removed only when all of them are available; otherwise a tip is shown and no
        // state changes.
        if (GameApp.ItemSystem.IsEnoughItems(items))
        {
            GameApp.ItemSystem.DeleteItems(items);
            mTechUpgradeType = techType;
            mTechUpradeStartTime = GameApp.GameSystemTime;
            // The countdown runs in the current town's laboratory, not through mTown.
            GameApp.GameWorld.CurrentTown.Laboratory.LevelUpStart(tt, tt.UpgradeTime);
        }
        else
        {
            GameApp.GameGui.AddTips(ETipsType.JimTreasureCastle_NeedResources);
            UnityEngine.Debug.Log("没有足够的物品");
        }
    }

    /// <summary>
    /// 升级结束，用于增加系统等级
    /// </summary>
    public override void FinishUpgrade(bool isFinishNow = false)
    {

        // Checked before the base call, which adds the tech to mOwnTech. The switch therefore
        // happens, and its event fires, while the level is still the old one; the second dispatch
        // after the base call reports the raised level.
        bool hasLocked = !this.mOwnTech.Contains(mTechUpgradeType);
        if (hasLocked)
        {
            UseTechAndSendToServer(mTechUpgradeType);
        }

        base.FinishUpgrade();
        GlobalEvent.DispatchMonsterTechChanged(mMonsterType);
    }

    /// <summary>
    /// 得到怪物技能
    /// </summary>
    /// <returns>怪物技能类型</returns>
    public MonsterSkillBuff GetSkillBuff()
    {
        // The default tech maps to Normal, and any other tech is cast straight to
        // MonsterSkillBuff.
        int currentUse = this.mTechUsed;
        // 默认的情况
        if (currentUse == this.GetDefaultTech())
        {
            return MonsterSkillBuff.Normal;
        }

        return (MonsterSkillBuff)currentUse;
    }

    /// <summary>
    /// 得到基础属性
    /// </summary>
    /// <param name="damage">damg</param>
    /// <param name="health">hp</param>
    public override void GetBaseAttribute(out int damage, out int health)
    {
        base.GetBaseAttribute(out damage, out health);

        MonsterTemplate template = GameWorld.GetMonsterTemplateByType(this.mMonsterType, this.mTown);
        if (template == null)
        {
            return;
        }
        // 根据导表得到属性
        health = template.Health;
        // For a Shaman, the damage output holds the Healing value.
        if (template.MonsterType == EMonsterType.Shaman)
        {
            damage = template.Healing;
        }
        else
        {
            damage = template.Damage;
        }
    }

    #endregion
}
