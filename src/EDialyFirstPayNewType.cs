/// <summary>
/// "type" of the FirstPay panel: 1 is the first-pay package, 2 the level package.
/// </summary>
public enum EDialyFirstPayNewType
{
    LevelUp = 2,
}
