/*
 * Shows one guild position with one slot per seat. InitPositionInfo destroys the old slot children
 * and clones ChildModel once per seat, using GetPositionCount for the seat count. It fills
 * occupied seats from PositionDic, then sets the name, icon, occupied/total count and description.
 * The appoint click goes to ActionAppoint for the owner to handle. A child's fire click calls
 * FirePosition, and its callback empties that slot and recounts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GuildAppointedIcon : MonoBehaviour {
    public UIButton ButtonAppoint;
    public UILocalize LocalizePositionName;
    public UISprite SpritePosition;
    public UILabel LabelNumber;
    public UILocalize LocaizeInfo;
    public UITable TableChildren;
    public GuildAppointedIconChild ChildModel;

    public Action<GuildAppointedIcon> ActionAppoint;

    /// <summary>
    /// Set by InitPositionInfo and read by the fire callback and by the owner when appointing.
    /// </summary>
    public EGuildPostionType mPostionType;

    private List<GuildAppointedIconChild> mChildrenIcon = new List<GuildAppointedIconChild>();

	// Use this for initialization
	void Start ()
    {
        ButtonAppoint.onClick.Add(new EventDelegate(OnclickAppoint));
        // ChildModel stays hidden as a template; only its clones are shown.
        ChildModel.gameObject.SetActive(false);
	}

    public void InitPositionInfo(EGuildPostionType type)
    {
        mPostionType = type;

        foreach (var no in mChildrenIcon)
        {
            // Detaching before Destroy takes the old slot out of the table at once, because
            // Destroy only finishes at the end of the frame; Reposition below then lays out only
            // the new slots.
            no.transform.parent = null;
            Destroy(no.gameObject);
        }

        mChildrenIcon.Clear();

        var allPosition = GameApp.GuildSystem.MyGuild.PositionDic[type];
        int totalNumber = GameApp.GuildSystem.MyGuild.GetPositionCount(type);

        for (int i = 0; i < totalNumber; i++)
        {
            int playerId = 0;
            string playerName = string.Empty;
            // Seats past the occupied list keep id 0 and an empty name, which the child shows as
            // an empty seat. For example, 2 holders and 3 seats give two named slots and one empty
            // slot.
            if (allPosition.Count > i)
            {
                playerId = allPosition[i];
                playerName = GameApp.GuildSystem.MyGuild.Members[playerId].PlayerName;
            }

            GuildAppointedIconChild child = Instantiate<GuildAppointedIconChild>(ChildModel, ChildModel.transform.position, Quaternion.identity);
            child.transform.parent = ChildModel.transform.parent;
            child.transform.localScale = ChildModel.transform.localScale;
            child.gameObject.SetActive(true);
            child.InitInfo(playerId, playerName);
            child.ActionFire = OnclickChildFire;
            mChildrenIcon.Add(child);
        }

        TableChildren.Reposition();

        GuildPositionTemplate pt = GuildPositionTemplate.PositionDic[type];

        LocalizePositionName.SetKey(pt.Name);
        SpritePosition.spriteName = "pos" + (int)pt.PositionType;
        LabelNumber.text = allPosition.Count + "/" + totalNumber;
        LocaizeInfo.SetKey(pt.Info);

        // With the comparison below, a lower PositionLevel ranks higher: level 1 sees the appoint
        // button on a level-3 position but not on a level-1 position.
        EGuildPostionType meType = GameApp.GuildSystem.MyGuild.MyMemberInfo.PositionType;
        GuildPositionTemplate me = GuildPositionTemplate.PositionDic[meType];

        //我的职位大于对方，我才显示这个功能
        ButtonAppoint.gameObject.SetActive(me.PositionLevel < pt.PositionLevel);
    }

    void OnclickChildFire(GuildAppointedIconChild child)
    {
        // The slot and the count change only inside the completion callback; until FirePosition
        // calls back, the child keeps its old player.
        GameApp.GuildSystem.MyGuild.FirePosition(child.mPlayerId, () =>
            {
                child.InitInfo(0, string.Empty);

                var allPosition = GameApp.GuildSystem.MyGuild.PositionDic[mPostionType];

                int totalNumber = GameApp.GuildSystem.MyGuild.GetPositionCount(mPostionType);

                LabelNumber.text = allPosition.Count + "/" + totalNumber;
            });
    }

    void OnclickAppoint()
    {
        if (ActionAppoint != null)
        {
            ActionAppoint(this);
        }
    }
}
