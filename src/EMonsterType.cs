/// <summary>
/// Monster kinds (Type of the monster sheets, troop_type of the server). Town.GetMonsterArmyTotal reads
/// the types as 1 to the number of names, so the values run from 1 with no gaps.
/// </summary>
public enum EMonsterType
{
    Orc = 1,
    Gnoll = 2,
    Goblin = 3,
    Grizzly = 4,
    Pumpkin = 5,
    Bat = 6,
    FerventWizard = 7,
    Shaman = 8,
    Ghost = 9,
    FlyBoom = 10,
    Skeleton = 11,
    Present = 12,
    MokeySummon = 13,
    MokeyKingSummon = 14,
}
