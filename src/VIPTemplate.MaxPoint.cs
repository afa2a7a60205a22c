/// <summary>
/// VIPTemplate's highest tier.
/// </summary>
public partial class VIPTemplate
{
    /// <summary>
    /// The VIP points of the highest tier: past it no more points are added. 0 with no tiers.
    /// </summary>
    public static int GetTemplateMaxVIPPoint()
    {
        int max = 0;
        foreach (VIPTemplate template in msTemplates.Values)
        {
            if (template.VIPPoint > max)
            {
                max = template.VIPPoint;
            }
        }
        return max;
    }
}
