/// <summary>
/// Game tip keys; the name is the key passed to GameApp.GetGameTip.
/// </summary>
public enum EGameTip
{
    Level = 0,
    Upgrading = 1,
}
