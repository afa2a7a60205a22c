/// <summary>
/// Whether a formation can be used (FormationSystem.UseFormationState).
/// </summary>
public enum FormationUseState
{
    Yes = 0,
    Uncomplete = 1,
    Using = 2,
}
