/*
 * A request carrying a list of integers, heros, plus a crystal integer, converted to and from a
 * tagged binary form through SprotoTypeBase. The list travels under tag 1, read with
 * read_integer_list and written with write_integer. crystal uses tag 2, and has_field bits 0 and 1
 * record which of the two were assigned.
 */
using Sproto;
using System.Collections.Generic;
namespace SprotoType
{
    // 原型名称 : FillHeroHpList
    public class FillHeroHpList
    {
        // 原型参数 : 
        // 
        // heros : *integer
        // 
        // crystal : integer
        public class request : SprotoTypeBase
        {
            private static int max_field_count = 3;

            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {decode ();}

            /// <summary>
            /// The list reference is stored as given, so changes made to that list after assignment
            /// show up when encode runs later.
            /// </summary>
            private System.Collections.Generic.List<long> _heros;
            public System.Collections.Generic.List<long> heros {
                get {
                    return _heros;
                }
                set {
                    // Assigning an empty list still sets bit 0, so the field is encoded as
                    // present.
                    has_field.set_field (0, true);
                    _heros = value;
                }
            }
            public bool HasHeros {
                get {
                    return has_field.has_field (0);
                }
            }
            private long _crystal;
            public long crystal {
                get {
                    return _crystal;
                }
                set {
                    has_field.set_field (1, true);
                    _crystal = value;
                }
            }
            public bool HasCrystal {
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
                        heros = deserialize.read_integer_list ();
                        break;
                    case 2 :
                        crystal = deserialize.read_integer ();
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
                    // Passes the whole list under tag 1; this is the counterpart of
                    // read_integer_list in decode.
                    serialize.write_integer (heros, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_integer (crystal, 2);
                }
                return serialize.close ();
            }

            public override string ToString() {
                string content = "{";
                if (has_field.has_field (0)) {
                    // List items are printed without a field label: heros [3, 7] with crystal 5
                    // gives {3;7;crystal:5;}.
                    foreach(var item in heros)
                    {
                        content += item.ToString () + ";";
                    }
                }
                if (has_field.has_field (1)) {
                    content += "crystal:" + crystal.ToString () + ";";
                }
                content += "}";
                return content;
            }
        }
    }
}
