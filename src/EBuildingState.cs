public enum EBuildingState
{
    /// <summary>
    /// Values start at 1, so default(EBuildingState) is 0 and names no state.
    /// </summary>
    Free = 1,
    Work = 2,
    Upgrade = 3,
    Destroyed = 4,
}
