/*
 * Carries a guild activity status reply of sixteen ints and two strings, converting it to and from
 * a run of entries, each a 4-byte key/length header followed by the value bytes. Deco loops over
 * entries and assigns fields by key, Enco writes the nonzero or nonempty fields in declaration
 * order after an optional header, and EncoSize adds up the same conditions. Several keys match
 * fields of the same name in other messages here: 2088 for Code, 27663 for LordWarId, 3707 and
 * 5051 for LordWarStartTime and LordWarStopTime, and 14853 for GuildBattles. A field at 0 or empty
 * is left out of the encoding and comes back as that default when decoded.
 */
using System;
public class SC_GuildActivityQuery : MSerialize {
        public int Code;
        public int Status;
        public int NextActivityId;
        public int NextActivityStartTime;
        public int ActivityId;
        public int ActivityStartTime;
        public int ActivityEndTime;
        public int ActivityTime;
        public int DeclareTime;
        public int IsRepeat;
        public int HaveJoin;
        public int DeclareCDTime;
        public int LordWarId;
        public int LordWarDeclareTime;
        public int LordWarStartTime;
        public int LordWarStopTime;
        /// <summary>
        /// Both strings start empty rather than null so Enco, EncoSize and ToString can read Length
        /// directly; a null assigned here would make those throw.
        /// </summary>
        public string GuildBattles = string.Empty;
        public string LordWarReward = string.Empty;

        public SC_GuildActivityQuery(byte[] buff) {
            Deco(buff);
        }

        public SC_GuildActivityQuery() {
            return;
        }

