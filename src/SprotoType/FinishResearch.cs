/*
 * A request of three integers, uid, main_type and sub_type, under tags 1, 2 and 3, tracked by
 * has_field bits 0, 1 and 2. Setters mark the bits, and decode fills the fields through those
 * setters. encode and ToString use the bits to decide which fields to emit, so all three paths
 * stay in step.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FinishResearch
    public class FinishResearch
    {
        // 原型参数 : 
        // 
        // uid : integer
        // 
        // main_type : integer
        // 
        // sub_type : integer
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One greater than the three declared fields; handed to the base constructor.
            /// </summary>
            private static int max_field_count = 4;

            public request() : base(max_field_count) {}
            /// <summary>
            /// The base constructor takes the buffer first, and then decode fills the properties.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _uid;
            public long uid {
                get {
                    return _uid;
                }
                set {
                    has_field.set_field (0, true);
                    _uid = value;
                }
            }
            public bool HasUid {
                get {
                    return has_field.has_field (0);
                }
            }
            private long _main_type;
            /// <summary>
            /// main_type reads 0 until it is assigned; check HasMain_type before trusting that 0.
            /// </summary>
            public long main_type {
                get {
                    return _main_type;
                }
                set {
                    // Bit 1 pairs with tag 2; in this class the bit index is always one below the
                    // tag used in decode and encode.
                    has_field.set_field (1, true);
                    _main_type = value;
                }
            }
            public bool HasMain_type {
                get {
                    return has_field.has_field (1);
                }
            }
            private long _sub_type;
            public long sub_type {
                get {
                    return _sub_type;
                }
                set {
                    has_field.set_field (2, true);
                    _sub_type = value;
                }
            }
            public bool HasSub_type {
                get {
                    return has_field.has_field (2);
                }
            }
            protected override void decode() {
                int tag = -1;
                while(-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1 :
                        uid = deserialize.read_integer ();
                        break;
                    case 2 :
                        main_type = deserialize.read_integer ();
                        break;
                    // Tag 3 maps to sub_type and bit 2, and any other unlisted tag goes to
                    // read_unknow_data.
                    case 3 :
                        sub_type = deserialize.read_integer ();
                        break;
                    default :
                        deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Emits fields in tag order 1, 2, 3 and skips the unflagged ones; for example, if only
            /// sub_type is set, just tag 3 is written.
            /// </summary>
            public override int encode (SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field (0)) {
                    serialize.write_integer (uid, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_integer (main_type, 2);
                }
                if (has_field.has_field (2)) {
                    serialize.write_integer (sub_type, 3);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Example: with uid 7 and sub_type 2 set, the result is {uid:7;sub_type:2;}.
            /// </summary>
            public override string ToString() {
                string content = "{";
                if (has_field.has_field (0)) {
                    content += "uid:" + uid.ToString () + ";";
                }
                if (has_field.has_field (1)) {
                    content += "main_type:" + main_type.ToString () + ";";
                }
                if (has_field.has_field (2)) {
                    content += "sub_type:" + sub_type.ToString () + ";";
                }
                content += "}";
                return content;
            }
        }
    }
}
