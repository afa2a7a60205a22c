/*
 * A request of four integers, ubid, main_type, sub_type and crystal, carried under tags 1 to 4,
 * with has_field bits 0 to 3 tracking which were assigned. Setters mark the bits, and decode fills
 * the fields through those setters. encode and ToString emit only the flagged fields, in tag
 * order. Because presence rather than value decides what is written, an explicit 0 is sent while
 * an unassigned field is left out.
 */
using Sproto;
namespace SprotoType
{
    // 原型名称 : FinishnowResearch
    public class FinishnowResearch
    {
        // 原型参数 : 
        // 
        // ubid : integer
        // 
        // main_type : integer
        // 
        // sub_type : integer
        // 
        // crystal : integer
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Passed to the base constructor; it is one above the four declared fields.
            /// </summary>
            private static int max_field_count = 5;

            public request() : base(max_field_count) {}
            /// <summary>
            /// Decodes as soon as the base constructor has received the buffer.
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
            private long _main_type;
            /// <summary>
            /// main_type reads 0 until it is set or decoded; HasMain_type is the reliable test.
            /// </summary>
            public long main_type {
                get {
                    return _main_type;
                }
                set {
                    has_field.set_field (1, true);
                    _main_type = value;
                }
            }
            public bool HasMain_type {
                get {
                    return has_field.has_field (1);
                }
            }
            private long _sub_type;
            public long sub_type {
                get {
                    return _sub_type;
                }
                set {
                    // A repeated tag 3 in decode overwrites sub_type, and the bit stays set.
                    has_field.set_field (2, true);
                    _sub_type = value;
                }
            }
            public bool HasSub_type {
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
                    // Bit 3 belongs to crystal and maps to tag 4.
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
                    // Each tag is one above its bit: tag 1 sets bit 0 through ubid, and so on up
                    // to tag 4, which sets bit 3 through crystal.
                    switch (tag)
                    {
                    case 1 :
                        ubid = deserialize.read_integer ();
                        break;
                    case 2 :
                        main_type = deserialize.read_integer ();
                        break;
                    case 3 :
                        sub_type = deserialize.read_integer ();
                        break;
                    case 4 :
                        crystal = deserialize.read_integer ();
                        break;
                    // Tags above 4 go to read_unknow_data and leave all four properties untouched.
                    default :
                        deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Example: with only ubid 8 and crystal 50 set, this writes tag 1 and then tag 4,
            /// skipping 2 and 3, and returns the result of serialize.close.
            /// </summary>
            public override int encode (SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field (0)) {
                    serialize.write_integer (ubid, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_integer (main_type, 2);
                }
                if (has_field.has_field (2)) {
                    serialize.write_integer (sub_type, 3);
                }
                if (has_field.has_field (3)) {
                    serialize.write_integer (crystal, 4);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Example: ubid 8 and crystal 50 give {ubid:8;crystal:50;}.
            /// </summary>
            public override string ToString() {
                string content = "{";
                if (has_field.has_field (0)) {
                    content += "ubid:" + ubid.ToString () + ";";
                }
                if (has_field.has_field (1)) {
                    content += "main_type:" + main_type.ToString () + ";";
                }
                if (has_field.has_field (2)) {
                    content += "sub_type:" + sub_type.ToString () + ";";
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
