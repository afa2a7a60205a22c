/*
 * The request sends two integers, uid and op, and the response returns an integer errcode. Setters
 * mark presence bits, and encode writes only marked fields under tag bit+1. decode reads tags
 * until -1 through the setters and skips unknown ones, and ToString lists present fields. The
 * request takes its field count from the outer class, and the response from its own static.
 */
using Sproto;

namespace SprotoType
{
    public class GuildApprove
    {
        /// <summary>
        /// 3 fits the request's two fields plus one; response hides it with 2.
        /// </summary>
        static int max_field_count = 3;
        public class request : SprotoTypeBase
        {
            public request() : base(max_field_count) { }
            /// <summary>
            /// Decoding here marks every field found in the buffer as present.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private long _uid;
            private long _op;

            public long uid {
                get { return _uid; }
                set {
                    has_field.set_field(0, true);
                    _uid = value;
                }
            }
            public bool HasUid { get  {return has_field.has_field(0); }}
            public  long op {
                get { return _op; }
                set {
                    has_field.set_field(1, true);
                    // op is flagged at bit 1 and carried under tag 2.
                    _op = value;
                }
            }
            public bool HasOp { get  {return has_field.has_field(1); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*uid*/:
                        uid = deserialize.read_integer();
                        break;
                    case 2 /*op*/:
                        // Any long value from the wire is accepted; no range check happens here.
                        op = deserialize.read_integer();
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
                    this.serialize.write_integer(uid, 1 /*uid*/);
                }
                if (has_field.has_field(1)) {
                    // Left out when op was never assigned.
                    this.serialize.write_integer(op, 2 /*op*/);
                }
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    debugString = debugString + "uid:" + this.uid + ";";
                }
                if (has_field.has_field(1)) {
                    // Example: uid 7 and op 1 give {uid:7;op:1;}.
                    debugString = debugString + "op:" + this.op + ";";
                }
                debugString = debugString + "}";
                return debugString;
            }
        }


        public class response : SprotoTypeBase
        {
            /// <summary>
            /// Local to response; one field plus one.
            /// </summary>
            static int max_field_count = 2;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private long _errcode;

            public long errcode {
                get { return _errcode; }
                set {
                    has_field.set_field(0, true);
                    // Marks bit 0 so encode emits tag 1.
                    _errcode = value;
                }
            }
            /// <summary>
            /// Lets a caller tell a missing errcode from one equal to 0.
            /// </summary>
            public bool HasErrcode { get  {return has_field.has_field(0); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*errcode*/:
                        errcode = deserialize.read_integer();
                        break;
                    default:
                        // Skips tags other than 1 after consuming their data.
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
                // With errcode unset, no field is written.
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    debugString = debugString + "errcode:" + this.errcode + ";";
                }
                // Unset errcode yields {}.
                debugString = debugString + "}";
                return debugString;
            }
        }
    }
}
