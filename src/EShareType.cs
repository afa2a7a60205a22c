/// <summary>
/// Share kinds (Type of the social share sheet).
/// </summary>
public enum EShareType
{
    Champion = 1,
    ColletLevel = 2,
    FindHeroStory = 3,
    FindStory = 4,
    GetAchievements = 5,
    HeroEvolutionFinish = 6,
    HeroRecruit = 7,
    PVEAttack = 8,
    PVEDefense = 9,
    PVPBattle = 10,
    PalaceUpgrade = 11,
}
