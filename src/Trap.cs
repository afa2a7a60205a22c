/*
 * Trap building whose four load and construct hooks do nothing. Its panels list Info plus actions
 * based on its state. FixedUpdate gives autoballista and swinging-mace traps a rotation component
 * while the main menu is open in the player's own town, and removes it when the conditions lapse.
 */
using System.Collections.Generic;
using UnityEngine;

public class Trap : Building
{

    public override void LoadBuildingInfo(Sproto.SprotoTypeBase info)
    {
        return;
    }

    public override void ConstructBuildingInfo(Sproto.SprotoTypeBase info)
    {
        return;
    }

    /// <summary>
    /// 加载建筑信息（新的表现方式建筑）
    /// </summary>
    /// <param name="information">建筑信息</param>
    public override void LoadBuildingInfo(FacilityInformation information)
    {
        return;
    }

    /// <summary>
    /// 设置建筑信息（新的表现方式建筑）
    /// </summary>
    /// <param name="information">建筑信息</param>
    public override void ConstructBuildingInfo(FacilityInformation information)
    {
        return;
    }

    public override List<EUIPanelBuildFunction> GetShowPanels()
    {
        List<EUIPanelBuildFunction> list = new List<EUIPanelBuildFunction>();

        list.Add(EUIPanelBuildFunction.Info);

        // Free and Work share one branch; Destroyed and unknown states add nothing after Info.
        switch (BuildingState)
        {
            case EBuildingState.Free:
            case EBuildingState.Work:
                // Upgrade is offered only when the template names a next level.
                if (FacilityTemplate.UpdateTo > 0)
                {
                    list.Add(EUIPanelBuildFunction.Upgrade);
                }

                // Tech appears only when this build type has a tech entry and the palace has
                // reached the view-start level; e.g. a target of 5 with palace level 4 shows no
                // Tech.
                int targetLevel = GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.Tech);

                if (TechTemplate.BuildingTypesDic.ContainsKey(FacilityTemplate.BuildType)
                    && mTown.PalaceLevel >= targetLevel)
                {
                    list.Add(EUIPanelBuildFunction.Tech);
                }

                break;
            case EBuildingState.Upgrade:
                list.Add(EUIPanelBuildFunction.UpgradeCancel);
                list.Add(EUIPanelBuildFunction.UpgradeFinishNow);
                break;
            case EBuildingState.Destroyed:
                break;
            default:
                break;
        }

        return list;
    }

    private AutoballistaRotate autoballistaRotate;
    public override void FixedUpdate(float elapsed)
    {
        // The component is removed when the main menu is closed, the object is missing or the trap
        // is upgrading.
        if (!GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu) || GameObject == null ||
       BuildingState == EBuildingState.Upgrade)
        {
            if (autoballistaRotate != null)
            {
                Object.Destroy(autoballistaRotate);
                autoballistaRotate = null;
            }
        }
        else if (FacilityTemplate.BuildType == EBuildingType.Autoballista
            || FacilityTemplate.BuildType == EBuildingType.SwingingMace)
        {
            // It is added only once and only in the player's town; a component that already exists
            // is not removed just because the town differs.
            if (autoballistaRotate == null && mTown == GameApp.GameWorld.PlayerTown)
            {
                autoballistaRotate = GameObject.AddComponent<AutoballistaRotate>();
                autoballistaRotate.Init(FacilityTemplate.BuildType);
            }
        }
    }

}
