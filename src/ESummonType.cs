/// <summary>
/// Hero summon portals; HeroSystem numbers them 1 to 4.
/// </summary>
public enum ESummonType
{
    Normal = 1,
    Higher = 2,
    Master = 3,
    Activity = 4,
}
