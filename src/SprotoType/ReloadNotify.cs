/*
 * Defines the request body of the ReloadNotify message: one integer code at wire tag 1, present
 * once assigned or decoded and tracked in has_field bit 0. No response class is declared here.
 */
using Sproto;
			
namespace SprotoType
{
    public class ReloadNotify
    {
        public ReloadNotify() {}
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count= 2;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private long _code;
            public long code{
                set { 
                    // Assigning 0 still sets bit 0, so a zero code is sent instead of being left
                    // out.
                    has_field.set_field(0 , true);
                    _code = value; 
                }
                get {
                    return _code;
                }
            }
            public bool HasCode {
                get { return has_field.has_field (0); }
            }
			
            protected override void decode() {
                int tag = -1;
                // read_tag returns -1 at the end of the body; tag 1 fills code, and anything else
                // is skipped.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            code = deserialize.read_integer();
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
                    serialize.write_integer (code, 1);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    // Example: code = 5 gives {code:5;}, and with no code the result is {}.
                    str += "code:" + code.ToString () + ";";
                }
                str += "}";
                return str;
            }
        }
    }
}
