/// <summary>
/// How the town camera moves after a drag: None, or Momentum while it glides on.
/// </summary>
public enum XTouchMoveType
{
    None = 0,
    Momentum = 1,
}
