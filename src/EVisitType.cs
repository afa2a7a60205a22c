/// <summary>
/// "VisitType" of a visit through the Curtain: 1 is a member of my own guild.
/// </summary>
public enum EVisitType
{
    VisitGuildMember = 1,
}
