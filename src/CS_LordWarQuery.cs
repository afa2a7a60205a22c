/*
 * Serializes a single LordWarId under key 27663 as a key/length/value record.
 * CS_LordWarQueryScoreRank and CS_LordWarRefresh use the same key for their LordWarId. Deco reads
 * records until fewer than 4 bytes remain or a declared length does not fit. Enco adds the record
 * after the optional header only when the id is nonzero.
 */
using System;

public class CS_LordWarQuery : MSerialize
{
    public int LordWarId;

    public CS_LordWarQuery(byte[] buff)
    {
        Deco(buff);
    }
    public CS_LordWarQuery()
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
            byte[] val = new byte[kv.Vlen];
            Array.Copy(buff, idx, val, 0, kv.Vlen);
            switch (kv.key)
            {
                case 27663: LordWarId = ParseInt(val); break;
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
        
        // An id of 0 is dropped, so a receiver decoding the result sees the default 0 again.
        if (LordWarId != 0)
        {
            kv.key = 27663; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(LordWarId));
        }
        return buff;
    } 
    public override int EncoSize()
    {
        int sum = 0;
        if (LordWarId != 0) sum += 8;
        return sum;
    }
    public override string ToString()
    {
        string str = "{";
        str += "LordWarId=" + LordWarId + ",";
        return str + "}";
    }
}
