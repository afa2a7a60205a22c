public class XDefine
{
    /// <summary>
    /// The "Type" a caller gives the ranking screen to pick its first tab.
    /// </summary>
    public enum ERankType
    {
        Boss = 5,
    }
}
