/// <summary>
/// Phase of a touch, in the order of the engine's TouchPhase that XInput translates.
/// </summary>
public enum XTouchPase
{
    Began = 0,
    Moved = 1,
    Stationary = 2,
    Ended = 3,
    Canceled = 4,
}
