/// <summary>
/// Hero kinds (Type of the monster extend sheet for heroes). Values start at 1 because
/// SkillListController keeps key 0 for "all heroes".
/// </summary>
public enum EHeroType
{
    Alien = 1,
    Azrael = 2,
    Banshee = 3,
    Boar = 4,
    Buck = 5,
    Captain = 6,
    Centaur = 7,
    Duke = 8,
    EpicMonkeyKing = 9,
    ForestElven = 10,
    Frankenstein = 11,
    GhostWarrior = 12,
    Harpy = 13,
    JungleDrummer = 14,
    Lava = 15,
    MK2 = 16,
    Medusa = 17,
    Monkey = 18,
    Mummy = 19,
    Rudolph = 20,
    Shark = 21,
    Stone = 22,
    Tauren = 23,
    Teddy = 24,
    Vampire = 25,
    WereWolf = 26,
    Wolfknight = 27,
    Yeti = 28,
}
