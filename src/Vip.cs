/*
 * Carries three int values and round-trips them through the key/length/value record stream. Deco
 * reads 4-byte-prefixed records and assigns by key. Enco writes each non-zero value as an 8-byte
 * record after any header. EncoSize returns 8 per non-zero value.
 */
using UnityEngine;
using System;

public class Vip : MSerialize
{
    public int vipExtLevel;
    public int vipStartTime;
    public int vipEndTime;
    public Vip(byte[] buff)
    {
        Deco(buff);
    }
    public Vip()
    {
    }
    /// <summary>
    /// Unknown keys are skipped by the advance past Vlen, and a field whose record is absent keeps
    /// its current value.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int p = 0;
        while (p < buff.Length)
        {
            keyLen kl = ParseKL(buff, p);
            p += 4;
            byte[] tmp = new byte[kl.Vlen];
            Array.Copy(buff, p, tmp, 0, kl.Vlen);
            switch ((int)kl.key)
            {
                case 14981:
                    vipExtLevel = ParseInt(tmp);
                    break;
                case 20445:
                    vipStartTime = ParseInt(tmp);
                    break;
                case 32006:
                    vipEndTime = ParseInt(tmp);
                    break;
            }
            p += kl.Vlen;
        }
    }
    /// <summary>
    /// With all three fields set and no header, Enco returns 24 bytes, and with all three at zero
    /// it returns an empty array.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        // vipExtLevel
        if (vipExtLevel != 0)
        {
            kl.key = 14981;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(vipExtLevel));
        }
        // vipStartTime
        if (vipStartTime != 0)
        {
            kl.key = 20445;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(vipStartTime));
        }
        // vipEndTime
        if (vipEndTime != 0)
        {
            kl.key = 32006;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(vipEndTime));
        }
        return buff;
    }
    /// <summary>
    /// This must count exactly what Enco writes without a header, so any field added to Enco needs
    /// the matching 4 + 4 here.
    /// </summary>
    public override int EncoSize()
    {
        int mysize = 0;
        if (vipExtLevel != 0)
        {
            mysize += 4 + 4;
        }
        if (vipStartTime != 0)
        {
            mysize += 4 + 4;
        }
        if (vipEndTime != 0)
        {
            mysize += 4 + 4;
        }
        return mysize;
    }
	/// <summary>
	/// Prints all three values, zeros included.
	/// </summary>
	public override string ToString()
    {
        string mys = "{";
        mys += "vipExtLevel=" + vipExtLevel + ",";
        mys += "vipStartTime=" + vipStartTime + ",";
        mys += "vipEndTime=" + vipEndTime + ",";
        mys += "}";
        return mys;
    }
}
