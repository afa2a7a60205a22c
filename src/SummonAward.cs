/// <summary>
/// One decoded summon reward: currency, count, hero and template.
/// </summary>
public class SummonAward
{
    public ECurrencyType mCurrencyType;

    public int mNumber;

    public EHeroType mHeroType;

    public int ItemTemplateID;
}
