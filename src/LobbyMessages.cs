/*
 * Defines message classes that turn a few int and string fields into a flat byte stream of
 * key/length/value entries and back. Each class overrides the same four MSerialize members. Enco
 * starts from an optional header and, in declaration order, appends one entry for each field that
 * is non-zero or non-empty: a 4-byte block from ByteOfKL, then the value bytes. Deco walks a
 * buffer from offset 0, reads each block with ParseKL, copies Vlen bytes and stores them in the
 * field whose key matches. EncoSize predicts the entry bytes without the header, and ToString
 * renders every field as text.
 */
using System;
using UnityEngine;
/// <summary>
/// Carries two ints and two strings. An AccountId or Time of 0, or an empty Text1 or Text2, is left
/// out of the encoding and comes back as the field's initial value after decoding.
/// </summary>
public class SS_CheckPushDelay : MSerialize
{
    /// <summary>
    /// Sent under key 24137, the same key that SS_MonsterFull, CS_NewAccount and PT_EnterChatRoom
    /// use for their AccountId, each read with ParseInt.
    /// </summary>
    public int AccountId = 0;
    public int Time = 0;
    public String Text1= string.Empty;
    public String Text2= string.Empty;
    /// <summary>
    /// Decodes at construction. buff must hold entries only, starting at offset 0; a header left in
    /// front would be read as a key/length block.
    /// </summary>
    public SS_CheckPushDelay(byte[] buff)
    {
        Deco(buff);
    }
    /// <summary>
    /// Leaves every field at its initial value, ready to be filled in before Enco.
    /// </summary>
    public SS_CheckPushDelay()
    {
    }
    public override void Deco(byte[] buff)
    {
        // At each loop test, off points at the start of an entry's 4-byte key/length block. Each
        // pass moves it past that block and then past Vlen value bytes.
        int off = 0;
        for (; off < buff.Length;)
        {
            // Trace: a body with an AccountId entry and then a Time entry is 16 bytes. off goes 0,
            // 4, 8, 12, 16, and the loop stops when 16 equals buff.Length.
            keyLen kl = ParseKL(buff, off);
            off += 4;
            // The value is copied into its own array so that ParseInt and ParseString see it from
            // index 0. Array.Copy throws ArgumentException if fewer than Vlen bytes remain after
            // off.
            byte[] vbuff = new byte[kl.Vlen];
            Array.Copy(buff, off, vbuff, 0, kl.Vlen);
            // Matching is by key, so entries may arrive in any order. If a key appears twice, the
            // later value is the one left in the field.
            switch (kl.key)
            {
                case 24137:
                    AccountId = ParseInt(vbuff);
                    break;
                case 8664:
                    Time = ParseInt(vbuff);
                    break;
                case 3327:
                    Text1 = ParseString(vbuff);
                    break;
                case 3328:
                    Text2 = ParseString(vbuff);
                    break;
                // An unrecognised key is skipped rather than rejected. off still advances by its
                // Vlen below, so the entries after it stay aligned.
                default:
                    break;
            }
            off += kl.Vlen;
        }
    }
    /// <summary>
    /// Returns a new array with the header bytes first, if given, then the entries. EncoSize does
    /// not count the header.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        // kl is a struct-type local assigned field by field and reused for every entry. Each
        // branch sets both key and Vlen before ByteOfKL, so nothing carries over from the previous
        // field.
        keyLen kl;
        // Grows by AppendByte for each piece. With no header and all fields at their initial
        // values, the result is a zero-length array.
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        // Int fields are written only when non-zero, with Vlen fixed at 4. The receiver cannot
        // tell an explicit 0 from an absent field.
        if (AccountId != 0)
        {
            kl.key = 24137;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(AccountId));
        }
        if (Time != 0)
        {
            kl.key = 8664;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(Time));
        }
        if (Text1.Length > 0)
        {
            kl.key = 3327;
            // The length comes from the encoded bytes of Text1. Because of the (short) cast, a
            // value must encode to at most 32767 bytes to fit the length field.
            byte[] vbuff = ByteOfString(Text1);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        if (Text2.Length > 0)
        {
            kl.key = 3328;
            byte[] vbuff = ByteOfString(Text2);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        return buff;
    }
    /// <summary>
    /// Adds 8 for each non-zero int (4-byte block plus 4-byte value) and Length + 4 for each
    /// non-empty string. Example: AccountId=7, Time=0, Text1="ab", Text2="" gives 8 + 2 + 4 = 14.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (AccountId != 0)
        {
            len += 8;
        }
        if (Time != 0)
        {
            len += 8;
        }
        if (Text1.Length > 0)
        {
            len += Text1.Length + 4;
        }
        if (Text2.Length > 0)
        {
            len += Text2.Length + 4;
        }
        return len;
    }
    /// <summary>
    /// Produces text such as {AccountId=7,Time=0,Text1="ab",Text2="",}. There is a trailing comma
    /// before the brace, and string values are quoted without escaping.
    /// </summary>
    public override String ToString()
    {
        String s = "{";
        s += "AccountId=" + AccountId + ",";
        s += "Time=" + Time + ",";
        s += "Text1=\"" + Text1 + "\",";
        s += "Text2=\"" + Text2 + "\",";
        s += "}";
        return s;
    }
}
/// <summary>
/// Seven string fields, each optional on the wire. Enco writes the non-empty ones in declaration
/// order, from Text1 through Url.
/// </summary>
public class SS_PushTaskData : MSerialize
{
    /// <summary>
    /// Keys 3327 and 3328 are the same ones SS_CheckPushDelay uses for its Text1 and Text2.
    /// </summary>
    public String Text1= string.Empty;
    public String Text2= string.Empty;
    public String Tag= string.Empty;
    public String Site= string.Empty;
    /// <summary>
    /// Port is held and sent as a string, so it goes through ByteOfString and ParseString rather
    /// than as a 4-byte int.
    /// </summary>
    public String Port= string.Empty;
    public String Path= string.Empty;
    public String Url= string.Empty;
    public SS_PushTaskData(byte[] buff)
    {
        Deco(buff);
    }
    public SS_PushTaskData()
    {
    }
    /// <summary>
    /// Every recognised key here decodes with ParseString. The entry's Vlen alone decides how many
    /// bytes each string takes.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int off = 0;
        for (; off < buff.Length;)
        {
            keyLen kl = ParseKL(buff, off);
            off += 4;
            byte[] vbuff = new byte[kl.Vlen];
            Array.Copy(buff, off, vbuff, 0, kl.Vlen);
            switch (kl.key)
            {
                case 3327:
                    Text1 = ParseString(vbuff);
                    break;
                case 3328:
                    Text2 = ParseString(vbuff);
                    break;
                case 26181:
                    Tag = ParseString(vbuff);
                    break;
                case 9992:
                    Site = ParseString(vbuff);
                    break;
                case 20342:
                    Port = ParseString(vbuff);
                    break;
                case 9714:
                    Path = ParseString(vbuff);
                    break;
                case 12806:
                    Url = ParseString(vbuff);
                    break;
                default:
                    break;
            }
            off += kl.Vlen;
        }
    }
    /// <summary>
    /// Each non-empty string adds a 4-byte block plus its encoded bytes. With only Url set, the
    /// result is the header followed by one entry.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        // Empty strings are skipped, so an empty value and a missing one both decode to
        // string.Empty.
        if (Text1.Length > 0)
        {
            kl.key = 3327;
            byte[] vbuff = ByteOfString(Text1);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        if (Text2.Length > 0)
        {
            kl.key = 3328;
            byte[] vbuff = ByteOfString(Text2);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        if (Tag.Length > 0)
        {
            kl.key = 26181;
            byte[] vbuff = ByteOfString(Tag);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        if (Site.Length > 0)
        {
            kl.key = 9992;
            byte[] vbuff = ByteOfString(Site);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        if (Port.Length > 0)
        {
            kl.key = 20342;
            byte[] vbuff = ByteOfString(Port);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        if (Path.Length > 0)
        {
            kl.key = 9714;
            byte[] vbuff = ByteOfString(Path);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        if (Url.Length > 0)
        {
            kl.key = 12806;
            byte[] vbuff = ByteOfString(Url);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        return buff;
    }
    /// <summary>
    /// With Tag="x", Url="abc" and the rest empty, the sum is (1 + 4) + (3 + 4) = 12.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (Text1.Length > 0)
        {
            len += Text1.Length + 4;
        }
        if (Text2.Length > 0)
        {
            len += Text2.Length + 4;
        }
        if (Tag.Length > 0)
        {
            len += Tag.Length + 4;
        }
        if (Site.Length > 0)
        {
            len += Site.Length + 4;
        }
        if (Port.Length > 0)
        {
            len += Port.Length + 4;
        }
        if (Path.Length > 0)
        {
            len += Path.Length + 4;
        }
        if (Url.Length > 0)
        {
            len += Url.Length + 4;
        }
        return len;
    }
    /// <summary>
    /// Prints all seven fields in quotes, showing empty ones as "".
    /// </summary>
    public override String ToString()
    {
        String s = "{";
        s += "Text1=\"" + Text1 + "\",";
        s += "Text2=\"" + Text2 + "\",";
        s += "Tag=\"" + Tag + "\",";
        s += "Site=\"" + Site + "\",";
        s += "Port=\"" + Port + "\",";
        s += "Path=\"" + Path + "\",";
        s += "Url=\"" + Url + "\",";
        s += "}";
        return s;
    }
}
/// <summary>
/// Three int fields. An encoded body holds zero to three entries of 8 bytes each.
/// </summary>
public class SS_MonsterFull : MSerialize
{
    public int AccountId = 0;
    public int Time = 0;
    /// <summary>
    /// Key 27270 is used by no other class in this stream.
    /// </summary>
    public int CountDown = 0;
    public SS_MonsterFull(byte[] buff)
    {
        Deco(buff);
    }
    public SS_MonsterFull()
    {
    }
    /// <summary>
    /// Trace: a body with entries only for AccountId 5 and CountDown 3 is 16 bytes. Two passes set
    /// those fields, and Time keeps its initial 0.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int off = 0;
        for (; off < buff.Length;)
        {
            keyLen kl = ParseKL(buff, off);
            off += 4;
            byte[] vbuff = new byte[kl.Vlen];
            Array.Copy(buff, off, vbuff, 0, kl.Vlen);
            switch (kl.key)
            {
                case 24137:
                    AccountId = ParseInt(vbuff);
                    break;
                case 8664:
                    Time = ParseInt(vbuff);
                    break;
                case 27270:
                    CountDown = ParseInt(vbuff);
                    break;
                default:
                    break;
            }
            off += kl.Vlen;
        }
    }
    /// <summary>
    /// With AccountId=5, Time=0, CountDown=3 and a null header, two 8-byte entries come out:
    /// AccountId's, then CountDown's. Time adds nothing.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        if (AccountId != 0)
        {
            kl.key = 24137;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(AccountId));
        }
        if (Time != 0)
        {
            kl.key = 8664;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(Time));
        }
        if (CountDown != 0)
        {
            kl.key = 27270;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(CountDown));
        }
        return buff;
    }
    /// <summary>
    /// For that same object this returns 16, the size of the two entries.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (AccountId != 0)
        {
            len += 8;
        }
        if (Time != 0)
        {
            len += 8;
        }
        if (CountDown != 0)
        {
            len += 8;
        }
        return len;
    }
    /// <summary>
    /// For that object the text is {AccountId=5,Time=0,CountDown=3,}.
    /// </summary>
    public override String ToString()
    {
        String s = "{";
        s += "AccountId=" + AccountId + ",";
        s += "Time=" + Time + ",";
        s += "CountDown=" + CountDown + ",";
        s += "}";
        return s;
    }
}
/// <summary>
/// Holds one int named Nothing under key 12238. PR_ClientDisconnect and PC_HeartBeat use the same
/// key.
/// </summary>
public class SS_GIVE_DAILY_MEDAL_GIFT : MSerialize
{
    public int Nothing = 0;
    public SS_GIVE_DAILY_MEDAL_GIFT(byte[] buff)
    {
        Deco(buff);
    }
    public SS_GIVE_DAILY_MEDAL_GIFT()
    {
    }
    /// <summary>
    /// On an empty buffer the loop body never runs and Nothing stays as it was.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int off = 0;
        for (; off < buff.Length;)
        {
            keyLen kl = ParseKL(buff, off);
            off += 4;
            byte[] vbuff = new byte[kl.Vlen];
            Array.Copy(buff, off, vbuff, 0, kl.Vlen);
            switch (kl.key)
            {
                case 12238:
                    Nothing = ParseInt(vbuff);
                    break;
                default:
                    break;
            }
            off += kl.Vlen;
        }
    }
    /// <summary>
    /// Output is either the header alone or the header plus one 8-byte entry, depending on whether
    /// Nothing is 0.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        if (Nothing != 0)
        {
            kl.key = 12238;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(Nothing));
        }
        return buff;
    }
    /// <summary>
    /// Returns 0 or 8.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (Nothing != 0)
        {
            len += 8;
        }
        return len;
    }
    public override String ToString()
    {
        String s = "{";
        s += "Nothing=" + Nothing + ",";
        s += "}";
        return s;
    }
}
/// <summary>
/// Same wire form as SS_GIVE_DAILY_MEDAL_GIFT: one optional int under key 12238. A body encoded by
/// either class decodes in the other to the same Nothing value.
/// </summary>
public class PR_ClientDisconnect : MSerialize
{
    public int Nothing = 0;
    public PR_ClientDisconnect(byte[] buff)
    {
        Deco(buff);
    }
    public PR_ClientDisconnect()
    {
    }
    /// <summary>
    /// Deco does not reset fields first. Called on an existing object with a buffer lacking key
    /// 12238, it keeps the old Nothing.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int off = 0;
        for (; off < buff.Length;)
        {
            keyLen kl = ParseKL(buff, off);
            off += 4;
            byte[] vbuff = new byte[kl.Vlen];
            Array.Copy(buff, off, vbuff, 0, kl.Vlen);
            switch (kl.key)
            {
                case 12238:
                    Nothing = ParseInt(vbuff);
                    break;
                default:
                    break;
            }
            off += kl.Vlen;
        }
    }
    /// <summary>
    /// A null header and an empty header both mean no prefix.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        if (Nothing != 0)
        {
            kl.key = 12238;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(Nothing));
        }
        return buff;
    }
    public override int EncoSize()
    {
        int len = 0;
        if (Nothing != 0)
        {
            len += 8;
        }
        return len;
    }
    public override String ToString()
    {
        String s = "{";
        s += "Nothing=" + Nothing + ",";
        s += "}";
        return s;
    }
}
/// <summary>
/// Two ints. ServerTime uses key 31739, the same key CP_SyncServerTime uses.
/// </summary>
public class CZ_HeartBeatRespone : MSerialize
{
    public int ServerTime = 0;
    public int LiveTime = 0;
    public CZ_HeartBeatRespone(byte[] buff)
    {
        Deco(buff);
    }
    public CZ_HeartBeatRespone()
    {
    }
    /// <summary>
    /// A 16-byte body with key 6596 first and key 31739 second still sets both fields, because each
    /// case is chosen by key and not by position.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int off = 0;
        for (; off < buff.Length;)
        {
            keyLen kl = ParseKL(buff, off);
            off += 4;
            byte[] vbuff = new byte[kl.Vlen];
            Array.Copy(buff, off, vbuff, 0, kl.Vlen);
            switch (kl.key)
            {
                case 31739:
                    ServerTime = ParseInt(vbuff);
                    break;
                case 6596:
                    LiveTime = ParseInt(vbuff);
                    break;
                default:
                    break;
            }
            off += kl.Vlen;
        }
    }
    /// <summary>
    /// When both fields are non-zero, ServerTime's entry comes before LiveTime's.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        if (ServerTime != 0)
        {
            kl.key = 31739;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(ServerTime));
        }
        if (LiveTime != 0)
        {
            kl.key = 6596;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(LiveTime));
        }
        return buff;
    }
    /// <summary>
    /// Returns 0, 8 or 16, depending on how many of the two ints are non-zero.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (ServerTime != 0)
        {
            len += 8;
        }
        if (LiveTime != 0)
        {
            len += 8;
        }
        return len;
    }
    public override String ToString()
    {
        String s = "{";
        s += "ServerTime=" + ServerTime + ",";
        s += "LiveTime=" + LiveTime + ",";
        s += "}";
        return s;
    }
}
/// <summary>
/// One optional int under key 12238. A default instance encodes to the header alone, giving an
/// empty body.
/// </summary>
public class PC_HeartBeat : MSerialize
{
    public int Nothing = 0;
    public PC_HeartBeat(byte[] buff)
    {
        Deco(buff);
    }
    public PC_HeartBeat()
    {
    }
    /// <summary>
    /// Entries written by this class's Enco have Vlen 4, so ParseInt receives a 4-byte array for
    /// key 12238.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int off = 0;
        for (; off < buff.Length;)
        {
            keyLen kl = ParseKL(buff, off);
            off += 4;
            byte[] vbuff = new byte[kl.Vlen];
            Array.Copy(buff, off, vbuff, 0, kl.Vlen);
            switch (kl.key)
            {
                case 12238:
                    Nothing = ParseInt(vbuff);
                    break;
                default:
                    break;
            }
            off += kl.Vlen;
        }
    }
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        if (Nothing != 0)
        {
            kl.key = 12238;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(Nothing));
        }
        return buff;
    }
    public override int EncoSize()
    {
        int len = 0;
        if (Nothing != 0)
        {
            len += 8;
        }
        return len;
    }
    public override String ToString()
    {
        String s = "{";
        s += "Nothing=" + Nothing + ",";
        s += "}";
        return s;
    }
}
/// <summary>
/// A single int under key 31739. A ServerTime of 0 produces no entry.
/// </summary>
public class CP_SyncServerTime : MSerialize
{
    public int ServerTime = 0;
    public CP_SyncServerTime(byte[] buff)
    {
        Deco(buff);
    }
    public CP_SyncServerTime()
    {
    }
    /// <summary>
    /// One recognised key. A 8-byte body sets ServerTime, and any other key is passed over by its
    /// Vlen.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int off = 0;
        for (; off < buff.Length;)
        {
            keyLen kl = ParseKL(buff, off);
            off += 4;
            byte[] vbuff = new byte[kl.Vlen];
            Array.Copy(buff, off, vbuff, 0, kl.Vlen);
            switch (kl.key)
            {
                case 31739:
                    ServerTime = ParseInt(vbuff);
                    break;
                default:
                    break;
            }
            off += kl.Vlen;
        }
    }
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        if (ServerTime != 0)
        {
            kl.key = 31739;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(ServerTime));
        }
        return buff;
    }
    public override int EncoSize()
    {
        int len = 0;
        if (ServerTime != 0)
        {
            len += 8;
        }
        return len;
    }
    public override String ToString()
    {
        String s = "{";
        s += "ServerTime=" + ServerTime + ",";
        s += "}";
        return s;
    }
}
/// <summary>
/// A single int under key 9431.
/// </summary>
public class CP_SetMaxConnection : MSerialize
{
    public int MaxConnection = 0;
    public CP_SetMaxConnection(byte[] buff)
    {
        Deco(buff);
    }
    public CP_SetMaxConnection()
    {
    }
    public override void Deco(byte[] buff)
    {
        int off = 0;
        for (; off < buff.Length;)
        {
            keyLen kl = ParseKL(buff, off);
            off += 4;
            byte[] vbuff = new byte[kl.Vlen];
            Array.Copy(buff, off, vbuff, 0, kl.Vlen);
            switch (kl.key)
            {
                case 9431:
                    MaxConnection = ParseInt(vbuff);
                    break;
                default:
                    break;
            }
            off += kl.Vlen;
        }
    }
    /// <summary>
    /// A MaxConnection of 0 cannot be sent as an explicit value: it is omitted and read back as 0.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        if (MaxConnection != 0)
        {
            kl.key = 9431;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(MaxConnection));
        }
        return buff;
    }
    public override int EncoSize()
    {
        int len = 0;
        if (MaxConnection != 0)
        {
            len += 8;
        }
        return len;
    }
    public override String ToString()
    {
        String s = "{";
        s += "MaxConnection=" + MaxConnection + ",";
        s += "}";
        return s;
    }
}
/// <summary>
/// A single int under key 13221, encoded like the other one-int messages here.
/// </summary>
public class CR_SetMaxOnline : MSerialize
{
    public int MaxOnlinePlayer = 0;
    public CR_SetMaxOnline(byte[] buff)
    {
        Deco(buff);
    }
    public CR_SetMaxOnline()
    {
    }
    public override void Deco(byte[] buff)
    {
        int off = 0;
        for (; off < buff.Length;)
        {
            keyLen kl = ParseKL(buff, off);
            off += 4;
            byte[] vbuff = new byte[kl.Vlen];
            Array.Copy(buff, off, vbuff, 0, kl.Vlen);
            switch (kl.key)
            {
                case 13221:
                    MaxOnlinePlayer = ParseInt(vbuff);
                    break;
                default:
                    break;
            }
            off += kl.Vlen;
        }
    }
    /// <summary>
    /// MaxOnlinePlayer=0 encodes to the header alone. Any other value adds one 8-byte entry.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        if (MaxOnlinePlayer != 0)
        {
            kl.key = 13221;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(MaxOnlinePlayer));
        }
        return buff;
    }
    public override int EncoSize()
    {
        int len = 0;
        if (MaxOnlinePlayer != 0)
        {
            len += 8;
        }
        return len;
    }
    public override String ToString()
    {
        String s = "{";
        s += "MaxOnlinePlayer=" + MaxOnlinePlayer + ",";
        s += "}";
        return s;
    }
}
/// <summary>
/// Two ints under keys 19200 and 5854. Either one set to 0 is left out of the encoding.
/// </summary>
public class IntPair : MSerialize
{
    public int Key = 0;
    public int Value = 0;
    public IntPair(byte[] buff)
    {
        Deco(buff);
    }
    public IntPair()
    {
    }
    /// <summary>
    /// Decoding an 8-byte body that holds only key 19200 sets Key and leaves Value at 0.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int off = 0;
        for (; off < buff.Length;)
        {
            keyLen kl = ParseKL(buff, off);
            off += 4;
            byte[] vbuff = new byte[kl.Vlen];
            Array.Copy(buff, off, vbuff, 0, kl.Vlen);
            switch (kl.key)
            {
                case 19200:
                    Key = ParseInt(vbuff);
                    break;
                case 5854:
                    Value = ParseInt(vbuff);
                    break;
                default:
                    break;
            }
            off += kl.Vlen;
        }
    }
    /// <summary>
    /// Key=3, Value=0 encodes to one 8-byte entry, which decodes back to Key=3, Value=0.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        if (Key != 0)
        {
            kl.key = 19200;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(Key));
        }
        if (Value != 0)
        {
            kl.key = 5854;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(Value));
        }
        return buff;
    }
    /// <summary>
    /// For Key=3, Value=0 this gives 8; with both fields non-zero it gives 16.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (Key != 0)
        {
            len += 8;
        }
        if (Value != 0)
        {
            len += 8;
        }
        return len;
    }
    public override String ToString()
    {
        String s = "{";
        s += "Key=" + Key + ",";
        s += "Value=" + Value + ",";
        s += "}";
        return s;
    }
}
/// <summary>
/// Nine fields: three ints (ReturnCode, AccountId, LanguageType) and six strings. Each is optional
/// on the wire under its own key.
/// </summary>
public class CS_NewAccount : MSerialize
{
    public int ReturnCode = 0;
    public String Identifer= string.Empty;
    public int AccountId = 0;
    public String CheckString= string.Empty;
    public String RegionName= string.Empty;
    public String FBUserId= string.Empty;
    public String ErrorInfo= string.Empty;
    public String DeviceId= string.Empty;
    public int LanguageType = 0;
    public CS_NewAccount(byte[] buff)
    {
        Deco(buff);
    }
    public CS_NewAccount()
    {
    }
    /// <summary>
    /// Nine keys are recognised, and ints and strings are mixed among them. The parser used for
    /// each value is fixed by its key, not by Vlen.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int off = 0;
        for (; off < buff.Length;)
        {
            keyLen kl = ParseKL(buff, off);
            off += 4;
            byte[] vbuff = new byte[kl.Vlen];
            Array.Copy(buff, off, vbuff, 0, kl.Vlen);
            switch (kl.key)
            {
                case 8376:
                    ReturnCode = ParseInt(vbuff);
                    break;
                case 18537:
                    Identifer = ParseString(vbuff);
                    break;
                case 24137:
                    AccountId = ParseInt(vbuff);
                    break;
                case 6648:
                    CheckString = ParseString(vbuff);
                    break;
                case 13872:
                    RegionName = ParseString(vbuff);
                    break;
                case 32339:
                    FBUserId = ParseString(vbuff);
                    break;
                case 24765:
                    ErrorInfo = ParseString(vbuff);
                    break;
                case 25830:
                    DeviceId = ParseString(vbuff);
                    break;
                case 20393:
                    LanguageType = ParseInt(vbuff);
                    break;
                default:
                    break;
            }
            off += kl.Vlen;
        }
    }
    /// <summary>
    /// Entries come out in declaration order, interleaving ints and strings: ReturnCode, Identifer,
    /// AccountId, CheckString, RegionName, FBUserId, ErrorInfo, DeviceId, LanguageType.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        // A ReturnCode of 0 is omitted, so the receiver reads 0 either way.
        if (ReturnCode != 0)
        {
            kl.key = 8376;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(ReturnCode));
        }
        if (Identifer.Length > 0)
        {
            kl.key = 18537;
            byte[] vbuff = ByteOfString(Identifer);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        if (AccountId != 0)
        {
            kl.key = 24137;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(AccountId));
        }
        if (CheckString.Length > 0)
        {
            kl.key = 6648;
            byte[] vbuff = ByteOfString(CheckString);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        if (RegionName.Length > 0)
        {
            kl.key = 13872;
            byte[] vbuff = ByteOfString(RegionName);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        if (FBUserId.Length > 0)
        {
            kl.key = 32339;
            byte[] vbuff = ByteOfString(FBUserId);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        if (ErrorInfo.Length > 0)
        {
            kl.key = 24765;
            byte[] vbuff = ByteOfString(ErrorInfo);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        if (DeviceId.Length > 0)
        {
            kl.key = 25830;
            byte[] vbuff = ByteOfString(DeviceId);
            kl.Vlen = (short)vbuff.Length;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, vbuff);
        }
        if (LanguageType != 0)
        {
            kl.key = 20393;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(LanguageType));
        }
        return buff;
    }
    /// <summary>
    /// Example: ReturnCode=1, AccountId=42 and DeviceId="abcd", with the other fields empty or
    /// zero, gives 8 + 8 + (4 + 4) = 24.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (ReturnCode != 0)
        {
            len += 8;
        }
        if (Identifer.Length > 0)
        {
            len += Identifer.Length + 4;
        }
        if (AccountId != 0)
        {
            len += 8;
        }
        if (CheckString.Length > 0)
        {
            len += CheckString.Length + 4;
        }
        if (RegionName.Length > 0)
        {
            len += RegionName.Length + 4;
        }
        if (FBUserId.Length > 0)
        {
            len += FBUserId.Length + 4;
        }
        if (ErrorInfo.Length > 0)
        {
            len += ErrorInfo.Length + 4;
        }
        if (DeviceId.Length > 0)
        {
            len += DeviceId.Length + 4;
        }
        if (LanguageType != 0)
        {
            len += 8;
        }
        return len;
    }
    /// <summary>
    /// Ints print bare and strings print quoted, in the same order Enco writes them.
    /// </summary>
    public override String ToString()
    {
        String s = "{";
        s += "ReturnCode=" + ReturnCode + ",";
        s += "Identifer=\"" + Identifer + "\",";
        s += "AccountId=" + AccountId + ",";
        s += "CheckString=\"" + CheckString + "\",";
        s += "RegionName=\"" + RegionName + "\",";
        s += "FBUserId=\"" + FBUserId + "\",";
        s += "ErrorInfo=\"" + ErrorInfo + "\",";
        s += "DeviceId=\"" + DeviceId + "\",";
        s += "LanguageType=" + LanguageType + ",";
        s += "}";
        return s;
    }
}
/// <summary>
/// Three ints: GuildId under 12387, AccountId under 24137 and IgnoreHistoryChat under 22351.
/// IgnoreHistoryChat is an int, and only non-zero values of it are written.
/// </summary>
public class PT_EnterChatRoom : MSerialize
{
    public int GuildId = 0;
    public int AccountId = 0;
    public int IgnoreHistoryChat = 0;
    public PT_EnterChatRoom(byte[] buff)
    {
        Deco(buff);
    }
    public PT_EnterChatRoom()
    {
    }
    /// <summary>
    /// Decoding a body with only key 22351 sets IgnoreHistoryChat and leaves GuildId and AccountId
    /// at 0.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int off = 0;
        for (; off < buff.Length;)
        {
            keyLen kl = ParseKL(buff, off);
            off += 4;
            byte[] vbuff = new byte[kl.Vlen];
            Array.Copy(buff, off, vbuff, 0, kl.Vlen);
            switch (kl.key)
            {
                case 12387:
                    GuildId = ParseInt(vbuff);
                    break;
                case 24137:
                    AccountId = ParseInt(vbuff);
                    break;
                case 22351:
                    IgnoreHistoryChat = ParseInt(vbuff);
                    break;
                default:
                    break;
            }
            off += kl.Vlen;
        }
    }
    /// <summary>
    /// GuildId=9, AccountId=0, IgnoreHistoryChat=1 yields two 8-byte entries: GuildId's, then
    /// IgnoreHistoryChat's.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        if (GuildId != 0)
        {
            kl.key = 12387;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(GuildId));
        }
        if (AccountId != 0)
        {
            kl.key = 24137;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(AccountId));
        }
        if (IgnoreHistoryChat != 0)
        {
            kl.key = 22351;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(IgnoreHistoryChat));
        }
        return buff;
    }
    /// <summary>
    /// For that object this returns 16.
    /// </summary>
    public override int EncoSize()
    {
        int len = 0;
        if (GuildId != 0)
        {
            len += 8;
        }
        if (AccountId != 0)
        {
            len += 8;
        }
        if (IgnoreHistoryChat != 0)
        {
            len += 8;
        }
        return len;
    }
    /// <summary>
    /// For that object the text is {GuildId=9,AccountId=0,IgnoreHistoryChat=1,}.
    /// </summary>
    public override String ToString()
    {
        String s = "{";
        s += "GuildId=" + GuildId + ",";
        s += "AccountId=" + AccountId + ",";
        s += "IgnoreHistoryChat=" + IgnoreHistoryChat + ",";
        s += "}";
        return s;
    }
}
