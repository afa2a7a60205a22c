/// <summary>
/// Kinds of world node a visit may be made to ("VisitType" of the Visit panel).
/// </summary>
public enum EWorldNodeType
{
    VILLAGE_NODE = 0,
}
