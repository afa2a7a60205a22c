/// <summary>
/// "Action" of a WindowUseCrystal purchase made for a hero evolution; numbered after the other
/// actions (1 to 4).
/// </summary>
public enum EResourceAction
{
    HeroEvolution = 5,
}
