/*
 * Defines the request body of the RefeshTask message: a single string tasks at wire tag 1, tracked
 * in has_field bit 0. encode sends it and ToString shows it only after it has been assigned or
 * decoded. No response class is declared here.
 */
using Sproto;
			
namespace SprotoType
{
    public class RefeshTask
    {
        public RefeshTask() {}
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count= 2;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private string _tasks;
            public string tasks{
                set { 
                    // Any assignment sets bit 0, including null or an empty string.
                    has_field.set_field(0 , true);
                    _tasks = value; 
                }
                get {
                    return _tasks;
                }
            }
            public bool HasTasks {
                get { return has_field.has_field (0); }
            }
			
            protected override void decode() {
                int tag = -1;
                // Reads until read_tag returns -1; tag 1 fills tasks through the setter, and other
                // tags are skipped.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            tasks = deserialize.read_string();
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
                    serialize.write_string (tasks, 1);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    // Example: tasks = "t" gives {tasks:t;}. A present null value would throw
                    // here.
                    str += "tasks:" + tasks.ToString () + ";";
                }
                str += "}";
                return str;
            }
        }
    }
}
