/// <summary>
/// Rule of a PlayerDefense level, the second number of a rule ("time,type,values") in the
/// level's rules text.
/// </summary>
public enum NpcDefenseRuleType
{
    NoMagic = 1,
    NoHero = 2,
    ReleaseMagic = 3,
    SendMagic = 4,
    SendMonster = 5,
    SendStart = 6,
}
