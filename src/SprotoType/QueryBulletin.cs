/*
 * Defines the request and response bodies of the QueryBulletin exchange as Sproto message classes:
 * the request carries one integer under wire tag 1, and the response carries a list of
 * stat.Bulletin objects under tag 1. Each class records which fields were assigned in the
 * has_field bits of SprotoTypeBase. encode, decode and ToString all consult those bits, so a field
 * that was never set is neither written nor printed. Building from a byte array decodes at once.
 */
using System.Collections.Generic;
using Sproto;
			
namespace SprotoType
{
    public class QueryBulletin
    {
        public QueryBulletin() {}
        public class request : Sproto.SprotoTypeBase {
            /// <summary>
            /// The base class is sized with this count, one more than the single declared field;
            /// presence bit 0 is the only bit used here.
            /// </summary>
            private static int max_field_count= 2;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private long _lang;
            public long lang{
                set { 
                    // Assigning marks bit 0 even for 0, so lang = 0 is still encoded as tag 1 and
                    // printed as lang:0;.
                    has_field.set_field(0 , true);
                    _lang = value; 
                }
                get {
                    return _lang;
                }
            }
            public bool HasLang {
                get { return has_field.has_field (0); }
            }
			
            protected override void decode() {
                int tag = -1;
                // read_tag returns -1 once the body is exhausted and any other tag is dispatched.
                // Tags other than 1 are skipped with read_unknow_data, so a body carrying extra
                // fields still decodes. A repeated tag 1 simply overwrites lang.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            lang = deserialize.read_integer();
                            break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream){
                serialize.open (stream);
    
                if (has_field.has_field (0)) {
                    serialize.write_integer (lang, 1);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    str += "lang:" + lang.ToString () + ";";
                }
                str += "}";
                return str;
            }
        }
        public class response : Sproto.SprotoTypeBase {
            private static int max_field_count= 2;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private List<stat.Bulletin> _bulletins;
            public List<stat.Bulletin> bulletins{
                set { 
                    has_field.set_field(0 , true);
                    _bulletins = value; 
                }
                get {
                    return _bulletins;
                }
            }
            public bool HasBulletins {
                get { return has_field.has_field (0); }
            }
			
            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            bulletins = deserialize.read_obj_list<stat.Bulletin>();
                            break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream){
                serialize.open (stream);
    
                if (has_field.has_field (0)) {
                    serialize.write_obj<stat.Bulletin> (bulletins, 1);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    // List elements are printed without a field label, each followed by a
                    // semicolon, so two bulletins give {a;b;}, where a and b are their own
                    // ToString results. A present but null list would throw here.
                    foreach (stat.Bulletin i in bulletins) {
                        str += i.ToString () + ";";
                    }
                }
                str += "}";
                return str;
            }
        }
    }
}
