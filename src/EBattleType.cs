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
	/// Test is listed last but its value is 0, so declaration order is not numeric order.
	/// </summary>
	Test = 0,
}
