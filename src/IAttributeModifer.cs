/// <summary>
/// A buff on a battle unit (TarBuff): what it changes, read by AttributeModiferMgr, which skips
/// it once IsExpire is true.
/// </summary>
public interface IAttributeModifer
{
    BuffTemplate Template { get; }

    bool IsExpire { get; }

    float SpeedAlter { get; }

    float SkillHelth { get; }

    float SkillDamage { get; }

    float SkillCoolDownTime { get; }

    float SkillExperience { get; }

    float SkillSplashRange { get; }

    float SkillSplashDamagePercent { get; }

    float SkillExistTime { get; }

    int SkillMonsterNum { get; }

    float SkillGlodAdd { get; }

    float SkillMeatAdd { get; }

    float SkillResourceAdd { get; }

    string SkillCrystalInfo { get; }

    string SkillBlood1Info { get; }

    string SkillBlood2Info { get; }

    string SkillBlood3Info { get; }

    string SkillBlood4Info { get; }

    float SkillDropRate { get; }

    int SkillMaxMana { get; }

    string SkillMana { get; }

    float TechIntervalAttack { get; }
}
