/// <summary>
/// State of GameApp.
/// </summary>
public enum EGameState
{
    Initial = 0,
    Quiting = 1,
}
