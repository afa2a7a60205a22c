/// <summary>
/// Which units an AI may target. AIAgent casts the TargetType column to it, the same column
/// EMonsterTargetType names, so both enums number the groups alike (All, both sides of enemies,
/// ground enemies, air enemies, then the same three for the own side).
/// </summary>
public enum AttackTargetGroup
{
    All = 0,
    EnemyAll = 1,
    EnemyLand = 2,
    EnemyAir = 3,
    OwnAll = 4,
    OwnLand = 5,
    OwnAir = 6,
}
