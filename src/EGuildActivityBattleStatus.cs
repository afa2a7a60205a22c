/// <summary>
/// AttackStatus of a town in the guild war: 0 may be attacked, 1 is taken.
/// </summary>
public enum EGuildActivityBattleStatus
{
    AttackEnable = 0,
}
