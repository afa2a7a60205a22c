/*
 * Holds a lord war outcome as five ints and one string, and converts it to and from a run of
 * entries, each a 4-byte key/length header followed by that many value bytes. Deco and Enco must
 * use the same key per field; LordWarId's key 27663 is also the LordWarId key in
 * SC_GuildActivityQuery and SC_NotifyLordWarStart. Fields at 0 or empty are not written, and
 * because the constructors leave them at those defaults, a missing entry decodes back to the same
 * value. EncoSize mirrors Enco's conditions so callers can size a body before encoding.
 */
using System;
public class CS_LordWarResult : MSerialize {
        public int LordWarId;
        public int OrientationId;
        public int CoordsId;
        public int IsWin;
        /// <summary>
        /// Starts empty rather than null so Enco, EncoSize and ToString can read it directly;
        /// assigning null would make the Length checks throw.
        /// </summary>
        public string ReplayId = string.Empty;
        public int Score;

        public CS_LordWarResult(byte[] buff) {
            Deco(buff);
        }

        public CS_LordWarResult() {
            return;
        }

        /// <summary>
        /// Only fields whose keys appear are overwritten; the rest keep their current values, a
        /// repeated key leaves the last value, and unknown keys are skipped by their length.
        /// </summary>
        public override void Deco(byte[] buff) {
            int offset = 0;
            while (offset < buff.Length) {
                keyLen kl = ParseKL(buff, offset);
                offset += 4;
                byte[] sub = new byte[kl.Vlen];
                // If an entry's Vlen runs past the end of buff, Array.Copy throws, and fields
                // decoded from earlier entries stay set.
                System.Array.Copy(buff, offset, sub, 0, kl.Vlen);
                switch (kl.key) { 
                    case 27663:
                        LordWarId = MSerialize.ParseInt(sub);
                        break;
                    case 29196:
                        OrientationId = MSerialize.ParseInt(sub);
                        break;
                    case 6156:
                        CoordsId = MSerialize.ParseInt(sub);
                        break;
                    case 17359:
                        IsWin = MSerialize.ParseInt(sub);
                        break;
                    case 25919:
                        ReplayId = MSerialize.ParseString(sub);
                        break;
                    case 22195:
                        Score = MSerialize.ParseInt(sub);
                        break;
                }
                // This step past the value bytes, together with the 4 header bytes added above,
                // moves offset to the next entry's header.
                offset += kl.Vlen;
            }
        }
        /// <summary>
        /// Entries are written in field declaration order after the header; Deco does not depend on
        /// this order.
        /// </summary>
        public override byte[] Enco(byte[] header) {
            keyLen kl;
            byte[] buff = new byte[0];
            if(null != header && header.Length > 0 ) {
                buff = MSerialize.AppendByte(buff, header);
            }
            if (0 != LordWarId) {
                kl.key = 27663;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(LordWarId));
            }
            if (0 != OrientationId) {
                kl.key = 29196;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(OrientationId));
            }
            if (0 != CoordsId) {
                kl.key = 6156;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(CoordsId));
            }
            if (0 != IsWin) {
                kl.key = 17359;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(IsWin));
            }
            // The string entry's length is the byte count ByteOfString returns, stored in the
            // short Vlen, not the character count.
            if (ReplayId.Length > 0) {
                kl.key = 25919;
                byte[] sub_ReplayId = MSerialize.ByteOfString(ReplayId);
                kl.Vlen = (short)sub_ReplayId.Length;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, sub_ReplayId);
            }
            if (0 != Score) {
                kl.key = 22195;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(Score));
            }
            return buff;
        }
        /// <summary>
        /// Returns the body size excluding any header passed to Enco. Example: LordWarId=3 and
        /// Score=10 with the other fields at their defaults give 8+8=16.
        /// </summary>
        public override int EncoSize() {
            int totalSize = 0;
            if (0 != LordWarId) {
                totalSize += 4 + 4;
            }
            if (0 != OrientationId) {
                totalSize += 4 + 4;
            }
            if (0 != CoordsId) {
                totalSize += 4 + 4;
            }
            if (0 != IsWin) {
                totalSize += 4 + 4;
            }
            if (ReplayId.Length > 0) {
                // Counts ReplayId's character length plus the 4 header bytes.
                totalSize += ReplayId.Length + 4;
            }
            if (0 != Score) {
                totalSize += 4 + 4;
            }
            return totalSize;
        }
        /// <summary>
        /// Prints every field, zeros and empty strings included, each followed by a comma, so an
        /// empty object shows "{LordWarId=0,...,ReplayId="",Score=0,}".
        /// </summary>
        public override String ToString() {
            String outStr = "{";
                outStr += "LordWarId="+LordWarId.ToString()+",";
                outStr += "OrientationId="+OrientationId.ToString()+",";
                outStr += "CoordsId="+CoordsId.ToString()+",";
                outStr += "IsWin="+IsWin.ToString()+",";
                outStr += "ReplayId=\""+ReplayId+"\",";
                outStr += "Score="+Score.ToString()+",";
            outStr += "}";
            return outStr;
        }
}
