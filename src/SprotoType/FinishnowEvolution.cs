/*
 * Single-field request with hero_type carried under tag 1. has_field bit 0 records the assignment,
 * so encode leaves hero_type out until it has been set or decoded.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FinishnowEvolution
    public class FinishnowEvolution
    {
        // 原型参数 : 
        // 
        // hero_type : integer
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One above the single field; passed to the base constructor.
            /// </summary>
            private static int max_field_count = 2;

            public request() : base(max_field_count) {}
            /// <summary>
            /// decode runs right after the base constructor receives the buffer.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _hero_type;
            public long hero_type {
                get {
                    return _hero_type;
                }
                set {
                    // The bit is set even for the value 0, so a zero hero_type is still encoded.
                    has_field.set_field (0, true);
                    _hero_type = value;
                }
            }
            public bool HasHero_type {
                get {
                    return has_field.has_field (0);
                }
            }
            protected override void decode() {
                int tag = -1;
                // The loop ends when read_tag returns -1, and any tag except 1 is handed to
                // read_unknow_data.
                while(-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1 :
                        hero_type = deserialize.read_integer ();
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
                    serialize.write_integer (hero_type, 1);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Gives {hero_type:9;} for hero_type 9, or {} when it is unset.
            /// </summary>
            public override string ToString() {
                string content = "{";
                if (has_field.has_field (0)) {
                    content += "hero_type:" + hero_type.ToString () + ";";
                }
                content += "}";
                return content;
            }
        }
    }
}
