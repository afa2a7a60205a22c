// Stands in for the UniLua runtime (a Lua interpreter in C#): only the pieces that the files
// under src/UniLua use, namely the byte source a chunk is read from and the log delegate.
namespace UniLua
{
    /// <summary>
    /// A source of chunk bytes: ReadByte takes the next byte, PeekByte looks at it; both answer -1
    /// at the end.
    /// </summary>
    public interface ILoadInfo
    {
        int ReadByte();
        int PeekByte();
    }

    /// <summary>
    /// Where ULDebug sends a log line.
    /// </summary>
    public delegate void LogDelegate(string msg);
}
