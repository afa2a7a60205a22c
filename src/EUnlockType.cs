/// <summary>
/// How an ornament is unlocked, the UnlockTypeID column; the code names none, it only casts the
/// column.
/// </summary>
public enum EUnlockType
{
}
