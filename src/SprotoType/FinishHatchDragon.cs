/*
 * Single-field request: has_field bit 0 tracks the ubid value, which is serialized under tag 1, so
 * an unset ubid never reaches the encoded output.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FinishHatchDragon
    public class FinishHatchDragon
    {
        // 原型参数 : 
        // 
        // ubid : integer
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One greater than the one declared field; handed to the base constructor.
            /// </summary>
            private static int max_field_count = 2;

            public request() : base(max_field_count) {}
            /// <summary>
            /// decode runs after the base constructor receives the buffer, so ubid and its presence
            /// bit are filled before construction returns.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _ubid;
            public long ubid {
                get {
                    return _ubid;
                }
                set {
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
                        // Going through the setter rather than the backing field is what sets bit
                        // 0 for a decoded ubid.
                        ubid = deserialize.read_integer ();
                        break;
                    default :
                        deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Writes ubid if it is present, then returns the value from serialize.close.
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
