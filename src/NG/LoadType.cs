namespace NG
{
    /// <summary>
    /// What triggers a group of tutorial steps (LoadNode.LoadType).
    /// </summary>
    public enum LoadType
    {
        PalaceLevel = 0,
        FinishPve = 1,
    }
}
