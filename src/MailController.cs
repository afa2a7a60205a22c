/// <summary>
/// The mail screen; the daily medal and system mails call it back to refresh the count of new
/// system mails on its tab.
/// </summary>
public class MailController : GuiController
{
    public UILabel LabelSystemNews;

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        UpdateSystemNews();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.Mail);
        return true;
    }

    /// <summary>
    /// Shows the number of new system mails, hidden at zero.
    /// </summary>
    public void UpdateSystemNews()
    {
        int news = GameApp.MailSystem.mSystemNewMails;
        LabelSystemNews.gameObject.SetActive(news > 0);
        LabelSystemNews.text = news.ToString();
    }
}
