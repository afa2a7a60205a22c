/*
 * Carries the LordwarQueryGuildLog response, with no request type. It holds an optional integer
 * code (tag 1) and an optional list of guildwar.LordwarGuildLog entries (tag 2). Setters flag
 * has_field slots 0 and 1, and encode writes only flagged fields in tag order. The byte-array
 * constructor decodes the fields back through those setters and skips unknown tags.
 */
using System;
using System.Collections.Generic;
using Sproto;
 
// in response {
//   1 : integer code
//   2 : *LordwarGuildLog logs
// }




namespace SprotoType {

public class LordwarQueryGuildLog {
    
    public LordwarQueryGuildLog() {
    }

    // (response)
    public class response : Sproto.SprotoTypeBase {
        #region add_field_api
        /// <summary>
        /// Reads 0 when absent; HasCode distinguishes a sent 0.
        /// </summary>
        private System.Int64 _code;
        /// <summary>
        /// The list is held by reference and is null until set or decoded from tag 2.
        /// </summary>
        List<guildwar.LordwarGuildLog> _logs;
         
        public response() : base(max_field_count) {
        }

        public response(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public System.Int64 code {
            get {
                return _code;
            }
            set {
                has_field.set_field(0, true);
                _code = value;
            }
        }

        public bool HasCode {
            get {
                return has_field.has_field(0);
            }
        }

        public List<guildwar.LordwarGuildLog> logs {
            get {
                return _logs;
            }
            set {
                has_field.set_field(1, true);
                _logs = value;
            }
        }

        public bool HasLogs {
            get {
                return has_field.has_field(1);
            }
        }


        #endregion
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {
                // Tag 1 is read as an integer and tag 2 as a list of log objects.
                switch (tag) {
                    case 1/*code*/:
                        code = deserialize.read_integer();
                        break;
                        case 2/*logs*/: {
                            logs = deserialize.read_obj_list<guildwar.LordwarGuildLog>();
                            break;
                        }
                    default:
                        deserialize.read_unknow_data();
                        break;
                }
            }
        }

        public override int encode(Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field(0)) {
                serialize.write_integer(code, 1/*code*/);
            }
            if (has_field.has_field(1)) {
                // Writes the list under tag 2 only when slot 1 is flagged, so a response with just
                // code set writes tag 1 alone.
                serialize.write_obj<guildwar.LordwarGuildLog>(logs, 2/*logs*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            if (has_field.has_field(0)) {
                ret += "code:" + code.ToString() + ";";
            }
            if (has_field.has_field(1)) {
                // Log entries print one after another, each followed by ';', with no 'logs:'
                // label.
                foreach(guildwar.LordwarGuildLog item in logs) {
                    ret += "" + item.ToString() + ";";
                }
            }
            ret += "}";
            return ret;
        }
        /// <summary>
        /// Highest tag 2 plus one.
        /// </summary>
        private static int max_field_count = 3;

    }
}

} // end namespace SprotoType
