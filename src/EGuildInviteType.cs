/// <summary>
/// How a guild takes members (ivite_type of the server, Id of the setting toggles).
/// </summary>
public enum EGuildInviteType
{
    Open = 1,
    Apply = 2,
}
