/// <summary>
/// State of a sign-in reward icon.
/// </summary>
public enum IconState
{
    Geted = 0,
    GetAble = 1,
    UnGetAble = 2,
}
