/// <summary>
/// Hero stage, the HeroStage column (1 to 3) cast for CommonSettings.HeroStages; the code names no
/// stage, it only casts the column.
/// </summary>
public enum EHeroStage
{
}
