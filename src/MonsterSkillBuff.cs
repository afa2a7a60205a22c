/// <summary>
/// Monster tech types (TechTemplate.TechType cast to this). A tech type is 1000 + 10 x the
/// EMonsterType of its monster + the tech number 1 to 3, as Tech.IsBiggerTech (1012, 1062) and
/// IsFreeCountTech (1033) count them. Normal (0) is the default tech.
/// </summary>
public enum MonsterSkillBuff
{
    Normal = 0,
    Orc_DamageUp = 1011,
    Gnoll_DefenseUp = 1021,
    Gnoll_DoubleArrow = 1022,
    Goblin_SpeedEffectDown = 1031,
    Goblin_IncreaseResBuildingDamage = 1032,
    Bear_Counterattack = 1041,
    Bear_IngoreSpring = 1042,
    PumpkinJack_IngoreDoor = 1051,
    PumpkinJack_DamageRangeUp = 1052,
    Bat_ProblityMis = 1061,
    Witch_BallAttack = 1071,
    Witch_RangeDamage = 1072,
    Witch_Shield = 1073,
    Shaman_NoRangeTreatment = 1081,
    Shaman_ProblityCreatMonster = 1082,
    Ghost_CrossDoor = 1091,
    Ghost_ProblityMis = 1092,
    Ghost_ReCreatSelf = 1093,
}
