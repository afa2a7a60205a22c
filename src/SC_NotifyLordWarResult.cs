/*
 * Carries a rank and a string, ResNum, in the key/length/value format shared by the other
 * messages. Deco assigns them from keys 28387 and 15219, Enco writes a nonzero Rank and a nonempty
 * ResNum after an optional header, and EncoSize gives the matching body length without the header.
 */
using System;
public class SC_NotifyLordWarResult : MSerialize {
        public int Rank;
        /// <summary>
        /// Starts empty rather than null so the Length checks in Enco and EncoSize work without a
        /// null test.
        /// </summary>
        public string ResNum = string.Empty;

        public SC_NotifyLordWarResult(byte[] buff) {
            Deco(buff);
        }

        public SC_NotifyLordWarResult() {
            return;
        }

        public override void Deco(byte[] buff) {
            int offset = 0;
            // Each pass reads a 4-byte header, copies Vlen value bytes and steps past them;
            // unknown keys are skipped and absent fields keep their values.
            while (offset < buff.Length) {
                keyLen kl = ParseKL(buff, offset);
                offset += 4;
                byte[] sub = new byte[kl.Vlen];
                System.Array.Copy(buff, offset, sub, 0, kl.Vlen);
                switch (kl.key) { 
                    case 28387:
                        Rank = MSerialize.ParseInt(sub);
                        break;
                    case 15219:
                        ResNum = MSerialize.ParseString(sub);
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
            if (0 != Rank) {
                kl.key = 28387;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(Rank));
            }
            // The string entry's Vlen is the byte count from ByteOfString, cast to short.
            if (ResNum.Length > 0) {
                kl.key = 15219;
                byte[] sub_ResNum = MSerialize.ByteOfString(ResNum);
                kl.Vlen = (short)sub_ResNum.Length;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, sub_ResNum);
            }
            return buff;
        }
        /// <summary>
        /// Example: Rank=2 and ResNum="10" give 8+(2+4)=14.
        /// </summary>
        public override int EncoSize() {
            int totalSize = 0;
            if (0 != Rank) {
                totalSize += 4 + 4;
            }
            if (ResNum.Length > 0) {
                totalSize += ResNum.Length + 4;
            }
            return totalSize;
        }
        public override String ToString() {
            String outStr = "{";
                outStr += "Rank="+Rank.ToString()+",";
                outStr += "ResNum=\""+ResNum+"\",";
            outStr += "}";
            return outStr;
        }
}
