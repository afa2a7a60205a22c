/*
 * Defines record types that turn their public fields into a flat run of tagged entries and back,
 * using helpers inherited from MSerialize. Each entry is a 4-byte key/length header followed by
 * that many value bytes. Enco writes an entry for each nonzero scalar, each non-empty string and
 * each list element, and always writes one for DBFacility.Researching; Deco walks the buffer
 * header by header and assigns fields by key. EncoSize predicts how many bytes Enco appends after
 * its header prefix. DBFacility uses that number as the length of each nested record, and decodes
 * a nested record by handing its value bytes to the child type.
 */
using System.Collections.Generic;

/// <summary>
/// Two int fields. An encoded instance is 0, 8 or 16 bytes long, and DBFacility stores lists of it
/// as nested entries.
/// </summary>
public class DBMonsterInformation : MSerialize
{
    public int Type;
    public int Number;
    /// <summary>
    /// Decodes buff at once. Fields start at 0, so any key missing from buff leaves its field at 0.
    /// </summary>
    public DBMonsterInformation(byte[] buff){Deco(buff);}
    public DBMonsterInformation(){}
    /// <summary>
    /// Reads entries until tpos reaches the end of the buffer. Each pass takes a 4-byte header,
    /// copies Vlen value bytes into t and assigns the field whose key matches. A key not in the
    /// switch matches no case and is skipped by the advance at the bottom. A repeated key
    /// overwrites the earlier value. An empty buffer changes nothing.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int tpos = 0;
        while(tpos<buff.Length){
            keyLen h = ParseKL(buff, tpos); tpos += 4;
            // Array.Copy throws when the header claims more bytes than remain, so a truncated
            // buffer fails here instead of producing a partial value.
            byte[] t = new byte[h.Vlen]; System.Array.Copy(buff, tpos, t, 0, h.Vlen);
            switch(h.key)
            {
                case 21489: Type = ParseInt(t); break;
                case 27320: Number = ParseInt(t); break;
            }
            // Moves past the value bytes so the next pass starts on the next header. A header with
            // Vlen 0 moves only the 4 header bytes.
            tpos += h.Vlen;
        }
    }
    
    /// <summary>
    /// Starts with the header bytes, or with nothing when header is null or empty. It then appends
    /// key, length and value for each nonzero field, in declaration order. A zero field is left
    /// out, and Deco reads it back as 0. For Type=3 and Number=0 the result is the header plus one
    /// 8-byte entry.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen h; byte[] HeadBuff = new byte[0];
        if (header!=null && header.Length>0) {HeadBuff = AppendByte(HeadBuff, header);}
        if(Type != 0)
        {
            h.key = 21489; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(Type));
        }

        if(Number != 0)
        {
            h.key = 27320; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(Number));
        }
        return HeadBuff;
    }
    
    /// <summary>
    /// Adds 8 bytes (a 4-byte header plus a 4-byte int) for each nonzero field, mirroring Enco's
    /// conditions. The header passed to Enco is not counted. DBFacility writes this value as the
    /// nested length, so any change to Enco needs a matching change here.
    /// </summary>
    public override int EncoSize()
    {
        int nSize = 0;
        if(Type != 0)
        {
            nSize += 8;
        }
        if(Number != 0)
        {
            nSize += 8;
        }
        return nSize;
    }
    /// <summary>
    /// Prints every field, zero or not, each followed by a comma, for example {Type=3,Number=0,}.
    /// </summary>
    public override string ToString()
    {
        string s = "{";
        s += "Type=" + Type.ToString() + ",";
        s += "Number=" + Number.ToString() + ",";
        s += "}";
        return s;
    }
}

