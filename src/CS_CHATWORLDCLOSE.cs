/*
 * Wraps a single integer, Code, as one key/length/value record under key 2088. The byte[]
 * constructor decodes straight away. Enco emits the optional header, then an 8-byte record only
 * when Code is nonzero. So Code = 0 encodes to the header alone and decodes back to 0, because the
 * field is simply left unset.
 */
using System;

public class CS_CHATWORLDCLOSE : MSerialize
{
    public int Code;

    public CS_CHATWORLDCLOSE(byte[] buff)
    {
        Deco(buff);
    }
    public CS_CHATWORLDCLOSE()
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
        return buff;
    } 
    public override int EncoSize()
    {
        int sum = 0;
        if (Code != 0) sum += 8;
        return sum;
    }
    public override string ToString()
    {
        string str = "{";
        // Prints, for example, {Code=3,}.
        str += "Code=" + Code + ",";
        return str + "}";
    }
}
