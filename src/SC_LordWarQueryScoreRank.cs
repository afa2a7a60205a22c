/*
 * Holds a Code integer (key 2088) and a Scores string (key 18674) as key/length/value records.
 * Deco reads records until fewer than 4 bytes remain or a declared length overruns the buffer.
 * Enco prepends any header, then writes Code and Scores only when they are nonzero or non-empty.
 */
using System;

public class SC_LordWarQueryScoreRank : MSerialize
{
    public int Code;
    public string Scores = string.Empty;

    public SC_LordWarQueryScoreRank(byte[] buff)
    {
        Deco(buff);
    }
    public SC_LordWarQueryScoreRank()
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
                case 2088: Code = ParseInt(val); break;
                case 18674: Scores = ParseString(val); break;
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
        
        if (Code != 0)
        {
            kv.key = 2088; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(Code));
        }
        
        if (Scores.Length > 0)
        { 
            kv.key = 18674; 
            byte[] val = ByteOfString(Scores);
            // The header length is the encoded byte count of Scores, cast to short.
            kv.Vlen = (short)val.Length;
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, val);
        }
        return buff;
    } 
    /// <summary>
    /// Example: Code = 0 and Scores = "abc" give 0 + (3 + 4) = 7, since a zero Code adds nothing.
    /// </summary>
    public override int EncoSize()
    {
        int sum = 0;
        if (Code != 0) sum += 8;
        if (Scores.Length > 0) sum += Scores.Length + 4;
        return sum;
    }
    public override string ToString()
    {
        // Produces, for example, {Code=0,Scores="abc",}.
        string str = "{";
        str += "Code=" + Code + ",";
        str += "Scores=\"" + Scores + "\",";
        return str + "}";
    }
}