/// <summary>
/// Three short fields, each stored as a 6-byte entry when nonzero. DBFacility holds one as
/// Researching and a list as Researchs.
/// </summary>
public class DBResearchInformation : MSerialize
{
    public short TypeId;
    public short Level;
    public short TypeResearch;
    public DBResearchInformation(byte[] buff){Deco(buff);}
    public DBResearchInformation(){}
    /// <summary>
    /// Same header-then-value walk as the other records. Here each known key's value is read with
    /// ParseShort from exactly Vlen bytes.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int tpos = 0;
        while(tpos<buff.Length){
            keyLen h = ParseKL(buff, tpos); tpos += 4;
            byte[] t = new byte[h.Vlen]; System.Array.Copy(buff, tpos, t, 0, h.Vlen);
            switch(h.key)
            {
                case 6477: TypeId = ParseShort(t); break;
                case 31960: Level = ParseShort(t); break;
                case 13549: TypeResearch = ParseShort(t); break;
            }
            tpos += h.Vlen;
        }
    }
    
    /// <summary>
    /// Declares a 2-byte length for each short value. Fields are appended in declaration order, but
    /// Deco matches by key, so the order does not matter when reading.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen h; byte[] HeadBuff = new byte[0];
        if (header!=null && header.Length>0) {HeadBuff = AppendByte(HeadBuff, header);}
        if(TypeId != 0)
        {
            h.key = 6477; h.Vlen = 2;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfShort(TypeId));
        }

        if(Level != 0)
        {
            h.key = 31960; h.Vlen = 2;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfShort(Level));
        }

        if(TypeResearch != 0)
        {
            h.key = 13549; h.Vlen = 2;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfShort(TypeResearch));
        }
        return HeadBuff;
    }
    
    /// <summary>
    /// 6 bytes per nonzero field, a 4-byte header plus 2 value bytes. For TypeId=5, Level=2 and
    /// TypeResearch=0 this gives 12, which is the length Enco(null) returns.
    /// </summary>
    public override int EncoSize()
    {
        int nSize = 0;
        if(TypeId != 0)
        {
            nSize += 6;
        }
        if(Level != 0)
        {
            nSize += 6;
        }
        if(TypeResearch != 0)
        {
            nSize += 6;
        }
        return nSize;
    }
    public override string ToString()
    {
        string s = "{";
        s += "TypeId=" + TypeId.ToString() + ",";
        s += "Level=" + Level.ToString() + ",";
        s += "TypeResearch=" + TypeResearch.ToString() + ",";
        s += "}";
        return s;
    }
}

/// <summary>
/// Two shorts plus a string whose entry length depends on its encoded byte count rather than a
/// fixed width.
/// </summary>
public class DBGift : MSerialize
{
    public short Id;
    public short GiftType;
    /// <summary>
    /// Starts as string.Empty because Enco and EncoSize read Res.Length with no null check, so Res
    /// must stay non-null.
    /// </summary>
    public string Res = string.Empty;
    public DBGift(byte[] buff){Deco(buff);}
    public DBGift(){}
    public override void Deco(byte[] buff)
    {
        int tpos = 0;
        while(tpos<buff.Length){
            keyLen h = ParseKL(buff, tpos); tpos += 4;
            byte[] t = new byte[h.Vlen]; System.Array.Copy(buff, tpos, t, 0, h.Vlen);
            switch(h.key)
            {
                case 19243: Id = ParseShort(t); break;
                case 22514: GiftType = ParseShort(t); break;
                // The header's Vlen marks where the string ends, so t holds exactly the stored
                // bytes and nothing that follows.
                case 25163: Res = ParseString(t); break;
            }
            tpos += h.Vlen;
        }
    }
    
    public override byte[] Enco(byte[] header)
    {
        keyLen h; byte[] HeadBuff = new byte[0];
        if (header!=null && header.Length>0) {HeadBuff = AppendByte(HeadBuff, header);}
        if(Id != 0)
        {
            h.key = 19243; h.Vlen = 2;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfShort(Id));
        }

