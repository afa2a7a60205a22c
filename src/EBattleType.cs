/// <summary>
/// Test is 0 and None is -1, so a default-initialised field reads Test, not None.
/// </summary>
public enum EBattleType
{
	/// <summary>
	/// None sits outside the 0 to 14 range of real modes and can mark "no battle".
	/// </summary>
	None = -1,
	Online = 1,
	NpcAttack = 2,
	NpcDefense = 3,
	Replay = 4,
    NGDefense=5,
    NGAttack=6,
    CastleIntrude=7,
    DomainBattle=8,
    ChallengeJim=9,
    ChallengeHeroSam=10,
    GuildInternalChallenge=11,
	WorldBoss=12,
    AttackFriend=13, //攻打好友
    FriendRevenge=14, //好友被复仇
    /// <summary>
    /// The values below go to the Curtain and CurtainMap panels as their "BattleType". Where a caller
    /// passes a plain number for the same step, the value is that number (16 leaves a map, 18 opens the
    /// guild map); the others are numbers no other code of that key uses.
    /// </summary>
    GuildSingleBattle = 16,
    UnionActivity = 18,
    GoHome = 21,
    GuildBattle = 22,
    GuildInternalChallengeBuild = 23,
    NGBattle = 24,
    PveLevel = 25,
    VisitCity = 26,
    VisitMember = 27,
    /// <summary>
    /// Null gathers the player's army like an attack and then counts as NGAttack (Town.3).
    /// </summary>
    Null = 28,
	/// <summary>
	/// Test is listed last but its value is 0, so declaration order is not numeric order.
	/// </summary>
	Test = 0,
}
