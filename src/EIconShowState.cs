/// <summary>
/// Features whose icon shows from a palace level on (GameWorld.GetViewStartPalaceLevel).
/// </summary>
public enum EIconShowState
{
    BlackMarketIcon = 0,
    ChatIcon = 1,
    DragonLair = 2,
    GuildIcon = 3,
    MagicBean = 4,
    Sign7Day = 5,
    Tech = 6,
    WorldBoss = 7,
}
