/*
 * Popup menu of actions for one guild member. InitInfo moves it to a position, stores the member
 * and the guild being viewed, and passes the member's id and name to any MailToAndroid on the
 * inform button. It shows appoint and fire only for members of the viewer's own guild whom the
 * viewer may manage. Visit opens the curtain panel with a VisitCity table. Appoint passes the
 * member id to the guild panel's GuildAppointedInfo. Fire checks the rights again and kicks
 * through GuildSystem; on success it runs ActionKick, queries the guild again and hides the menu.
 */
using UnityEngine;
using System;

public class GuildFunction : GuiController 
{
    public UIButton ButtonVisit;
    public UIButton ButtonAppoint;
    public UIButton ButtonFire;
    public UIButton ButtonInform;

    /// <summary>
    /// Optional callback run after a kick succeeds. InitInfo overwrites it on every call, setting
    /// it to null when no kick is passed.
    /// </summary>
    public Action ActionKick;

    private GuildMember mMember;
    private Guild mCurrentGuild;


	// Use this for initialization
	void Start ()
    {
        ButtonVisit.onClick.Add(new EventDelegate(OnclickVisit));
        ButtonAppoint.onClick.Add(new EventDelegate(OnclickAppoint));
        ButtonFire.onClick.Add(new EventDelegate(OnclickFire));
        ButtonInform.onClick.Add(new EventDelegate(OnclickInform));
	}

    public void InitInfo(Vector3 position, GuildMember member, Guild currentGuild, Action kick = null)
    {
        ActionKick = kick;

        gameObject.SetActive(true);
        transform.position = position;
        mMember = member;
        mCurrentGuild = currentGuild;

        // The member's id is passed as text, together with the name, only when the inform button
        // has a MailToAndroid component.
        MailToAndroid mail = ButtonInform.GetComponent<MailToAndroid>();
        if (mail != null)
        {
            mail.SetAttribute(mMember.PlayerId + string.Empty, mMember.PlayerName);
        }


        //不是本联盟的成员不能任命、解雇
        if(GameApp.GuildSystem.MyGuild.GuildBase.GuildId == mCurrentGuild.GuildBase.GuildId)
        {
            GuildMember meMember = GameApp.GuildSystem.MyGuild.GetMeMemberInfo();
            GuildPositionTemplate mePt = GuildPositionTemplate.PositionDic[meMember.PositionType];
            GuildPositionTemplate opPt = GuildPositionTemplate.PositionDic[mMember.PositionType];
            // Managing needs CouldPersonnelMatters and a strictly lower PositionLevel than the
            // target. Level 2 can manage level 3, but not another level 2.
            if (!mePt.CouldPersonnelMatters || mePt.PositionLevel >= opPt.PositionLevel)
            {
                ButtonAppoint.gameObject.SetActive(false);
                ButtonFire.gameObject.SetActive(false);
            }
            else
            {
                ButtonAppoint.gameObject.SetActive(true);
                ButtonFire.gameObject.SetActive(true);
            }
        }
        else
        {
            ButtonAppoint.gameObject.SetActive(false);
            ButtonFire.gameObject.SetActive(false);
        }
    }

    void OnclickVisit()
    {
        // VisitType is 1 when the viewed guild is MyGuild by == and 2 otherwise; it is sent with
        // the player id in the curtain table.
        int visitType = GameApp.GuildSystem.MyGuild == mCurrentGuild ? 1 : 2;

		XTable table = new XTable();
		table["BattleType"] = (Int32)EBattleType.VisitCity;
		table["PlayerId"] = mMember.PlayerId;
		table["VisitType"] = visitType;
		GameApp.GameGui.OpenUI(EUiPanel.Curtain, table);

        gameObject.SetActive(false);
    }

    void OnclickAppoint()
    {
        GuildController controller = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        controller.GuildAppointedInfo.InitInfo(mMember.PlayerId);
    }

    /// <summary>
    /// BeforeShow and BeforeHidden register and unregister this object with GameGui; hiding also
    /// closes the two-button window panel.
    /// </summary>
    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        GameApp.GameGui.CloseUI(EUiPanel.WindowTwoButton);
    }



    void OnclickFire()
    {
        // A kick is refused with a tip while a domain battle is waiting or in combat.
        if (GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Waiting
            || GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Combating)
        {
            GameApp.GameGui.AddTips(ETipsType.WaitForBattleEnd);
            return;
        }


        // The rights check from InitInfo runs again at click time, against the current member
        // data.
        GuildMember meMember = GameApp.GuildSystem.MyGuild.GetMeMemberInfo();
        GuildPositionTemplate mePt = GuildPositionTemplate.PositionDic[meMember.PositionType];
        GuildPositionTemplate opPt = GuildPositionTemplate.PositionDic[mMember.PositionType];
        if (!mePt.CouldPersonnelMatters || mePt.PositionLevel >= opPt.PositionLevel)
            return;

        GameApp.GuildSystem.GuildKick(mMember.PlayerId, (bool isSuccess) =>
            {
                if(isSuccess)
                {
                    if (ActionKick != null)
                    {
                        // QueryMyGuild runs only when ActionKick is set; a kick with no callback
                        // hides the menu without querying the guild again.
                        ActionKick();

                        //更新联盟界面
                        GameApp.GuildSystem.QueryMyGuild();
                    }

                    // The menu hides only on success; after a failed kick it stays open.
                    gameObject.SetActive(false);
                }
            });
    }

    void OnclickInform()
    {
    }
}
