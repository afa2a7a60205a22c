/*
 * Maps four integers and four strings to and from a byte buffer of key/length/value records. The
 * byte[] constructor runs Deco at once, while the empty one leaves every field at zero or
 * string.Empty to be filled before Enco. Deco accepts records in any order, and a later duplicate
 * key overwrites an earlier one. Enco writes records in field-declaration order and skips default
 * values. EncoSize applies the same skip rules to estimate the record bytes.
 */
using System;

public class CS_CHATMESSAGE : MSerialize
{
    public int ChatType;
    /// <summary>
    /// The string fields start as string.Empty and must stay non-null, because Enco and EncoSize
    /// read Length on each of them.
    /// </summary>
    public string ChatContent = string.Empty;
    public string SenderName = string.Empty;
    public int MessageType;
    public string Param = string.Empty;
    public string RegionName = string.Empty;
    public int GuildId;
    public int AccountId;

    public CS_CHATMESSAGE(byte[] buff)
    {
        Deco(buff);
    }
    public CS_CHATMESSAGE()
    {
    }


    public override void Deco(byte[] buff)
    {
        int idx = 0;
        // Each pass needs a full 4-byte key/length header. For example, a 10-byte buffer holding
        // one 8-byte int record reads that record (idx 0 to 8) and then stops with 2 bytes left.
        while (buff.Length - idx >= 4)
        {
            var kv = ParseKL(buff, idx);
            idx += 4;
            // The length is checked against the bytes left after the header, so Array.Copy below
            // stays inside the buffer; fields decoded earlier keep their values.
            if (kv.Vlen < 0 || kv.Vlen > buff.Length - idx)
            {
                break;
            }
            byte[] val = new byte[kv.Vlen];
            Array.Copy(buff, idx, val, 0, kv.Vlen);
            // Keys not listed here have no effect, and idx still moves past their value, so
            // unknown records are skipped.
            switch (kv.key)
            {
                case 28145: ChatType = ParseInt(val); break;
                case 29716: ChatContent = ParseString(val); break;
                case 29545: SenderName = ParseString(val); break;
                case 12226: MessageType = ParseInt(val); break;
                case 24988: Param = ParseString(val); break;
                case 13872: RegionName = ParseString(val); break;
                case 12387: GuildId = ParseInt(val); break;
                case 24137: AccountId = ParseInt(val); break;
            }
            idx += kv.Vlen;
        }
    }
    public override byte[] Enco(byte[] header)
    {
        keyLen kv;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        
        if (ChatType != 0)
        {
            kv.key = 28145; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(ChatType));
        }
        
        if (ChatContent.Length > 0)
        { 
            kv.key = 29716; 
            byte[] val = ByteOfString(ChatContent);
            // The header gets the byte length of the encoded string, narrowed to short.
            kv.Vlen = (short)val.Length;
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, val);
        }
        
        if (SenderName.Length > 0)
        { 
            kv.key = 29545; 
            byte[] val = ByteOfString(SenderName);
            kv.Vlen = (short)val.Length;
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, val);
        }
        
        if (MessageType != 0)
        {
            kv.key = 12226; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(MessageType));
        }
        
        if (Param.Length > 0)
        { 
            kv.key = 24988; 
            byte[] val = ByteOfString(Param);
            kv.Vlen = (short)val.Length;
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, val);
        }
        
        if (RegionName.Length > 0)
        { 
            kv.key = 13872; 
            byte[] val = ByteOfString(RegionName);
            kv.Vlen = (short)val.Length;
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, val);
        }
        
        if (GuildId != 0)
        {
            kv.key = 12387; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(GuildId));
        }
        
        if (AccountId != 0)
        {
            kv.key = 24137; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(AccountId));
        }
        return buff;
    } 
    /// <summary>
    /// A nonempty string adds its character count plus 4 for the key/length header, and a nonzero
    /// int adds 4 header bytes plus 4 value bytes.
    /// </summary>
    public override int EncoSize()
    {
        int sum = 0;
        if (ChatType != 0) sum += 8;
        if (ChatContent.Length > 0) sum += ChatContent.Length + 4;
        if (SenderName.Length > 0) sum += SenderName.Length + 4;
        if (MessageType != 0) sum += 8;
        if (Param.Length > 0) sum += Param.Length + 4;
        if (RegionName.Length > 0) sum += RegionName.Length + 4;
        if (GuildId != 0) sum += 8;
        if (AccountId != 0) sum += 8;
        return sum;
    }
    /// <summary>
    /// Yields, for example, {ChatType=1,ChatContent="hi",...,AccountId=0,}, with a comma left after
    /// the last entry.
    /// </summary>
    public override string ToString()
    {
        string str = "{";
        str += "ChatType=" + ChatType + ",";
        str += "ChatContent=\"" + ChatContent + "\",";
        str += "SenderName=\"" + SenderName + "\",";
        str += "MessageType=" + MessageType + ",";
        str += "Param=\"" + Param + "\",";
        str += "RegionName=\"" + RegionName + "\",";
        str += "GuildId=" + GuildId + ",";
        str += "AccountId=" + AccountId + ",";
        return str + "}";
    }
}
