/// <summary>
/// Plain data for a guild tech upgrade outcome: gains, reward, and the top contributor's details.
/// </summary>
public class GuildTechUpgradeResult
{
    public GuildTech GuildTech;
    public int GetContribute;
    public ECurrencyType RewardType;
    public int RewardValue;
    public string TopName;
    public int TopContribute;
    public int ContributeResCount;
    public int MyCountryID;
    public int TopCountryID;
}
