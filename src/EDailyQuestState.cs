/// <summary>
/// State of a daily quest reward; saved as its number.
/// </summary>
public enum EDailyQuestState
{
    UnFinish = 0,
    UnGet = 1,
    WasGet = 2,
}
