/// <summary>
/// Statistics and switches shared by every connection NetClientImpl makes. They outlive a client, so
/// ReloadLevel resets them before the next one connects.
/// </summary>
public static class NetConnection
{
    /// <summary>
    /// Reconnects made since the last reset: NetClientImpl counts each retry of a dropped connection.
    /// </summary>
    public static long ReconnectTotal { get; internal set; }

    /// <summary>
    /// When on, a message the client cannot decode counts as a broken connection.
    /// </summary>
    internal static bool MessageChecking;

    public static void ResetReconnectStatistics()
    {
        ReconnectTotal = 0;
    }

    public static void EnableMessageChecking(bool enable)
    {
        MessageChecking = enable;
    }
}
