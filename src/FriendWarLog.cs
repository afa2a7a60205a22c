/*
 * Fills one row of the war-log mail list from a MailLog. InitInfo uses Type and Result to pick the
 * attack or defense victory or defeat badge and decides which revenge button shows. It then writes
 * the elapsed time, stars, destruction percent, enemy level, name and medal change. While the row
 * is enabled it listens to GlobalEvent.IconDownloaded and uses a texture only when its friend id
 * matches mFrdID. The button handlers registered in Awake read the stored mMail: share posts its
 * replay id to guild chat, and replay requests it from ReplaySystem.
 */
using UnityEngine;

public class FriendWarLog : MonoBehaviour
{
    private MailLog mMail;
    public GameObject DefenseVictory;
    public GameObject DefenseLost;

    public GameObject AttackVictory;
    public GameObject AttackLost;

    public UILabel Time;
    public GameObject[] Star;
    public UILabel Progress;

    public UITexture Face;
    public UILabel Level;
    public UILabel Name;
    public UILabel PlatformName;
    public UILabel Medal;

    public UIButton ButtonReport;
    public UIButton ButtonShare;
    public GameObject ButtonShareGray;
    public UIButton ButtonRevenge;
    public GameObject ButtonRevengeGray;
    public UIButton ButtonReplay;
    public GameObject ButtonReplayGray;
    /// <summary>
    /// Compared against the friend id that comes with each downloaded icon, to decide whether this
    /// row shows that texture.
    /// </summary>
    private string mFrdID;

    // Use this for initialization
    void Awake()
    {        
        UIEventListener.Get(ButtonReport.gameObject).onClick = OnclickReport;
        UIEventListener.Get(ButtonShare.gameObject).onClick = OnclickShare;
        UIEventListener.Get(ButtonRevenge.gameObject).onClick = OnclickRevenge;
        UIEventListener.Get(ButtonReplay.gameObject).onClick = OnclickReplay;         

    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable means only active rows react to
        // icon downloads.
        GlobalEvent.IconDownloaded += SetKakaoIcon;
    }

    private void OnDisable()
    {
        GlobalEvent.IconDownloaded -= SetKakaoIcon;
    }

    private void SetKakaoIcon(Texture2D texture,string frdID)
    {
        if (frdID == mFrdID)
            Face.mainTexture = texture;
    }

    public void InitInfo(MailLog mail)
    {
        mMail = mail;
        MailNormalInfo mailNormality = GetComponent<MailNormalInfo>();
        if(mailNormality != null)
        {
            mailNormality.mMail = mail;
        }

        // Mail types other than Attack and Defense leave all four badges and both revenge buttons
        // as they were.
        if (mail.Type == EMailType.Attack)
        {
            AttackVictory.SetActive(mail.Result == 1);
            AttackLost.SetActive(mail.Result == 0);

            DefenseVictory.SetActive(false);
            DefenseLost.SetActive(false);

            ButtonRevenge.gameObject.SetActive(false);
            ButtonRevengeGray.gameObject.SetActive(false);
        }
        else if (mail.Type == EMailType.Defense)
        {
            DefenseVictory.SetActive(mail.Result == 1);
            DefenseLost.SetActive(mail.Result == 0);

            AttackVictory.SetActive(false);
            AttackLost.SetActive(false);

            // Seven days in seconds is 604800. A defense older than that always shows the gray
            // revenge button; otherwise the live button shows only when Revenge equals 1.
            if(GameApp.GameSystemTime - mail.BattleTime >= 7 * 24*60*60)
            {
                ButtonRevenge.gameObject.SetActive(false);
                ButtonRevengeGray.gameObject.SetActive(true);
            }
            else
            {
                ButtonRevenge.gameObject.SetActive(mail.Revenge == 1);
                ButtonRevengeGray.gameObject.SetActive(mail.Revenge != 1);
            }
        }

        Time.text = GameWorld.GetTimeString(GameApp.GameSystemTime - mMail.BattleTime, false);


        // Exactly three star objects are toggled, so Star needs at least three entries. A Star
        // value of 2 shows Star[0] and Star[1] and hides Star[2].
        for(int i = 0;i < 3;i++)
        {
            if (i < mail.Star)
                Star[i].SetActive(true);
            else
                Star[i].SetActive(false);
        }


        Progress.text = mail.DestroyPartion + "%";

        Level.text = mail.EnemyLevel.ToString();
        Name.text = mail.EnemyName;
        // Positive awards get a plus sign, so 15 becomes +15; zero and negative values are printed
        // as they are, such as -8.
        Medal.text = mail.AwardMedal > 0 ? "+" + mail.AwardMedal : string.Empty + mail.AwardMedal;
    }

    void OnclickReport(GameObject go)
    {

    }

    void OnclickShare(GameObject obj)
    {
        // Only players in a guild (GuildId not 0) can share; otherwise a ShareReplayFailed tip is
        // shown.
        if (GameApp.GameWorld.PlayerTown.GuildId != 0)
        {
            GameApp.ChatSystem.SendGuildChat(EMessageType.Share, string.Empty, new string[] { mMail.ReplayId });
            ButtonShare.gameObject.SetActive(false);
            // Share is cleared and the mails are saved, so the share button's state is kept after
            // the click.
            mMail.Share = 0;
            GameApp.MailSystem.SaveMails();
        }
        else
        {
            GameApp.GuildSystem.Tips("ShareReplayFailed");
        }
    }

    void OnclickRevenge(GameObject obj)
    {
        Debug.Log("Onclick Revenge!");
    }

    void OnclickReplay(GameObject go)
    {
        // An empty replay id sends no request.
        if (mMail.ReplayId.Length > 0)
        {
            GameApp.ReplaySystem.RequestReplay(mMail.ReplayId);
        }
    }
}
