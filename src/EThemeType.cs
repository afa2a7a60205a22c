/// <summary>
/// Festival themes (activity_theme of the server, TemeTypeID of the ornament sheet). Normal is no
/// theme.
/// </summary>
public enum EThemeType
{
    Normal = 0,
    AnyTime = 1,
    SpringFestival = 2,
    Christmas = 3,
    Summer = 4,
    MidAutumn = 5,
    Halloween = 6,
}
