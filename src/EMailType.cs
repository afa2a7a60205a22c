/// <summary>
/// Kind of a battle mail. The server's attack log marks a defense record with type 1; the saved
/// mail text stores the number.
/// </summary>
public enum EMailType
{
    Defense = 1,
    Attack = 2,
}
