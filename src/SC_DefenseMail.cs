/*
 * Holds one defense report and converts it to and from the same key, length and value record
 * format as the attack report. It uses the same tags for the fields the two have in common. It has
 * DefenseResult in place of AttackResult and adds Revenge. Deco reads records by key until the
 * buffer ends, Enco writes only fields that are nonzero or non-empty after an optional header, and
 * EncoSize adds up the bytes of those records. Defaults therefore survive a round trip without
 * being written.
 */
using System;

public class SC_DefenseMail : MSerialize {
    public int IdNumber; //key = 9303
    public int BattleTime; //key = 17488
    public int EnemyId; //key = 23712
    public string EnemyName = string.Empty; //key = 31738
    public int EnemyMedal; //key = 15698
    /// <summary>
    /// This tag differs from the one AttackResult uses. An attack-report buffer decoded here leaves
    /// DefenseResult at 0, because that record falls through the switch without a match.
    /// </summary>
    public int DefenseResult; //key = 7914
    public int DestroyPartion; //key = 26914
    public int Star; //key = 12169
    public int AwardMedal; //key = 1297
    public string RId = string.Empty; //key = 21480
    /// <summary>
    /// Present only in this class. An encoded defense report read as an attack report skips this
    /// record.
    /// </summary>
    public int Revenge; //key = 31771
    public string Monsters = string.Empty; //key = 15274
    public int Gold; //key = 17067
    public int Meat; //key = 28770
    public int EnemyLevel; //key = 16303
    public int iRead; //key = 13136

    /// <summary>
    /// Fills the fields from buff at once, so buff has to be non-null.
    /// </summary>
    public SC_DefenseMail(byte[] buff) {
        Deco(buff);
    }

    /// <summary>
    /// Produces the all-default state, in which Enco returns only the header or, without one, an
    /// empty array.
    /// </summary>
    public SC_DefenseMail() { }

