/// <summary>
/// Plain record of one guild member's profile, position, medals, contribution and boss score.
/// </summary>
public class GuildMember
{
	public int PlayerId;

	public string PlayerName;

	public int PlayerLevel;

	public EGuildPostionType PositionType;

	public int Medal;

	public int Contribute;

	public int LastLoginTime;

	public int CountryFlag;

	public int BossScore;
}
