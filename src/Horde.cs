/*
 * Horde overrides every load, construct and FixedUpdate hook with an empty body, so it reads
 * nothing from server data and does nothing per frame. Its only behaviour is picking the menu
 * panels from the building state.
 */
using System.Collections.Generic;

/// <summary>
/// 部落. The building keeps no record of its own; level and state come from the Building base.
/// </summary>
public class Horde : Building
{
    public override void LoadBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    public override void ConstructBuildingInfo(Sproto.SprotoTypeBase info)
    {
    }

    public override void LoadBuildingInfo(FacilityInformation information)
    {
    }

    public override void ConstructBuildingInfo(FacilityInformation information)
    {
    }

    /// <summary>
    /// Info always comes first. Free or Work adds Upgrade only when UpdateTo is above 0, and
    /// Upgrade adds cancel and finish-now instead. Any other state shows Info alone; for example,
    /// Work with UpdateTo 0 gives [Info].
    /// </summary>
    public override List<EUIPanelBuildFunction> GetShowPanels()
    {
        List<EUIPanelBuildFunction> list = new List<EUIPanelBuildFunction>();
        list.Add(EUIPanelBuildFunction.Info);
        switch (BuildingState)
        {
            case EBuildingState.Free:
            case EBuildingState.Work:
                if (FacilityTemplate.UpdateTo > 0)
                {
                    list.Add(EUIPanelBuildFunction.Upgrade);
                }
                break;
            case EBuildingState.Upgrade:
                list.Add(EUIPanelBuildFunction.UpgradeCancel);
                list.Add(EUIPanelBuildFunction.UpgradeFinishNow);
                break;
        }
        return list;
    }

    public override void FixedUpdate(float elapsed)
    {
    }
}
