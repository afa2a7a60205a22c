/// <summary>
/// Interface languages. The number names the localization file (Localization_<n>.txt) and is
/// saved in LocalSaved.Language, where 0 means none chosen yet, so the languages start at 1.
/// </summary>
public enum LanguageType
{
    English = 1,
    Dutch = 2,
    Spanish = 3,
    Russian = 4,
    Chinese = 5,
    Chinese_Taiwan = 6,
    Chinese_Hongkong = 7,
    French = 8,
    German = 9,
    Italian = 10,
    Portuguese = 11,
    Turkey = 12,
    Japanese = 13,
    Korean = 14,
    Thai = 15,
}
