/*
 * Encodes and decodes a two-field request: crystal as an integer under tag 1 and checksum as a
 * nested common.Checksum object under tag 2. Setters mark has_field bits 0 and 1. encode and
 * ToString check those bits rather than the values, so an unassigned field is skipped instead of
 * being written as 0.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FillMagic
    public class FillMagic
    {
        // 原型参数 : 
        // 
        // crystal : integer
        // 
        // checksum : common.Checksum
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Handed to the base constructor; it is one greater than the two fields declared
            /// below.
            /// </summary>
            private static int max_field_count = 3;

            public request() : base(max_field_count) {}
            /// <summary>
            /// The buffer constructor decodes at once, so a request built this way already has its
            /// Has flags set for every field found.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _crystal;
            public long crystal {
                get {
                    return _crystal;
                }
                set {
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
                while(-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1 :
                        crystal = deserialize.read_integer ();
                        break;
                    case 2 :
                        // read_obj builds the nested common.Checksum from the stream, and
                        // assigning it through the property marks bit 1.
                        checksum = deserialize.read_obj<common.Checksum> ();
                        break;
                    default :
                        deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Writes crystal and then checksum, each only if its bit is set, and returns the value
            /// of serialize.close.
            /// </summary>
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
