/// <summary>
/// Achievements; the saved text stores the number ("type,point,level").
/// </summary>
public enum EAchievementType
{
    AttackMaster = 1,
    BetterBetter = 2,
    Breaker = 3,
    Carnivore = 4,
    DefendHonour = 5,
    FindPartner = 6,
    GoldHidden = 7,
    GoldRusher = 8,
    MedalCollector = 9,
    TaskMaster = 10,
    KingSlayer = 11,
    KillThemAll = 12,
    CityOfSky = 13,
    GreedyCaves = 14,
}
