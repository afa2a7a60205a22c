/*
 * Decodes and encodes a single integer, Nothing, as key/length/value records. Deco scans the
 * buffer one 4-byte key/length header at a time, each followed by its value, and stores the value
 * found under key 12238. Enco appends the caller's header, then that record only if Nothing is
 * nonzero. EncoSize counts 8 bytes for the record and leaves the header out.
 */
using System;

public class CS_CHALLENGE : MSerialize
{
    public int Nothing;

    public CS_CHALLENGE(byte[] buff)
    {
        Deco(buff);
    }
    public CS_CHALLENGE()
    {
    }


    public override void Deco(byte[] buff)
    {
        int idx = 0;
        while (buff.Length - idx >= 4)
        {
            var kv = ParseKL(buff, idx);
            idx += 4;
            // A negative or oversized length ends decoding, keeping whatever was read so far.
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
