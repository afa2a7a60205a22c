/*
 * Encodes and decodes a Result integer (key 600) and a Name string (key 1828) as key/length/value
 * records. Deco fills in whichever keys it finds. Enco writes Result first and then Name, each
 * only when it is non-default, after any header.
 */
using System;

public class CS_ChangeName : MSerialize
{
    public int Result;
    /// <summary>
    /// Name must stay non-null, since Enco and EncoSize test its Length.
    /// </summary>
    public string Name = string.Empty;

    public CS_ChangeName(byte[] buff)
    {
        Deco(buff);
    }
    public CS_ChangeName()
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
                case 600: Result = ParseInt(val); break;
                case 1828: Name = ParseString(val); break;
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
        
        if (Result != 0)
        {
            kv.key = 600; 
            kv.Vlen = 4; 
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, ByteOfInt(Result));
        }
        
        if (Name.Length > 0)
        { 
            kv.key = 1828; 
            byte[] val = ByteOfString(Name);
            // The header length comes from the encoded byte array and is narrowed to short.
            kv.Vlen = (short)val.Length;
            buff = AppendByte(buff, ByteOfKL(kv));
            buff = AppendByte(buff, val);
        }
        return buff;
    } 
    /// <summary>
    /// For Result = 1 and Name = "abc", this returns 8 + (3 + 4) = 15; the header argument of Enco
    /// is not included.
    /// </summary>
    public override int EncoSize()
    {
        int sum = 0;
        if (Result != 0) sum += 8;
        if (Name.Length > 0) sum += Name.Length + 4;
        return sum;
    }
    public override string ToString()
    {
        string str = "{";
        str += "Result=" + Result + ",";
        str += "Name=\"" + Name + "\",";
        return str + "}";
    }
}
