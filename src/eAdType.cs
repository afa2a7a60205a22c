/// <summary>
/// What a rewarded video gives: the free crystals or the free energy (the same numbers as the
/// server's video_ads keys and the ADType column of VideoADsTemplate).
/// </summary>
public enum eAdType
{
    Get_Crystal = 1,
    Get_Energy = 2,
}
