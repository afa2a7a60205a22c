/*
 * Holds a single optional string, args, sent as Sproto tag 1 and tracked by presence bit 0; the
 * field is encoded or printed only when set, and other tags are skipped when decoding.
 */
using Sproto;

namespace SprotoType
{
    public class GmDebug
    {
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Two, one above the single field.
            /// </summary>
            static int max_field_count = 2;
            public request() : base(max_field_count) { }
            public request(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private string _args;

            public string args {
                get { return _args; }
                set {
                    has_field.set_field(0, true);
                    _args = value;
                }
            }
            public bool HasArgs { get  {return has_field.has_field(0); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*args*/:
                        // read_string supplies the value; a repeated tag 1 keeps the last string.
                        args = deserialize.read_string();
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
                    // Written only if args was assigned, even when the assigned string is empty.
                    this.serialize.write_string(args, 1 /*args*/);
                }
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    debugString = debugString + "args:" + this.args + ";";
                }
                debugString = debugString + "}";
                // Unset args gives {}; args "x" gives {args:x;}.
                return debugString;
            }
        }
    }
}
