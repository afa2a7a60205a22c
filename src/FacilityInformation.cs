/*
 * Holds one facility's record and converts it to and from a flat byte stream of key/length/value
 * records. Deco walks the buffer record by record and matches each key against the same numeric
 * tags that Enco writes, so a buffer produced by Enco reads back into equal fields. Enco skips any
 * scalar equal to zero and writes one record per list element. Nested monster and research entries
 * are encoded by their own Enco and sized by their own EncoSize. EncoSize predicts the byte count
 * Enco returns when given a null header, and Enco relies on the nested EncoSize values to fill
 * each record's length.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FacilityInformation : MSerialize
{
    public int InstId;
    public short IdNumber;
    public short TemplateId;
    public short RowPosition;
    public short ColumnPosition;
    public int UpgradeStartTime;
    public int Gold;
    public int Meat;
    /// <summary>
    /// Each element travels as its own record under one shared key, and Deco appends in stream
    /// order, so element order survives a round trip.
    /// </summary>
    public List<MonsterInformation> Monsters = new List<MonsterInformation>();
    public List<MonsterInformation> ProducingMonsters = new List<MonsterInformation>();
    public short State;
    public short HeroId;
    public short PointNumber;
    public int PointStartTime;
    public int ProduceStartTime;
    public int AccelerateStartTime;
    public List<ResearchInformation> Researchs = new List<ResearchInformation>();
    public List<ResearchInformation> Researching = new List<ResearchInformation>();
    /// <summary>
    /// Decodes immediately, and buff must hold whole records because Deco reads until its end.
    /// </summary>
    public FacilityInformation(byte[] buff)
    {
        Deco(buff);
    }
    /// <summary>
    /// Leaves every scalar at zero and every list empty, which Enco turns into an empty array.
    /// </summary>
    public FacilityInformation()
    {
    }
    /// <summary>
    /// There is no reset step, so decoding into an object that already has entries adds to its
    /// lists rather than replacing them. Scalar fields are overwritten by the last record that
    /// carries their key.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int p = 0;
        while (p < buff.Length)
        {
            // Every record begins with a 4-byte key/length prefix read by ParseKL, followed by
            // Vlen value bytes. For example, an int field arrives as 4 prefix bytes plus 4 value
            // bytes, which moves p forward by 8 in total.
            keyLen kl = ParseKL(buff, p);
            p += 4;
            byte[] tmp = new byte[kl.Vlen];
            Array.Copy(buff, p, tmp, 0, kl.Vlen);
            // Keys with no case fall through untouched, and the shared advance below still skips
            // their value, so records of unknown kind are ignored without breaking the walk.
            switch ((int)kl.key)
            {
                case 28452:
                    InstId = ParseInt(tmp);
                    break;
                case 30996:
                    IdNumber = ParseShort(tmp);
                    break;
                case 12617:
                    TemplateId = ParseShort(tmp);
                    break;
                case 20795:
                    RowPosition = ParseShort(tmp);
                    break;
                case 15083:
                    ColumnPosition = ParseShort(tmp);
                    break;
                case 7062:
                    UpgradeStartTime = ParseInt(tmp);
                    break;
                case 17067:
                    Gold = ParseInt(tmp);
                    break;
                case 28770:
                    Meat = ParseInt(tmp);
                    break;
                case 13894:
                    // The copied slice goes to the nested constructor, which decodes it on its
                    // own, so one record yields one list entry.
                    Monsters.Add(new MonsterInformation(tmp));
                    break;
                case 1241:
                    ProducingMonsters.Add(new MonsterInformation(tmp));
                    break;
                case 3341:
                    State = ParseShort(tmp);
                    break;
                case 2853:
                    HeroId = ParseShort(tmp);
                    break;
                case 3641:
                    PointNumber = ParseShort(tmp);
                    break;
                case 20702:
                    PointStartTime = ParseInt(tmp);
                    break;
                case 11854:
                    ProduceStartTime = ParseInt(tmp);
                    break;
                case 24103:
                    AccelerateStartTime = ParseInt(tmp);
                    break;
                case 4014:
                    Researchs.Add(new ResearchInformation(tmp));
                    break;
                case 12661:
                    Researching.Add(new ResearchInformation(tmp));
                    break;
            }
            // Advancing by Vlen after the 4-byte prefix lands p on the next record's prefix, and
            // the loop ends once p reaches the buffer length.
            p += kl.Vlen;
        }
    }
    /// <summary>
    /// Header bytes, when present, are copied to the front unchanged. They are not part of any
    /// record, and EncoSize does not count them.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen kl;
        byte[] buff = new byte[0];
        if (header != null && header.Length > 0)
        {
            buff = AppendByte(buff, header);
        }
        // A zero field writes nothing because decoding leaves an absent field at zero anyway, so
        // InstId = 0 and a missing InstId read back the same.
        if (InstId != 0)
        {
            kl.key = 28452;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(InstId));
        }
        if (IdNumber != 0)
        {
            kl.key = 30996;
            kl.Vlen = 2;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfShort(IdNumber));
        }
        if (TemplateId != 0)
        {
            kl.key = 12617;
            kl.Vlen = 2;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfShort(TemplateId));
        }
        if (RowPosition != 0)
        {
            kl.key = 20795;
            kl.Vlen = 2;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfShort(RowPosition));
        }
        if (ColumnPosition != 0)
        {
            kl.key = 15083;
            kl.Vlen = 2;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfShort(ColumnPosition));
        }
        if (UpgradeStartTime != 0)
        {
            kl.key = 7062;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(UpgradeStartTime));
        }
        if (Gold != 0)
        {
            kl.key = 17067;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(Gold));
        }
        if (Meat != 0)
        {
            kl.key = 28770;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(Meat));
        }
        // A nested record needs its length before its bytes, so EncoSize is asked first and its
        // result, narrowed to short, becomes Vlen. The bytes Enco then appends must match that
        // length for Deco to find the next record.
        foreach(var v0 in Monsters)
        {
            kl.key = 13894;
            kl.Vlen = (short)v0.EncoSize();
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, v0.Enco(null));
        }
        foreach(var v0 in ProducingMonsters)
        {
            kl.key = 1241;
            kl.Vlen = (short)v0.EncoSize();
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, v0.Enco(null));
        }
        // Deco matches records by key alone, so decoding does not depend on the order in which
        // Enco writes the fields.
        if (State != 0)
        {
            kl.key = 3341;
            kl.Vlen = 2;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfShort(State));
        }
        if (HeroId != 0)
        {
            kl.key = 2853;
            kl.Vlen = 2;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfShort(HeroId));
        }
        if (PointNumber != 0)
        {
            kl.key = 3641;
            kl.Vlen = 2;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfShort(PointNumber));
        }
        if (PointStartTime != 0)
        {
            kl.key = 20702;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(PointStartTime));
        }
        if (ProduceStartTime != 0)
        {
            kl.key = 11854;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(ProduceStartTime));
        }
        if (AccelerateStartTime != 0)
        {
            kl.key = 24103;
            kl.Vlen = 4;
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, ByteOfInt(AccelerateStartTime));
        }
        foreach(var v0 in Researchs)
        {
            kl.key = 4014;
            kl.Vlen = (short)v0.EncoSize();
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, v0.Enco(null));
        }
        foreach(var v0 in Researching)
        {
            kl.key = 12661;
            kl.Vlen = (short)v0.EncoSize();
            buff = AppendByte(buff, ByteOfKL(kl));
            buff = AppendByte(buff, v0.Enco(null));
        }
        return buff;
    }
    /// <summary>
    /// Mirrors Enco's skip rules field by field, counting 4 prefix bytes plus the value width for
    /// each record written. For example, InstId = 5, Gold = 100 and one monster whose EncoSize is
    /// 10 give 8 + 8 + 14 = 30 bytes.
    /// </summary>
    public override int EncoSize()
    {
        int mysize = 0;
        if (InstId != 0)
        {
            mysize += 4 + 4;
        }
        if (IdNumber != 0)
        {
            mysize += 4 + 2;
        }
        if (TemplateId != 0)
        {
            mysize += 4 + 2;
        }
        if (RowPosition != 0)
        {
            mysize += 4 + 2;
        }
        if (ColumnPosition != 0)
        {
            mysize += 4 + 2;
        }
        if (UpgradeStartTime != 0)
        {
            mysize += 4 + 4;
        }
        if (Gold != 0)
        {
            mysize += 4 + 4;
        }
        if (Meat != 0)
        {
            mysize += 4 + 4;
        }
        // Each nested entry costs its own encoded size plus the 4-byte prefix, so the total
        // depends on each child's EncoSize staying in step with its Enco.
        foreach(var v0 in Monsters)
        {
            mysize += v0.EncoSize() + 4;
        }
        foreach(var v0 in ProducingMonsters)
        {
            mysize += v0.EncoSize() + 4;
        }
        if (State != 0)
        {
            mysize += 4 + 2;
        }
        if (HeroId != 0)
        {
            mysize += 4 + 2;
        }
        if (PointNumber != 0)
        {
            mysize += 4 + 2;
        }
        if (PointStartTime != 0)
        {
            mysize += 4 + 4;
        }
        if (ProduceStartTime != 0)
        {
            mysize += 4 + 4;
        }
        if (AccelerateStartTime != 0)
        {
            mysize += 4 + 4;
        }
        foreach(var v0 in Researchs)
        {
            mysize += v0.EncoSize() + 4;
        }
        foreach(var v0 in Researching)
        {
            mysize += v0.EncoSize() + 4;
        }
        return mysize;
    }
	/// <summary>
	/// Unlike Enco, this prints every field including zeros. Each list appears in braces with a
	/// comma after every element, so an empty list shows as {} and two monsters as {a,b,}.
	/// </summary>
	public override string ToString()
    {
        string mys = "{";
        mys += "InstId=" + InstId + ",";
        mys += "IdNumber=" + IdNumber + ",";
        mys += "TemplateId=" + TemplateId + ",";
        mys += "RowPosition=" + RowPosition + ",";
        mys += "ColumnPosition=" + ColumnPosition + ",";
        mys += "UpgradeStartTime=" + UpgradeStartTime + ",";
        mys += "Gold=" + Gold + ",";
        mys += "Meat=" + Meat + ",";
        mys += "Monsters={";
        foreach(var v0 in Monsters)
        {
            // Each element is concatenated through its own ToString.
            mys += v0 + ",";
        }
        mys += "},";
        mys += "ProducingMonsters={";
        foreach(var v0 in ProducingMonsters)
        {
            mys += v0 + ",";
        }
        mys += "},";
        mys += "State=" + State + ",";
        mys += "HeroId=" + HeroId + ",";
        mys += "PointNumber=" + PointNumber + ",";
        mys += "PointStartTime=" + PointStartTime + ",";
        mys += "ProduceStartTime=" + ProduceStartTime + ",";
        mys += "AccelerateStartTime=" + AccelerateStartTime + ",";
        mys += "Researchs={";
        foreach(var v0 in Researchs)
        {
            mys += v0 + ",";
        }
        mys += "},";
        mys += "Researching={";
        foreach(var v0 in Researching)
        {
            mys += v0 + ",";
        }
        mys += "},";
        mys += "}";
        return mys;
    }
}
