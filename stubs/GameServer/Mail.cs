// The game server stand-in: system mail. The GM send form's mail (CS_MAIL, on the legacy connection) is kept for
// its receivers: the uids in its receiver text (send type 0), every player (1) or every player logged in (2). A
// player's mail is listed by LoadMail (350) and, as it comes, pushed to the player logged in as MailNotify (380):
// all of the player's mail, oldest first, as the client takes it. ClaimMail (351) takes the claimed mails off the
// list; what they hold is the client's to add.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SprotoType;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>How long a mail is kept, in seconds (30 days).</summary>
        private const long MailLife = 30 * 86400;

        private readonly Dictionary<long, List<stat.Mail>> mMails = new Dictionary<long, List<stat.Mail>>();
        private long mLastMailId;

        /// <summary>One message of the legacy connection.</summary>
        public void ReceiveLegacy(Connection connection, MSerialize message)
        {
            CS_MAIL mail = message as CS_MAIL;
            if (mail != null)
                SendMail(mail);
            if (message is CS_SaveReplay)
                KeepFightMedals((CS_SaveReplay)message);
            if (message is CS_GetLordWarResult)
                TakeWarReward(LegacyUid(connection));
            mPlayers.KeepLegacy(LegacyUid(connection), message);
        }

        private void SendMail(CS_MAIL form)
        {
            List<long> receivers = new List<long>();
            if (form.SendType == 0)
            {
                foreach (string number in Regex.Split(form.Receivers, "[^0-9]+"))
                {
                    if (number.Length > 0)
                        receivers.Add(long.Parse(number));
                }
            }
            else
            {
                foreach (Player player in mPlayers.All())
                    receivers.Add(player.Uid);
                if (form.SendType == 2)
                    lock (mConnections)
                        receivers.RemoveAll(uid => !mConnections.Exists(connection => connection.Uid == uid));
            }
            List<common.GiftReward> gifts = new List<common.GiftReward>();
            long[,] amounts = { { 1, form.Crystal }, { 3, form.Gold }, { 4, form.Meat }, { 6, form.Blood12 }, { 7, form.Blood23 },
                { 8, form.Blood34 }, { 9, form.Blood45 }, { 10, form.SpiritNum6 }, { 11, form.Heart } };
            for (int i = 0; i < amounts.GetLength(0); i++)
            {
                if (amounts[i, 1] != 0)
                    gifts.Add(new common.GiftReward { type = amounts[i, 0], amount = amounts[i, 1] });
            }
            foreach (long uid in receivers)
            {
                if (mPlayers.Get(uid) == null)
                {
                    Log("mail for " + uid + ": no such player");
                    continue;
                }
                List<stat.Mail> mails;
                lock (mMails)
                {
                    if (!mMails.TryGetValue(uid, out mails))
                        mMails.Add(uid, mails = new List<stat.Mail>());
                    mails.Add(new stat.Mail
                    {
                        mail_id = ++mLastMailId, timestamp = form.CreateTime != 0 ? form.CreateTime : Now,
                        sender = form.Sender1, title = form.Title, content = form.Content,
                        expire_time = Now + MailLife, gifts = gifts,
                    });
                }
                Push(uid, Protocol.MailNotify.Tag, new MailNotify.request { mails = Mails(uid) });
            }
        }

        /// <summary>The player's mail that has not run out, oldest first.</summary>
        private List<stat.Mail> Mails(long uid)
        {
            lock (mMails)
            {
                List<stat.Mail> mails;
                if (!mMails.TryGetValue(uid, out mails))
                    return new List<stat.Mail>();
                mails.RemoveAll(mail => mail.expire_time < Now);
                return new List<stat.Mail>(mails);
            }
        }

        private void ClaimMail(long uid, ClaimMail.request claim)
        {
            lock (mMails)
            {
                List<stat.Mail> mails;
                if (claim.mail_ids != null && mMails.TryGetValue(uid, out mails))
                    mails.RemoveAll(mail => claim.mail_ids.Contains(mail.mail_id));
            }
        }

        /// <summary>A push to the connections the player is logged in on.</summary>
        private void Push(long uid, int id, Sproto.SprotoTypeBase body)
        {
            lock (mConnections)
            {
                foreach (Connection connection in mConnections)
                {
                    if (connection.Uid == uid)
                        connection.Send(id, 0, body);
                }
            }
        }
    }
}
