/// <summary>
/// Main attribute of a hero (HeroAttributeType column of the monster extend sheet).
/// </summary>
public enum EHeroAttributeType
{
    Attack = 1,
    Blood = 2,
}
