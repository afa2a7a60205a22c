/*
 * A request with a single integer, ubid, read and written under tag 1, while has_field bit 0
 * records whether it was assigned or decoded.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FinishnowMagicBeanTask
    public class FinishnowMagicBeanTask
    {
        // 原型参数 : 
        // 
        // ubid : integer
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One more than the single field, handed to the base constructor.
            /// </summary>
            private static int max_field_count = 2;

            public request() : base(max_field_count) {}
            /// <summary>
            /// The base constructor takes the buffer first, and decode then fills ubid.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _ubid;
            public long ubid {
                get {
                    return _ubid;
                }
                set {
                    // Bit 0 matches tag 1. It is set before the value is stored, and nothing in
                    // this class clears it.
                    has_field.set_field (0, true);
                    _ubid = value;
                }
            }
            public bool HasUbid {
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
                        ubid = deserialize.read_integer ();
                        break;
                    // Any tag other than 1 goes to read_unknow_data, leaving ubid unchanged.
                    default :
                        deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// With ubid unset, only open and close run, and the result of close is returned.
            /// </summary>
            public override int encode (SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field (0)) {
                    serialize.write_integer (ubid, 1);
                }
                return serialize.close ();
            }

            public override string ToString() {
                string content = "{";
                if (has_field.has_field (0)) {
                    content += "ubid:" + ubid.ToString () + ";";
                }
                content += "}";
                return content;
            }
        }
    }
}
