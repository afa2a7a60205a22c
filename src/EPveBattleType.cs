/// <summary>
/// Activity battles the Curtain panel starts from its "BattleType" key. The numbers differ from
/// every other code that key carries (EBattleType values and the plain numbers the callers pass).
/// </summary>
public enum EPveBattleType
{
    CastleIntrude = 29,
    ChallengeJimHard = 30,
    ChallengeWorldBoss = 31,
}
