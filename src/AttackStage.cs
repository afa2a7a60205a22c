/// <summary>
/// Stages an attack object passes through; GoToStage sets the stage and the attack classes
/// test it. None is 0, the stage a new or finished attack is in.
/// </summary>
public enum AttackStage
{
    None = 0,
    BeforeReady = 1,
    Ready = 2,
    BeforeFly = 3,
    Fly = 4,
    BeforeHit = 5,
    Hit = 6,
    BeforeEnd = 7,
    End = 8,
}
