/// <summary>
/// Facing names compared with MovementAgent.orientation, so they are values of
/// MovementAgent.Orientation.
/// </summary>
public static class OrientationState
{
    public const MovementAgent.Orientation Left = MovementAgent.Orientation.Left;
}
