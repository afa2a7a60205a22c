/// <summary>
/// Turns table text into an XTable and back; XDataExchange keeps one per text format
/// (XTableAdapterForLua for Lua table literals).
/// </summary>
public interface XDataAdapter
{
    XTable GetTable(string str);

    string GetString(XTable table);
}
