/// <summary>
/// State of the domain battle (status of the server).
/// </summary>
public enum EDomainBattleState
{
    Close = 0,
    Combating = 1,
    CoolDown = 2,
    Ready = 3,
    Waiting = 4,
    ActivityEnding = 5,
}
