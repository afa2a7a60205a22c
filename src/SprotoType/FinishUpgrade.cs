/*
 * A request with an integer ubid under tag 1 and a nested common.Checksum under tag 2, converted
 * to and from a tagged binary form through SprotoTypeBase. Setters record presence in has_field
 * bits 0 and 1. decode assigns through the setters, and encode and ToString emit only the fields
 * whose bit is set.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FinishUpgrade
    public class FinishUpgrade
    {
        // 原型参数 : 
        // 
        // ubid : integer
        // 
        // checksum : common.Checksum
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One greater than the two declared fields; given to the base constructor.
            /// </summary>
            private static int max_field_count = 3;

            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _ubid;
            public long ubid {
                get {
                    return _ubid;
                }
                set {
                    // Bit 0 is set even for ubid 0, so a deliberate zero is still encoded.
                    has_field.set_field (0, true);
                    _ubid = value;
                }
            }
            public bool HasUbid {
                get {
                    return has_field.has_field (0);
                }
            }
            private common.Checksum _checksum;
            public common.Checksum checksum {
                get {
                    return _checksum;
                }
                set {
                    has_field.set_field (1, true);
                    _checksum = value;
                }
            }
            public bool HasChecksum {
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
                        ubid = deserialize.read_integer ();
                        break;
                    case 2 :
                        // read_obj decodes a nested common.Checksum, and the setter stores it and
                        // marks bit 1.
                        checksum = deserialize.read_obj<common.Checksum> ();
                        break;
                    // Tags other than 1 and 2 are passed to read_unknow_data, leaving both
                    // properties as they were.
                    default :
                        deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field (0)) {
                    serialize.write_integer (ubid, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_obj (checksum, 2);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Example: ubid 3 alone gives {ubid:3;}. The checksum part, when present, comes from
            /// the ToString of common.Checksum.
            /// </summary>
            public override string ToString() {
                string content = "{";
                if (has_field.has_field (0)) {
                    content += "ubid:" + ubid.ToString () + ";";
                }
                if (has_field.has_field (1)) {
                    content += "checksum:" + checksum.ToString () + ";";
                }
                content += "}";
                return content;
            }
        }
    }
}
