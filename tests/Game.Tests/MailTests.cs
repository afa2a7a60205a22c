using System.Linq;
using SprotoType;
using Xunit;

// The main menu's mail button opens the GM send form; the mail typed in it (receivers, title, crystals)
// goes out on the legacy connection (CS_MAIL) and the server stand-in keeps it for its receivers: the player gets it
// pushed (MailNotify 380), which shows on the main menu's new-mail badge, and the other player has it listed (LoadMail
// 350). The badge opens the mail list, whose row of the mail claims it (ClaimMail 351) and adds the crystals. The
// other player is a client of the test's own (GameRun.Peer) logged in to the same server stand-in; the list's row of a
// defence log is in VisitTests.
[Collection("game")]
public class MailTests
{
    readonly GameRun mRun;

    public MailTests(GameRun run)
    {
        mRun = run;
    }

    [Fact]
    public void MailTypedInTheGmFormIsListedToItsReceiversAndClaimedFromTheList()
    {
        GameGui gui = GameApp.GameGui;
        MailSystem mails = GameApp.MailSystem;
        Town town = GameApp.GameWorld.PlayerTown;
        int crystals = town.CrystalNumber, news = mails.mSystemNewMails;
        Mail mail = null;
        using (GameRun.Peer peer = mRun.NewPeer())
        {
            string title = "Gift " + peer.Uid;
            try
            {
                MainMenuController menu = GameRun.Menu();
                string badge = menu.MailNew.activeSelf ? menu.MailNewPoint.text : "0";
                GameRun.Click(menu.ButtonMail);
                SentMailController form = (SentMailController)gui.GetUI(EUiPanel.SentMail);
                Assert.True(gui.IsOpenUi(EUiPanel.SentMail));
                GameRun.Frame();   // the form's Start binds its send button
                GameRun.Type(form.Receiver.transform.parent.gameObject, town.PlayerId + "," + peer.Uid);
                GameRun.Type(form.Title.transform.parent.gameObject, title);
                GameRun.Type(form.Crystal.transform.parent.gameObject, "30");
                GameRun.Click(form.ButtonSend);

                Assert.True(GameRun.RunUntil(() => menu.MailNew.activeSelf && menu.MailNewPoint.text == (int.Parse(badge) + 1).ToString(), 10));
                GameRun.Click(menu.MailNew.GetComponent<UIButton>());
                MailController list = (MailController)gui.GetUI(EUiPanel.Mail);
                Assert.True(gui.IsOpenUi(EUiPanel.Mail));
                MailSystemInfo row = list.GetComponentsInChildren<MailSystemInfo>().Single(r => r.Tile.text == title);
                mail = row.mMail;
                Assert.Equal(30, mail.Rewards.mCrystal);
                GameRun.Frame();   // the row's Start binds its get button
                int m = mRun.Mark();
                GameRun.Click(row.ButtonGet);
                Assert.Equal(mail.Id, mRun.WaitForRequest<ClaimMail.request>(Protocol.ClaimMail.Tag, m).mail_ids.Single());
                Assert.Equal(crystals + 30, town.CrystalNumber);
                Assert.False(row.ButtonGet.gameObject.activeSelf);

                stat.Mail listed = peer.Call<LoadMail.response>(Protocol.LoadMail.Tag, null).mails.Single();
                Assert.Equal(title, listed.title);
                Assert.Equal(30, listed.gifts.Single(g => g.type == (int)ECurrencyType.Crystal).amount);
            }
            finally
            {
                gui.CloseUI(EUiPanel.Mail);
                gui.CloseUI(EUiPanel.SentMail);
                town.CrystalNumber = crystals;
                if (mail != null)
                {
                    mails.mSystemMails.Remove(mail.Id);
                    mails.mMails.Remove(mail.Id);
                    mails.SaveMails();
                }
                mails.mSystemNewMails = news;
            }
        }
    }
}
