/// <summary>
/// Login steps GameWorld.SetLoginLog records.
/// </summary>
public enum ELoginState
{
    /// <summary>
    /// Values are explicit, so each step keeps its number when members are added or reordered.
    /// </summary>
    CreateConnect = 0,
    HttpCheckVersion = 1,
    CheckUpdateFile = 2,
    UpdateFile = 3,
    InitAccount = 4,
    LoginAccount_autoLogin = 5,
    LoginAccount_quickLogin_bind = 6,
    LoginAccount_loginChannel = 7,
    LoginAccount_loginGuest = 8,
}
