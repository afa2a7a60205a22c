/*
 * Holds two request fields, crystal and checksum, and turns them into and out of a tagged binary
 * form through the SprotoTypeBase helpers. Each setter records the field's presence in has_field.
 * decode fills the properties from a buffer by tag, and encode writes back only the fields whose
 * bit is set, so an unset field is left out rather than sent as zero.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FillHeart
    public class FillHeart
    {
        // 原型参数 : 
        // 
        // crystal : integer
        // 
        // checksum : common.Checksum
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One more than the two declared fields; passed to the base constructor for each
            /// instance.
            /// </summary>
            private static int max_field_count = 3;

            public request() : base(max_field_count) {}
            /// <summary>
            /// decode runs in the constructor body, after the base constructor has taken the
            /// buffer, so the properties are filled before the caller gets the object.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _crystal;
            public long crystal {
                get {
                    return _crystal;
                }
                set {
                    // Presence bit 0 pairs with wire tag 1. The bit is set even when the value is
                    // 0, so an explicit zero is still encoded.
                    has_field.set_field (0, true);
                    _crystal = value;
                }
            }
            public bool HasCrystal {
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
                // The loop ends when read_tag returns -1. If a tag appears twice, the later value
                // wins, and tags other than 1 and 2 go to read_unknow_data.
                while(-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1 :
                        crystal = deserialize.read_integer ();
                        break;
                    case 2 :
                        checksum = deserialize.read_obj<common.Checksum> ();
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
                    serialize.write_integer (crystal, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_obj (checksum, 2);
                }
                return serialize.close ();
            }

            public override string ToString() {
                string content = "{";
                if (has_field.has_field (0)) {
                    content += "crystal:" + crystal.ToString () + ";";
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
