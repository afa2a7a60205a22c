/// <summary>
/// Kinds of hero feeding; the number goes to the Lua formulas GetHeroUpgradeCost/Exp and is the
/// feed's pending type (1 to 3 the three potions, 4 the blood stone).
/// </summary>
public enum EDevourType
{
    Normal = 1,
    Advanced = 2,
    Master = 3,
    Epic = 4,
}
