/*
 * Single-field request: bid is stored as a long, marked present through has_field bit 0, and
 * carried under wire tag 1 when encoded or decoded.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FinishBuildingTech
    public class FinishBuildingTech
    {
        // 原型参数 : 
        // 
        // bid : integer
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One above the single field, and passed to the base constructor.
            /// </summary>
            private static int max_field_count = 2;

            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _bid;
            public long bid {
                get {
                    return _bid;
                }
                set {
                    // Sets the presence bit before storing the value, so bid counts as present
                    // even if it is assigned 0.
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
                        // Tag 1 is bid. A repeated tag 1 overwrites the earlier value, and every
                        // other tag goes to read_unknow_data.
                        bid = deserialize.read_integer ();
                        break;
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
            /// With bid unset the result is just {}; with bid 42 it is {bid:42;}.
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
