/// <summary>
/// Holds one login notice record; link and content start empty rather than null.
/// </summary>
public class LoginNoticeInfo
{
    public int id;
    public int channel;
    public int country;
    public int notice_id;
    public int weight;
    public bool isLoad;
    public string link = string.Empty;
    public string content = string.Empty;
}
