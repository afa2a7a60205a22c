/// <summary>
/// Currencies and reward types (sheet currency columns, reward type of the server). Gold 3, Meat 4
/// and Medal 14 are the StorageResources task units; 16 marks a hero reward (DailyCheckIn7Controller).
/// Numbers above 10000 are item ids, not currencies.
/// </summary>
public enum ECurrencyType
{
    Invalid = 0,
    Crystal = 1,
    PlayerExp = 2,
    Gold = 3,
    Meat = 4,
    Point = 5,
    Blood1 = 6,
    Blood2 = 7,
    Blood3 = 8,
    Blood4 = 9,
    Spirit = 10,
    Heart = 11,
    HeroExp = 12,
    HeroPiece = 13,
    Medal = 14,
    Building = 15,
    Hero = 16,
    SpeederBuilding1 = 17,
    SpeederBuilding2 = 18,
    SpeederBuilding3 = 19,
    VIP_Times = 20,
    VIP_Point = 21,
    Activity_Point = 22,
    Item = 23,
    ItemNew = 24,
    SummonKey_1 = 25,
    SummonKey_2 = 26,
    SummonKey_3 = 27,
    HeroExpPotion_1 = 28,
    HeroExpPotion_2 = 29,
    HeroExpPotion_3 = 30,
    WhiteIronMineral = 31,
    WhiteIronIngot = 32,
    BlackStoneMineral = 33,
    BlackStoneIngot = 34,
    USD = 35,
}
