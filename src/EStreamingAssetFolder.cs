/// <summary>
/// Where a streaming asset is read from: the install (Master), Resources (Res) or the
/// downloaded copies (Temp).
/// </summary>
public enum EStreamingAssetFolder
{
    Master = 0,
    Res = 1,
    Temp = 2,
}
