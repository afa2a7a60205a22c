/// <summary>
/// Guild posts (position of the server, PositionLevel of the post sheet). A town whose player
/// is in position 1 counts for KingSlayer, so King is 1. Every value is a separate key of Guild.PositionDic.
/// </summary>
public enum EGuildPostionType
{
    King = 1,
    Lord = 2,
    Sentinel = 3,
    Squire = 4,
    Rider = 5,
    Commoner = 6,
    Leader = 7,
    Sentry = 8,
}
