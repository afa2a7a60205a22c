/// <summary>
/// One magic bean reward entry: count, type and hide flag.
/// </summary>
public class MagicBeanGiftReward
{
    public int count;
    public int type;
    public bool hide;
}