        /// <summary>
        /// Decoding is order-independent: any subset of keys in any order is accepted, fields
        /// without an entry keep their current values, and a repeated key keeps the last value.
        /// </summary>
        public override void Deco(byte[] buff) {
            int offset = 0;
            while (offset < buff.Length) {
                // The 4 header bytes hold the entry's key and value length; offset then moves past
                // them to the value.
                keyLen kl = ParseKL(buff, offset);
                offset += 4;
                byte[] sub = new byte[kl.Vlen];
                // A Vlen reaching past the end of buff makes Array.Copy throw, leaving fields from
                // earlier entries already assigned.
                System.Array.Copy(buff, offset, sub, 0, kl.Vlen);
                // Keys not listed here fall through the switch and are skipped by the offset step
                // below, so extra entries do not stop decoding.
                switch (kl.key) { 
                    case 2088:
                        Code = MSerialize.ParseInt(sub);
                        break;
                    case 18741:
                        Status = MSerialize.ParseInt(sub);
                        break;
                    case 236:
                        NextActivityId = MSerialize.ParseInt(sub);
                        break;
                    case 13306:
                        NextActivityStartTime = MSerialize.ParseInt(sub);
                        break;
                    case 6433:
                        ActivityId = MSerialize.ParseInt(sub);
                        break;
                    case 32321:
                        ActivityStartTime = MSerialize.ParseInt(sub);
                        break;
                    case 23882:
                        ActivityEndTime = MSerialize.ParseInt(sub);
                        break;
                    case 25131:
                        ActivityTime = MSerialize.ParseInt(sub);
                        break;
                    case 24140:
                        DeclareTime = MSerialize.ParseInt(sub);
                        break;
                    case 16044:
                        IsRepeat = MSerialize.ParseInt(sub);
                        break;
                    case 17141:
                        HaveJoin = MSerialize.ParseInt(sub);
                        break;
                    case 2177:
                        DeclareCDTime = MSerialize.ParseInt(sub);
                        break;
                    // 27663 is the same key CS_LordWarResult and SC_NotifyLordWarStart use for
                    // LordWarId.
                    case 27663:
                        LordWarId = MSerialize.ParseInt(sub);
                        break;
                    case 8679:
                        LordWarDeclareTime = MSerialize.ParseInt(sub);
                        break;
                    case 3707:
                        LordWarStartTime = MSerialize.ParseInt(sub);
                        break;
                    case 5051:
                        LordWarStopTime = MSerialize.ParseInt(sub);
                        break;
                    // 14853 matches GuildBattles in SC_NotifyLordWarStart, and the string bytes go
                    // through ParseString.
                    case 14853:
                        GuildBattles = MSerialize.ParseString(sub);
                        break;
                    case 1069:
                        LordWarReward = MSerialize.ParseString(sub);
                        break;
                }
                // Moving past the value bytes puts offset on the next header; when it reaches
                // buff.Length the loop ends.
                offset += kl.Vlen;
            }
        }
        /// <summary>
        /// The result is the header bytes, if any, followed by the body; callers that need only the
        /// body pass null or an empty array.
        /// </summary>
        public override byte[] Enco(byte[] header) {
            keyLen kl;
            byte[] buff = new byte[0];
            if(null != header && header.Length > 0 ) {
                buff = MSerialize.AppendByte(buff, header);
            }
            // Each int entry is a header with Vlen 4 followed by ByteOfInt's 4 bytes, written only
            // when the value is nonzero.
            if (0 != Code) {
                kl.key = 2088;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(Code));
            }
            if (0 != Status) {
                kl.key = 18741;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(Status));
            }
            if (0 != NextActivityId) {
                kl.key = 236;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(NextActivityId));
            }
            if (0 != NextActivityStartTime) {
                kl.key = 13306;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(NextActivityStartTime));
            }
            if (0 != ActivityId) {
                kl.key = 6433;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(ActivityId));
            }
            if (0 != ActivityStartTime) {
                kl.key = 32321;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(ActivityStartTime));
            }
            if (0 != ActivityEndTime) {
                kl.key = 23882;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(ActivityEndTime));
            }
            if (0 != ActivityTime) {
                kl.key = 25131;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(ActivityTime));
            }
            if (0 != DeclareTime) {
                kl.key = 24140;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(DeclareTime));
            }
            if (0 != IsRepeat) {
                kl.key = 16044;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(IsRepeat));
            }
            if (0 != HaveJoin) {
                kl.key = 17141;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(HaveJoin));
            }
            if (0 != DeclareCDTime) {
                kl.key = 2177;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(DeclareCDTime));
            }
            // The LordWar fields are written after the activity fields, following the declaration
            // order used throughout Enco.
            if (0 != LordWarId) {
                kl.key = 27663;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(LordWarId));
            }
            if (0 != LordWarDeclareTime) {
                kl.key = 8679;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(LordWarDeclareTime));
            }
            if (0 != LordWarStartTime) {
                kl.key = 3707;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(LordWarStartTime));
            }
            if (0 != LordWarStopTime) {
                kl.key = 5051;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(LordWarStopTime));
            }
            // For a string the entry length is the byte count from ByteOfString, stored in the
            // short Vlen, so the value bytes and declared length match.
            if (GuildBattles.Length > 0) {
                kl.key = 14853;
                byte[] sub_GuildBattles = MSerialize.ByteOfString(GuildBattles);
                kl.Vlen = (short)sub_GuildBattles.Length;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, sub_GuildBattles);
            }
            if (LordWarReward.Length > 0) {
                kl.key = 1069;
                byte[] sub_LordWarReward = MSerialize.ByteOfString(LordWarReward);
                kl.Vlen = (short)sub_LordWarReward.Length;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, sub_LordWarReward);
            }
            return buff;
        }
        /// <summary>
        /// Returns the body size excluding the header, using the same nonzero and nonempty tests as
        /// Enco. Example: Code=1, Status=2 and GuildBattles="ab" give 8+8+(2+4)=22.
        /// </summary>
        public override int EncoSize() {
            int totalSize = 0;
            if (0 != Code) {
                totalSize += 4 + 4;
            }
            if (0 != Status) {
                totalSize += 4 + 4;
            }
            if (0 != NextActivityId) {
                totalSize += 4 + 4;
            }
            if (0 != NextActivityStartTime) {
                totalSize += 4 + 4;
            }
            if (0 != ActivityId) {
                totalSize += 4 + 4;
            }
            if (0 != ActivityStartTime) {
                totalSize += 4 + 4;
            }
            if (0 != ActivityEndTime) {
                totalSize += 4 + 4;
            }
            if (0 != ActivityTime) {
                totalSize += 4 + 4;
            }
            if (0 != DeclareTime) {
                totalSize += 4 + 4;
            }
            if (0 != IsRepeat) {
                totalSize += 4 + 4;
            }
            if (0 != HaveJoin) {
                totalSize += 4 + 4;
            }
            if (0 != DeclareCDTime) {
                totalSize += 4 + 4;
            }
            if (0 != LordWarId) {
                totalSize += 4 + 4;
            }
            if (0 != LordWarDeclareTime) {
                totalSize += 4 + 4;
            }
            if (0 != LordWarStartTime) {
                totalSize += 4 + 4;
            }
            if (0 != LordWarStopTime) {
                totalSize += 4 + 4;
            }
            // String fields count their character length plus the 4 header bytes.
            if (GuildBattles.Length > 0) {
                totalSize += GuildBattles.Length + 4;
            }
            if (LordWarReward.Length > 0) {
                totalSize += LordWarReward.Length + 4;
            }
            return totalSize;
        }
        /// <summary>
        /// Lists every field in declaration order, zeros and empty strings included, each followed
        /// by a comma, with strings wrapped in quotes.
        /// </summary>
        public override String ToString() {
            String outStr = "{";
                outStr += "Code="+Code.ToString()+",";
                outStr += "Status="+Status.ToString()+",";
                outStr += "NextActivityId="+NextActivityId.ToString()+",";
                outStr += "NextActivityStartTime="+NextActivityStartTime.ToString()+",";
                outStr += "ActivityId="+ActivityId.ToString()+",";
                outStr += "ActivityStartTime="+ActivityStartTime.ToString()+",";
                outStr += "ActivityEndTime="+ActivityEndTime.ToString()+",";
                outStr += "ActivityTime="+ActivityTime.ToString()+",";
                outStr += "DeclareTime="+DeclareTime.ToString()+",";
                outStr += "IsRepeat="+IsRepeat.ToString()+",";
                outStr += "HaveJoin="+HaveJoin.ToString()+",";
                outStr += "DeclareCDTime="+DeclareCDTime.ToString()+",";
                outStr += "LordWarId="+LordWarId.ToString()+",";
                outStr += "LordWarDeclareTime="+LordWarDeclareTime.ToString()+",";
                outStr += "LordWarStartTime="+LordWarStartTime.ToString()+",";
                outStr += "LordWarStopTime="+LordWarStopTime.ToString()+",";
                outStr += "GuildBattles=\""+GuildBattles+"\",";
                outStr += "LordWarReward=\""+LordWarReward+"\",";
            outStr += "}";
            return outStr;
        }
}
