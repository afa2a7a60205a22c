/// <summary>
/// Replay speed; the value is the factor on game time.
/// </summary>
public enum SpeedEnum
{
    Normal = 1,
    Double = 2,
}
