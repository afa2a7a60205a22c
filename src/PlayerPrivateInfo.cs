/*
 * Holds a player's private counters and lists and converts them to and from a key/length/value
 * record stream through Deco, Enco and EncoSize. Deco reads 4-byte prefixes followed by values,
 * dispatches on the key and appends to lists. Enco writes non-zero shorts and writes every list
 * element as its own record. EncoSize predicts Enco's output length for a null header. Plain int
 * and short lists use fixed widths, while IntPair entries are sized and encoded by IntPair itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerPrivateInfo : MSerialize
{
    public short LikeTimes;
    public short ClickPraise;
    /// <summary>
    /// Each int here is a separate 4-byte record on the wire, not a packed array, and an empty list
    /// writes nothing.
    /// </summary>
    public List<int> FirstRechargeCountDown = new List<int>();
    public short ResetOfShare;
    public List<short> BoughtProducts = new List<short>();
    public List<IntPair> BoughtProductInfo = new List<IntPair>();
    public List<IntPair> ResExchangeInfo = new List<IntPair>();
    public List<int> Summon = new List<int>();
    public List<int> DailyBloodExpTradeTypeCount = new List<int>();
    public List<IntPair> PayOrder = new List<IntPair>();
    public List<IntPair> GuildContributeCD = new List<IntPair>();
    /// <summary>
    /// Decodes at once, so the object reflects buff without a further Deco call.
    /// </summary>
    public PlayerPrivateInfo(byte[] buff)
    {
        Deco(buff);
    }
    public PlayerPrivateInfo()
    {
    }
    /// <summary>
    /// Repeated keys accumulate, so three records under the BoughtProducts key give a three-element
    /// list in the order they appeared. Calling Deco again on the same object adds more entries.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int p = 0;
        while (p < buff.Length)
        {
            keyLen kl = ParseKL(buff, p);
            p += 4;
            // The Vlen value bytes are copied out so each parser sees only its own record. Keys
            // with no case are skipped by the shared advance below.
            byte[] tmp = new byte[kl.Vlen];
            Array.Copy(buff, p, tmp, 0, kl.Vlen);
            switch ((int)kl.key)
            {
                case 23075:
                    LikeTimes = ParseShort(tmp);
                    break;
                case 620:
                    ClickPraise = ParseShort(tmp);
                    break;
                case 29922:
                    FirstRechargeCountDown.Add(ParseInt(tmp));
                    break;
                case 26241:
                    ResetOfShare = ParseShort(tmp);
                    break;
                case 1306:
                    BoughtProducts.Add(ParseShort(tmp));
                    break;
                case 16080:
                    BoughtProductInfo.Add(new IntPair(tmp));
                    break;
                case 14655:
                    ResExchangeInfo.Add(new IntPair(tmp));
                    break;
                case 18013:
                    Summon.Add(ParseInt(tmp));
                    break;
                case 30705:
                    DailyBloodExpTradeTypeCount.Add(ParseInt(tmp));
                    break;
                case 14256:
                    PayOrder.Add(new IntPair(tmp));
                    break;
                case 28475:
                    GuildContributeCD.Add(new IntPair(tmp));
                    break;
            }
            // The 4-byte prefix step moved p past the key and length, and this step moves it past
            // the value, which keeps the walk aligned on record boundaries.
            p += kl.Vlen;
        }
    }
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        // LikeTimes
        if (LikeTimes != 0)
        {
            kl.key = 23075;
            kl.Vlen = 2;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfShort(LikeTimes));
        }
        // ClickPraise
        if (ClickPraise != 0)
        {
            kl.key = 620;
            kl.Vlen = 2;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfShort(ClickPraise));
        }
        // FirstRechargeCountDown
        foreach(var v0 in FirstRechargeCountDown)
        {
            // Unlike the scalars, list elements are written even when zero, because each element's
            // presence is what keeps the list's length intact.
            kl.key = 29922;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(v0));
        }
        // ResetOfShare
        if (ResetOfShare != 0)
        {
            kl.key = 26241;
            kl.Vlen = 2;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfShort(ResetOfShare));
        }
        // BoughtProducts
        foreach(var v0 in BoughtProducts)
        {
            // A short takes 2 value bytes, so each bought product costs 6 bytes in total.
            kl.key = 1306;
            kl.Vlen = 2;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfShort(v0));
        }
        // BoughtProductInfo
        foreach(var v0 in BoughtProductInfo)
        {
            kl.key = 16080;
            // The IntPair length comes from its own EncoSize, narrowed to short, and must equal
            // the length its Enco produces for Deco to stay aligned.
            kl.Vlen = (short)v0.EncoSize();
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, v0.Enco(null));
        }
        // ResExchangeInfo
        foreach(var v0 in ResExchangeInfo)
        {
            kl.key = 14655;
            kl.Vlen = (short)v0.EncoSize();
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, v0.Enco(null));
        }
        // Summon
        foreach(var v0 in Summon)
        {
            kl.key = 18013;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(v0));
        }
        // DailyBloodExpTradeTypeCount
        foreach(var v0 in DailyBloodExpTradeTypeCount)
        {
            kl.key = 30705;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(v0));
        }
        // PayOrder
        foreach(var v0 in PayOrder)
        {
            kl.key = 14256;
            kl.Vlen = (short)v0.EncoSize();
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, v0.Enco(null));
        }
        // GuildContributeCD
        foreach(var v0 in GuildContributeCD)
        {
            kl.key = 28475;
            kl.Vlen = (short)v0.EncoSize();
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, v0.Enco(null));
        }
        // The result holds the header, if any, followed by records in field order, and Deco does
        // not depend on that order.
        return buff;
    }
    /// <summary>
    /// Fixed-width lists are counted by multiplication rather than a loop. For example, two
    /// FirstRechargeCountDown entries and three BoughtProducts give 8 * 2 + 6 * 3 = 34 bytes.
    /// </summary>
    public override int EncoSize()
    {
        int mysize = 0;
        if (LikeTimes != 0)
        {
            mysize += 4 + 2;
        }
        if (ClickPraise != 0)
        {
            mysize += 4 + 2;
        }
        mysize += (4 + 4) * FirstRechargeCountDown.Count;
        if (ResetOfShare != 0)
        {
            mysize += 4 + 2;
        }
        mysize += (4 + 2) * BoughtProducts.Count;
        // Each IntPair entry is asked for its own size, and 4 prefix bytes are added for its
        // record.
        foreach(var v0 in BoughtProductInfo)
        {
            mysize += v0.EncoSize() + 4;
        }
        foreach(var v0 in ResExchangeInfo)
        {
            mysize += v0.EncoSize() + 4;
        }
        mysize += (4 + 4) * Summon.Count;
        mysize += (4 + 4) * DailyBloodExpTradeTypeCount.Count;
        foreach(var v0 in PayOrder)
        {
            mysize += v0.EncoSize() + 4;
        }
        foreach(var v0 in GuildContributeCD)
        {
            mysize += v0.EncoSize() + 4;
        }
        return mysize;
    }
    /// <summary>
    /// Prints all fields, zero or not, with each list in braces and a comma after every element.
    /// </summary>
    public override string ToString()
    {
        string mys = "{";
        mys += "LikeTimes=" + LikeTimes + ",";
        mys += "ClickPraise=" + ClickPraise + ",";
        mys += "FirstRechargeCountDown={";
        foreach(var v0 in FirstRechargeCountDown)
        {
            mys += v0 + ",";
        }
        mys += "},";
        mys += "ResetOfShare=" + ResetOfShare + ",";
        mys += "BoughtProducts={";
        foreach(var v0 in BoughtProducts)
        {
            mys += v0 + ",";
        }
        mys += "},";
        mys += "BoughtProductInfo={";
        foreach(var v0 in BoughtProductInfo)
        {
            mys += v0 + ",";
        }
        mys += "},";
        mys += "ResExchangeInfo={";
        foreach(var v0 in ResExchangeInfo)
        {
            mys += v0 + ",";
        }
        mys += "},";
        mys += "Summon={";
        foreach(var v0 in Summon)
        {
            mys += v0 + ",";
        }
        mys += "},";
        mys += "DailyBloodExpTradeTypeCount={";
        foreach(var v0 in DailyBloodExpTradeTypeCount)
        {
            mys += v0 + ",";
        }
        mys += "},";
        mys += "PayOrder={";
        foreach(var v0 in PayOrder)
        {
            mys += v0 + ",";
        }
        mys += "},";
        mys += "GuildContributeCD={";
        foreach(var v0 in GuildContributeCD)
        {
            mys += v0 + ",";
        }
        mys += "},";
        mys += "}";
        return mys;
    }
}
