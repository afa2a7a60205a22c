/// <summary>
/// State of an ornament in the theme shop.
/// </summary>
public enum EOrnamentState
{
    Equipped = 0,
    Locked = 1,
    UnEquipped = 2,
    Festival = 3,
    Unlock = 4,
}
