/*
 * Subclasses add nothing but a type name: each passes its buffer to the base constructor, which
 * decodes it at once into two parallel lists. In mKeys and mValues, one index holds one record.
 * Enco writes the lists back with ByteOfKL in the order Deco read them, and EncoSize sums the same
 * records, so all three share one state. ParseKL, ByteOfKL, AppendByte and KEY_LEN_WIDTH come from
 * MSerialize.
 */
using System.Collections.Generic;

/// <summary>
/// Base of the messages between the servers that MSerialize.Create can build from a protocol id
/// but whose fields the client neither reads nor writes. The body is kept as it came, one record
/// per key/length header with its value bytes, so Enco gives back the same bytes and ToString
/// lists the records.
/// </summary>
public abstract class MRecordMessage : MSerialize
{
    /// <summary>
    /// Always the same length as mValues; only Deco adds to either.
    /// </summary>
    private List<keyLen> mKeys = new List<keyLen>();
    private List<byte[]> mValues = new List<byte[]>();

    protected MRecordMessage(byte[] buff)
    {
        Deco(buff);
    }

    public override void Deco(byte[] buff)
    {
        // Cleared first, so decoding again replaces the records instead of adding to them.
        mKeys.Clear();
        mValues.Clear();
        int pos = 0;
        while (pos < buff.Length)
        {
            // Fewer bytes left than a header needs: that tail is dropped.
            if (buff.Length - pos < KEY_LEN_WIDTH)
                break;
            keyLen kl = ParseKL(buff, pos);
            pos += KEY_LEN_WIDTH;
            // A negative length, or one past the end, stops decoding. Records already read stay
            // and the rest is dropped, so Enco then returns fewer bytes than came in. Example: a
            // length of 20 with 5 bytes left drops that header and those 5 bytes.
            if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos)
                break;
            // Copied out, so the record does not depend on the caller's buffer afterwards.
            byte[] value = new byte[kl.Vlen];
            System.Array.Copy(buff, pos, value, 0, kl.Vlen);
            mKeys.Add(kl);
            mValues.Add(value);
            pos += kl.Vlen;
        }
    }

    public override byte[] Enco(byte[] header)
    {
        byte[] re = new byte[0];
        // A null or empty header adds nothing; otherwise it goes before the first record.
        if (header != null && header.Length > 0)
        {
            re = AppendByte(re, header);
        }
        for (int i = 0; i < mKeys.Count; i++)
        {
            re = AppendByte(re, ByteOfKL(mKeys[i]));
            re = AppendByte(re, mValues[i]);
        }
        return re;
    }

    /// <summary>
    /// Counts the records only, not any header given to Enco. Example: values of 3 and 0 bytes give
    /// 2 * KEY_LEN_WIDTH + 3.
    /// </summary>
    public override int EncoSize()
    {
        int size = 0;
        foreach (byte[] value in mValues)
        {
            size += KEY_LEN_WIDTH + value.Length;
        }
        return size;
    }

    public override string ToString()
    {
        string re = "{";
        for (int i = 0; i < mKeys.Count; i++)
        {
            // Shows each key with its value's length, never the bytes. A comma follows every
            // record, so one key 5 with 3 bytes gives "{5=3 bytes,}".
            re += mKeys[i].key + "=" + mValues[i].Length + " bytes,";
        }
        re += "}";
        return re;
    }
}

// SS_

public class SS_RECONNCENTERSERVER : MRecordMessage
{
    /// <summary>
    /// Like every subclass below, it only forwards the buffer; the messages differ by type alone.
    /// </summary>
    public SS_RECONNCENTERSERVER(byte[] buff) : base(buff)
    {
    }
}

public class SS_LOADACCOUNTDATA : MRecordMessage
{
    public SS_LOADACCOUNTDATA(byte[] buff) : base(buff)
    {
    }
}

public class SS_SAVEACCOUNTDATA : MRecordMessage
{
    public SS_SAVEACCOUNTDATA(byte[] buff) : base(buff)
    {
    }
}

public class SS_LoadMailServerData : MRecordMessage
{
    public SS_LoadMailServerData(byte[] buff) : base(buff)
    {
    }
}

public class SS_LoadNeedReco : MRecordMessage
{
    public SS_LoadNeedReco(byte[] buff) : base(buff)
    {
    }
}

public class SS_LoadIniReciept : MRecordMessage
{
    public SS_LoadIniReciept(byte[] buff) : base(buff)
    {
    }
}

public class ss_LoadIniOver : MRecordMessage
{
    public ss_LoadIniOver(byte[] buff) : base(buff)
    {
    }
}

public class SS_IntervalSAveRemainder : MRecordMessage
{
    public SS_IntervalSAveRemainder(byte[] buff) : base(buff)
    {
    }
}

// RB_ and BR_

public class RB_PlayerLogin : MRecordMessage
{
    public RB_PlayerLogin(byte[] buff) : base(buff)
    {
    }
}

public class RB_JustLoadPlayer : MRecordMessage
{
    public RB_JustLoadPlayer(byte[] buff) : base(buff)
    {
    }
}

public class BR_InitLoadPlayer : MRecordMessage
{
    public BR_InitLoadPlayer(byte[] buff) : base(buff)
    {
    }
}

public class BR_InitLoadReciept : MRecordMessage
{
    public BR_InitLoadReciept(byte[] buff) : base(buff)
    {
    }
}

// BB_

public class BB_SaveChangedPlayerData : MRecordMessage
{
    public BB_SaveChangedPlayerData(byte[] buff) : base(buff)
    {
    }
}

// RC_

public class RC_RegionRankInfo : MRecordMessage
{
    public RC_RegionRankInfo(byte[] buff) : base(buff)
    {
    }
}

// RM_ and MR_

public class RM_RequestSystemMail : MRecordMessage
{
    public RM_RequestSystemMail(byte[] buff) : base(buff)
    {
    }
}

public class RM_ExchangeCode : MRecordMessage
{
    public RM_ExchangeCode(byte[] buff) : base(buff)
    {
    }
}

public class MR_SystemMail : MRecordMessage
{
    public MR_SystemMail(byte[] buff) : base(buff)
    {
    }
}

// RP_ and CP_

public class RP_Maintain : MRecordMessage
{
    public RP_Maintain(byte[] buff) : base(buff)
    {
    }
}

public class CP_WhiteIp : MRecordMessage
{
    public CP_WhiteIp(byte[] buff) : base(buff)
    {
    }
}

// GR_ and GC_

public class GR_LuaCommand : MRecordMessage
{
    public GR_LuaCommand(byte[] buff) : base(buff)
    {
    }
}

public class GR_BandAccount : MRecordMessage
{
    public GR_BandAccount(byte[] buff) : base(buff)
    {
    }
}

public class GR_StopBandAccount : MRecordMessage
{
    public GR_StopBandAccount(byte[] buff) : base(buff)
    {
    }
}

public class GC_ClearFacebookBind : MRecordMessage
{
    public GC_ClearFacebookBind(byte[] buff) : base(buff)
    {
    }
}
