/*
 * Magic bean building: its panels follow MagicBeanSystem's state, its timer comes from the town
 * message, and its model comes from an ExtendFacilityTemplate chosen by bean level. SetPosition,
 * SaveLocation, FixedUpdate and the FacilityInformation hooks are emptied, so grid placement and
 * per-frame work do nothing here. CreateBean builds the object, and CheckModel rebuilds it when
 * the level's model path changes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 魔法豆建筑
/// </summary>
public class MagicBeanBuilding : Building
{
    public ExtendFacilityTemplate ExtendFacilityTemplate;

    /// <summary>
    /// The model path CreateBean last used, compared by CheckModel.
    /// </summary>
    private string mModelPath = string.Empty;

    public override List<EUIPanelBuildFunction> GetShowPanels()
    {
        MagicBeanSystem system = GameApp.MagicBeanSystem;
        List<EUIPanelBuildFunction> list = new List<EUIPanelBuildFunction>();
        // ReadyWater gives Water; ReadyHunt gives Water and Hunt; OnlyHunt gives Hunt; Hunting
        // gives HuntFinishNow; Hunted gives Harvest. Any other state gives an empty list, not
        // null.
        switch (system.GetState())
        {
            case MagicBeanSystem.BeanState.ReadyWater:
                list.Add(EUIPanelBuildFunction.Water);
                break;
            case MagicBeanSystem.BeanState.ReadyHunt:
                list.Add(EUIPanelBuildFunction.Water);
                list.Add(EUIPanelBuildFunction.Hunt);
                break;
            case MagicBeanSystem.BeanState.OnlyHunt:
                list.Add(EUIPanelBuildFunction.Hunt);
                break;
            case MagicBeanSystem.BeanState.Hunting:
                list.Add(EUIPanelBuildFunction.HuntFinishNow);
                break;
            case MagicBeanSystem.BeanState.Hunted:
                list.Add(EUIPanelBuildFunction.Harvest);
                break;
            default:
                break;
        }

        return list;
    }

    public override void LoadBuildingInfo(Sproto.SprotoTypeBase info)
    {
        SprotoType.town.Town town = info as SprotoType.town.Town;
        SprotoType.town.MagicBean bean = town.buildings.magic_bean;
        if (bean == null)
        {
            return;
        }
        FacilityId = (int)bean.bid;
        ExtendFacilityTemplate = GameApp.MagicBeanSystem.GetTemplate((int)bean.level);
        //设施的模板放置固定值便于操作
        FacilityTemplate = FacilityTemplate.GetTemplateFromLevelAndType(EBuildingType.MagicBean, 0);

        // For the task matching the bean, the start time is the end time minus the task duration;
        // e.g. end 1000 and duration 300 give a start of 700. The building is queued with the
        // town's upgrades only while the end time is still in the future.
        if (town.profile.HasMagic_bean_tasks && town.profile.magic_bean_tasks != null)
        {
            foreach (SprotoType.stat.MagicBeanTask m in town.profile.magic_bean_tasks)
            {
                if (m.task_id == bean.task_id)
                {
                    UpgradeTime = (int)m.task_time;
                    UpgradeStartTime = (int)bean.task_end_ts - UpgradeTime;
                    if (bean.task_end_ts > GameApp.GameSystemTime)
                    {
                        mTown.AddUpGradeBuilding(this);
                    }
                }
            }
        }
    }

    public override void SetPosition(Vector3 position)
    {
    }
    public override void ConstructBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    public override void LoadBuildingInfo(FacilityInformation information)
    {
    }

    public override void FixedUpdate(float elapsed)
    {
    }

    public override void ConstructBuildingInfo(FacilityInformation information)
    {
    }

    //魔法豆特殊处理
    public override int GetFinishUpgradeLeftTime()
    {
        // E.g. UpgradeTime 300, start 700 and now 1050 give -50. In the player's own town, any
        // call at or below zero triggers FinishMagicBeanHunt, on each such call.
        int time = UpgradeTime - (GameApp.GameSystemTime - UpgradeStartTime);
        if (time <= 0 && GameApp.GameWorld.IsPlayersTown)
        {
            GameApp.MagicBeanSystem.FinishMagicBeanHunt();
        }
        return time;
    }

    //特殊处理
    public override Vector3 GetFacilityCenterPostion()
    {
        // Uses the root position with no RootPoint or tile offset.
        return GameObject.transform.position;
    }


    public void CreateBean()
    {
        if (ExtendFacilityTemplate == null)
        {
            return;
        }

        GameObject = GameApp.InstantiatePrefab(ExtendFacilityTemplate.Model);
        mModelPath = ExtendFacilityTemplate.Model;
        GameObject.name = "MagicBean";
        GameObject.layer = LayerMask.NameToLayer("Bean");
        GameApp.GameWorld.SetNode(GameObject, EGameWorldNode.Town);
        mTown.AddFacilityGameObjects(this);
    }

    public override void SaveLocation(FacilityLocation location)
    {
    }

    /// <summary>
    /// 检测当前豆子模型
    /// </summary>
    public void CheckModel()
    {
        // On a model change, the selection shader is restored before the object is destroyed and
        // applied again to the new one, so the highlight follows the bean.
        if (GameObject != null)
        {
            if (mModelPath != ExtendFacilityTemplate.Model)
            {
                GameApp.GameGui.BackChoiseFacilityShader();
                Object.Destroy(GameObject);
                CreateBean();
                GameApp.GameGui.SaveChoiseFacilityShader(this);
            }
        }
    }
}
