/*
 * Holds only the response of the guild-quit exchange: one errcode integer in presence slot 0, sent
 * as wire tag 1. The buffer constructor decodes at once, and encode writes errcode only when it
 * was assigned or decoded.
 */
using Sproto;
namespace SprotoType {
    public class  GuildQuit {

        //response
        public class response : SprotoTypeBase {
            /// <summary>
            /// Two slots are allocated, but only slot 0 is used.
            /// </summary>
            private static int max_field_count = 2;
            public response() : base(max_field_count) {
            }

            public response(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            private long _errcode;
            public long errcode {
                set { 
                    has_field.set_field((int)0, true);
                    _errcode = value; 
                }
                get { return this._errcode; } 
            }

            public bool HasErrcode {
                get { return has_field.has_field((int)0); }
            }

            protected override void decode () {
                int tag = -1;
                // Reads until read_tag returns -1; tag 1 goes to errcode and every other tag is
                // skipped.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*errcode*/:
                            errcode = deserialize.read_integer ();
                            break;
                        default:
                            deserialize.read_unknow_data ();
                            break;
                    }
                }
            }

            public override int encode (Sproto.SprotoStream stream) {
                serialize.open (stream);
                // Assigning errcode = 0 still marks it present, so it is written; an unassigned
                // errcode is left out.
                if (has_field.has_field ((int)0)) {
                    serialize.write_integer (errcode, 1/*errcode*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Gives {errcode:0;} once errcode = 0 is assigned, and {} when it is absent.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                   str = str + "errcode:" + errcode.ToString () + ";";
                }
                str = str + "}";
                return str;
            }
        }

    }

}
