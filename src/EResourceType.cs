/// <summary>
/// Resource slots of a facility in the saved town text: resource 1 gold, resource 2 meat.
/// </summary>
public enum EResourceType
{
    Gold = 1,
    Meat = 2,
}
