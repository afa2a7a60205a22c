/*
 * Converts four integers (TimeLeft, CurrStar, CurrLevel and MaxLevel) to and from key/length/value
 * records with keys 30351, 18831, 5475 and 20147. Deco takes records in any order and ignores
 * unknown keys. Enco writes nonzero fields in declaration order after an optional header, each as
 * a 4-byte key/length header plus 4 value bytes.
 */
using System;

public class SC_STARTCHALLENGE : MSerialize
{
    public int TimeLeft;
    public int CurrStar;
    public int CurrLevel;
    public int MaxLevel;

    public SC_STARTCHALLENGE(byte[] buff)
    {
        Deco(buff);
    }
    public SC_STARTCHALLENGE()
    {
    }


    public override void Deco(byte[] buff)
    {
        int idx = 0;
        while (buff.Length - idx >= 4)
        {
            // Reads the key/length pair at idx; the value starts 4 bytes later.
            var kv = ParseKL(buff, idx);
            idx += 4;
            if (kv.Vlen < 0 || kv.Vlen > buff.Length - idx)
            {
                break;
            }
            byte[] val = new byte[kv.Vlen];
            Array.Copy(buff, idx, val, 0, kv.Vlen);
            switch (kv.key)
            {
                case 30351: TimeLeft = ParseInt(val); break;
                case 18831: CurrStar = ParseInt(val); break;
                case 5475: CurrLevel = ParseInt(val); break;
                case 20147: MaxLevel = ParseInt(val); break;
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
        
        // A field that is 0 produces no record, so an all-zero object encodes to just the header,
        // or to an empty array when header is null or empty.
        if (TimeLeft != 0)
        {
            kv.key = 30351; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(TimeLeft));
        }
        
        if (CurrStar != 0)
        {
            kv.key = 18831; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(CurrStar));
        }
        
        if (CurrLevel != 0)
        {
            kv.key = 5475; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(CurrLevel));
        }
        
        if (MaxLevel != 0)
        {
            kv.key = 20147; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(MaxLevel));
        }
        return buff;
    } 
    /// <summary>
    /// Counts 8 bytes per nonzero field, so the result runs from 0 to 32; for example, TimeLeft =
    /// 30 and MaxLevel = 10 give 16.
    /// </summary>
    public override int EncoSize()
    {
        int sum = 0;
        if (TimeLeft != 0) sum += 8;
        if (CurrStar != 0) sum += 8;
        if (CurrLevel != 0) sum += 8;
        if (MaxLevel != 0) sum += 8;
        return sum;
    }
    public override string ToString()
    {
        // Example output: {TimeLeft=30,CurrStar=0,CurrLevel=1,MaxLevel=10,}.
        string str = "{";
        str += "TimeLeft=" + TimeLeft + ",";
        str += "CurrStar=" + CurrStar + ",";
        str += "CurrLevel=" + CurrLevel + ",";
        str += "MaxLevel=" + MaxLevel + ",";
        return str + "}";
    }
}
