/*
 * Carries a single int, Nothing, to and from a key/length/value byte format. Deco walks the buffer
 * and fills the field, Enco writes it after an optional header, and EncoSize gives the body
 * length. A zero value is never written, so it encodes to an empty body and decodes back to the
 * default 0.
 */
using System;
public class CS_GuildActivityDeclare : MSerialize {
        public int Nothing;

        public CS_GuildActivityDeclare(byte[] buff) {
            Deco(buff);
        }

        public CS_GuildActivityDeclare() {
            return;
        }

        public override void Deco(byte[] buff) {
            keyLen kl;
            // The loop's increment adds the value length after the body has already added the 4
            // header bytes, so each pass lands on the next entry; keys other than 12238 are
            // stepped over unread.
            for (int offset = 0; offset < buff.Length; offset += kl.Vlen) {
                kl = ParseKL(buff, offset);
                offset += 4;
                byte[] sub = new byte[kl.Vlen];
                Array.Copy(buff, offset, sub, 0, kl.Vlen);
                switch (kl.key) {
                case 12238: 
                    Nothing = MSerialize.ParseInt(sub);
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
            // Example: Nothing=5 with no header gives 8 bytes, a 4-byte key/length entry for key
            // 12238 with length 4 followed by the 4-byte int.
            if (0 != Nothing) {
                kl.key = 12238;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Nothing));
            }
            return buff;
        }
        public override int EncoSize() {
            int totalSize = 0;
            if (0 != Nothing) {
                totalSize += 4 + 4;
            }
            return totalSize;
        }
        public override String ToString() {
            String outStr = "{";
            outStr += "Nothing="+Nothing.ToString()+",";
            outStr += "}";
            return outStr;
        }
}
