/*
 * Popup for appointing one guild member. InitInfo shows the popup, sets its title from the
 * member's name and destroys earlier position rows. It then clones one GuildAppointedIcon for each
 * position type except Commoner, King and Rider, keyed by type in mAppointIcons. Each row's
 * appoint click reaches OnAppointed, which asks MyGuild.AppointPosition to move the target into
 * that position. When that calls back, it refreshes the chosen row, the row of the former position
 * if there is one, and the guild members panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GuildAppointedInfo : MonoBehaviour 
{
    public UILocalize LocalizeName;
    public UITable TableAppoints;
    public GuildAppointedIcon GuildAppointedIconModel;

    private int mTargetPlayerId;

    private Dictionary<EGuildPostionType, GuildAppointedIcon> mAppointIcons = new Dictionary<EGuildPostionType, GuildAppointedIcon>();


	// Use this for initialization
	void Start () 
	{
        GuildAppointedIconModel.gameObject.SetActive(false);
	}

    void OnDisable()
    {
        // Animation is turned back on here and again in InitInfo, so it is enabled whenever the
        // popup is next shown.
        gameObject.GetComponent<Animation>().enabled = true;
    }

    public void InitInfo(int targetPlayerId)
    {
        gameObject.SetActive(true);
        gameObject.GetComponent<Animation>().enabled = true;
        LocalizeName.SetKey("AppointedTo", GameApp.GuildSystem.MyGuild.Members[targetPlayerId].PlayerName);

        foreach (GuildAppointedIcon loa in mAppointIcons.Values)
        {
            loa.transform.parent = null;
            Destroy(loa.gameObject);
        }

        mAppointIcons.Clear();

        mTargetPlayerId = targetPlayerId;

        foreach (int ep in Enum.GetValues(typeof(EGuildPostionType)))
        {
            EGuildPostionType each = (EGuildPostionType)ep;

            ////盟主 盟员 机动性 不参与职位任命系统
            if (each == EGuildPostionType.Commoner || each == EGuildPostionType.King || each == EGuildPostionType.Rider)
                continue;

            GuildAppointedIcon appoint = Instantiate<GuildAppointedIcon>(GuildAppointedIconModel, GuildAppointedIconModel.transform.position, Quaternion.identity);

            appoint.transform.parent = GuildAppointedIconModel.transform.parent;
            appoint.transform.localScale = GuildAppointedIconModel.transform.localScale;
            // The enum's numeric value is appended to the clone's name, giving each row its own
            // name.
            appoint.name += string.Empty + ep;
            appoint.gameObject.SetActive(true);

            appoint.InitPositionInfo(each);
            appoint.ActionAppoint = OnAppointed;

            mAppointIcons.Add(each, appoint);
        }

        TableAppoints.Reposition();
    }

    void OnAppointed(GuildAppointedIcon icon)
    {
        // The former position is read before the request, since by the time the callback runs the
        // member may already hold the new one.
        EGuildPostionType beforeType = GameApp.GuildSystem.MyGuild.Members[mTargetPlayerId].PositionType;

        GameApp.GuildSystem.MyGuild.AppointPosition(mTargetPlayerId, icon.mPostionType, () =>
        {
            icon.InitPositionInfo(icon.mPostionType);

            //更新原始职位
            if (beforeType != icon.mPostionType && mAppointIcons.ContainsKey(beforeType))
            {
                // Rows exist only for the types created in InitInfo, so a former Commoner, King or
                // Rider position has no row to refresh.
                mAppointIcons[beforeType].InitPositionInfo(beforeType);
            }


            GuildMembersController controller = (GuildMembersController)GameApp.GameGui.GetUI(EUiPanel.GuildMembers);
            controller.UpdateInfo();
        });
    }    
}
