/*
 * The request sends one integer, guildid, and the response returns errcode and guildid. Each
 * property setter flags a presence bit at the field's zero-based position, encode writes flagged
 * fields under tag position+1, and decode reads tags until -1, assigning known ones and skipping
 * others. guildid sits at tag 1 in the request but at tag 2 in the response.
 */
using Sproto;

namespace SprotoType
{
    public class GuildApply
    {
        /// <summary>
        /// Outer static seen by request, which has one field; response declares its own 3 and does
        /// not use this one.
        /// </summary>
        static int max_field_count = 2;
        public class request : SprotoTypeBase
        {
            public request() : base(max_field_count) { }
            /// <summary>
            /// Decodes right after the base constructor receives the buffer.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private long _guildid;

            public long guildid {
                get { return _guildid; }
                set {
                    has_field.set_field(0, true);
                    _guildid = value;
                }
            }
            public bool HasGuildid { get  {return has_field.has_field(0); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*guildid*/:
                        // Tag 1 means guildid only in this class; response reads tag 1 as errcode.
                        guildid = deserialize.read_integer();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            public override int encode(SprotoStream stream) {
                this.serialize.open(stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_integer(guildid, 1 /*guildid*/);
                }
                // An unset guildid produces an encoding with no fields.
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    debugString = debugString + "guildid:" + this.guildid + ";";
                }
                debugString = debugString + "}";
                return debugString;
            }
        }


        public class response : SprotoTypeBase
        {
            /// <summary>
            /// Two fields, so one more than that: 3.
            /// </summary>
            static int max_field_count = 3;
            public response() : base(max_field_count) { }
            public response(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private long _errcode;
            private long _guildid;

            public  long errcode {
                get { return _errcode; }
                set {
                    has_field.set_field(0, true);
                    // errcode takes bit 0 and tag 1 in this class.
                    _errcode = value;
                }
            }
            public bool HasErrcode { get  {return has_field.has_field(0); }}
            public long guildid {
                get { return _guildid; }
                set {
                    has_field.set_field(1, true);
                    // guildid moves to bit 1 and tag 2 here, unlike in the request.
                    _guildid = value;
                }
            }
            /// <summary>
            /// Checks bit 1, the response's own slot for guildid.
            /// </summary>
            public bool HasGuildid { get  {return has_field.has_field(1); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*errcode*/:
                        errcode = deserialize.read_integer();
                        break;
                    case 2 /*guildid*/:
                        guildid = deserialize.read_integer();
                        break;
                    default:
                        // Unknown tags are consumed and ignored.
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            public override int encode(SprotoStream stream) {
                this.serialize.open(stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_integer(errcode, 1 /*errcode*/);
                }
                if (has_field.has_field(1)) {
                    // Written after errcode so the tags stay in ascending order.
                    this.serialize.write_integer(guildid, 2 /*guildid*/);
                }
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    debugString = debugString + "errcode:" + this.errcode + ";";
                }
                if (has_field.has_field(1)) {
                    // Example: errcode 0 and guildid 12 both set gives {errcode:0;guildid:12;}.
                    debugString = debugString + "guildid:" + this.guildid + ";";
                }
                debugString = debugString + "}";
                return debugString;
            }
        }
    }
}