        if(GiftType != 0)
        {
            h.key = 22514; h.Vlen = 2;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfShort(GiftType));
        }

        // An empty Res writes no entry, and decoding leaves Res at its current value.
        if(Res.Length>0)
        {
            h.key = 25163;
            // The length comes from the encoded bytes, not from Res.Length, and it is cast to
            // short before it is stored in the header.
            byte[] t = ByteOfString(Res); h.Vlen=(short)t.Length;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, t);
        }
        return HeadBuff;
    }
    
    /// <summary>
    /// Id and GiftType each add 6 when nonzero. With Id=1, GiftType=0 and a Res that encodes to 5
    /// bytes, the total is 6 + 9 = 15.
    /// </summary>
    public override int EncoSize()
    {
        int nSize = 0;
        if(Id != 0)
        {
            nSize += 6;
        }
        if(GiftType != 0)
        {
            nSize += 6;
        }
        // Counts Res by its encoded byte count plus the 4-byte header.
        if(Res.Length>0) {nSize += ByteOfString(Res).Length + 4;}
        return nSize;
    }
    /// <summary>
    /// Wraps Res in quotes, for example {Id=1,GiftType=0,Res="abc",}. Quote characters inside Res
    /// are not escaped.
    /// </summary>
    public override string ToString()
    {
        string s = "{";
        s += "Id=" + Id.ToString() + ",";
        s += "GiftType=" + GiftType.ToString() + ",";
        s += "Res=\"" + Res + "\",";
        s += "}";
        return s;
    }
}

/// <summary>
/// Two int fields, each an 8-byte entry when nonzero, so an encoding is 0, 8 or 16 bytes.
/// </summary>
public class DBPayOrder : MSerialize
{
    public int PayType;
    public int ProductId;
    public DBPayOrder(byte[] buff){Deco(buff);}
    public DBPayOrder(){}
    /// <summary>
    /// Assigns PayType and ProductId by key. Other keys are skipped, and a duplicate key keeps the
    /// last value read.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int tpos = 0;
        while(tpos<buff.Length){
            keyLen h = ParseKL(buff, tpos); tpos += 4;
            byte[] t = new byte[h.Vlen]; System.Array.Copy(buff, tpos, t, 0, h.Vlen);
            switch(h.key)
            {
                case 30787: PayType = ParseInt(t); break;
                case 28143: ProductId = ParseInt(t); break;
            }
            tpos += h.Vlen;
        }
    }
    
    /// <summary>
    /// Output order is PayType then ProductId, after any header bytes. An instance with both fields
    /// zero returns just the header, or an empty array when header is null.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen h; byte[] HeadBuff = new byte[0];
        if (header!=null && header.Length>0) {HeadBuff = AppendByte(HeadBuff, header);}
        if(PayType != 0)
        {
            h.key = 30787; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(PayType));
        }

        if(ProductId != 0)
        {
            h.key = 28143; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(ProductId));
        }
        return HeadBuff;
    }
    
    /// <summary>
    /// 8 per nonzero int. It must stay in step with the conditions in Enco.
    /// </summary>
    public override int EncoSize()
    {
        int nSize = 0;
        if(PayType != 0)
        {
            nSize += 8;
        }
        if(ProductId != 0)
        {
            nSize += 8;
        }
        return nSize;
    }
    public override string ToString()
    {
        string s = "{";
        s += "PayType=" + PayType.ToString() + ",";
        s += "ProductId=" + ProductId.ToString() + ",";
        s += "}";
        return s;
    }
}

/// <summary>
/// Two int fields with the same 8-byte-per-field layout as the other int records.
/// </summary>
public class DBGuildContributeCD : MSerialize
{
    public int TechType;
    public int CDTime;
    public DBGuildContributeCD(byte[] buff){Deco(buff);}
    public DBGuildContributeCD(){}
    /// <summary>
    /// Reads TechType and CDTime by key and skips any other key by its declared length.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int tpos = 0;
        while(tpos<buff.Length){
            keyLen h = ParseKL(buff, tpos); tpos += 4;
            byte[] t = new byte[h.Vlen]; System.Array.Copy(buff, tpos, t, 0, h.Vlen);
            switch(h.key)
            {
                case 26171: TechType = ParseInt(t); break;
                case 3181: CDTime = ParseInt(t); break;
            }
            tpos += h.Vlen;
        }
    }
    
    /// <summary>
    /// Leaves out a zero TechType or CDTime, so a decoded copy cannot tell an unset field from a
    /// field set to 0.
    /// </summary>
    public override byte[] Enco(byte[] header)
    {
        keyLen h; byte[] HeadBuff = new byte[0];
        if (header!=null && header.Length>0) {HeadBuff = AppendByte(HeadBuff, header);}
        if(TechType != 0)
        {
            h.key = 26171; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(TechType));
        }

        if(CDTime != 0)
        {
            h.key = 3181; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(CDTime));
        }
        return HeadBuff;
    }
    
    /// <summary>
    /// Returns 0, 8 or 16. For TechType=4 and CDTime=60 it returns 16.
    /// </summary>
    public override int EncoSize()
    {
        int nSize = 0;
        if(TechType != 0)
        {
            nSize += 8;
        }
        if(CDTime != 0)
        {
            nSize += 8;
        }
        return nSize;
    }
    public override string ToString()
    {
        string s = "{";
        s += "TechType=" + TechType.ToString() + ",";
        s += "CDTime=" + CDTime.ToString() + ",";
        s += "}";
        return s;
    }
}

