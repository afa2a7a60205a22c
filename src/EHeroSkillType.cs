/// <summary>
/// Active hero skill kinds (Type of the skill sheet).
/// </summary>
public enum EHeroSkillType
{
    CentaurSkill = 1,
    FrankensteinSkill = 2,
    Missile = 3,
    MummySkill = 4,
    PowerGeyser = 5,
    TaurenSkill = 6,
    VampireSkill = 7,
    YetiSkill = 8,
}
