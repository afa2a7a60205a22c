/*
 * Single-field request holding hero_type, which moves to and from a tagged binary form under tag
 * 1. has_field bit 0 tracks whether it was assigned.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FinishEvolution
    public class FinishEvolution
    {
        // 原型参数 : 
        // 
        // hero_type : integer
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Set to one more than the single field and given to the base constructor.
            /// </summary>
            private static int max_field_count = 2;

            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _hero_type;
            /// <summary>
            /// Reads return 0 until a value is set or decoded; HasHero_type separates that default
            /// from a zero that was actually sent.
            /// </summary>
            public long hero_type {
                get {
                    return _hero_type;
                }
                set {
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
                // The loop ends when read_tag yields -1, and tags other than 1 are handed to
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
            /// <summary>
            /// If hero_type was never set, nothing is written between open and close.
            /// </summary>
            public override int encode (SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field (0)) {
                    serialize.write_integer (hero_type, 1);
                }
                return serialize.close ();
            }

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
