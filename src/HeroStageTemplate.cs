/// <summary>
/// One row of the hero stage table (ClientConfig.dat GetTableHeroStage), filled field by field
/// through XTable.ToObject, keyed by EHeroStage in CommonSettings.HeroStages.
/// </summary>
public class HeroStageTemplate
{
    /// <summary>
    /// Hero pieces given back when a hero of this stage is got again while already owned.
    /// </summary>
    public int RebateHeroPiece;
}
