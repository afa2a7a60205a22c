/*
 * Carries a single int, Code, under key 2088 in the shared key/length/value format. Deco assigns
 * Code when that key appears, Enco writes it after an optional header only when it is nonzero, and
 * EncoSize reports 8 or 0 to match.
 */
using System;
public class SC_LordWarResult : MSerialize {
        public int Code;

        public SC_LordWarResult(byte[] buff) {
            Deco(buff);
        }

        public SC_LordWarResult() {
            return;
        }

        public override void Deco(byte[] buff) {
            keyLen kl;
            // The increment adds the value length after the body has added the 4 header bytes;
            // other keys are skipped.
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
            // Example: Code=3 gives 8 body bytes; Code=0 gives an empty body, which Deco decodes
            // back to 0.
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
