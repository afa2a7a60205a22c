/// <summary>
/// Click on a shield in the shop.
/// </summary>
public delegate void OnClickShieldIcon(ShopShieldIcon icon);
