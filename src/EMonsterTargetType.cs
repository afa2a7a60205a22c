/// <summary>
/// Target groups of the TargetType column as MonsterTemplate.TargetTypeKey names them; numbered
/// like AttackTargetGroup, which AIAgent casts the same column to.
/// </summary>
public enum EMonsterTargetType
{
    All = 0,
    GroundAndAir = 1,
    Ground = 2,
    Air = 3,
    FriendlyAll = 4,
    FriendlyGround = 5,
    FriendlyAir = 6,
}
