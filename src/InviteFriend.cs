/*
 * A row for inviting one friend. Clicking the button opens a two-button confirmation; accepting it
 * shows a waiting blocker. The friend's face arrives through the IconDownloaded event, which is
 * subscribed only while the row is enabled and matched by friend id. OnFriend closes the blocker,
 * sends the Invite request, records the time and increments the town's daily and total invite
 * counts.
 */
using UnityEngine;
using SprotoType;

public class InviteFriend : MonoBehaviour
{

    public UITexture Face;
    public UILabel Name;
    public UIButton InviteButton;
    public UILabel InviteCD;

    string frdID;
    int timeTs = 0;

    public void Awake()
    {
        UIEventListener.Get(InviteButton.gameObject).onClick = OnclickInvite;
    }

    public void Reset()
    {

    }

    public void Init()
    {

    }

    void UpdateInviteState()
    {
        // A timeTs of 0 means no invite has been recorded: the button shows and the cooldown group
        // hides. This is checked every frame from Update.
        if (timeTs == 0) // not invite
        {
            InviteButton.gameObject.SetActive(true);
            InviteCD.transform.parent.gameObject.SetActive(false);
            return;
        }
    }

    void OnEnable()
    {
        GlobalEvent.IconDownloaded += SetIcon;
    }

    void OnDisable()
    {
        GlobalEvent.IconDownloaded -= SetIcon;
    }

    void SetIcon( Texture2D texture ,string frdID)
    {
        // Downloads for every friend raise the same event, so only a texture whose id matches this
        // row's frdID is applied.
        if(this.frdID == frdID)
            Face.mainTexture = texture;
    }

    void Update()
    {
        UpdateInviteState();
    }

    void OnclickInvite(GameObject go)
    {
        Debug.Log("OnclickInvite");
        XTable windowData = new XTable();
        windowData["Key"] = "SureInviteKKFriend";
        GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, windowData, new OnClickYes(SureInvite));
    }

    void SureInvite()
    {
        GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
        Debug.Log("SureInvite");
    }

    // on invite friend 
    void OnFriend()
    {
        GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);

        Debug.Log("invate friend Success");
        Invite.request request = new Invite.request();

        GameApp.SendToServer(request, Protocol.Invite.Tag);

        // Recording the current game time makes timeTs non-zero, so UpdateInviteState stops
        // resetting the button.
        timeTs = GameApp.GameSystemTime;

        GameApp.GameWorld.PlayerTown.DailyInvitedCount++;
        GameApp.GameWorld.PlayerTown.TotalInviteCount ++;
        // Parents are notified so they can refresh the invite count; no receiver is required.
        this.SendMessageUpwards("RefreshInvateCount", SendMessageOptions.DontRequireReceiver);
    }
}
