/// <summary>
/// Shop tabs (Type of the shop sheet, "ShopType" of the Shop panel).
/// </summary>
public enum EShopType
{
    Crystal = 1,
    Blood = 2,
    Heart = 3,
    Shield = 4,
    Resource = 5,
}
