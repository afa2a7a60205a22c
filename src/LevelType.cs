/// <summary>
/// Kind of a campaign level (Type column of the level sheet).
/// </summary>
public enum LevelType
{
    PlayerAttack = 1,
    PlayerDefense = 2,
    Introduce = 3,
    Collect = 4,
    Story = 5,
    UnLock = 6,
}
