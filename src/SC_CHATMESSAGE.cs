/*
 * Holds ChatType, ChatContent, ToAccount and RegionName, converted to and from key/length/value
 * bytes. Keys 28145, 29716 and 13872 match the fields of the same names in CS_CHATMESSAGE, while
 * ToAccount uses its own key, 1725. Deco fills fields from matching records in any order. Enco
 * appends the nonzero or non-empty fields after the optional header, in declaration order.
 */
using System;

public class SC_CHATMESSAGE : MSerialize
{
    public int ChatType;
    /// <summary>
    /// These strings must stay non-null, since Enco and EncoSize read their Length.
    /// </summary>
    public string ChatContent = string.Empty;
    public string ToAccount = string.Empty;
    public string RegionName = string.Empty;

    public SC_CHATMESSAGE(byte[] buff)
    {
        Deco(buff);
    }
    public SC_CHATMESSAGE()
    {
    }


    public override void Deco(byte[] buff)
    {
        int idx = 0;
        while (buff.Length - idx >= 4)
        {
            var kv = ParseKL(buff, idx);
            idx += 4;
            if (kv.Vlen < 0 || kv.Vlen > buff.Length - idx)
            {
                break;
            }
            // A fresh array per record gives ParseInt and ParseString exactly the value bytes,
            // starting at index 0.
            byte[] val = new byte[kv.Vlen];
            Array.Copy(buff, idx, val, 0, kv.Vlen);
            switch (kv.key)
            {
                case 28145: ChatType = ParseInt(val); break;
                case 29716: ChatContent = ParseString(val); break;
                case 1725: ToAccount = ParseString(val); break;
                case 13872: RegionName = ParseString(val); break;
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
            // The byte count of the encoded string goes into the header as a short.
            kv.Vlen = (short)val.Length;
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, val);
        }
        if (ToAccount.Length > 0)
        { 
            kv.key = 1725; 
            byte[] val = ByteOfString(ToAccount);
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
        return buff;
    } 
    public override int EncoSize()
    {
        int sum = 0;
        // Example: ChatType = 2 and ChatContent = "ok" give 8 + (2 + 4) = 14.
        if (ChatType != 0) sum += 8;
        if (ChatContent.Length > 0) sum += ChatContent.Length + 4;
        if (ToAccount.Length > 0) sum += ToAccount.Length + 4;
        if (RegionName.Length > 0) sum += RegionName.Length + 4;
        return sum;
    }
    /// <summary>
    /// Output ends with a comma before the closing brace, for example
    /// {ChatType=0,ChatContent="",ToAccount="",RegionName="",}.
    /// </summary>
    public override string ToString()
    {
        string str = "{";
        str += "ChatType=" + ChatType + ",";
        str += "ChatContent=\"" + ChatContent + "\",";
        str += "ToAccount=\"" + ToAccount + "\",";
        str += "RegionName=\"" + RegionName + "\",";
        return str + "}";
    }
}
