/*
 * Keeps the client's mailbox: system mails from the server in mMails and battle reports in
 * mMailLogs, each keyed by id. Ordered id lists hold each category: system, attack, defense,
 * friend attack and friend defense. InitMail rebuilds everything from LocalSaved strings. Each
 * server handler merges entries into the dictionaries, appends new ids to the matching list and
 * raises that list's unread counter, and the battle report handlers then call SaveMails to write
 * it all back. Reports with mode 13 go to the friend lists and all others to the plain lists.
 * Defense reports are also queued in MailsPop, which Update checks once to open the battle log
 * panel.
 */
using System;
using System.Collections.Generic;
using Sproto;
using SprotoType;
using UnityEngine;
using Random = UnityEngine.Random;

public class MailSystem : KernelSystem
{
    /// <summary>
    /// Unread count for system mails, raised for each non-tips mail in InitMail and for each id
    /// LoadMail has not seen before.
    /// </summary>
    private int pmSystemNewMails = 0;
    public int mSystemNewMails
    {
        get { return pmSystemNewMails; }
        set
        {
            pmSystemNewMails = value;
        }
    }

    /// <summary>
    /// Attack, defense and friend unread counters rise only when AddMail reports a newly listed id.
    /// </summary>
    public int mAttackNewMails = 0;

    public int mDefenseNewMails = 0;

    public int mFriendWarLogNewMails = 0;

    /// <summary>
    /// System mails by id; an entry stays here even after its id is trimmed from mSystemMails.
    /// </summary>
    public Dictionary<int, Mail> mMails = new Dictionary<int, Mail>();

    /// <summary>
    /// Battle reports by id, shared by all four report id lists below.
    /// </summary>
    public Dictionary<int, MailLog> mMailLogs = new Dictionary<int, MailLog>();

    /// <summary>
    /// Ordered ids, oldest first; trimming always removes index 0.
    /// </summary>
    public List<int> mSystemMails = new List<int>();

    public List<int> mAttackMails = new List<int>();

    public List<int> mDefenseMails = new List<int>();

    public List<int> mFriendAttackMail = new List<int>();

    public List<int> mFriendDefenseMail = new List<int>();

    public bool Init()
    {
        return true;
    }

    /// <summary>
    /// Seconds left before the one-time battle log popup check.
    /// </summary>
    private float TimeToPop = 5f;
    private bool mIsPop = false;
    /// <summary>
    /// Defense reports received in this session; the popup opens only if this is non-empty when the
    /// timer runs out. Nothing here ever empties it.
    /// </summary>
    public List<MailLog> MailsPop = new List<MailLog>();
    public void Update(float elapsed)
    {
        // The countdown runs only once the player town exists, e.g. with 0.02 s frames it reaches
        // zero after 250 frames. mIsPop is then set whether or not the panel opened, so the check
        // happens once per instance.
        if (mIsPop == false && GameApp.GameWorld.PlayerTown!=null)
        {
            TimeToPop -= elapsed;
            if (TimeToPop <= 0)
            {
                if (MailsPop.Count > 0)
                {
                    GameApp.GameGui.OpenUI(EUiPanel.Battlelog);
                }
                mIsPop = true;
            }
        }
    }

    public void Quit()
    {
        // Only the mail dictionary and three id lists are cleared; mMailLogs, the friend lists,
        // the counters and MailsPop keep their contents.
        mMails.Clear();
        mSystemMails.Clear();
        mAttackMails.Clear();
        mDefenseMails.Clear();
    }