/// <summary>
/// Scalar fields of short, int and char width, plus two int lists. Each list element is stored as
/// its own entry under a shared key.
/// </summary>
public class DBHeroInformation : MSerialize
{
    public short MonsterTemplateId;
    public int HeroExperience;
    public List<int> Skill = new List<int>();
    public List<int> UnLearnSkills = new List<int>();
    public short FreeLearnSkill;
    public int HpLife;
    public short TPassiveSkill;
    /// <summary>
    /// Written with a declared length of 1 byte, so a nonzero StarNumber takes 5 bytes. The same
    /// holds for State.
    /// </summary>
    public char StarNumber;
    public int EvolutionStartTime;
    public char State;
    public int SpiritStartTime;
    public int HpRecoverStartTime;
    public DBHeroInformation(byte[] buff){Deco(buff);}
    public DBHeroInformation(){}
    /// <summary>
    /// The two list keys append instead of assign, so elements come back in buffer order. The lists
    /// are not cleared first, so decoding into an instance that already holds elements adds to
    /// them.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int tpos = 0;
        while(tpos<buff.Length){
            keyLen h = ParseKL(buff, tpos); tpos += 4;
            byte[] t = new byte[h.Vlen]; System.Array.Copy(buff, tpos, t, 0, h.Vlen);
            switch(h.key)
            {
                case 28983: MonsterTemplateId = ParseShort(t); break;
                case 9223: HeroExperience = ParseInt(t); break;
                // Every entry with this key adds one element. Three entries give a three-element
                // Skill list.
                case 31853: Skill.Add(ParseInt(t)); break;
                case 31865: UnLearnSkills.Add(ParseInt(t)); break;
                case 3697: FreeLearnSkill = ParseShort(t); break;
                case 27435: HpLife = ParseInt(t); break;
                case 32146: TPassiveSkill = ParseShort(t); break;
                // The value is read from the bytes of t, whose length comes from the header's
                // Vlen.
                case 27737: StarNumber = ParseChar(t); break;
                case 5391: EvolutionStartTime = ParseInt(t); break;
                case 211: State = ParseChar(t); break;
                case 17991: SpiritStartTime = ParseInt(t); break;
                case 16906: HpRecoverStartTime = ParseInt(t); break;
            }
            tpos += h.Vlen;
        }
    }
    
    public override byte[] Enco(byte[] header)
    {
        keyLen h; byte[] HeadBuff = new byte[0];
        if (header!=null && header.Length>0) {HeadBuff = AppendByte(HeadBuff, header);}
        if(MonsterTemplateId != 0)
        {
            h.key = 28983; h.Vlen = 2;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfShort(MonsterTemplateId));
        }

        if(HeroExperience != 0)
        {
            h.key = 9223; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(HeroExperience));
        }

        // Writes one entry per element, and zero elements are written too, unlike zero scalars. An
        // empty list writes nothing.
        foreach(int k in Skill)
        {
            h.key = 31853; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(k));
        }

        // Same per-element layout as Skill under a different key, so Deco keeps the two lists
        // apart.
        foreach(int k in UnLearnSkills)
        {
            h.key = 31865; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(k));
        }

        if(FreeLearnSkill != 0)
        {
            h.key = 3697; h.Vlen = 2;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfShort(FreeLearnSkill));
        }

        if(HpLife != 0)
        {
            h.key = 27435; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(HpLife));
        }

        if(TPassiveSkill != 0)
        {
            h.key = 32146; h.Vlen = 2;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfShort(TPassiveSkill));
        }

        // Compared against char 0. Any other character writes a 1-byte-length entry.
        if(StarNumber != 0)
        {
            h.key = 27737; h.Vlen = 1;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfChar(StarNumber));
        }

        if(EvolutionStartTime != 0)
        {
            h.key = 5391; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(EvolutionStartTime));
        }

        if(State != 0)
        {
            h.key = 211; h.Vlen = 1;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfChar(State));
        }

        if(SpiritStartTime != 0)
        {
            h.key = 17991; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(SpiritStartTime));
        }

        if(HpRecoverStartTime != 0)
        {
            h.key = 16906; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(HpRecoverStartTime));
        }
        return HeadBuff;
    }
    
    public override int EncoSize()
    {
        int nSize = 0;
        if(MonsterTemplateId != 0)
        {
            nSize += 6;
        }
        if(HeroExperience != 0)
        {
            nSize += 8;
        }
        nSize += 8*Skill.Count;
        nSize += 8*UnLearnSkills.Count;
        if(FreeLearnSkill != 0)
        {
            nSize += 6;
        }
        if(HpLife != 0)
        {
            nSize += 8;
        }
        if(TPassiveSkill != 0)
        {
            nSize += 6;
        }
        if(StarNumber != 0)
        {
            nSize += 5;
        }
        if(EvolutionStartTime != 0)
        {
            nSize += 8;
        }
        if(State != 0)
        {
            nSize += 5;
        }
        if(SpiritStartTime != 0)
        {
            nSize += 8;
        }
        if(HpRecoverStartTime != 0)
        {
            nSize += 8;
        }
        return nSize;
    }
    /// <summary>
    /// Prints lists in nested braces with trailing commas, for example Skill={1,2,}, and prints
    /// every scalar even when it is zero.
    /// </summary>
    public override string ToString()
    {
        string s = "{";
        s += "MonsterTemplateId=" + MonsterTemplateId.ToString() + ",";
        s += "HeroExperience=" + HeroExperience.ToString() + ",";
        s+="Skill={"; foreach(int k in Skill) {s+=k.ToString()+",";}s+="},";
        s+="UnLearnSkills={"; foreach(int k in UnLearnSkills) {s+=k.ToString()+",";}s+="},";
        s += "FreeLearnSkill=" + FreeLearnSkill.ToString() + ",";
        s += "HpLife=" + HpLife.ToString() + ",";
        s += "TPassiveSkill=" + TPassiveSkill.ToString() + ",";
        s += "StarNumber=" + StarNumber.ToString() + ",";
        s += "EvolutionStartTime=" + EvolutionStartTime.ToString() + ",";
        s += "State=" + State.ToString() + ",";
        s += "SpiritStartTime=" + SpiritStartTime.ToString() + ",";
        s += "HpRecoverStartTime=" + HpRecoverStartTime.ToString() + ",";
        s += "}";
        return s;
    }
}

