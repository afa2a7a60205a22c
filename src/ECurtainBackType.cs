/// <summary>
/// Where the CurtainMap panel goes back to ("BackType"). The callers pass 1 for home, 2 for the
/// world map and 3 for the domain as plain numbers; the guild single battle map comes next.
/// </summary>
public enum ECurtainBackType
{
    GuildSingleBattle = 4,
}