    public void InitMail()
    {
        // Saved strings hold entries separated by ';', each parsed by LoadOfString; an entry that
        // fails to parse is skipped, and one that throws is logged and skipped, so one bad entry
        // does not stop the rest.
        string savedMails = LocalSaved.Instance.Mails;
        string savedMailLogs = LocalSaved.Instance.MailLogs;
        if (savedMailLogs.Length > 0)
        {
            string[] logs = savedMailLogs.Split(";".ToCharArray());
            for (int i = 0; i < logs.Length; i++)
            {
                try
                {
                    MailLog log = new MailLog();
                    if (log.LoadOfString(logs[i]))
                    {
                        // A duplicate id keeps the first copy, and a report whose Type is neither
                        // Attack nor Defense is not stored.
                        if (mMailLogs.ContainsKey(log.Id))
                            continue;
                        switch (log.Type)
                        {
                            case EMailType.Attack:
                                mMailLogs.Add(log.Id, log);
                                if (log.mode == 13)
                                {
                                    mFriendAttackMail.Add(log.Id);
                                }
                                else
                                {
                                    mAttackMails.Add(log.Id);
                                }
                                break;
                            case EMailType.Defense:
                                mMailLogs.Add(log.Id, log);
                                if (log.mode == 13)
                                {
                                    mFriendDefenseMail.Add(log.Id);
                                }
                                else
                                {
                                    mDefenseMails.Add(log.Id);
                                }
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
        if (savedMails.Length > 0)
        {
            var systemMails = savedMails.Split(";".ToCharArray());
            for (var i = 0; i < systemMails.Length; i++)
            {
                try
                {
                    Mail mail = new Mail();
                    if (mail.LoadOfString(systemMails[i]))
                    {
                        // Dictionary.Add throws on an id that is already present; the catch logs
                        // it and that mail is not listed a second time.
                        mMails.Add(mail.Id, mail);
                        mSystemMails.Add(mail.Id);
                        if (!mail.IsTips)
                        {
                            mSystemNewMails++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
    }

    public void SaveMails()
    {
        Debug.Log("save mail!");
        string systemMailsText = string.Empty;
        string mailLogsText = string.Empty;
        // Only system mails whose Rewards report no reward are written, so a mail that still
        // carries a reward is not kept locally.
        foreach (int id in mSystemMails)
        {
            Mail mail = mMails[id];
            if (!mail.Rewards.HasReward())
            {
                systemMailsText += mail.ToString() + ";";
            }
        }
        // Reports are written as defense, attack, friend defense, then friend attack; InitMail
        // sorts them back by Type and mode, so each list keeps its own order.
        foreach (int id in mDefenseMails)
        {
            MailLog log = mMailLogs[id];
            mailLogsText = mailLogsText + log.ToString() + ";";
        }
        foreach (int id in mAttackMails)
        {
            MailLog log = mMailLogs[id];
            mailLogsText = mailLogsText + log.ToString() + ";";
        }
        foreach (int id in mFriendDefenseMail)
        {
            MailLog log = mMailLogs[id];
            mailLogsText = mailLogsText + log.ToString() + ";";
        }
        foreach (int id in mFriendAttackMail)
        {
            MailLog log = mMailLogs[id];
            mailLogsText = mailLogsText + log.ToString() + ";";
        }
        // Drops the trailing separator, e.g. "a;b;" becomes "a;b", while an empty string stays
        // empty.
        if (systemMailsText.Length > 0)
            systemMailsText = systemMailsText.Substring(0, systemMailsText.Length - 1);
        if (mailLogsText.Length > 0)
            mailLogsText = mailLogsText.Substring(0, mailLogsText.Length - 1);
        LocalSaved.Instance.Mails = systemMailsText;
        LocalSaved.Instance.MailLogs = mailLogsText;
        LocalSaved.Instance.SaveMail();
    }

    public void ClearRevengeId(int revengeTimePoint)
    {
        // Zero means there is nothing to mark. The argument is compared with report ids in the
        // plain defense list; the first match gets Revenge 2 and is saved at once, and no match
        // changes nothing.
        if (revengeTimePoint == 0) return;
        foreach (int id in mDefenseMails)
        {
            var log = mMailLogs[id];
            if (log.Id == revengeTimePoint)
            {
                log.Revenge = 2;
                SaveMails();
                return;
            }
        }
    }

    public void ClearRevengFriendID(int revengeTimePoint)
    {
        // Same as ClearRevengeId, but over the friend defense list.
        if (revengeTimePoint == 0) return;
        foreach (int id in mFriendDefenseMail)
        {
            var log = mMailLogs[id];
            if (log.Id == revengeTimePoint)
            {
                log.Revenge = 2;
                SaveMails();
                return;
            }
        }
    }

    public void ClearReplayId()
    {
        // Only plain attack and defense reports lose their ReplayId; friend reports keep theirs,
        // and one save covers every change.
        foreach (int id in mDefenseMails)
        {
            var log = mMailLogs[id];
            log.ReplayId = string.Empty;
        }
        foreach (int id in mAttackMails)
        {
            var log = mMailLogs[id];
            log.ReplayId = string.Empty;
        }
        SaveMails();
    }


    public void RequestLoadMail()
    {
        // Sends the mail load request with no body, then requests the battle reports in the same
        // call.
        GameApp.SendToServer(null, Protocol.LoadMail.Tag);
        SendGetAttackLog();
    }

    public void OnSC_Mail(SprotoTypeBase msg)
    {
        // A null message is ignored; the mail list goes through the same LoadMail merge that
        // OnMailNotify uses.
        if (msg == null)
            return;
        var body = (SprotoType.LoadMail.response)msg;
        LoadMail(body.mails);
    }

    public void OnMailNotify(SprotoTypeBase msg)
    {
        if (msg == null)
            return;
        var body = (MailNotify.request)msg;
        LoadMail(body.mails);
    }

    //mails 必须按时间顺序插入，包括之前已经加载的，严禁单条推送邮件
    private void LoadMail(List<stat.Mail> mails)
    {
        // A mail with a known id replaces the stored one without counting as new. Once the id list
        // passes 30 it drops its first entry, so a 31st id removes the earliest one added; this is
        // why mails must arrive oldest first. A failing mail is logged by message and skipped.
        if (mails == null)
            return;
        foreach (stat.Mail mail in mails)
        {
            Mail m = new Mail();
            try
            {
                m.Id = (int)mail.mail_id;
                m.CreateTime = (int)mail.timestamp;
                m.Sender = mail.sender;
                m.Title = mail.title;
                m.Content = mail.content;
                m.Rewards = new NpcReward(mail.gifts, false);
                m.Version = CommonSettings.ClientVer;
                m.ExpireTime = (int)mail.expire_time;
                if (mMails.ContainsKey(m.Id))
                {
                    mMails.Remove(m.Id);
                }
                else
                {
                    mSystemNewMails++;
                }
                mMails.Add(m.Id, m);
                if (!mSystemMails.Contains(m.Id))
                {
                    mSystemMails.Add(m.Id);
                }
                if (mSystemMails.Count > 30)
                {
                    mSystemMails.RemoveAt(0);
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
    }

    //发送获取攻防战报
    public void SendGetAttackLog()
    {
        // Sends an empty GetAttackLog request.
        var request = new GetAttackLog.request();
        GameApp.SendToServer(request, Protocol.GetAttackLog.Tag);
    }

    /// <summary>
    /// 防守战报
    /// </summary>
    /// <param name="msg"></param>
    public void OnSC_DefenseMail(SprotoTypeBase msg)
    {
        if (msg == null)
            return;
        // Every report here is built as a defense report (second argument true), and mode 13
        // routes it to the friend defense list.
        var body = (GetDefenceLog.response)msg;
        if (body.logs == null)
            return;
        foreach (SprotoType.fight.WarLog log in body.logs)
        {
            try
            {
                MailLog m = new MailLog(log, true);
                // A report with an existing id replaces the stored one, so the latest server copy
                // wins while the id keeps its place in its list.
                if(mMailLogs.ContainsKey(m.Id))
                {
                    mMailLogs.Remove(m.Id);
                }
                mMailLogs.Add(m.Id, m);
                if (log.mode == 13)
                {
                    if (AddMail(m.Id, mFriendDefenseMail))
                        mFriendWarLogNewMails++;
                }
                else
                {
                    if (AddMail(m.Id, mDefenseMails))
                        mDefenseNewMails++;
                }
                // Each report is queued for the popup even if its id was already listed.
                MailsPop.Add(m);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
        // One save after the whole batch.
        SaveMails();
    }

    public void OnSC_AttackMail(SprotoTypeBase msg)
    {
        if (msg == null)
            return;
        var body = (GetAttackLog.response)msg;
        if (body.logs == null)
            return;
        foreach (SprotoType.fight.WarLog log in body.logs)
        {
            try
            {
                // Type 1 is handled like a defense report: it is stored as defense, listed in a
                // defense list and queued for the popup. Every other type is stored as an attack
                // report and is never queued.
                if (log.type == 1)
                {
                    MailLog m = new MailLog(log, true);
                    if (mMailLogs.ContainsKey(m.Id))
                    {
                        mMailLogs.Remove(m.Id);
                    }
                    mMailLogs.Add(m.Id, m);
                    if (log.mode == 13)
                    {
                        if (AddMail(m.Id, mFriendDefenseMail))
                            mFriendWarLogNewMails++;
                    }
                    else
                    {
                        if (AddMail(m.Id, mDefenseMails))
                            mDefenseNewMails++;
                    }
                    MailsPop.Add(m);
                }
                else
                {
                    MailLog m = new MailLog(log, false);
                    if (mMailLogs.ContainsKey(m.Id))
                    {
                        mMailLogs.Remove(m.Id);
                    }
                    mMailLogs.Add(m.Id, m);

                    if (log.mode == 13)
                    {
                        if (AddMail(m.Id, mFriendAttackMail))
                            mFriendWarLogNewMails++;
                    }
                    else
                    {
                        if (AddMail(m.Id, mAttackMails))
                            mAttackNewMails++;
                    }
                }

            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
        SaveMails();
    }

    /// <summary>
    /// Appends and keeps at most the newest 30 ids by dropping the oldest. The log stays in
    /// mMailLogs. An id already listed is not added again, and false is returned.
    /// </summary>
    public bool AddMail<T>(int id, T mails) where T : List<int>
    {
        if (mails.Contains(id))
            return false;
        mails.Add(id);
        if (mails.Count > 30)
            mails.RemoveAt(0);
        return true;
    }

    public void ReceiveSystemMail(int mailId)
    {
        // Claims one mail; the request takes a list, built here with just this id.
        ClaimMail.request request = new ClaimMail.request();
        request.mail_ids = new List<long>();
        request.mail_ids.Add(mailId);
        GameApp.SendToServer(request, Protocol.ClaimMail.Tag);
    }

    public void OnSC_ExchangeGiftCode(MSerialize body)
    {
        // The waiting overlay closes first, whatever the result.
        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
        SC_ExchangeGiftCode t = (SC_ExchangeGiftCode)body;
        
        // Codes 1 to 6 map to the tip keys GiftCodeRet0 to GiftCodeRet5, e.g. code 4 shows
        // GiftCodeRet3, and any other code shows GiftCodeRet6. Only code 1 also calls ClearInfo on
        // the settings panel's GiftCertificatesInfo.
        int rusult = t.Code;
        if (rusult == 1)
        {
            Tips("GiftCodeRet0");
            SettingController settingController = (SettingController)GameApp.GameGui.GetUI(EUiPanel.Setting);
            settingController.ButtonCertificate.GetComponent<GiftCertificatesInfo>().ClearInfo();
        }
        else if (rusult == 2)
        {
            Tips("GiftCodeRet1");
        }
        else if (rusult == 3)
        {
            Tips("GiftCodeRet2");
        }
        else if (rusult == 4)
        {
            Tips("GiftCodeRet3");
        }
        else if (rusult == 5)
        {
            Tips("GiftCodeRet4");
        }
        else if (rusult == 6)
        {
            Tips("GiftCodeRet5");
        }
        else
        {
            Tips("GiftCodeRet6");
        }

    }

    public void Tips(string keyWords)
    {
        // The one-button dialog receives the given key under "Key".
        XTable SmallDialogContainer = new XTable();
        SmallDialogContainer["Key"] = keyWords;
        GameApp.GameGui.OpenUI(EUiPanel.GuildOneButton, SmallDialogContainer);
    }
}
