/*
 * Defines the request body of the RefeshDailyQuest message: one string status at wire tag 1,
 * present only once assigned or decoded. has_field bit 0 decides whether encode writes it and
 * ToString shows it. No response class is declared here.
 */
using Sproto;
			
namespace SprotoType
{
    public class RefeshDailyQuest
    {
        public RefeshDailyQuest() {}
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count= 2;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private string _status;
            public string status{
                set { 
                    // Presence is set on every assignment, independent of the string's content.
                    has_field.set_field(0 , true);
                    _status = value; 
                }
                get {
                    return _status;
                }
            }
            public bool HasStatus {
                get { return has_field.has_field (0); }
            }
			
            protected override void decode() {
                int tag = -1;
                // Any tag other than 1 is consumed by read_unknow_data, so extra fields from the
                // sender are ignored rather than rejected.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            status = deserialize.read_string();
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
                    serialize.write_string (status, 1);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    // Example: status = "done" gives {status:done;}, and an unset status gives {}.
                    str += "status:" + status.ToString () + ";";
                }
                str += "}";
                return str;
            }
        }
    }
}