/// <summary>
/// A record with scalar fields plus nested records. Each nested record is stored as one entry whose
/// value is that record's own encoding, so a child can be decoded from its value bytes alone.
/// </summary>
public class DBFacility : MSerialize
{
    public int ClientGameObjectId;
    public short FacilityId;
    public short TemplateId;
    public short RowPosition;
    public short ColumnPosition;
    public int State;
    public int UpgradeStartTime;
    public int Gold;
    public int Meat;
    public int MonsterType;
    public int Number;
    public List<DBMonsterInformation> ProducingMonsters = new List<DBMonsterInformation>();
    public int ProduceStartTime;
    /// <summary>
    /// Always holds an instance, because Enco and EncoSize call its methods with no null check.
    /// </summary>
    public DBResearchInformation Researching = new DBResearchInformation();
    public List<DBResearchInformation> Researchs = new List<DBResearchInformation>();
    public int PointNumber;
    public int HeroId;
    public List<DBMonsterInformation> Monsters = new List<DBMonsterInformation>();
    public DBFacility(byte[] buff){Deco(buff);}
    public DBFacility(){}
    /// <summary>
    /// Nested keys build child records from t. Because t holds only that entry's bytes, the child's
    /// Deco stops at the end of its own value.
    /// </summary>
    public override void Deco(byte[] buff)
    {
        int tpos = 0;
        while(tpos<buff.Length){
            keyLen h = ParseKL(buff, tpos); tpos += 4;
            byte[] t = new byte[h.Vlen]; System.Array.Copy(buff, tpos, t, 0, h.Vlen);
            switch(h.key)
            {
                case 11834: ClientGameObjectId = ParseInt(t); break;
                case 29498: FacilityId = ParseShort(t); break;
                case 12617: TemplateId = ParseShort(t); break;
                case 20795: RowPosition = ParseShort(t); break;
                case 15083: ColumnPosition = ParseShort(t); break;
                case 21638: State = ParseInt(t); break;
                case 7062: UpgradeStartTime = ParseInt(t); break;
                case 17067: Gold = ParseInt(t); break;
                case 28770: Meat = ParseInt(t); break;
                case 24013: MonsterType = ParseInt(t); break;
                // DBMonsterInformation uses the same key for its own Number. Keys only have to be
                // distinct within one switch, because a child's bytes are parsed by the child's
                // own Deco.
                case 27320: Number = ParseInt(t); break;
                // Each entry becomes a new list element. The child constructor runs its Deco over
                // just these value bytes.
                case 2887: ProducingMonsters.Add(new DBMonsterInformation(t)); break;
                case 11854: ProduceStartTime = ParseInt(t); break;
                // Decodes into the existing instance instead of replacing it, so Researching
                // fields absent from t keep the values they had.
                case 4756: Researching.Deco(t); break;
                case 25016: Researchs.Add(new DBResearchInformation(t)); break;
                case 26314: PointNumber = ParseInt(t); break;
                case 7696: HeroId = ParseInt(t); break;
                case 18560: Monsters.Add(new DBMonsterInformation(t)); break;
            }
            tpos += h.Vlen;
        }
    }
    