    public override void Deco(byte[] buff) {
        int pos = 0;
        // Each pass reads one whole record. pos stays at a record boundary as long as every Vlen
        // is correct.
        while(pos < buff.Length) {
            // The 4-byte header gives the key and the length of the value that follows it.
            keyLen kl = MSerialize.ParseKL(buff, pos); pos += 4;
            // A zero Vlen gives an empty value array, and pos then moves only past the header.
            byte[] bVal = new byte[kl.Vlen];
            Array.Copy(buff, pos, bVal, 0, kl.Vlen);
            // There is no default case, so an unknown key leaves the object unchanged. If a key
            // appears twice, the later value wins.
            switch(kl.key) {
            //IdNumber
            case 9303: IdNumber = MSerialize.ParseInt(bVal); break;
            //BattleTime
            case 17488: BattleTime = MSerialize.ParseInt(bVal); break;
            //EnemyId
            case 23712: EnemyId = MSerialize.ParseInt(bVal); break;
            //EnemyName
            case 31738: EnemyName = MSerialize.ParseString(bVal); break;
            //EnemyMedal
            case 15698: EnemyMedal = MSerialize.ParseInt(bVal); break;
            //DefenseResult
            case 7914: DefenseResult = MSerialize.ParseInt(bVal); break;
            //DestroyPartion
            case 26914: DestroyPartion = MSerialize.ParseInt(bVal); break;
            //Star
            case 12169: Star = MSerialize.ParseInt(bVal); break;
            //AwardMedal
            case 1297: AwardMedal = MSerialize.ParseInt(bVal); break;
            //RId
            case 21480: RId = MSerialize.ParseString(bVal); break;
            //Revenge
            case 31771: Revenge = MSerialize.ParseInt(bVal); break;
            //Monsters
            case 15274: Monsters = MSerialize.ParseString(bVal); break;
            //Gold
            case 17067: Gold = MSerialize.ParseInt(bVal); break;
            //Meat
            case 28770: Meat = MSerialize.ParseInt(bVal); break;
            //EnemyLevel
            case 16303: EnemyLevel = MSerialize.ParseInt(bVal); break;
            //iRead
            case 13136: iRead = MSerialize.ParseInt(bVal); break;
            }
            // For example, a string record whose value is 6 bytes, read at pos 8, moves pos to 8 +
            // 4 + 6 = 18.
            pos += kl.Vlen;
        }
    }
    public override byte[] Enco(byte[] header) {
        keyLen kl;
        // The result grows one piece at a time, and buff is replaced by what AppendByte returns
        // after each step.
        byte[] buff = new byte[0];
        if(header != null && header.Length > 0) {
            // The caller's header is placed ahead of all records, and Deco should not be given it
            // along with them.
            buff = MSerialize.AppendByte(buff, header);
        }
        //IdNumber
        if(IdNumber != 0) {
            // An int record is always 4 header bytes plus 4 value bytes, the 8 that EncoSize adds
            // for it.
            kl.key = 9303; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(IdNumber));
        }
        //BattleTime
        if(BattleTime != 0) {
            kl.key = 17488; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(BattleTime));
        }
        //EnemyId
        if(EnemyId != 0) {
            kl.key = 23712; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(EnemyId));
        }
        //EnemyName
        if(EnemyName.Length > 0) {
            // Encoded before the header is built, because Vlen depends on the length of the
            // encoded bytes.
            kl.key = 31738;
            byte[] bEnemyName = MSerialize.ByteOfString(EnemyName);
            // Vlen is narrowed to short here, so the value length stored in the header is a short.
            kl.Vlen = (short)bEnemyName.Length;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, bEnemyName);
        }
        //EnemyMedal
        if(EnemyMedal != 0) {
            kl.key = 15698; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(EnemyMedal));
        }
        //DefenseResult
        if(DefenseResult != 0) {
            kl.key = 7914; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(DefenseResult));
        }
        //DestroyPartion
        if(DestroyPartion != 0) {
            kl.key = 26914; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(DestroyPartion));
        }
        //Star
        if(Star != 0) {
            kl.key = 12169; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Star));
        }
        //AwardMedal
        if(AwardMedal != 0) {
            kl.key = 1297; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(AwardMedal));
        }
        //RId
        if(RId.Length > 0) {
            kl.key = 21480;
            byte[] bRId = MSerialize.ByteOfString(RId);
            kl.Vlen = (short)bRId.Length;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, bRId);
        }
        //Revenge
        if(Revenge != 0) {
            // Revenge follows the same int rule: a value of 0 writes no record, and Deco then
            // leaves it at 0.
            kl.key = 31771; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Revenge));
        }
        //Monsters
        if(Monsters.Length > 0) {
            kl.key = 15274;
            byte[] bMonsters = MSerialize.ByteOfString(Monsters);
            kl.Vlen = (short)bMonsters.Length;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, bMonsters);
        }
        //Gold
        if(Gold != 0) {
            kl.key = 17067; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Gold));
        }
        //Meat
        if(Meat != 0) {
            kl.key = 28770; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Meat));
        }
        //EnemyLevel
        if(EnemyLevel != 0) {
            kl.key = 16303; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(EnemyLevel));
        }
        //iRead
        if(iRead != 0) {
            kl.key = 13136; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(iRead));
        }
        // With no header and every field at its default, this returns an empty array. Deco reads
        // that back without entering its loop.
        return buff;
    }
    /// <summary>
    /// Adds 8 per nonzero int and Length + 4 per non-empty string. For example, Revenge 1 with RId
    /// "ab" gives 8 + (2 + 4) = 14. The header is not included.
    /// </summary>
    public override int EncoSize() {
        int protoSize = 0;
        if(IdNumber != 0) protoSize += 8;
        if(BattleTime != 0) protoSize += 8;
        if(EnemyId != 0) protoSize += 8;
        if(EnemyName.Length > 0) protoSize += EnemyName.Length + 4;
        if(EnemyMedal != 0) protoSize += 8;
        if(DefenseResult != 0) protoSize += 8;
        if(DestroyPartion != 0) protoSize += 8;
        if(Star != 0) protoSize += 8;
        if(AwardMedal != 0) protoSize += 8;
        if(RId.Length > 0) protoSize += RId.Length + 4;
        if(Revenge != 0) protoSize += 8;
        if(Monsters.Length > 0) protoSize += Monsters.Length + 4;
        if(Gold != 0) protoSize += 8;
        if(Meat != 0) protoSize += 8;
        if(EnemyLevel != 0) protoSize += 8;
        if(iRead != 0) protoSize += 8;
        return protoSize;
    }
    /// <summary>
    /// Shows every field in declaration order, including defaults, and ends with a comma before the
    /// closing brace.
    /// </summary>
    public override string ToString() {
        string retStr = "{";
        retStr += "IdNumber=" + IdNumber.ToString() + ",";
        retStr += "BattleTime=" + BattleTime.ToString() + ",";
        retStr += "EnemyId=" + EnemyId.ToString() + ",";
        retStr += "EnemyName=\"" + EnemyName + "\",";
        retStr += "EnemyMedal=" + EnemyMedal.ToString() + ",";
        retStr += "DefenseResult=" + DefenseResult.ToString() + ",";
        retStr += "DestroyPartion=" + DestroyPartion.ToString() + ",";
        retStr += "Star=" + Star.ToString() + ",";
        retStr += "AwardMedal=" + AwardMedal.ToString() + ",";
        retStr += "RId=\"" + RId + "\",";
        retStr += "Revenge=" + Revenge.ToString() + ",";
        retStr += "Monsters=\"" + Monsters + "\",";
        retStr += "Gold=" + Gold.ToString() + ",";
        retStr += "Meat=" + Meat.ToString() + ",";
        retStr += "EnemyLevel=" + EnemyLevel.ToString() + ",";
        retStr += "iRead=" + iRead.ToString() + ",";
        retStr += "}";
        return retStr;
    }
}
