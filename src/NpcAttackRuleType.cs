/// <summary>
/// Rule of a PlayerAttack level, the first number of a rule in the level's rules text.
/// </summary>
public enum NpcAttackRuleType
{
    NumberMax = 1,
    NoMagic = 2,
    NoHero = 3,
    NoMonster = 4,
}
