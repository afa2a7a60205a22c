/// <summary>
/// 聊天类型
/// </summary>
public enum EChatType
{
    /// <summary>
    /// 世界聊天
    /// </summary>
    WorldChat = 1,
    /// <summary>
    /// 公会聊天
    /// </summary>
    GuildChat = 2,
    /// <summary>
    /// 语言聊天
    /// </summary>
    LangueChat = 3
}
