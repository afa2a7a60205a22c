/*
 * Defines the request body of the RefeshAchieve message: a single string achivement at wire tag 1,
 * whose presence is tracked in has_field bit 0. No response class is declared here, and building
 * from a byte array decodes straight away.
 */
using Sproto;
			
namespace SprotoType
{
    public class RefeshAchieve
    {
        public RefeshAchieve() {}
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count= 2;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private string _achivement;
            public string achivement{
                // Assigning any value, even null or an empty string, sets bit 0, so encode will
                // pass the value to write_string.
                set { 
                    has_field.set_field(0 , true);
                    _achivement = value; 
                }
                get {
                    return _achivement;
                }
            }
            public bool HasAchivement {
                get { return has_field.has_field (0); }
            }
			
            protected override void decode() {
                int tag = -1;
                // Stops when read_tag returns -1; only tag 1 is kept, and other tags are skipped.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            achivement = deserialize.read_string();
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
                    serialize.write_string (achivement, 1);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                // Example: achivement = "a1" prints {achivement:a1;}. A present null string would
                // throw on the ToString call.
                if (has_field.has_field (0)) {
                    str += "achivement:" + achivement.ToString () + ";";
                }
                str += "}";
                return str;
            }
        }
    }
}
