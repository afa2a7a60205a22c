/*
 * Shows one guild's banner, details and ranked member list, and offers join, quit or settings
 * actions depending on whether the guild is the player's own. BeforeShow takes the guild from
 * ParamS, closes the Rank panel when the "Back" attribute is 1, and calls ReOpenMembers, which
 * builds one icon per member by cloning a hidden template icon. BeforeHidden destroys those icons
 * and reopens Rank in the same case. mMembersIcon is the list of live icons that ReOpenMembers,
 * UpdateInfo, OnclickFunction and BeforeHidden all read or empty. Clicking an icon hands that
 * member to the guild panel's function view, whose callback removes the icon.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GuildMembersController : GuiController
{
    public UIButton ButtonInformGuild;
    public UIButton ButtonJoin;
    public UIButton ButtonQuit;
    public UIButton ButtonSetting;
    public UISprite SpriteFlagBG;
    public UISprite SpriteFlagIcon;
    public UILabel LabelGuildName;
    public UILabel LabelGuildId;
    public UILabel LabelMembers;
    public UILocalize LocalizeInvite;
    public UILabel LabelDescription;
    public UILabel LabelMedalTotal;
    public UILabel LabelLevel;
    public UILabel LocalizeWinTimes;
    public UISprite CountryFlag;
    public UITable TableMembsers;
    public GuildMembersIcon GuildMembersIconModel;

    /// <summary>
    /// Guild being shown, set from ParamS in BeforeShow and compared by reference with
    /// GuildSystem.MyGuild to choose which buttons appear.
    /// </summary>
    public Guild mGuild;
    /// <summary>
    /// Value of the "Back" attribute, reset to 0 on every show; 1 means the Rank panel is closed on
    /// show and reopened on hide.
    /// </summary>
    private int mBack;
    /// <summary>
    /// Clones of GuildMembersIconModel now in the table; emptied before each rebuild and on hide so
    /// icons do not pile up.
    /// </summary>
    private List<GuildMembersIcon> mMembersIcon = new List<GuildMembersIcon>();

    void Start()
    {
        ButtonInformGuild.onClick.Add(new EventDelegate(OnclickInformGuild));
        ButtonJoin.onClick.Add(new EventDelegate(OnclickJoinGuild));
        ButtonQuit.onClick.Add(new EventDelegate(OnclickQuit));
        ButtonSetting.onClick.Add(new EventDelegate(OnclickSetting));
        // The template stays hidden and only its clones are shown.
        GuildMembersIconModel.gameObject.SetActive(false);
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        mBack = 0;
        // Without a "Back" attribute mBack stays 0 and the Rank panel is left alone.
        if (Attribute != null && Attribute.Contains("Back"))
        {
            mBack = Attribute.Int("Back");
            if (mBack == 1)
            {
                GameApp.GameGui.CloseUI(EUiPanel.Rank);
            }
        }

        gameObject.SetActive(true);
        mGuild = (Guild)ParamS;
        ReOpenMembers();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        foreach (var icon in mMembersIcon)
        {
            // Detaching first takes the icon out of the table at once, since Unity destroys the
            // object later in the frame.
            icon.transform.parent = null;
            DestroyObject(icon.gameObject);
        }
        mMembersIcon.Clear();
        if (mBack == 1)
        {
            GameApp.GameGui.OpenUI(EUiPanel.Rank);
        }
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.GuildMembers);
        return true;
    }

    /// <summary>
    /// Refreshes only the two counts and the existing icons; it does not rebuild the list, so added
    /// or removed members need ReOpenMembers.
    /// </summary>
    public void UpdateInfo()
    {
        if (mGuild != null)
        {
            LabelMembers.text = mGuild.GuildBase.MembersNumber;
            LabelMedalTotal.text = mGuild.GuildBase.MedalTotal + string.Empty;
            foreach (var icon in mMembersIcon)
            {
                icon.UpdateInfo();
            }
        }
    }

    public void ReOpenMembers()
    {
        // Does nothing while the panel is inactive or has no guild; BeforeShow activates the
        // object before calling this so the first build runs.
        if (gameObject.activeInHierarchy && mGuild != null)
        {
            foreach (var icon in mMembersIcon)
            {
                icon.transform.parent = null;
                DestroyObject(icon.gameObject);
            }
            mMembersIcon.Clear();
            GetComponent<Animation>().enabled = true;
            // Banner
            int[] bannerArr = mGuild.GuildBase.BannerArr;
            // BannerArr is read as four template ids: background image, background color, icon
            // image, icon color, so it needs at least four entries.
            SpriteFlagBG.spriteName = GuildBannerTemplate.GetTemplate(bannerArr[0]).Img;
            SpriteFlagBG.color = ColorTemplate.GetTemplate(bannerArr[1]).Color;
            SpriteFlagIcon.spriteName = GuildBannerTemplate.GetTemplate(bannerArr[2]).Img;
            SpriteFlagIcon.color = ColorTemplate.GetTemplate(bannerArr[3]).Color;

            LabelGuildName.text = mGuild.GuildBase.Name;
            LabelGuildId.text = mGuild.GuildBase.GuildId.ToString();
            LocalizeInvite.SetKey(mGuild.GuildBase.InviteType.ToString());
            CountryFlag.spriteName = GameApp.GetCountryName(mGuild.GuildBase.CountryFlag);
            LabelLevel.text = mGuild.GuildBase.Level + string.Empty;
            LabelDescription.text = mGuild.GuildBase.Description;
            LocalizeWinTimes.text = mGuild.GuildBase.WinTimes.ToString();

            // Rank is the 1-based position of the first equal medal value in the medals sorted
            // high to low, so ties share a rank. Example: medals 30, 50, 30 sort to 50, 30, 30 and
            // give ranks 2, 1, 2.
            List<int> list = new List<int>();
            foreach (GuildMember item in mGuild.Members.Values)
            {
                list.Add(item.Medal);
            }
            Dictionary<int, int> dicIdDanbang = new Dictionary<int, int>();
            int[] nArray2 = list.ToArray();
            Array.Sort<int>(nArray2);
            Array.Reverse(nArray2);
            foreach (GuildMember item in mGuild.Members.Values)
            {
                for (int j = 0; j < nArray2.Length; j++)
                {
                    if (item.Medal == nArray2[j])
                    {
                        dicIdDanbang.Add(item.PlayerId, j + 1);
                        break;
                    }
                }
            }

            foreach (var member in mGuild.Members.Values)
            {
                GuildMembersIcon icon = Instantiate(GuildMembersIconModel, GuildMembersIconModel.transform.position, Quaternion.identity);
                icon.transform.parent = GuildMembersIconModel.transform.parent;
                icon.transform.localScale = GuildMembersIconModel.transform.localScale;
                icon.gameObject.SetActive(true);
                // The rank is appended padded to two digits, so rank 3 adds "03" and name order
                // follows rank order for ranks below 100.
                icon.gameObject.name = icon.gameObject.name + (dicIdDanbang[member.PlayerId].ToString()).PadLeft(2, '0');
                icon.InitInfo(dicIdDanbang[member.PlayerId], member);
                icon.OnclickIcon += OnclickFunction;
                mMembersIcon.Add(icon);
            }

            // Lays out the table once, after every clone has been parented under it.
            TableMembsers.Reposition();

            // Only the player's own guild shows Quit and Setting, and its member count and medal
            // total are recomputed before they are displayed.
            if (mGuild == GameApp.GuildSystem.MyGuild)
            {
                ButtonJoin.gameObject.SetActive(false);
                ButtonInformGuild.gameObject.SetActive(false);
                ButtonQuit.gameObject.SetActive(true);
                ButtonSetting.gameObject.SetActive(true);
                mGuild.RefreshMembersNumber();
                mGuild.RefreshMembersMedal();
                LabelMembers.text = mGuild.GuildBase.MembersNumber;
                LabelMedalTotal.text = mGuild.GuildBase.MedalTotal + string.Empty;
            }
            else
            {
                // For another guild, Join and Inform appear only when the player has no guild.
                ButtonJoin.gameObject.SetActive(GameApp.GuildSystem.MyGuild == null);
                ButtonInformGuild.gameObject.SetActive(GameApp.GuildSystem.MyGuild == null);
                ButtonQuit.gameObject.SetActive(false);
                ButtonSetting.gameObject.SetActive(false);
                LabelMembers.text = mGuild.GuildBase.MembersNumber;
                LabelMedalTotal.text = mGuild.GuildBase.MedalTotal + string.Empty;
            }
        }
    }

    private void OnclickFunction(GuildMembersIcon icon)
    {
        GuildController guildController = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        // The callback destroys the icon only if it is still in the list, so a repeat call or a
        // call after hide never destroys it twice; the table is relaid out either way.
        guildController.GuildFunction.InitInfo(icon.transform.position, icon.mGuildMember, mGuild, () =>
        {
            if (mMembersIcon.Remove(icon))
            {
                icon.transform.parent = null;
                DestroyObject(icon.gameObject);
            }
            TableMembsers.Reposition();
        });
    }

    private void OnclickInformGuild()
    {
    }

    private void OnclickJoinGuild()
    {
        // After the join reply the panel hides whatever the result code, and the main menu's guild
        // recommendation stops if that menu is open.
        GameApp.GuildSystem.JoinGuild(mGuild.GuildBase.GuildId, (resultCode) =>
        {
            if (GameApp.GameGui.IsOpenUi(EUiPanel.MainMenu))
            {
                MainMenuController mainMenuController = (MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu);
                mainMenuController.StopGuildRecommend();
            }

            gameObject.SetActive(false);
        });
    }

    private void OnclickQuit()
    {
        // Quitting is refused with a tip while a guild activity battle is waiting or in combat.
        if (GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Waiting
        || GameApp.GuildSystem.UnionActivityControl.CurrentActivityBattleStatus == EDomainBattleState.Combating)
        {
            GameApp.GameGui.AddTips(ETipsType.WaitForBattleEnd);
        }
        else
        {
            XTable parameters = new XTable();
            parameters["Key"] = "QuitGuildNotice";
            // Runs only when the confirm dialog accepts: quits, hides this panel, clears guide
            // chat messages, then empties the guild setting form and re-enables its inputs and OK
            // button.
            GameApp.GameGui.OpenUI(EUiPanel.NewTwoButton, parameters, () =>
            {
                GameApp.GuildSystem.QuitGuild();
                gameObject.SetActive(false);

                //清空指引消息
                ChatController chatCtrl = (ChatController)GameApp.GameGui.GetUI(EUiPanel.Chat);
                if (null != chatCtrl)
                {
                    chatCtrl.ClearGuideChatMessage();
                }
                //修改按钮可点击
                GuildController gcontroller = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
                gcontroller.GuildSettingInfo.LabelName.value = string.Empty;
                gcontroller.GuildSettingInfo.LabelNotice.value = string.Empty;
                gcontroller.GuildSettingInfo.LabelDescription.value = string.Empty;
                gcontroller.GuildSettingInfo.LabelContact.value = string.Empty;
                gcontroller.GuildSettingInfo.LabelInviteMedal.text = 0 + string.Empty;
                gcontroller.GuildSettingInfo.mIsCreateGuild = false;
                gcontroller.GuildSettingInfo.ButtonOK.GetComponent<Collider>().enabled = true;
                gcontroller.GuildSettingInfo.LabelContact.GetComponent<Collider>().enabled = true;
                gcontroller.GuildSettingInfo.LabelDescription.GetComponent<Collider>().enabled = true;
                gcontroller.GuildSettingInfo.LabelNotice.GetComponent<Collider>().enabled = true;
            });
        }
    }

    private void OnclickSetting()
    {
        GuildController gcontroller = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        gcontroller.GuildSettingInfo.OpenGuildSetting(false);
    }
}
