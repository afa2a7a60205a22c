using System.Linq;
using SprotoType;
using Xunit;

// J57 and J56: the GM send form's mail (CS_MAIL on the legacy connection; sent here as the form is to send it) reaches
// its receivers: the player gets it pushed (MailNotify 380), the other player has it listed (LoadMail 350); its
// claim button adds the crystals and sends ClaimMail 351.
// The other player is a client of the test's own (GameRun.Peer) logged in to the same server stand-in.
[Collection("game")]
public class MailTests
{
    readonly GameRun mRun;

    public MailTests(GameRun run)
    {
        mRun = run;
    }

    [Fact]
    public void MailOfTheGmFormReachesItsReceiversAndItsClaimGivesTheCrystals()
    {
        MailSystem mails = GameApp.MailSystem;
        Town town = GameApp.GameWorld.PlayerTown;
        int crystals = town.CrystalNumber;
        Mail mail = null;
        using (GameRun.Peer peer = mRun.NewPeer())
        {
            try
            {
                GameApp.SendServerXtable(new CS_MAIL { SendType = 0, Receivers = town.PlayerId + "," + peer.Uid,
                    Title = "Gift " + peer.Uid, Content = "Crystals", Crystal = 30, Sender1 = "GM" }, ECaslteProtoID.PT_CS_MAIL);
                Assert.True(GameRun.RunUntil(() => (mail = mails.mMails.Values.FirstOrDefault(x => x.Title == "Gift " + peer.Uid)) != null, 20));
                Assert.Equal(30, mail.Rewards.mCrystal);
                Assert.Contains(mail.Id, mails.mSystemMails);
                stat.Mail listed = peer.Call<LoadMail.response>(Protocol.LoadMail.Tag, null).mails.Single();
                Assert.Equal("Gift " + peer.Uid, listed.title);
                Assert.Equal(30, listed.gifts.Single(g => g.type == (int)ECurrencyType.Crystal).amount);

                // A row of the mail screen (src has no code that lays the rows: it stands for the prefab's).
                MailSystemInfo row = GameApp.GameGui.OpenUI(EUiPanel.Mail).transform.Find("SystemMailInfo").GetComponent<MailSystemInfo>();
                row.InitInfo(mail);
                GameRun.Frame();   // the row's Start binds the button
                int m = mRun.Mark();
                GameRun.Click(row.ButtonGet);
                Assert.Equal(mail.Id, mRun.WaitForRequest<ClaimMail.request>(Protocol.ClaimMail.Tag, m).mail_ids.Single());
                Assert.Equal(crystals + 30, town.CrystalNumber);
                Assert.False(mail.Rewards.HasReward());
            }
            finally
            {
                GameApp.GameGui.CloseUI(EUiPanel.Mail);
                town.CrystalNumber = crystals;
                if (mail != null)
                {
                    mails.mSystemMails.Remove(mail.Id);
                    mails.mMails.Remove(mail.Id);
                    mails.SaveMails();
                }
            }
        }
    }
}
