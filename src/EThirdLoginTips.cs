/// <summary>
/// Text of the WindowLoginTips panel ("Res"); the name is the localization key.
/// </summary>
public enum EThirdLoginTips
{
    BindNotice_WithName = 0,
}
