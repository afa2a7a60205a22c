/// <summary>
/// Kind of a streaming asset; XFile maps each to its folder.
/// </summary>
public enum EStreamingAssetType
{
    Lua = 0,
    Datasheet = 1,
    AssetBundle = 2,
    LocalizationText = 3,
}
