/*
 * Carries the LoadDelayedMsg exchange: a request with an optional 64-bit timestamp (tag 1) and a
 * response holding an optional list of guild.MsgData (tag 1). Both nested types derive from
 * Sproto.SprotoTypeBase and follow the same pattern. Setters flag a has_field slot, encode
 * serializes only flagged fields, and the byte-array constructors decode straight after the base
 * constructor has taken the buffer. The two types keep separate presence state, so a flag on one
 * never affects the other.
 */
using System;
using System.Collections.Generic;
using Sproto;
 
// in request {
//   1 : integer timestamp
// }

// in response {
//   1 : *MsgData msgs
// }




namespace SprotoType {

public class LoadDelayedMsg {
    
    public LoadDelayedMsg() {
    }

    // (request, response, nil)
    public class request : Sproto.SprotoTypeBase {
        #region add_field_api
        /// <summary>
        /// Backing value that reads as 0 until set or decoded; HasTimestamp tells an explicit 0
        /// apart from an absent one.
        /// </summary>
        private System.Int64 _timestamp;
         
        public request() : base(max_field_count) {
        }

        public request(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public System.Int64 timestamp {
            get {
                return _timestamp;
            }
            set {
                has_field.set_field(0, true);
                _timestamp = value;
            }
        }

        public bool HasTimestamp {
            get {
                return has_field.has_field(0);
            }
        }


        #endregion
        protected override void decode() {
            int tag = -1;
            // read_tag yields -1 once no fields remain, which ends the loop. A tag not listed in
            // the switch, for example 2, goes to read_unknow_data so the reader still moves past
            // it.
            while (-1 != (tag = deserialize.read_tag())) {
                switch (tag) {
                    case 1/*timestamp*/:
                        timestamp = deserialize.read_integer();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                }
            }
        }
        public override int encode(Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field(0)) {
                serialize.write_integer(timestamp, 1/*timestamp*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            if (has_field.has_field(0)) {
                ret += "timestamp:" + timestamp.ToString() + ";";
            }
            ret += "}";
            return ret;
        }
        private static int max_field_count = 2;

    }
    // (response)
    public class response : Sproto.SprotoTypeBase {
        #region add_field_api
        /// <summary>
        /// Uses the same wire tag 1 as the request's timestamp, but is decoded in its own type, so
        /// the tag numbers do not clash.
        /// </summary>
        List<guild.MsgData> _msgs;
         
        public response() : base(max_field_count) {
        }

        public response(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public List<guild.MsgData> msgs {
            get {
                return _msgs;
            }
            set {
                has_field.set_field(0, true);
                _msgs = value;
            }
        }

        public bool HasMsgs {
            get {
                return has_field.has_field(0);
            }
        }

        #endregion
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {
                switch (tag) {
                        case 1/*msgs*/: {
                            msgs = deserialize.read_obj_list<guild.MsgData>();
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
                serialize.write_obj<guild.MsgData>(msgs, 1/*msgs*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            if (has_field.has_field(0)) {
                // Each message's own ToString is appended with ';', and the list gets no label.
                foreach(guild.MsgData item in msgs) {
                    ret += "" + item.ToString() + ";";
                }
            }
            ret += "}";
            return ret;
        }
        /// <summary>
        /// Highest tag 1 plus one, matching the request's count.
        /// </summary>
        private static int max_field_count = 2;

    }
}

} // end namespace SprotoType
