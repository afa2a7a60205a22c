/// <summary>
/// Building tech types (TechTemplate.TechType cast to this). A tech type is 2000 + 10 x the
/// EBuildingType of its building + the tech number 1 to 3, which TechModelBuffShow reads as type % 10;
/// the beam techs 2201 and 2203 that RayContiniousAttakAI tests are SwingingMace (Zuma) techs.
/// Normal (0) is the default tech.
/// </summary>
public enum BuildingSkillBuff
{
    Normal = 0,
    MagicRoom_MoreBullet = 2091,
    MagicRoom_HeadShoot = 2092,
    MagicRoom_StunTarget = 2093,
    Door_Counterattack = 2141,
    Door_DeathDamage = 2142,
    Arrow_SlowDownTarget = 2151,
    Arrow_LineAttack = 2152,
    Cannon_MoreBullet = 2161,
    Cannon_ReduceMinRange = 2162,
    Cannon_LockTarget = 2163,
    TarTrap_StunTarget = 2191,
    TarTrap_ContinueDamage = 2192,
    TarTrap_TargetDull = 2193,
    Zuma_LightArrow = 2201,
    Zuma_Strong = 2202,
    Knife_HpPercentDamage = 2211,
    Knife_LoseHpDamage = 2212,
    Knife_StunTarget = 2213,
    Boom_StunTarget = 2251,
    Boom_DamageRangeUp = 2252,
    Boom_MoveTarget = 2253,
    RollingStone_Frozen = 2291,
    RollingStone_Fire = 2292,
    RollingStone_Kill = 2293,
}
