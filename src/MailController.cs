using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mail screen: a row per system mail (MailSystemInfo) and per defence and attack log
/// (MailNormalInfo), copied from the row models; the daily medal and system mails call it back to
/// refresh the count of new system mails on its tab.
/// </summary>
public class MailController : GuiController
{
    public UILabel LabelSystemNews;

    public MailSystemInfo SystemMailModel;

    public MailNormalInfo NormalMailModel;

    private List<GameObject> mRows = new List<GameObject>();

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        UpdateSystemNews();
        ShowMails();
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

    /// <summary>
    /// The rows are made anew on each show; the models stay hidden.
    /// </summary>
    private void ShowMails()
    {
        foreach (GameObject row in mRows)
        {
            row.transform.parent = null;
            Destroy(row);
        }
        mRows.Clear();
        SystemMailModel.gameObject.SetActive(false);
        NormalMailModel.gameObject.SetActive(false);
        MailSystem mails = GameApp.MailSystem;
        foreach (int id in mails.mSystemMails)
        {
            AddRow(SystemMailModel).InitInfo(mails.mMails[id]);
        }
        foreach (int id in mails.mDefenseMails)
        {
            AddRow(NormalMailModel).InitInfo(mails.mMailLogs[id]);
        }
        foreach (int id in mails.mAttackMails)
        {
            AddRow(NormalMailModel).InitInfo(mails.mMailLogs[id]);
        }
    }

    private T AddRow<T>(T model) where T : Component
    {
        T row = Instantiate(model, model.transform.position, Quaternion.identity);
        row.transform.parent = model.transform.parent;
        row.transform.localScale = model.transform.localScale;
        row.gameObject.SetActive(true);
        mRows.Add(row.gameObject);
        return row;
    }
}
