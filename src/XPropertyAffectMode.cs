/// <summary>
/// How an XPropertyIncrement's Value is applied. Nothing in the code reads a value of it yet.
/// </summary>
public enum XPropertyAffectMode
{
}
