/// <summary>
/// Scene nodes GameWorld.SetNode puts objects under.
/// </summary>
public enum EGameWorldNode
{
    Town = 0,
    Monster = 1,
}
