/// <summary>
/// "Type" of the WindowTwoButton panel; 7 is the confirm text for buying a worker.
/// </summary>
public enum ENotificationType
{
    BuyWorder = 7,
}
