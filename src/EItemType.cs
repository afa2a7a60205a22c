/// <summary>
/// Item kinds (CTypeID of the client item sheet).
/// </summary>
public enum EItemType
{
    Resource = 1,
    Consumable = 2,
    Hero = 3,
    Building = 4,
    Ornament = 5,
    Equipment = 6,
    HeroCard = 7,
    Goods = 8,
}
