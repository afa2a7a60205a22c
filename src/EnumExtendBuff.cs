/// <summary>
/// Effect a BufferExtend component shows.
/// </summary>
public enum EnumExtendBuff
{
    Resume = 0,
    Immortal = 1,
    Hit = 2,
}
