/// <summary>
/// Result of Hero.GetEvolutionState.
/// </summary>
public enum EHeroEvolutionStateType
{
    Evolutioning = 0,
    LessLevel = 1,
    LevelMax = 2,
    Ready = 3,
    LessResource = 4,
    LessPalaceLevel = 5,
}