    public override byte[] Enco(byte[] header)
    {
        keyLen h; byte[] HeadBuff = new byte[0];
        if (header!=null && header.Length>0) {HeadBuff = AppendByte(HeadBuff, header);}
        if(ClientGameObjectId != 0)
        {
            h.key = 11834; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(ClientGameObjectId));
        }

        if(FacilityId != 0)
        {
            h.key = 29498; h.Vlen = 2;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfShort(FacilityId));
        }

        if(TemplateId != 0)
        {
            h.key = 12617; h.Vlen = 2;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfShort(TemplateId));
        }

        if(RowPosition != 0)
        {
            h.key = 20795; h.Vlen = 2;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfShort(RowPosition));
        }

        if(ColumnPosition != 0)
        {
            h.key = 15083; h.Vlen = 2;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfShort(ColumnPosition));
        }

        if(State != 0)
        {
            h.key = 21638; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(State));
        }

        if(UpgradeStartTime != 0)
        {
            h.key = 7062; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(UpgradeStartTime));
        }

        if(Gold != 0)
        {
            h.key = 17067; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(Gold));
        }

        if(Meat != 0)
        {
            h.key = 28770; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(Meat));
        }

        if(MonsterType != 0)
        {
            h.key = 24013; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(MonsterType));
        }

        if(Number != 0)
        {
            h.key = 27320; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(Number));
        }

        // The length comes from k.EncoSize(), so it must equal the length of k.Enco(null). Null is
        // passed so no prefix ends up inside the nested value. A monster with Type=2 and Number=5
        // gives an entry of 4 + 16 = 20 bytes.
        foreach(DBMonsterInformation k in ProducingMonsters)
        {
            h.key = 2887; h.Vlen = (short)k.EncoSize();
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, k.Enco(null));
        }

        if(ProduceStartTime != 0)
        {
            h.key = 11854; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(ProduceStartTime));
        }

        {
            // Written even when every Researching field is zero. The entry is then a bare 4-byte
            // header with length 0, and Deco turns it into a Deco call on an empty array that
            // changes nothing.
            h.key = 4756; h.Vlen = (short)Researching.EncoSize();
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, Researching.Enco(null));
        }

        // One nested entry per element, each length taken from that element's EncoSize.
        foreach(DBResearchInformation k in Researchs)
        {
            h.key = 25016; h.Vlen = (short)k.EncoSize();
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, k.Enco(null));
        }

        if(PointNumber != 0)
        {
            h.key = 26314; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(PointNumber));
        }

        if(HeroId != 0)
        {
            h.key = 7696; h.Vlen = 4;
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, ByteOfInt(HeroId));
        }

        // Same nested layout as ProducingMonsters but under its own key, so the two lists stay
        // apart when decoded.
        foreach(DBMonsterInformation k in Monsters)
        {
            h.key = 18560; h.Vlen = (short)k.EncoSize();
            HeadBuff = AppendByte(HeadBuff, ByteOfKL(h));
            HeadBuff = AppendByte(HeadBuff, k.Enco(null));
        }
        return HeadBuff;
    }
    
    /// <summary>
    /// Mirrors Enco entry by entry and leaves out the header argument. A DBFacility with all fields
    /// zero and empty lists measures 4, from the Researching header alone.
    /// </summary>
    public override int EncoSize()
    {
        int nSize = 0;
        if(ClientGameObjectId != 0)
        {
            nSize += 8;
        }
        if(FacilityId != 0)
        {
            nSize += 6;
        }
        if(TemplateId != 0)
        {
            nSize += 6;
        }
        if(RowPosition != 0)
        {
            nSize += 6;
        }
        if(ColumnPosition != 0)
        {
            nSize += 6;
        }
        if(State != 0)
        {
            nSize += 8;
        }
        if(UpgradeStartTime != 0)
        {
            nSize += 8;
        }
        if(Gold != 0)
        {
            nSize += 8;
        }
        if(Meat != 0)
        {
            nSize += 8;
        }
        if(MonsterType != 0)
        {
            nSize += 8;
        }
        if(Number != 0)
        {
            nSize += 8;
        }
        foreach(DBMonsterInformation k in ProducingMonsters)
        {
            nSize += k.EncoSize() + 4;
        }
        if(ProduceStartTime != 0)
        {
            nSize += 8;
        }
        // Counted without a condition, matching Enco's unconditional write. This adds at least 4
        // bytes.
        nSize += Researching.EncoSize() + 4;
        foreach(DBResearchInformation k in Researchs)
        {
            nSize += k.EncoSize() + 4;
        }
        if(PointNumber != 0)
        {
            nSize += 8;
        }
        if(HeroId != 0)
        {
            nSize += 8;
        }
        foreach(DBMonsterInformation k in Monsters)
        {
            nSize += k.EncoSize() + 4;
        }
        return nSize;
    }
    /// <summary>
    /// Nested records print through their own ToString, so braces double, for example
    /// Researching={{TypeId=0,Level=0,TypeResearch=0,}}.
    /// </summary>
    public override string ToString()
    {
        string s = "{";
        s += "ClientGameObjectId=" + ClientGameObjectId.ToString() + ",";
        s += "FacilityId=" + FacilityId.ToString() + ",";
        s += "TemplateId=" + TemplateId.ToString() + ",";
        s += "RowPosition=" + RowPosition.ToString() + ",";
        s += "ColumnPosition=" + ColumnPosition.ToString() + ",";
        s += "State=" + State.ToString() + ",";
        s += "UpgradeStartTime=" + UpgradeStartTime.ToString() + ",";
        s += "Gold=" + Gold.ToString() + ",";
        s += "Meat=" + Meat.ToString() + ",";
        s += "MonsterType=" + MonsterType.ToString() + ",";
        s += "Number=" + Number.ToString() + ",";
        s+="ProducingMonsters={"; foreach(DBMonsterInformation k in ProducingMonsters) {s+=k.ToString()+",";}s+="},";
        s += "ProduceStartTime=" + ProduceStartTime.ToString() + ",";
        s+="Researching={" + Researching.ToString() + "},";
        s+="Researchs={"; foreach(DBResearchInformation k in Researchs) {s+=k.ToString()+",";}s+="},";
        s += "PointNumber=" + PointNumber.ToString() + ",";
        s += "HeroId=" + HeroId.ToString() + ",";
        s+="Monsters={"; foreach(DBMonsterInformation k in Monsters) {s+=k.ToString()+",";}s+="},";
        s += "}";
        return s;
    }
}
