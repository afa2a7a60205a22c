/// <summary>
/// One player's challenge ranking entry: score, rates and battle count.
/// </summary>
public class GuildInternalChallengeRankInfo
{
    public int playerId;

    public int score;

    public int defenceRate;

    public int attackRate;

    public int battleCount;
}
