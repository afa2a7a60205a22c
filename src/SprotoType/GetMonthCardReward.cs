/*
 * Holds two integer fields, type and time, carried under Sproto tags 1 and 2. The setters set
 * presence bits 0 and 1. encode writes and ToString prints only fields whose bit is set, and
 * decode reads tags until -1, ignoring unknown ones.
 */
using Sproto;

namespace SprotoType
{
    public class GetMonthCardReward
    {
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One more than the two declared fields.
            /// </summary>
            static int max_field_count = 3;
            public request() : base(max_field_count) { }
            public request(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private long _type;
            private long _time;

            public long type {
                get { return _type; }
                set {
                    has_field.set_field(0, true);
                    // Any assignment, 0 included, marks type present.
                    _type = value;
                }
            }
            public bool HasType { get  {return has_field.has_field(0); }}
            public  long time {
                get { return _time; }
                set {
                    has_field.set_field(1, true);
                    _time = value;
                }
            }
            public bool HasTime { get  {return has_field.has_field(1); }}

            /// <summary>
            /// Called by the byte-array constructor; tags are handled in whatever order the buffer
            /// holds them, and each one updates its field.
            /// </summary>
            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*type*/:
                        type = deserialize.read_integer();
                        break;
                    case 2 /*time*/:
                        time = deserialize.read_integer();
                        break;
                    default:
                        // Skipping unknown tags keeps decoding working if extra fields are sent.
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            public override int encode(SprotoStream stream) {
                this.serialize.open(stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_integer(type, 1 /*type*/);
                }
                if (has_field.has_field(1)) {
                    this.serialize.write_integer(time, 2 /*time*/);
                }
                // Returns the result of close after both optional writes.
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    debugString = debugString + "type:" + this.type + ";";
                }
                if (has_field.has_field(1)) {
                    // Example: only time = 30 set gives {time:30;}.
                    debugString = debugString + "time:" + this.time + ";";
                }
                debugString = debugString + "}";
                return debugString;
            }
        }
    }
}
