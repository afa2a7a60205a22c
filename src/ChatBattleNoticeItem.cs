/*
 * A battle-notice row in chat. Its area button passes the row itself to VisitHandler, so the owner
 * can read guildId. Reset sets guildId to -1 and drops the handler, after which clicks do nothing.
 */
using UnityEngine;
using System;

public class ChatBattleNoticeItem : MonoBehaviour
{
    public UILabel sendTimeLabel;   //战报发送时间
    public UILabel infoLabel;   //战报内容信息

    public UISprite guildFlagSpriteFront;   //军团徽章-前景
    public UISprite guildFlagSpriteBack;    //军团徽章-背景
    public UILabel levelLabel;  //等级标签

    public UISprite countryFlagSprite;  //国家国旗
    public UILabel guildNameLabel;  //公会名称

    public UIButton battleButton;   //区域按钮

    /// <summary>
    /// Filled in by the code that sets up the row; it is -1 after Reset.
    /// </summary>
    [HideInInspector]
    public int guildId;
   
    //处理区域按钮的响应事件的委托
    public Action<ChatBattleNoticeItem> VisitHandler;

	void Awake () {
        battleButton.onClick.Add(new EventDelegate(OnClickVisitButton));
	}
    /// <summary>
    /// 查看区域按钮响应事件
    /// </summary>
    void OnClickVisitButton()
    {
        if (VisitHandler != null)
        {
            VisitHandler(this);
        }
    }

    public void Reset()
    {
        guildId = -1;
        VisitHandler = null;
    }
}
