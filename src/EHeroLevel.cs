/// <summary>
/// Hero levels used as keys of MonsterTemplate.HeroDic's inner dictionary, which is keyed by the int
/// level, so the levels are int constants.
/// </summary>
public static class EHeroLevel
{
    public const int One = 1;
}
