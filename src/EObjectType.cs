/// <summary>
/// What a tech or buff applies to (ObjectTypeId column of the tech sheet).
/// </summary>
public enum EObjectType
{
    Building = 1,
    Monster = 2,
    Hero = 3,
}
