/*
 * Carries a single int, Code, under key 2088 in the key/length/value format used by the other
 * messages here. Deco fills Code from the buffer, Enco writes it after an optional header only
 * when it is nonzero, and EncoSize reports 8 or 0 to match.
 */
using System;
public class SC_GuildActivityDeclare : MSerialize {
        public int Code;

        public SC_GuildActivityDeclare(byte[] buff) {
            Deco(buff);
        }

        public SC_GuildActivityDeclare() {
            return;
        }

        public override void Deco(byte[] buff) {
            keyLen kl;
            // The increment adds the value length after the body has added the 4 header bytes;
            // entries with keys other than 2088 are skipped.
            for (int offset = 0; offset < buff.Length; offset += kl.Vlen) {
                kl = ParseKL(buff, offset);
                offset += 4;
                byte[] sub = new byte[kl.Vlen];
                Array.Copy(buff, offset, sub, 0, kl.Vlen);
                switch (kl.key) {
                case 2088: 
                    Code = MSerialize.ParseInt(sub);
                    break;
                }
            }
        }
        public override byte[] Enco(byte[] header) {
            keyLen kl;
            byte[] buff = new byte[0];
            if (null != header && header.Length > 0) {
                buff = MSerialize.AppendByte(buff, header);
            }
            // Example: Code=7 gives a 4-byte header for key 2088 with length 4 followed by the
            // 4-byte int, 8 bytes after any header; Code=0 adds nothing.
            if (0 != Code) {
                kl.key = 2088;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Code));
            }
            return buff;
        }
        public override int EncoSize() {
            int totalSize = 0;
            if (0 != Code) {
                totalSize += 4 + 4;
            }
            return totalSize;
        }
        public override String ToString() {
            String outStr = "{";
            outStr += "Code="+Code.ToString()+",";
            outStr += "}";
            return outStr;
        }
}
