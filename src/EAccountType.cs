/// <summary>
/// Lists account kinds; None is -1, so the enum's default value 0 is Local, not None.
/// </summary>
public enum EAccountType
{
    None = -1,
    Local = 0,
    Facebook = 1,
    GooglePlay = 2,
    GameCenter = 3,
}
