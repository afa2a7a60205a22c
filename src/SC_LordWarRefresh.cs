/*
 * Stores Code, RemainTimes, Scores and DefenderTowns as optional key/length/value records, using
 * the same keys (2088, 199, 18674, 6609) as the matching fields of SC_LordWarQuery. Deco scans the
 * buffer header by header and assigns fields by key. Enco emits them in declaration order after
 * any header, leaving out zero integers and empty strings. EncoSize totals the same included
 * records.
 */
using System;

public class SC_LordWarRefresh : MSerialize
{
    public int Code;
    public int RemainTimes;
    public string Scores = string.Empty;
    public string DefenderTowns = string.Empty;

    public SC_LordWarRefresh(byte[] buff)
    {
        Deco(buff);
    }
    public SC_LordWarRefresh()
    {
    }


    public override void Deco(byte[] buff)
    {
        // Between loop passes, idx points at the next 4-byte key/length header.
        int idx = 0;
        while (buff.Length - idx >= 4)
        {
            var kv = ParseKL(buff, idx);
            idx += 4;
            if (kv.Vlen < 0 || kv.Vlen > buff.Length - idx)
            {
                break;
            }
            // A declared length of 0 passes the check and yields an empty value array.
            byte[] val = new byte[kv.Vlen];
            Array.Copy(buff, idx, val, 0, kv.Vlen);
            switch (kv.key)
            {
                case 2088: Code = ParseInt(val); break;
                case 199: RemainTimes = ParseInt(val); break;
                case 18674: Scores = ParseString(val); break;
                case 6609: DefenderTowns = ParseString(val); break;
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
        
        // Zero integers are left out; a decoder then keeps its default of 0, so the value still
        // round-trips.
        if (Code != 0)
        {
            kv.key = 2088; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(Code));
        }
        
        if (RemainTimes != 0)
        {
            kv.key = 199; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(RemainTimes));
        }
        
        if (Scores.Length > 0)
        { 
            kv.key = 18674; 
            byte[] val = ByteOfString(Scores);
            kv.Vlen = (short)val.Length;
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, val);
        }
        
        if (DefenderTowns.Length > 0)
        { 
            kv.key = 6609; 
            byte[] val = ByteOfString(DefenderTowns);
            kv.Vlen = (short)val.Length;
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, val);
        }
        return buff;
    } 
    public override int EncoSize()
    {
        int sum = 0;
        if (Code != 0) sum += 8;
        if (RemainTimes != 0) sum += 8;
        if (Scores.Length > 0) sum += Scores.Length + 4;
        if (DefenderTowns.Length > 0) sum += DefenderTowns.Length + 4;
        // Example: all four fields set, with Scores = "1" and DefenderTowns = "a,b", gives 8 + 8 +
        // 5 + 7 = 28.
        return sum;
    }
    public override string ToString()
    {
        string str = "{";
        str += "Code=" + Code + ",";
        str += "RemainTimes=" + RemainTimes + ",";
        str += "Scores=\"" + Scores + "\",";
        str += "DefenderTowns=\"" + DefenderTowns + "\",";
        return str + "}";
    }
}
