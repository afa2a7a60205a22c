/*
 * Carries four request fields, hero_type, checksum, hero_exp and crystal, and maps them to and
 * from a tagged binary form using the SprotoTypeBase serializer. The setters set presence bits 0
 * to 3 in has_field, and encode and ToString read them, so all paths agree on which fields exist.
 * decode assigns through the setters, so a decoded message reports the same Has flags as one built
 * by hand.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FillHeroHp
    public class FillHeroHp
    {
        // 原型参数 : 
        // 
        // hero_type : integer
        // 
        // checksum : common.Checksum
        // 
        // hero_exp : integer
        // 
        // crystal : integer
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Set to one above the four declared fields and handed to the base constructor.
            /// </summary>
            private static int max_field_count = 5;

            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            private long _hero_type;
            /// <summary>
            /// Reading hero_type before it is set or decoded returns 0; check HasHero_type to tell
            /// that apart from a real zero.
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
            private common.Checksum _checksum;
            public common.Checksum checksum {
                get {
                    return _checksum;
                }
                // Bit 1 belongs to checksum and maps to tag 2. Storing a replacement reference
                // keeps the bit set.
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
            private long _hero_exp;
            public long hero_exp {
                get {
                    return _hero_exp;
                }
                set {
                    has_field.set_field (2, true);
                    _hero_exp = value;
                }
            }
            public bool HasHero_exp {
                get {
                    return has_field.has_field (2);
                }
            }
            private long _crystal;
            public long crystal {
                get {
                    return _crystal;
                }
                set {
                    has_field.set_field (3, true);
                    _crystal = value;
                }
            }
            public bool HasCrystal {
                get {
                    return has_field.has_field (3);
                }
            }
            protected override void decode() {
                int tag = -1;
                while(-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    // Each tag is one above its bit index: tag 3 fills hero_exp and sets bit 2,
                    // and tag 4 fills crystal and sets bit 3.
                    case 1 :
                        hero_type = deserialize.read_integer ();
                        break;
                    case 2 :
                        checksum = deserialize.read_obj<common.Checksum> ();
                        break;
                    case 3 :
                        hero_exp = deserialize.read_integer ();
                        break;
                    case 4 :
                        crystal = deserialize.read_integer ();
                        break;
                    // Any tag outside 1 to 4 lands here and goes to read_unknow_data instead of a
                    // property.
                    default :
                        deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Writes the present fields in ascending tag order and returns what serialize.close
            /// reports. With no fields set, only open and close run.
            /// </summary>
            public override int encode (SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field (0)) {
                    serialize.write_integer (hero_type, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_obj (checksum, 2);
                }
                if (has_field.has_field (2)) {
                    serialize.write_integer (hero_exp, 3);
                }
                if (has_field.has_field (3)) {
                    serialize.write_integer (crystal, 4);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Example: with hero_type 2 and crystal 30 set and the others unset, the result is
            /// {hero_type:2;crystal:30;}.
            /// </summary>
            public override string ToString() {
                string content = "{";
                if (has_field.has_field (0)) {
                    content += "hero_type:" + hero_type.ToString () + ";";
                }
                if (has_field.has_field (1)) {
                    content += "checksum:" + checksum.ToString () + ";";
                }
                if (has_field.has_field (2)) {
                    content += "hero_exp:" + hero_exp.ToString () + ";";
                }
                if (has_field.has_field (3)) {
                    content += "crystal:" + crystal.ToString () + ";";
                }
                content += "}";
                return content;
            }
        }
    }
}
