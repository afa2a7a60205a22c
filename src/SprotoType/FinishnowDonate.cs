/*
 * A request of two integers: tech_type under tag 1 and tech_ts under tag 2, with has_field bits 0
 * and 1 marking which were assigned. decode fills the properties by tag through their setters.
 * encode writes the flagged fields in tag order, and ToString reports the same flagged fields.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FinishnowDonate
    public class FinishnowDonate
    {
        // 原型参数 : 
        // 
        // tech_type : integer
        // 
        // tech_ts : integer
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Set one above the two fields and passed to the base constructor.
            /// </summary>
            private static int max_field_count = 3;

            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _tech_type;
            public long tech_type {
                get {
                    return _tech_type;
                }
                set {
                    has_field.set_field (0, true);
                    _tech_type = value;
                }
            }
            public bool HasTech_type {
                get {
                    return has_field.has_field (0);
                }
            }
            private long _tech_ts;
            /// <summary>
            /// tech_ts is a plain long; nothing here converts or range-checks it.
            /// </summary>
            public long tech_ts {
                get {
                    return _tech_ts;
                }
                set {
                    // Bit 1 corresponds to tag 2 in both decode and encode.
                    has_field.set_field (1, true);
                    _tech_ts = value;
                }
            }
            public bool HasTech_ts {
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
                        tech_type = deserialize.read_integer ();
                        break;
                    case 2 :
                        tech_ts = deserialize.read_integer ();
                        break;
                    // Tags outside 1 and 2 go to read_unknow_data instead of to either property.
                    default :
                        deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Writes tech_type and then tech_ts, each only when flagged, and returns the result of
            /// serialize.close. With neither set, only open and close run.
            /// </summary>
            public override int encode (SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field (0)) {
                    serialize.write_integer (tech_type, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_integer (tech_ts, 2);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Example: tech_type 4 and tech_ts 600 give {tech_type:4;tech_ts:600;}.
            /// </summary>
            public override string ToString() {
                string content = "{";
                if (has_field.has_field (0)) {
                    content += "tech_type:" + tech_type.ToString () + ";";
                }
                if (has_field.has_field (1)) {
                    content += "tech_ts:" + tech_ts.ToString () + ";";
                }
                content += "}";
                return content;
            }
        }
    }
}
