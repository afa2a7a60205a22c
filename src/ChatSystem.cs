/*
 * Handles chat on the client. Outgoing world, guild and language text goes to the server as Speak
 * requests. Live pushes (OnSC_CHATMESSAGE) and replies to the offline query (LoadOutlineMsg, then
 * OnSC_OutlineMessage) both pass through ReceiveMessage. ReceiveMessage drops muted senders,
 * advances the persisted last-receive timestamp and hands the rest to ActionReceiveChat.
 * LoadOutlineMsg sends that same timestamp, so it asks only for messages after the last one kept.
 * Input length is counted so that each multi-byte character counts double.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Sproto;
using SprotoType;

/// <summary>
/// Chat system.
/// 聊天系统。
/// </summary>
public class ChatSystem : KernelSystem
{
    /// <summary>
    /// The action receive chat.
    /// 收到聊天信息事件。
    /// </summary>
    public Action<List<ChatMessage>, bool> ActionReceiveChat;

    /// <summary>
    /// The m mute list.
    /// 私聊黑名单，即设为不接收聊天内容的玩家。
    /// </summary>
    public List<string> mMuteList = new List<string>();

    /// <summary>
    /// 是否关闭世界聊天
    /// </summary>
    public bool mIsCloseWorldChat = false;
    /// <summary>
    /// item chat取得的玩家最晚信息时间
    /// </summary>
    int mLastReceiveTime = 0;
    /// <summary>
    /// Cached copy of a timestamp stored in LocalSaved. A cached 0 means it is not loaded yet, so
    /// the first read pulls the saved value.
    /// </summary>
    public int LastReceiveTime
    {
        get
        {
            if (mLastReceiveTime == 0)
            {
                mLastReceiveTime = LocalSaved.Instance.LastReceiveTime;
            }

            return mLastReceiveTime;
        }
        set
        {
            // The value only moves forward. A lower or equal value is ignored, including the 0
            // passed when no message survives filtering. Each rise is written to the save file at
            // once.
            if (value > mLastReceiveTime)
            {
                mLastReceiveTime = value;
                LocalSaved.Instance.LastReceiveTime = value;
                LocalSaved.Instance.SavedFile();
            }
        }
    }
    #region DLL规范
    public bool Init(){
        return true;
    }

    public void Update(float elapsed) {
    }

    public void Quit() {
    }
    #endregion
    #region 私聊黑名单
    /// <summary>
    /// Keys are compared with ChatMessage.SenderName in ReceiveMessage, and a key already present
    /// is not added twice.
    /// </summary>
    public void SetMute(string key)
    {
        if (!mMuteList.Contains(key))
        {
            mMuteList.Add(key);
        }
    }

    public bool IsMute(string key)
    {
        return mMuteList.Contains(key);
    }
    #endregion

    #region 发送聊天信息
    /// <summary>
    /// Checked through CalculateInputCharacterCount, so 120 allows 120 single-byte characters or 60
    /// multi-byte ones.
    /// </summary>
    public const int MAX_INPUT_COUNT = 120;//输入最大中文字符
    public void SendWorldChat(string content)
    {
        GameApp.SendToServer(new SprotoType.Speak.request { type = (uint)EMessageType.World, msg = content }, Protocol.Speak.Tag);
    }
    /// <summary>
    /// 发送联盟聊天
    /// </summary>
    /// <param name="type"></param>
    /// <param name="content"></param>
    public void SendGuildChat(EMessageType type, string content, params string[] param)
    {
        // Only Sys and Share send anything, and both go out as guild messages. Share sends
        // param[0] as op_data with op 1 instead of text, so it needs at least one param.
        if (type == EMessageType.Sys)
        {
            GameApp.SendToServer(new SprotoType.Speak.request { type = (uint)EMessageType.Guild, msg = content }, Protocol.Speak.Tag);
        }
        else if (type == EMessageType.Share)
        {
            GameApp.SendToServer(new SprotoType.Speak.request { type = (uint)EMessageType.Guild, op = 1, op_data = param[0] }, Protocol.Speak.Tag);
        }
    }

    public void SendLanguageChat(string content)
    {
        GameApp.SendToServer(new SprotoType.Speak.request { type = (uint)EMessageType.Language, msg = content }, Protocol.Speak.Tag);
    }

    #endregion

    /// <summary>
    /// 处理收到的聊天信息
    /// </summary>
    /// <param name="msgs"></param>
    void ReceiveMessage(List<guild.MsgData> msgs)
    {
        if (msgs == null)
            return;
        // lastTime ends as the SendTime of the last kept message in list order, which is not
        // necessarily the largest.
        int lastTime = 0;
        List<ChatMessage> list = new List<ChatMessage>();
        foreach (var item in msgs)
        {
            ChatMessage chatMessage = new ChatMessage(item);
            if (IsMute(chatMessage.SenderName))
                continue;
            list.Add(chatMessage);
            lastTime = chatMessage.SendTime;
        }
        LastReceiveTime = lastTime;
        // Live and offline batches are both raised with true, and an empty batch raises nothing.
        if (ActionReceiveChat != null && list.Count > 0)
            ActionReceiveChat(list, true);
    }


    #region 获取聊天信息
    public void OnSC_CHATMESSAGE(SprotoTypeBase msg)
    {
        if (msg == null)
            return;
        var message = (SprotoType.MsgNotify.request)msg;
        ReceiveMessage(message.msgs);
    }

    public void LoadOutlineMsg()
    {
        GameApp.SendToServer(new SprotoType.LoadDelayedMsg.request { timestamp = LastReceiveTime }, Protocol.LoadDelayedMsg.Tag);
    }

    public void OnSC_OutlineMessage(SprotoTypeBase msg)
    {
        if (msg == null)
            return;
        var message = (SprotoType.LoadDelayedMsg.response)msg;
        if (message != null)
            ReceiveMessage(message.msgs);
    }
    #endregion
    #region 聊天控制
    public void WorldChatControll(bool isClose)
    {
        mIsCloseWorldChat = isClose;
    }
    public void OnBanSpeakNotify(SprotoTypeBase msg)
    {
        // The banned tip is shown even when the message body is null.
        GameApp.GameGui.AddTips(ETipsType.Chat_Banned);
        if (msg == null)
            return;
        BanSpeakNofity.request message = (BanSpeakNofity.request)msg;
        Debug.Log("结束禁言时间戳" + message.end_ts);
    }
    public static bool IsInputCharacterValidate(string str)
    {
        return CalculateInputCharacterCount(str) <= MAX_INPUT_COUNT;
    }
    /// <summary>
    /// 计算输入文字个数
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static int CalculateInputCharacterCount(string str)
    {
        // The string is encoded with the platform default encoding and converted to UTF-8, so the
        // loop below walks UTF-8 bytes.
        byte[] _b = System.Text.Encoding.Default.GetBytes(str);
        _b = System.Text.Encoding.Convert(System.Text.Encoding.Default, System.Text.Encoding.UTF8, _b);

        int count = 0;
        int pos = 0;
        while (pos < _b.Length)
        {
            byte _b1 = _b[pos];
            // A byte with the top bit set starts a multi-byte sequence whose length is the number
            // of leading 1 bits in its high nibble, and the whole sequence counts 2. Example:
            // "ab中" is 61 62 E4 B8 AD. E4 has high nibble 1110, so len is 3 and the total is 1+1+2
            // = 4.
            if (_b1 >> 7 > 0)
            {
                int b1tmp = _b1 >> 4;
                int len = 0;
                while ((b1tmp & 8) > 0)
                {
                    len += 1;
                    b1tmp <<= 1;
                }
                count += 2;
                pos += len;
            }
            else
            {
                count++;
                pos++;
            }
        }
        return count;
    }
    #endregion
}
