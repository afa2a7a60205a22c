/*
 * Holds a LordWarId and converts it to and from key/length/value bytes using key 27663. The buffer
 * given to the byte[] constructor is decoded immediately. Enco returns a new array made of the
 * header argument, if any, then the 8-byte record when LordWarId is nonzero. EncoSize reports only
 * that record's size.
 */
using System;

public class CS_LordWarQueryScoreRank : MSerialize
{
    public int LordWarId;

    public CS_LordWarQueryScoreRank(byte[] buff)
    {
        Deco(buff);
    }
    public CS_LordWarQueryScoreRank()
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
            // Advancing by the declared length keeps idx on the next header even when the key was
            // not recognised.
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
