namespace UniLua.Tools
{
    /// <summary>
    /// Log output ULDebug writes through.
    /// </summary>
    public delegate void LogDelegate(string msg);
}
