/// <summary>
/// 是哪种待机界面
/// </summary>
public enum EBattlePrepareType
{
    /// <summary>
    /// Members have no explicit values, so they number 0 to 3 in order; inserting a member shifts
    /// every later value.
    /// </summary>
    Base,
    Train,
    HeroThrone,
    Magic
}
