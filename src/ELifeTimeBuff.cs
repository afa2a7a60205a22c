/// <summary>
/// Timed effects a LifeTimeBuff component applies to a target.
/// </summary>
public enum ELifeTimeBuff
{
    HealthDown = 0,
    Stun = 1,
    Stop = 2,
    CanNotBeCure = 3,
    EffectShow = 4,
}
