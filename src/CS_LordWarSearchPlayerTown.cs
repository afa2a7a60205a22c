/*
 * Serializes two int ids, LordWarID and PlayerID, as key/length/value entries under keys 27631 and
 * 27503. Deco reads entries until the buffer ends and assigns the ones it recognises, Enco
 * prepends an optional header and writes only the nonzero ids, and EncoSize gives the encoded
 * length without the header.
 */
using System;
public class CS_LordWarSearchPlayerTown : MSerialize {
        public int LordWarID;
        public int PlayerID;

        public CS_LordWarSearchPlayerTown(byte[] buff) {
            Deco(buff);
        }

        public CS_LordWarSearchPlayerTown() {
            return;
        }

        public override void Deco(byte[] buff) {
            int offset = 0;
            // Each pass reads a 4-byte key/length header, copies the value bytes that follow, and
            // advances past both; an empty buffer leaves both ids unchanged.
            while (offset < buff.Length) {
                keyLen kl = ParseKL(buff, offset);
                offset += 4;
                byte[] sub = new byte[kl.Vlen];
                System.Array.Copy(buff, offset, sub, 0, kl.Vlen);
                switch (kl.key) { 
                    // Key 27631 is not the 27663 used for LordWarId in the result and query
                    // messages, so this LordWarID entry is read only under its own key.
                    case 27631:
                        LordWarID = MSerialize.ParseInt(sub);
                        break;
                    case 27503:
                        PlayerID = MSerialize.ParseInt(sub);
                        break;
                }
                offset += kl.Vlen;
            }
        }
        public override byte[] Enco(byte[] header) {
            keyLen kl;
            byte[] buff = new byte[0];
            if(null != header && header.Length > 0 ) {
                buff = MSerialize.AppendByte(buff, header);
            }
            // With both ids zero and no header, Enco returns an empty array and EncoSize returns
            // 0.
            if (0 != LordWarID) {
                kl.key = 27631;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(LordWarID));
            }
            if (0 != PlayerID) {
                kl.key = 27503;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(PlayerID));
            }
            return buff;
        }
        /// <summary>
        /// Each nonzero id adds 8 bytes, so both set gives 16.
        /// </summary>
        public override int EncoSize() {
            int totalSize = 0;
            if (0 != LordWarID) {
                totalSize += 4 + 4;
            }
            if (0 != PlayerID) {
                totalSize += 4 + 4;
            }
            return totalSize;
        }
        public override String ToString() {
            String outStr = "{";
                outStr += "LordWarID="+LordWarID.ToString()+",";
                outStr += "PlayerID="+PlayerID.ToString()+",";
            outStr += "}";
            return outStr;
        }
}
