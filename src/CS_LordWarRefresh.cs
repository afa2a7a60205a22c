/*
 * Carries LordWarId (key 27663) and OrientationId (key 29196) as two optional 8-byte records. Deco
 * sets each field from whichever record it meets, with the last one winning on a repeated key.
 * Enco emits LordWarId before OrientationId and omits any zero. EncoSize adds 8 per nonzero field,
 * for example 16 when both are set.
 */
using System;

public class CS_LordWarRefresh : MSerialize
{
    public int LordWarId;
    public int OrientationId;

    public CS_LordWarRefresh(byte[] buff)
    {
        Deco(buff);
    }
    public CS_LordWarRefresh()
    {
    }


    public override void Deco(byte[] buff)
    {
        int idx = 0;
        while (buff.Length - idx >= 4)
        {
            var kv = ParseKL(buff, idx);
            idx += 4;
            // Example: a 6-byte buffer whose header declares length 4 leaves only 2 value bytes,
            // so the loop stops and both fields keep their prior values.
            if (kv.Vlen < 0 || kv.Vlen > buff.Length - idx)
            {
                break;
            }
            byte[] val = new byte[kv.Vlen];
            Array.Copy(buff, idx, val, 0, kv.Vlen);
            switch (kv.key)
            {
                case 27663: LordWarId = ParseInt(val); break;
                case 29196: OrientationId = ParseInt(val); break;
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
        
        if (LordWarId != 0)
        {
            kv.key = 27663; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(LordWarId));
        }
        
        if (OrientationId != 0)
        {
            kv.key = 29196; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(OrientationId));
        }
        return buff;
    } 
    public override int EncoSize()
    {
        int sum = 0;
        if (LordWarId != 0) sum += 8;
        if (OrientationId != 0) sum += 8;
        return sum;
    }
    public override string ToString()
    {
        string str = "{";
        str += "LordWarId=" + LordWarId + ",";
        str += "OrientationId=" + OrientationId + ",";
        return str + "}";
    }
}
