public enum EBuildingState
{
    /// <summary>
    /// Default is 0, default(EBuildingState); server state 0 loads as Free (InitBuildingState) and
    /// BuildingUpdate treats Default as Free.
    /// </summary>
    Default = 0,
    Free = 1,
    Work = 2,
    Upgrade = 3,
    Destroyed = 4,
}
