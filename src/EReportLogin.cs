/// <summary>
/// Login steps MCLog reports, as their number.
/// </summary>
public enum EReportLogin
{
    LoginStart = 1,
    GetNotice = 2,
    GetConfigJson = 3,
    GetCheckUpFile = 4,
    ConnGate = 5,
    GetImsdkLogin = 6,
    GetRoleLogin = 7,
    LoginEnd = 8,
    LoadGuild = 9,
    GuildHelpUpgrade = 10,
    GuildPVP = 11,
}
