/// <summary>
/// Kinds of special effect; EffectControl limits how many of each may exist at once. Normal is
/// always allowed.
/// </summary>
public enum EEffectType
{
    Normal = 0,
    FacilityBeenHit = 1,
    MonsterBeenHit = 2,
    MonsterBlood = 3,
    MonsterRoar = 4,
    MonsterKnifeLight = 5,
    MonsterAttack = 6,
    FacilityAttack = 7,
}
