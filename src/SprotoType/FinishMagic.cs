/*
 * Serializes a request of two integers, point and start_ts, to and from a tagged binary form
 * through SprotoTypeBase. Each setter marks its has_field bit, and encode and ToString both test
 * those bits, so a field that was never assigned is neither sent nor shown.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FinishMagic
    public class FinishMagic
    {
        // 原型参数 : 
        // 
        // point : integer
        // 
        // start_ts : integer
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One more than the two fields below, given to the base constructor.
            /// </summary>
            private static int max_field_count = 3;

            public request() : base(max_field_count) {}
            /// <summary>
            /// Decodes straight away from the buffer, after the base constructor has stored it.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _point;
            /// <summary>
            /// Returns 0 while unset; HasPoint tells a real zero from a missing value.
            /// </summary>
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
            public long start_ts {
                get {
                    return _start_ts;
                }
                set {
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
                // The loop stops when read_tag returns -1. If tag 1 appears twice, point keeps the
                // later value.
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
                    default :
                        deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Writes point and then start_ts, each under its tag only if flagged, and returns what
            /// serialize.close gives back.
            /// </summary>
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
            /// With neither field set the text is {}.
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
