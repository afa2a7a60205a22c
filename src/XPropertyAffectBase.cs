/// <summary>
/// What an XPropertyIncrement is reckoned from. Nothing in the code reads a value of it yet.
/// </summary>
public enum XPropertyAffectBase
{
}
