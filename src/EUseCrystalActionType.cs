/// <summary>
/// "Action" of a WindowUseCrystal purchase, recorded with the resource bought. The callers
/// pass 1 and 3 as plain numbers; EAchievementTaskType.PurchaseResource is 2.
/// </summary>
public enum EUseCrystalActionType
{
    GuildJoin = 4,
}
