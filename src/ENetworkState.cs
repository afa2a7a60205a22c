/// <summary>
/// State of a NetClient connection.
/// </summary>
public enum ENetworkState
{
    Closed = 0,
    Connecting = 1,
    Connected = 2,
}
