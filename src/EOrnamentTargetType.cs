/// <summary>
/// What an ornament decorates (OrnamentTargetTypeID): the castle or the background.
/// </summary>
public enum EOrnamentTargetType
{
    Castle = 1,
    Build = 2,
}
