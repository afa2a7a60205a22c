/// <summary>
/// Activity buffs ActivityBuff.GetBuffValue returns.
/// </summary>
public enum EPlayerBuffType
{
    ResourceAddition = 0,
    TimeCistDiscount = 1,
    HeroExpAddCount = 2,
    MonsterBuildAddition = 3,
    HeroExpBuff = 4,
    PortalEnergyBuff = 5,
    DevourExpBuff = 6,
    CrystalPackageBuff = 7,
}
