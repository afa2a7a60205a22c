/*
 * Renders one chat message. InitIcon stores the message and, for a nonzero senderType, wraps the
 * sender name in a color tag taken from the game-master template. It then fills the name, flag and
 * sender ids. World chat shows the raw content, while other chat builds localized guild-event
 * lines from OPData according to OPType. The operation panel is hidden for the player's own
 * messages, and UpdateIcon sets the time label. The replay button requests a replay by the id in
 * OPData, and the function button hands this icon to mActionFunction.
 */
using UnityEngine;
using System;

/// <summary>
/// 聊天框聊天信息
/// </summary>
public class ChatIcon : MonoBehaviour
{
    public UILabel LabelName;   //姓名标签
    public UILabel LabelContent;
    public UILabel LabelSendTime;   //发送时间标签
    public UILabel LabelSendTimeMoment; //发送时间方式：刚刚

    public UIButton ButtonReplay;//战报分享按钮

    public GameObject ObjFunction;  //操作面板
    public UIButton ButtonFunction;

    public UISprite CountryFlag;

    public ChatMessage mChatMessage = null;
    public System.Action<ChatIcon> mActionFunction = null;

    public int mPlayerId { get; set; }                  //玩家信息
    public int mGuildId { get; set; }                   //公会id

    void Start()
    {
        if (ButtonReplay != null)
        {
            ButtonReplay.onClick.Add(new EventDelegate(OnclickReplay));
        }
        if (ButtonFunction != null)
        {
            ButtonFunction.onClick.Add(new EventDelegate(OnclickFunction));
        }
    }

    public void InitIcon(ChatMessage message)
    {
        mChatMessage = message;

        //根据发送者类型确定玩家的昵称颜色
        if (mChatMessage.senderType != 0)
        {
            GameMasterTemplate template = GameMasterTemplate.GetTemplate(mChatMessage.senderType);
            if (template != null)
            {
                Color color = new Color(template.ColorR, template.ColorG, template.ColorB);
                // The colored name is written back into the message object itself, so its stored
                // SenderName now carries the markup.
                mChatMessage.SenderName = string.Format("[{0}]{1}[-]", NGUIText.EncodeColor(color), mChatMessage.SenderName);
            }
        }

        if (ButtonReplay != null)
        {
            // Hidden by default; only the Share case below shows it again.
            ButtonReplay.gameObject.SetActive(false);	
        }

        //根据聊天信息类型显示内容
        if (mChatMessage.ChatType == EChatType.WorldChat)
        {
            LabelName.text = mChatMessage.SenderName;
            LabelContent.text = mChatMessage.Content;
            mPlayerId = mChatMessage.SendPlayerId;
            mGuildId = mChatMessage.SendGuildId;
            CountryFlag.spriteName = GameApp.GetCountryName(mChatMessage.CountryFlag);
        }
        else
        {
            LabelName.text = mChatMessage.SenderName;
            CountryFlag.spriteName = GameApp.GetCountryName(mChatMessage.CountryFlag);
            mPlayerId = mChatMessage.SendPlayerId;
            mGuildId = mChatMessage.SendGuildId;

            switch (mChatMessage.OPType)//公会
            {
                case EMessageType.Normal:
                    LabelContent.text = mChatMessage.Content;
                    break;
                case EMessageType.Share:
                    // The share line reuses the sender name, including any color tag added above.
                    LabelContent.text = string.Format(Localization.Get("gchat_playback_shared"), mChatMessage.SenderName);
                    ButtonReplay.gameObject.SetActive(true);
                    break;
                case EMessageType.Quit:
                    // For Quit and Join, OPData is the member's name. When it is empty, the
                    // content label is not written at all.
                    if (!string.IsNullOrEmpty(mChatMessage.OPData))
                    {
                        string quitName = mChatMessage.OPData;
                        LabelContent.text = string.Format(Localization.Get("gchat_member_left"), quitName);
                    }
                    break;
                case EMessageType.Kicked:
                    if (!string.IsNullOrEmpty(mChatMessage.OPData))
                    {
                        // Expects "operator,kicked member". With fewer than two parts, the content
                        // is left unwritten.
                        string[] nameArray = mChatMessage.OPData.Split(',');
                        if (nameArray != null && nameArray.Length >= 2)
                        {
                            string operatorName = nameArray[0];
                            string kickName = nameArray[1];
                            LabelContent.text = string.Format(Localization.Get("gchat_member_been_kicked"), operatorName, kickName);
                        }
                    }
                    break;
                case EMessageType.Position:
                    if (!string.IsNullOrEmpty(mChatMessage.OPData))
                    {
                        // Expects "operator,member,position"; the third part is itself a
                        // localization key.
                        string[] strs = mChatMessage.OPData.Split(',');
                        if (strs != null && strs.Length >= 3)
                        {
                            string operatorName = strs[0];
                            string changedName = strs[1];
                            string changedPosition = strs[2];
                            LabelContent.text = string.Format(Localization.Get("gchat_member_position_changed"),
                                                                operatorName, changedName, Localization.Get(changedPosition));
                        }
                    }
                    break;
                case EMessageType.Join:
                    if (!string.IsNullOrEmpty(mChatMessage.OPData))
                    {
                        string joinName = mChatMessage.OPData;
                        LabelContent.text = string.Format(Localization.Get("gchat_member_joined"), joinName);
                    }
                    break;
            }
        }

        //自己发出的聊天信息不需要显示操作面板
        if (mPlayerId == GameApp.GameWorld.PlayerTown.PlayerId && ObjFunction != null)
        {
            ObjFunction.SetActive(false);
        }

        UpdateIcon();
    }
    //查看/分享战报
    private void OnclickReplay()
    {
        // An empty OPData means nothing to replay, and the click is ignored.
        if (!string.IsNullOrEmpty(mChatMessage.OPData))
        {
            if(GameApp.GameGui.IsOpenUi(EUiPanel.PveMenu))
            {
                // When the PVE menu is open, these panels are closed and the PVE level hidden
                // before the replay request.
                GameApp.GameGui.CloseUI(EUiPanel.Mail);
                GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
                GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
                GameApp.GuildSystem.PveLevelManager.HidePveLevel(); 
            }

            GameApp.ReplaySystem.RequestReplay(mChatMessage.OPData);
        }
    }

    private void OnclickFunction()//点击操作按钮执行操作的方法
    {
        if (mActionFunction != null)
        {
            mActionFunction(this);
        }
    }
	
    //刷新发送时间
    public void UpdateIcon()
    {
        //设置聊天信息到达时间
        if (mChatMessage != null)
        {
            //如果是刚刚发出的聊天信息，所在时间是“刚刚”
            int subTime = GameApp.GameSystemTime - mChatMessage.SendTime;
            // Up to 60 units of game-system time since sending show the "just now" label; beyond
            // that the formatted elapsed time is shown. For example, 45 shows the moment label,
            // and 300 shows GetTimeString(300, true).
            if (subTime > 60)
            {
                LabelSendTime.text = GameWorld.GetTimeString((GameApp.GameSystemTime - mChatMessage.SendTime), true);
                LabelSendTime.gameObject.SetActive(true);
                LabelSendTimeMoment.gameObject.SetActive(false);
            }
            else
            {
                LabelSendTime.gameObject.SetActive(false);
                LabelSendTimeMoment.gameObject.SetActive(true);
            }
        }
    }
}
