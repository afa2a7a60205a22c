/*
 * Carries an activity status notice made of two ints and two strings, in the same key/length/value
 * format as the other messages here. Deco assigns fields by key as it walks the buffer, Enco
 * writes nonzero ints and nonempty strings in declaration order after an optional header, and
 * EncoSize sums the same conditions. RecvPlayerId's key 29905 is also the RecvPlayerId key in
 * SC_NotifyLordWarStart.
 */
using System;
public class SC_NotifyActivityStatus : MSerialize {
        public int Code;
        public int RecvPlayerId;
        /// <summary>
        /// Starting empty instead of null lets Enco, EncoSize and ToString use Length without a
        /// null check.
        /// </summary>
        public string Param1 = string.Empty;
        public string Param2 = string.Empty;

        public SC_NotifyActivityStatus(byte[] buff) {
            Deco(buff);
        }

        public SC_NotifyActivityStatus() {
            return;
        }

        /// <summary>
        /// Fields with no entry keep their current values, and unknown keys are skipped by their
        /// declared length.
        /// </summary>
        public override void Deco(byte[] buff) {
            int offset = 0;
            while (offset < buff.Length) {
                keyLen kl = ParseKL(buff, offset);
                offset += 4;
                byte[] sub = new byte[kl.Vlen];
                // A Vlen past the end of buff makes Array.Copy throw after earlier fields are
                // already set.
                System.Array.Copy(buff, offset, sub, 0, kl.Vlen);
                switch (kl.key) { 
                    case 2088:
                        Code = MSerialize.ParseInt(sub);
                        break;
                    case 29905:
                        RecvPlayerId = MSerialize.ParseInt(sub);
                        break;
                    // Param1 and Param2 use neighbouring keys 29445 and 29446; swapping them in
                    // either Deco or Enco would exchange the two strings.
                    case 29445:
                        Param1 = MSerialize.ParseString(sub);
                        break;
                    case 29446:
                        Param2 = MSerialize.ParseString(sub);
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
            if (0 != Code) {
                kl.key = 2088;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(Code));
            }
            if (0 != RecvPlayerId) {
                kl.key = 29905;
                kl.Vlen = 4;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, ByteOfInt(RecvPlayerId));
            }
            // The entry length is the byte length ByteOfString produces, not Param1's character
            // count.
            if (Param1.Length > 0) {
                kl.key = 29445;
                byte[] sub_Param1 = MSerialize.ByteOfString(Param1);
                kl.Vlen = (short)sub_Param1.Length;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, sub_Param1);
            }
            if (Param2.Length > 0) {
                kl.key = 29446;
                byte[] sub_Param2 = MSerialize.ByteOfString(Param2);
                kl.Vlen = (short)sub_Param2.Length;
                buff = MSerialize.AppendByte(buff, ByteOfKL(kl));
                buff = MSerialize.AppendByte(buff, sub_Param2);
            }
            return buff;
        }
        /// <summary>
        /// Excludes the header. Example: Code=1 and Param1="abc" give 8+(3+4)=15.
        /// </summary>
        public override int EncoSize() {
            int totalSize = 0;
            if (0 != Code) {
                totalSize += 4 + 4;
            }
            if (0 != RecvPlayerId) {
                totalSize += 4 + 4;
            }
            if (Param1.Length > 0) {
                totalSize += Param1.Length + 4;
            }
            if (Param2.Length > 0) {
                totalSize += Param2.Length + 4;
            }
            return totalSize;
        }
        /// <summary>
        /// Prints all four fields, zeros and empty strings included, with the strings in quotes.
        /// </summary>
        public override String ToString() {
            String outStr = "{";
                outStr += "Code="+Code.ToString()+",";
                outStr += "RecvPlayerId="+RecvPlayerId.ToString()+",";
                outStr += "Param1=\""+Param1+"\",";
                outStr += "Param2=\""+Param2+"\",";
            outStr += "}";
            return outStr;
        }
}
