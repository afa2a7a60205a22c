/*
 * Single-field request: bid is serialized under tag 1 and has_field bit 0 records whether it was
 * set, so encode skips an unset bid.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FinishnowSynthesis
    public class FinishnowSynthesis
    {
        // 原型参数 : 
        // 
        // bid : integer
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One greater than the one declared field; handed to the base constructor.
            /// </summary>
            private static int max_field_count = 2;

            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _bid;
            /// <summary>
            /// Returns 0 until assigned; check HasBid to tell a missing bid from a zero.
            /// </summary>
            public long bid {
                get {
                    return _bid;
                }
                set {
                    has_field.set_field (0, true);
                    _bid = value;
                }
            }
            public bool HasBid {
                get {
                    return has_field.has_field (0);
                }
            }
            protected override void decode() {
                int tag = -1;
                while(-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1 :
                        // Assigning through the setter flags bit 0, and a repeated tag 1 keeps the
                        // later value.
                        bid = deserialize.read_integer ();
                        break;
                    // Tags other than 1 go to read_unknow_data.
                    default :
                        deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field (0)) {
                    serialize.write_integer (bid, 1);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Yields {bid:17;} for bid 17, or {} when bid is unset.
            /// </summary>
            public override string ToString() {
                string content = "{";
                if (has_field.has_field (0)) {
                    content += "bid:" + bid.ToString () + ";";
                }
                content += "}";
                return content;
            }
        }
    }
}
