/*
 * Holds the request of a guild recommendation result exchange: one rtype integer in presence slot
 * 0, sent under wire tag 1. The setter marks presence and encode writes rtype only when it is
 * marked; the buffer constructor decodes immediately.
 */
using Sproto;
namespace SprotoType {
    public class  GuildRecommendResult {

        //request
        public class request : SprotoTypeBase {
            /// <summary>
            /// Two slots are allocated, but only slot 0 is used.
            /// </summary>
            private static int max_field_count = 2;
            public request() : base(max_field_count) {
            }

            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// Backing store for rtype, read only when slot 0 is marked.
            /// </summary>
            private long _rtype;
            public long rtype {
                set { 
                    has_field.set_field((int)0, true);
                    _rtype = value; 
                }
                get { return this._rtype; } 
            }

            public bool HasRtype {
                get { return has_field.has_field((int)0); }
            }

            protected override void decode () {
                int tag = -1;
                // Reads until read_tag returns -1; tags other than 1 are skipped, and a repeated
                // tag 1 leaves the last value.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*rtype*/:
                            rtype = deserialize.read_integer ();
                            break;
                        default:
                            deserialize.read_unknow_data ();
                            break;
                    }
                }
            }

            public override int encode (Sproto.SprotoStream stream) {
                serialize.open (stream);
                // With rtype unassigned, nothing is written before close.
                if (has_field.has_field ((int)0)) {
                    serialize.write_integer (rtype, 1/*rtype*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Gives {rtype:2;} for rtype = 2, otherwise {}.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                   str = str + "rtype:" + rtype.ToString () + ";";
                }
                str = str + "}";
                return str;
            }
        }

    }

}
