/// <summary>
/// Values of Hero.mState, an int: 0 is ready (the code tests mState == 0 for "not resting"), 1
/// resting.
/// </summary>
public static class EHeroState
{
    public const int Default = 0;
    public const int Rest = 1;
}
