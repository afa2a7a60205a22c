/// <summary>
/// Idle animation state of a monster.
/// </summary>
public enum MonsterStatus
{
    None = 0,
    Happy = 1,
    Death = 2,
    Stand = 3,
}
