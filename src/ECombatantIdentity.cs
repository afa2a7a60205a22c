/// <summary>
/// Monster kinds (Type of the monster sheet) of the siege troops: a plain troop and a hero.
/// Monster.Create gives every other kind the colour of a normal unit. No EMonsterType has these
/// numbers.
/// </summary>
public enum ECombatantIdentity
{
    MonsterArmy = 100,
    MonsterHero = 101,
}
