/*
 * Holds only the response of the post-challenge exchange: a single ok integer in presence slot 0,
 * sent under wire tag 1. Set ok and call encode to write that one field; the buffer constructor
 * decodes received bytes straight away.
 */
using Sproto;
namespace SprotoType {
    public class  GuildPostChallenge {

        //response
        public class response : SprotoTypeBase {
            /// <summary>
            /// Two presence slots are allocated, but only slot 0 is used.
            /// </summary>
            private static int max_field_count = 2;
            public response() : base(max_field_count) {
            }

            public response(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            private long _ok;
            public long ok {
                set { 
                    has_field.set_field((int)0, true);
                    _ok = value; 
                }
                get { return this._ok; } 
            }

            public bool HasOk {
                get { return has_field.has_field((int)0); }
            }

            protected override void decode () {
                int tag = -1;
                // Stops when read_tag returns -1; if tag 1 repeats, ok keeps the last value, and
                // any other tag is skipped.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*ok*/:
                            ok = deserialize.read_integer ();
                            break;
                        default:
                            deserialize.read_unknow_data ();
                            break;
                    }
                }
            }

            public override int encode (Sproto.SprotoStream stream) {
                serialize.open (stream);
                // If ok was never assigned, nothing is written and close ends an empty message.
                if (has_field.has_field ((int)0)) {
                    serialize.write_integer (ok, 1/*ok*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Prints {ok:1;} for ok = 1, or {} when ok is absent.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                   str = str + "ok:" + ok.ToString () + ";";
                }
                str = str + "}";
                return str;
            }
        }

    }

}
