/// <summary>
/// Guild techs (Type of the guild tech sheet, tech_type of the server).
/// </summary>
public enum EGuildTechType
{
    MemberNumber = 1,
    LordNumber = 2,
    SentinelNumber = 3,
    SquireNumber = 4,
    BloodMine = 5,
}
