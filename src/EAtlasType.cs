/// <summary>
/// 只能添加。图集枚举值用到了配置表和服务器的协议上,项目运行过程不允许更改
/// </summary>
public enum EAtlasType
{
    /// <summary>
    /// Each gray atlas is its base atlas plus 100: NGUI 1 pairs with NGUIGray 101, and Googleplay 8
    /// pairs with GoogleplayGray 108.
    /// </summary>
    NGUI = 1,
    NGUIGray = 101,
    NGUI2 = 2,
    NGUI2Gray=102,
    NGUI3 =3,
    NGUI3Gray = 103,
    NGUIBig =4,
    NGUIBigGray=104,
    NGUIBig2 = 5,
    NGUIBig2Gray=105,
    NGUIBig3 = 6,
    NGUIBig3Gray=106,
    NGUIBig4 = 7,
    NGUIBig4Gray = 107,
    Googleplay=8,
    GoogleplayGray=108,
    SkillIcon=9,
    SkillIconGray=109,
    NGUIFacility=10,
    NGUIFacilityGray=110,
    /// <summary>
    /// NGUIGuild and Hero declare no gray partner.
    /// </summary>
    NGUIGuild= 11,
    Hero = 12,
}
