/*
 * Carries the start of a lord war: four ints and two strings, in the key/length/value format
 * shared by the other messages. Deco assigns fields by key while walking the buffer, Enco writes
 * nonzero ints and nonempty strings in declaration order after an optional header, and EncoSize
 * mirrors Enco's conditions to give the body length. Its keys for RecvPlayerId, LordWarStartTime,
 * LordWarStopTime, LordWarId and GuildBattles are the ones other messages here use for fields of
 * the same name, while Reward has its own key 27128, not the 1069 used for LordWarReward in
 * SC_GuildActivityQuery.
 */
using System;
public class SC_NotifyLordWarStart : MSerialize {
        public int RecvPlayerId;
        public int LordWarStartTime;
        public int LordWarStopTime;
        public int LordWarId;
        /// <summary>
        /// Both strings start empty rather than null so Enco, EncoSize and ToString can read them
        /// without a null check.
        /// </summary>
        public string Reward = string.Empty;
        public string GuildBattles = string.Empty;

        public SC_NotifyLordWarStart(byte[] buff) {
            Deco(buff);
        }

        public SC_NotifyLordWarStart() {
            return;
        }

        /// <summary>
        /// Decoding accepts entries in any order, leaves fields without an entry at their current
        /// values, and keeps the last value when a key repeats.
        /// </summary>
        public override void Deco(byte[] buff) {
            int offset = 0;
            while (offset < buff.Length) {
                keyLen kl = ParseKL(buff, offset);
                offset += 4;
                byte[] sub = new byte[kl.Vlen];
                // A Vlen that runs past the end of buff makes Array.Copy throw, leaving fields
                // from earlier entries assigned.
                System.Array.Copy(buff, offset, sub, 0, kl.Vlen);
                switch (kl.key) { 
                    case 29905:
                        RecvPlayerId = MSerialize.ParseInt(sub);
                        break;
                    case 3707:
                        LordWarStartTime = MSerialize.ParseInt(sub);
                        break;
                    case 5051:
                        LordWarStopTime = MSerialize.ParseInt(sub);
                        break;
                    case 27663:
                        LordWarId = MSerialize.ParseInt(sub);
                        break;
                    // 27128 is read only here; a Reward sent under another message's key would be
                    // skipped as unknown.
                    case 27128:
                        Reward = MSerialize.ParseString(sub);
                        break;
                    case 14853:
                        GuildBattles = MSerialize.ParseString(sub);
                        break;
                }
                // Stepping past the value bytes, after the 4 header bytes added above, puts offset
                // on the next entry's header.
                offset += kl.Vlen;
            }
        }
        /// <summary>
        /// The result is the optional header followed by the body; with every field at its default
        /// and no header it is an empty array.
        /// </summary>
        public override byte[] Enco(byte[] header) {
            keyLen kl;
            byte[] buff = new byte[0];
            if(null != header && header.Length > 0 ) {
                buff = MSerialize.AppendByte(buff, header);
            }
            if (0 != RecvPlayerId) {
                kl.key = 29905;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(RecvPlayerId));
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
            if (0 != LordWarId) {
                kl.key = 27663;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(LordWarId));
            }
            // For each string the entry length is the byte count ByteOfString returns, cast to the
            // short Vlen.
            if (Reward.Length > 0) {
                kl.key = 27128;
                byte[] sub_Reward = MSerialize.ByteOfString(Reward);
                kl.Vlen = (short)sub_Reward.Length;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, sub_Reward);
            }
            if (GuildBattles.Length > 0) {
                kl.key = 14853;
                byte[] sub_GuildBattles = MSerialize.ByteOfString(GuildBattles);
                kl.Vlen = (short)sub_GuildBattles.Length;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, sub_GuildBattles);
            }
            return buff;
        }
        /// <summary>
        /// Excludes the header. Example: LordWarId=4, LordWarStartTime=100 and Reward="xy" give
        /// 8+8+(2+4)=22.
        /// </summary>
        public override int EncoSize() {
            int totalSize = 0;
            if (0 != RecvPlayerId) {
                totalSize += 4 + 4;
            }
            if (0 != LordWarStartTime) {
                totalSize += 4 + 4;
            }
            if (0 != LordWarStopTime) {
                totalSize += 4 + 4;
            }
            if (0 != LordWarId) {
                totalSize += 4 + 4;
            }
            if (Reward.Length > 0) {
                totalSize += Reward.Length + 4;
            }
            // String fields count their character length plus the 4 header bytes.
            if (GuildBattles.Length > 0) {
                totalSize += GuildBattles.Length + 4;
            }
            return totalSize;
        }
        /// <summary>
        /// Prints every field in declaration order, zeros and empty strings included, each followed
        /// by a comma.
        /// </summary>
        public override String ToString() {
            String outStr = "{";
                outStr += "RecvPlayerId="+RecvPlayerId.ToString()+",";
                outStr += "LordWarStartTime="+LordWarStartTime.ToString()+",";
                outStr += "LordWarStopTime="+LordWarStopTime.ToString()+",";
                outStr += "LordWarId="+LordWarId.ToString()+",";
                outStr += "Reward=\""+Reward+"\",";
                outStr += "GuildBattles=\""+GuildBattles+"\",";
            outStr += "}";
            return outStr;
        }
}
