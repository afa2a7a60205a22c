/*
 * Base class for the tech state of one object, shared by building and troop techs. It holds the
 * level table mTechAll keyed by tech type, the list of owned techs, the tech in use, and at most
 * one upgrade in progress with its start time; subclasses fill these in InitTech and supply
 * mTechTemplateDict. An upgrade is started by a subclass's UpgradeTech or by LoadUpgradeInfo,
 * GetUpgradeTimeLeft counts down from the template's UpgradeTime against GameApp.GameSystemTime,
 * and FinishUpgrade or FinishUpgradeNow closes it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Tech
{
    /// <summary>
    /// Set by the subclass constructors; IsBuildingBusy branches on it.
    /// </summary>
    public EObjectType mObjectType;

    // 科技所属的城镇
    public Town mTown;
    // 默认科技模板的类型
    public int mDefaultTechType;

    // 当前所使用科技的类型，其默认科技类型是没有定义的InvalidTech
    public int mTechUsed = InvalidTech;

    // 科技升级开始的时间
    public int mTechUpradeStartTime;

    // 玩家所拥有的所有科技，Key科技类型，Value科技等级
    public Dictionary<int, int> mTechAll = new Dictionary<int, int>();
    // 玩家已经拥有的科技，科技类型，其等级在mTecAll中为所有
    public List<int> mOwnTech = new List<int>();

    // 正在升级中科技科技类型
    public int mTechUpgradeType = InvalidTech;

    // 物体的科技，Key:科技类型枚举，Value科技等级
    public Dictionary<int, Dictionary<int, TechTemplate>> mTechTemplateDict;

    // 无效的科技类型，默认的科技类型
    protected readonly int mDefaultLevel;
    /// <summary>
    /// The value 0 marks "no tech" for both mTechUsed and mTechUpgradeType.
    /// </summary>
    public static int InvalidTech = 0;

    /// <summary>
    /// 构造函数
    /// </summary>
    public Tech()
    {
    }

    /// <summary>
    /// 得到当前使用科技的模板
    /// </summary>
    /// <returns>返回科技的模板</returns>
    public virtual TechTemplate GetTechTemplateUse()
    {
        return null;
    }

    /// <summary>
    /// 完成科技等级的的升级
    /// </summary>
    public virtual void FinishUpgrade(bool isFinishNow = false)
    {
        // The first upgrade of a tech unlocks it and fires DispatchTechUnlock once; every upgrade
        // then adds one level, clears the start time and ends the upgrade.
        if (!this.mOwnTech.Contains(mTechUpgradeType))
        {
            this.mOwnTech.Add(mTechUpgradeType);
            GlobalEvent.DispatchTechUnlock(this, mTechUpgradeType);
        }

        // 提高等级
        this.mTechAll[mTechUpgradeType] += 1;
        // 清空科技升级的开始时间
        mTechUpradeStartTime = 0;
        // 升级不存在
        mTechUpgradeType = InvalidTech;
    }

    /// <summary>
    /// 减少升级时间，召唤台相应减少时间的时候进行调用
    /// </summary>
    /// <param name="time">减少的时间，以秒为单位进行的比较</param>
    public void ReduceUpgradeTime(int time)
    {
        // 科技升级和科学技术还是不相同的流程
        mTechUpradeStartTime -= time;
    }

    /// <summary>
    /// 完成于升级，当提前升级的时候进行调用
    /// </summary>
    /// <returns>若成功，返回true，不成功返回false，说明水晶已经没有够了</returns>
    public bool FinishUpgradeNow()
    {
        // The crystal cost comes from the seconds left, and it is charged to PlayerTown, not to
        // mTown.
        int crysNum = GameWorld.TimeCostCrystal(GetUpgradeTimeLeft());
        // 如果得到减少水晶
        if (GameApp.GameWorld.PlayerTown.ReductResources(
            ECurrencyType.Crystal, 
            crysNum,
            "unknow",
            1))
        {
            // Passing true lets BuildingTech send its extra finish-now request.
            FinishUpgrade(true);
            return true;
        }

        // Without enough crystal the purchase panel opens, and the method returns false with no
        // state changed.
        GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
        return false;
    }

    /// <summary>
    /// 得到科学技术剩余时间
    /// </summary>
    /// <returns>科学技术剩余时间，单位为秒，如果没有试试话，返回0</returns>
    public int GetUpgradeTimeLeft()
    {
        if (mTechUpgradeType == InvalidTech)
        {
            Debug.Log("No upgrading Tech");
            return 0;
        }

        TechTemplate template = GetCurrentTechTemplate(this.mTechUpgradeType);
        // Left = UpgradeTime - elapsed. With UpgradeTime 600, a start at 1000 and now at 1250, it
        // returns 350; ReduceUpgradeTime(100) moves the start to 900, giving 250. The result goes
        // negative once the time is over.
        return template.UpgradeTime - (GameApp.GameSystemTime - this.mTechUpradeStartTime);

    }

    /// <summary>
    /// 得到当前科技模板
    /// </summary>
    /// <param name="type">科技类型</param>
    /// <returns></returns>
    public TechTemplate GetCurrentTechTemplate(int type)
    {
        // A type missing from the level table is logged and gives null.
        if (!mTechAll.ContainsKey(type))
        {
            Debug.LogError("Template is error " + type);
            return null;
        }

        int level = mTechAll[type];

        // Returns the template at the current level, such as level 2 for a tech that has been
        // upgraded once from level 1.
        return mTechTemplateDict[type][level];
    }

    /// <summary>
    /// 得到升级科技模板
    /// </summary>
    /// <param name="type">科技类型</param>
    /// <returns>科技模板</returns>
    public virtual TechTemplate GetUpgradeTechTemplate(int type)
    {
        if (!this.mTechAll.ContainsKey(type))
        {
            Debug.LogError("Template is error " + type);
            return null;
        }

        // One level above the current one: a tech at level 2 returns its level 3 template.
        int level = this.mTechAll[type] + 1;
        return mTechTemplateDict[type][level];
    }

    /// <summary>
    /// 得到默认的科技
    /// </summary>
    public int GetDefaultTech()
    {
        return this.mDefaultTechType;
    }

    /// <summary>
    /// 是否正在使用默认的科技
    /// </summary>
    /// <returns>true，代表正在使用默认科技，false代表使用其他科技</returns>
    public bool IsUseDefaultTech()
    {
        return mDefaultTechType == mTechUsed;
    }

    /// <summary>
    /// 得到当前拥有科技列表
    /// </summary>
    /// <returns>所有科技ID</returns>
    public List<int> GetTechList()
    {
        List<int> resTech = new List<int>();
        // Every type in the level table is returned, whether it is owned or not.
        resTech.AddRange(this.mTechAll.Keys);
        return resTech;
    }

    /// <summary>
    /// 得到科技的等级
    /// </summary>
    /// <param name="techType">科技的类型</param>
    /// <returns>科技的等级</returns>
    public int GetTechLevel(int techType)
    {
        if (!mTechAll.ContainsKey(techType))
        {
            UnityEngine.Debug.LogError("cant get tech level by :" + techType);
            // An unknown type is logged and reported as level 0.
            return 0;
        }

        return mTechAll[techType];
    }

    #region 拥有属性相关的方法
    /// <summary>
    /// 得到物体的等级
    /// </summary>
    /// <returns>物体等级</returns>
    public virtual int GetObjectLevel()
    {
        return 0;
    }

    #endregion

    #region 消极方法
    /// <summary>
    /// 使用科技，发送到服务端
    /// </summary>
    /// <param name="tech">科技枚举</param>
    public virtual void UseTechAndSendToServer(int tech)
    {

    }

    /// <summary>
    /// 升级现在科技，如果现在科技没有的时候，增加这个科技
    /// </summary>
    /// <param name="techType">现在科学技术类型</param>
    public virtual void UpgradeTech(int techType)
    {

    }

    /// <summary>
    /// 检测是否上锁，这里不该科技模板，因为是有用户数据的，
    /// </summary>
    /// <param name="techType"></param>
    /// <returns></returns>
    public bool IsLockedTech(int techType)
    {
        // A tech counts as locked whenever it is missing from mOwnTech, whatever its level.
        return !this.mOwnTech.Contains(techType);
    }

    #endregion

    /// <summary>
    /// 建筑是否正在工作状态
    /// </summary>
    /// <returns>false代表建筑未被占用</returns>
    public bool IsBuildingBusy()
    {
        // Buildings always report not busy here; troops are busy while the town's laboratory is
        // researching.
        if (this.mObjectType == EObjectType.Building)
        {
            return false;
        }

        if (this.mObjectType == EObjectType.Monster)
        {
            return this.mTown.Laboratory.IsResearching;
        }

        return false;
    }

    /// <summary>
    /// 加载科技升级的科技类型和时间
    /// </summary>
    /// <param name="techType">科技类型</param>
    /// <param name="upgradeStartTime">开始升级的时间</param>
    public void LoadUpgradeInfo(int techType, int upgradeStartTime)
    {
        mTechUpgradeType = techType;
        mTechUpradeStartTime = upgradeStartTime;
    }

    /// <summary>
    /// 判断科技是否是只变大的情况
    /// </summary>
    /// <param name="techType">科技类型</param>
    public static bool IsBiggerTech(int techType)
    {
        return techType == 1012 || techType == 1062;
    }

    /// <summary>
    /// 判断科技是免费次数的情况
    /// </summary>
    /// <param name="techType">科技类型</param>
    public static bool IsFreeCountTech(int techType)
    {
        return techType == 1033;
    }

    /// <summary>
    /// 得到免费次数的百分比
    /// </summary>
    public float GetFreeCountPercent()
    {
        // Percent is turned into a fraction, so a value of 25 gives 0.25.
        return this.GetTechTemplateUse().Percent / 100.0f;
    }

    /// <summary>
    /// 科技是否等于默认的情况
    /// </summary>
    /// <returns></returns>
    public bool isUseDefaultTech()
    {
        
        return this.mTechUsed == mDefaultTechType;
    }

    /// <summary>
    /// 得到基本属性
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="health"></param>
    public virtual void GetBaseAttribute(out int damage, out int health)
    {
        // Both values start at zero, and subclasses overwrite them.
        health = 0;
        damage = 0;
    }

}
