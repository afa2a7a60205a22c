/*
 * Holds one integer, Nothing, under key 12238, the same key and layout CS_CHALLENGE uses, so the
 * same bytes decode into either class. Deco walks 4-byte key/length headers and their values. Enco
 * writes the optional header, then the 8-byte record only for a nonzero value.
 */
using System;

public class CS_GuildActivityQuery : MSerialize
{
    public int Nothing;

    public CS_GuildActivityQuery(byte[] buff)
    {
        Deco(buff);
    }
    public CS_GuildActivityQuery()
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
                case 12238: Nothing = ParseInt(val); break;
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
        
        if (Nothing != 0)
        {
            kv.key = 12238; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(Nothing));
        }
        return buff;
    } 
    public override int EncoSize()
    {
        int sum = 0;
        // Returns 8 or 0: a 4-byte key/length header plus a 4-byte integer.
        if (Nothing != 0) sum += 8;
        return sum;
    }
    public override string ToString()
    {
        string str = "{";
        str += "Nothing=" + Nothing + ",";
        return str + "}";
    }
}
