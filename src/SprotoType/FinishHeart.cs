/*
 * A request of two integers: point under tag 1 and start_ts under tag 2, with has_field bits 0 and
 * 1 recording which were assigned. decode fills the properties through their setters. encode
 * writes only the flagged fields, in tag order, and ToString lists the same flagged fields.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FinishHeart
    public class FinishHeart
    {
        // 原型参数 : 
        // 
        // point : integer
        // 
        // start_ts : integer
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Passed to the base constructor; it is one above the two fields.
            /// </summary>
            private static int max_field_count = 3;

            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _point;
            public long point {
                get {
                    return _point;
                }
                set {
                    has_field.set_field (0, true);
                    _point = value;
                }
            }
            public bool HasPoint {
                get {
                    return has_field.has_field (0);
                }
            }
            private long _start_ts;
            /// <summary>
            /// start_ts is stored and sent as a raw long; nothing here converts or checks its
            /// range.
            /// </summary>
            public long start_ts {
                get {
                    return _start_ts;
                }
                set {
                    // Bit 1 maps to tag 2, since the zero-based bit index is one below the
                    // one-based tag.
                    has_field.set_field (1, true);
                    _start_ts = value;
                }
            }
            public bool HasStart_ts {
                get {
                    return has_field.has_field (1);
                }
            }
            protected override void decode() {
                int tag = -1;
                while(-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1 :
                        point = deserialize.read_integer ();
                        break;
                    case 2 :
                        start_ts = deserialize.read_integer ();
                        break;
                    // Tags other than 1 and 2, such as a tag 3, are passed to read_unknow_data and
                    // leave both properties untouched.
                    default :
                        deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field (0)) {
                    serialize.write_integer (point, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_integer (start_ts, 2);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Example: point 10 and start_ts 1000 give {point:10;start_ts:1000;}; with only
            /// start_ts set, the result is {start_ts:1000;}.
            /// </summary>
            public override string ToString() {
                string content = "{";
                if (has_field.has_field (0)) {
                    content += "point:" + point.ToString () + ";";
                }
                if (has_field.has_field (1)) {
                    content += "start_ts:" + start_ts.ToString () + ";";
                }
                content += "}";
                return content;
            }
        }
    }
}
