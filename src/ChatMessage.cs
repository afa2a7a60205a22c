/*
 * Holds one chat message, either empty or filled from a guild MsgData; its numeric fields are
 * narrowed to int and its type and operation codes are cast to the client enums.
 */
using SprotoType;

public class ChatMessage
{
    public int MessageId;

    public EChatType ChatType;

    public string Content;

    public int SendTime;

    public int SendPlayerId;

    public string SenderName;

    public int SendGuildId;

    public EMessageType OPType;

    public string OPData;

    public int CountryFlag;

    public int senderType;

    public ChatMessage()
    {
    }
    public ChatMessage(guild.MsgData msg)
    {
        MessageId = (int)msg.msg_id;
        SendTime = (int)msg.timestamp;
        SendPlayerId = (int)msg.uid;
        SenderName = msg.name;
        SendGuildId = (int)msg.guildid;
        ChatType = (EChatType)msg.type;
        Content = msg.msg;
        OPType = (EMessageType)msg.op;
        OPData = msg.op_data;
        CountryFlag = (int)msg.country;
        // user_type is copied only when the message has it; otherwise senderType stays 0.
        if (msg.HasUser_type)
        {
            senderType = (int)msg.user_type;
        }
    }
}
