/*
 * Converts three integers and three strings to and from key/length/value records. Code (key 2088)
 * and Scores (key 18674) share keys with SC_LordWarQueryScoreRank and SC_LordWarRefresh, and
 * RemainTimes (199) and DefenderTowns (6609) share keys with SC_LordWarRefresh. Deco copies each
 * record's value into its own array before parsing. Enco writes the six fields in declaration
 * order, skipping zero and empty ones, and EncoSize follows the same skip rules.
 */
using System;

public class SC_LordWarQuery : MSerialize
{
    public int Code;
    public int CanJoyingBattle;
    public int RemainTimes;
    /// <summary>
    /// String fields start empty so that the Length tests in Enco and EncoSize always have a value
    /// to read.
    /// </summary>
    public string TechLevel = string.Empty;
    public string Scores = string.Empty;
    public string DefenderTowns = string.Empty;

    public SC_LordWarQuery(byte[] buff)
    {
        Deco(buff);
    }
    public SC_LordWarQuery()
    {
    }


    public override void Deco(byte[] buff)
    {
        int idx = 0;
        // The loop condition guarantees a full 4-byte header before ParseKL reads at idx.
        while (buff.Length - idx >= 4)
        {
            var kv = ParseKL(buff, idx);
            idx += 4;
            if (kv.Vlen < 0 || kv.Vlen > buff.Length - idx)
            {
                // Breaking here, rather than throwing, leaves fields decoded before the bad record
                // in place.
                break;
            }
            byte[] val = new byte[kv.Vlen];
            Array.Copy(buff, idx, val, 0, kv.Vlen);
            switch (kv.key)
            {
                case 2088: Code = ParseInt(val); break;
                case 22675: CanJoyingBattle = ParseInt(val); break;
                case 199: RemainTimes = ParseInt(val); break;
                case 1905: TechLevel = ParseString(val); break;
                case 18674: Scores = ParseString(val); break;
                case 6609: DefenderTowns = ParseString(val); break;
            }
            // This step also skips the value of any unlisted key, keeping idx aligned on the next
            // header.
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
        
        // Each integer record is a header with length 4, followed by the 4 bytes from ByteOfInt.
        if (Code != 0)
        {
            kv.key = 2088; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(Code));
        }
        
        if (CanJoyingBattle != 0)
        {
            kv.key = 22675; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(CanJoyingBattle));
        }
        
        if (RemainTimes != 0)
        {
            kv.key = 199; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(RemainTimes));
        }
        
        if (TechLevel.Length > 0)
        { 
            kv.key = 1905; 
            byte[] val = ByteOfString(TechLevel);
            kv.Vlen = (short)val.Length;
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, val);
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
    /// <summary>
    /// Example: Code = 1, RemainTimes = 3 and Scores = "10" give 8 + 8 + (2 + 4) = 22; header bytes
    /// passed to Enco are not counted.
    /// </summary>
    public override int EncoSize()
    {
        int sum = 0;
        if (Code != 0) sum += 8;
        if (CanJoyingBattle != 0) sum += 8;
        if (RemainTimes != 0) sum += 8;
        if (TechLevel.Length > 0) sum += TechLevel.Length + 4;
        if (Scores.Length > 0) sum += Scores.Length + 4;
        if (DefenderTowns.Length > 0) sum += DefenderTowns.Length + 4;
        return sum;
    }
    public override string ToString()
    {
        string str = "{";
        str += "Code=" + Code + ",";
        str += "CanJoyingBattle=" + CanJoyingBattle + ",";
        str += "RemainTimes=" + RemainTimes + ",";
        str += "TechLevel=\"" + TechLevel + "\",";
        str += "Scores=\"" + Scores + "\",";
        str += "DefenderTowns=\"" + DefenderTowns + "\",";
        return str + "}";
    }
}
