/// <summary>
/// Plain record of one player's application to join a guild.
/// </summary>
public class GuildApply
{
	public int PlayerId;

	public string PlayerName;

	public int PlayerLevel;

	public int Medal;

	public int ApplyTime;

	public int CountryFlag;
}
