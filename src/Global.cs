/// <summary>
/// Values sent to the server in place of a real 0 in a changed field (SCTOWN), since a 0 field is
/// not written at all.
/// </summary>
public class Global
{
    public const short ErrorMin16 = short.MinValue;

    public const int ErrorMin32 = int.MinValue;
}
