/*
 * Keeps the tech state of one building on the client: the tech types that exist for its building
 * type, their levels, which are owned, which one is in use, and an upgrade in progress. One of the
 * two InitTech overloads has to run first, because it sets the town, the facility id and the level
 * table that the base Tech methods read. UpgradeTech checks for a worker, charges the items, books
 * a free worker hut, starts the building's timer and tells the server. FinishUpgrade lets the base
 * class raise the level, reports the finish to the server, frees the worker and refreshes the
 * building and the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 建筑物的科技
/// </summary>
public class BuildingTech : Tech {

    /// <summary>
    /// Id of the building inside mTown; its low eight bits are used as the building type in
    /// InitTech.
    /// </summary>
    public int mFacilityId;

    public EBuildingType mBuildingType;

    /// <summary>
    /// 建筑物构造函数
    /// </summary>
    public BuildingTech()
    {  
        mObjectType = EObjectType.Building;
        mTechTemplateDict = TechTemplate.BuildingTechDic;
    }

    /// <summary>
    /// 初始化科技
    /// </summary>
    /// <param name="info">接受人物的信息</param>
    /// <param name="town">所属城镇</param>
    public void InitTech(SprotoType.town.BuildingTech info, Town town)
    {
        mFacilityId = (int)info.bid;
        mTown = town;
        mTechUsed = (int)info.use_tech;
        // The building type is the id modulo 256, so an id of 770 gives type 2 (770 - 3 * 256).
        mBuildingType = (EBuildingType)(mFacilityId % 256);

        // 避免策划更改建筑表，同时也需要和服务端进行同步
        mDefaultTechType = TechTemplate.GetDefaultTechBuilding(mBuildingType);
        // Every tech type listed for this building type starts at mDefaultLevel; Dictionary.Add
        // throws if a key is already present, so InitTech must run only once per object.
        foreach (int tt in TechTemplate.BuildingTypesDic[mBuildingType])
        {
            mTechAll.Add(tt, mDefaultLevel);       
        }

        // 如果有科技的话，进行赋值
        foreach (SprotoType.town.BuildingTechItem tech in info.techs.Values)
        {
            int tmp = (int)tech.ttype;
            // A tech from the server that is not listed for this building type is logged and
            // skipped, so mTechAll holds only known types.
            if (!mTechAll.ContainsKey((int)tech.ttype))
            {
                UnityEngine.Debug.LogError("template is not find " + tmp + mBuildingType);
                continue;
            }
            mTechAll[tmp] = (int)tech.level;
            mOwnTech.Add(tmp);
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
            // Without this fallback, GetTechTemplateUse would log an error and return null.
            mTechUsed = mDefaultTechType;
        }
    }

    /// <summary>
    /// 初始化建筑
    /// </summary>
    public void InitTech(int facilityId, EBuildingType buildingType, Town town)
    {
        // Used for a building with no server data: only the default tech is owned, it is at level
        // 1 and it is the one in use.
        mFacilityId = facilityId;
        mTown = town;
        mBuildingType = buildingType;

        // 得到默认科技
        mDefaultTechType = TechTemplate.GetDefaultTechBuilding(mBuildingType);
        foreach (int tt in TechTemplate.BuildingTypesDic[mBuildingType])
        {
            mTechAll.Add(tt, mDefaultLevel);
        }

        // 更改默认状态
        mTechAll[mDefaultTechType] = 1;
        mTechUsed = mDefaultTechType;
        mOwnTech.Add(mDefaultTechType);
    }

    /// <summary>
    /// 得到模板
    /// </summary>
    /// <returns></returns>
    public override TechTemplate GetTechTemplateUse()
    {
        // The template is found by the used tech type and then by that tech's level in mTechAll; a
        // used tech at level 3 reads BuildingTechDic[used][3].
        if (mTechUsed != Tech.InvalidTech)
        {
            return TechTemplate.BuildingTechDic[mTechUsed][mTechAll[mTechUsed]];
        }

        UnityEngine.Debug.LogError("mTechUsed is none");
        return null;
    }

    /// <summary>
    /// 升级结束，用于增加系统等级
    /// </summary>
    public override void FinishUpgrade(bool isFinishNow = false)
    {
        // 如果是未拥有的科技
        int curTech = mTechUpgradeType;
        // Read before the base call, because base.FinishUpgrade adds the tech to mOwnTech and
        // resets mTechUpgradeType to InvalidTech.
        bool hasNotEnough = !this.mOwnTech.Contains(mTechUpgradeType);

        // The base method does not read its parameter, so passing false here changes nothing
        // there.
        base.FinishUpgrade(false);
        Building b = mTown.GetFacilityByID(mFacilityId) as Building;
        if (b == null)
        {
            UnityEngine.Debug.LogError("build is null " + mFacilityId);
            return;
        }
        // An instant finish sends FinishnowBuildingTech first, and FinishBuildingTech is sent in
        // both cases; both requests carry the worker id looked up from the facility id, not the
        // facility id itself.
        if (isFinishNow)
        {
            GameApp.SendToServer(new SprotoType.FinishnowBuildingTech.request 
            { 
                bid = mTown.GetWorkerIdFromFacilityId(mFacilityId) 
            }
                , Protocol.FinishnowBuildingTech.Tag);
        }
        GameApp.SendToServer(new SprotoType.FinishBuildingTech.request
        {
            bid = mTown.GetWorkerIdFromFacilityId(mFacilityId)
        }
            , Protocol.FinishBuildingTech.Tag);

        // The location is saved, the camera released and the Arrows and BuildFunction panels
        // closed only when this building is the one currently selected.
        if (GameApp.GameGui.ChoisedFacility == b)
        {
            GameApp.GameGui.OnSaveFacilityNewLocation();
            if (GameApp.GameGui.OnMoveCamera != null)
            {
                GameApp.GameGui.OnMoveCamera(false);
            }
            GameApp.GameGui.CloseUI(EUiPanel.Arrows);
            GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
        }
        // Releases the worker booked in UpgradeTech and recounts the workers.
        mTown.FreeWorker(mFacilityId);
        mTown.CountWorker();
        b.FinishUpgradeTech();
        mTown.CheckChangeBuilding(b);

        // 如果正在升级中的科技没有拥有，默认当前使用的为原来的科技
        if (hasNotEnough)
        {
            UseTechAndSendToServer(curTech);
        }
    }

    /// <summary>
    /// 得到物体的等级
    /// </summary>
    /// <returns>物体的等级</returns>
    public override int GetObjectLevel()
    {
        // The level comes from the facility template, not from any tech level.
        Facility f = mTown.Facilities[mFacilityId];
        return f.FacilityTemplate.Level;
    }

    /// <summary>
    /// 使用科技，发送到服务端
    /// </summary>
    /// <param name="tech">科技类型枚举</param>
    public override void UseTechAndSendToServer(int tech)
    {
        // Local state and the town view are updated before the request goes out.
        mTechUsed = tech;
        mTown.ChangeTechView(mFacilityId);
        GameApp.SendToServer(new SprotoType.UseBuildingTech.request
        {
            bid = mFacilityId,
            tech_type = tech
        }, Protocol.UseBuildingTech.Tag);
    }

    /// <summary>
    /// 升级现在科技，如果现在科技没有的时候，增加这个科技
    /// </summary>
    /// <param name="techType">科技现在科技类型</param>
    public override void UpgradeTech(int techType)
    {
        Facility f = mTown.Facilities[mFacilityId];
        // With no free worker the Builder panel opens instead of an upgrade, unless the building
        // is itself of the Worker type.
        if (mTown.WorkerNumber <= 0 && f.FacilityTemplate.BuildType != EBuildingType.Worker)
        {
            GameApp.GameGui.OpenUI(EUiPanel.Builder);
        }
        else
        {
            // 取出升级需要的模板
            TechTemplate temp = GetCurrentTechTemplate(techType);
            // 取出要扣得物品
            List<Item> items = Item.LoadItemByString(temp.UpgradeCost);

            if (GameApp.ItemSystem.IsEnoughItems(items))
            {
                // A free hut is needed here; the hut records which
                // building and which tech template it is working on.
                WorkerHut wh = this.mTown.GetFreeWorkerHut();
                // The hut is checked before DeleteItems, so no items are taken when no hut is
                // free.
                if (wh == null)
                {
                    GameApp.GameGui.OpenUI(EUiPanel.Builder);
                    return;
                }

                GameApp.ItemSystem.DeleteItems(items);

                // The hut records the building, the kind of job and the template id it is working
                // on.
                wh.BuildingId = f.FacilityId;
                wh.SubType = (int)EWorkerHutBuildType.UpgradeTech;
                wh.SubId = temp.TemplateID;
                mTown.CountWorker();

                // The start time lets GetUpgradeTimeLeft count down from the template's
                // UpgradeTime.
                mTechUpgradeType = techType;
                mTechUpradeStartTime = GameApp.GameSystemTime;
                // 隔壁完成之后，走完流程升级之后，也会进行相应的科技升级
                Building b = mTown.GetFacilityByID(mFacilityId) as Building;
                if (b == null)
                {
                    UnityEngine.Debug.LogError("building is null " + mBuildingType);
                    return;
                }

                mTown.AddUpGradeBuilding(b);
                b.StartUpgradeTech(temp.UpgradeTime);
                // bid is the worker hut's id, and working_bid is the building being upgraded.
                GameApp.SendToServer(new SprotoType.UpgradeBuildingTech.request
                {
                    bid = wh.FacilityId,
                    working_bid = f.FacilityId,
                    tech_type = techType
                }, Protocol.UpgradeBuildingTech.Tag);

                // 更改UI状态
                GameApp.GameGui.CloseUI(EUiPanel.Weapon);
                // Closing and then reopening BuildFunction rebuilds the panel so it shows the
                // upgrade state.
                GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
                GameApp.GameGui.OpenUI(EUiPanel.BuildFunction);
            }
            else
            {
                GameApp.GameGui.AddTips(ETipsType.JimTreasureCastle_NeedResources);
                UnityEngine.Debug.Log("没有足够的物品");
            }
        }      
    }

    /// <summary>
    /// 得到建筑技能
    /// </summary>
    /// <returns>技能类型</returns>
    public BuildingSkillBuff GetSkillBuff()
    {
        // The default tech maps to Normal, and any other tech type in use is cast straight to
        // BuildingSkillBuff, so the enum values have to equal the tech type numbers.
        int currentUse = this.mTechUsed;
        // 默认的情况
        if (currentUse == this.GetDefaultTech())
        {
            return BuildingSkillBuff.Normal;
        }

        return (BuildingSkillBuff)currentUse;
    }

    /// <summary>
    /// 得到基础属性
    /// </summary>
    /// <param name="damage">damg</param>
    /// <param name="health">hp</param>
    public override void GetBaseAttribute(out int damage, out int health)
    {
        // The base sets both values to 0, and they stay 0 if the facility has no template.
        base.GetBaseAttribute(out damage, out health);
        Facility f = mTown.GetFacilityByID(mFacilityId);
        if (f.FacilityTemplate == null)
        {
            return;
        }
        health = f.FacilityTemplate.Health;
        damage = f.FacilityTemplate.Damage;

        //建筑对应的攻击
        if(
            f.FacilityTemplate.BuildType == EBuildingType.Cannon ||
            f.FacilityTemplate.BuildType == EBuildingType.BoomBarrel ||
            f.FacilityTemplate.BuildType == EBuildingType.SpikeTrap ||
            f.FacilityTemplate.BuildType == EBuildingType.Guillotine ||
            f.FacilityTemplate.BuildType == EBuildingType.CircularSaw ||
            f.FacilityTemplate.BuildType == EBuildingType.RollingStone ||
            f.FacilityTemplate.BuildType == EBuildingType.SpikeTrap

        )
        {
            // For the listed trap and cannon types, damage is the attack template's splash
            // physical damage instead of the facility's Damage.
            damage = f.FacilityTemplate.AttackTemplate.SplashPhysicalDamage;

        }
       
       
           
    }


}
