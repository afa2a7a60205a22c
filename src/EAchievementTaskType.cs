/// <summary>
/// Purchase records. PurchaseCrystalNumber is passed as the int reason number of
/// Town.ReductResources and PurchaseResource as the int "Action" of a crystal purchase, so both are
/// int constants.
/// </summary>
public static class EAchievementTaskType
{
    public const int PurchaseCrystalNumber = 1;
    public const int PurchaseResource = 2;
}
