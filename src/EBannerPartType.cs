/// <summary>
/// Index into a guild's BannerArr: background image and colour, icon image and colour.
/// </summary>
public enum EBannerPartType
{
    BackArea = 0,
    BackColor = 1,
    IconArea = 2,
    IconColor = 3,
}
