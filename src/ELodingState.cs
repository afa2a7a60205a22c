/// <summary>
/// Steps of the loading screen.
/// </summary>
public enum ELodingState
{
    Createconnection = 0,
    CheckVersion = 1,
    LoadResources = 2,
    CheckAccount = 3,
    Finished = 4,
}
