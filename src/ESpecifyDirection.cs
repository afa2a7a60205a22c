/// <summary>
/// Push or flight direction; parsed by name from the SpecifyDirection attack parameter.
/// </summary>
public enum ESpecifyDirection
{
    None = 0,
    LeftHand = 1,
    RightHand = 2,
    Horizontal = 3,
    Vertical = 4,
}
