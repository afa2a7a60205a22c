/*
 * Defines both bodies of the QueryFrdPresent exchange: the request sends one string id at tag 1,
 * and the response returns a list of strings at tag 1. Both classes set presence bits in their
 * setters and run a decode loop that stops when read_tag returns -1. encode writes only the fields
 * whose bits are set.
 */
using System.Collections.Generic;
using Sproto;
			
namespace SprotoType
{
    public class QueryFrdPresent
    {
        public QueryFrdPresent() {}
        public class request : Sproto.SprotoTypeBase {
            /// <summary>
            /// One more than the single field; only presence bit 0 is used.
            /// </summary>
            private static int max_field_count= 2;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private string _id;
            public string id{
                // Setting id marks it present even when the value is null or empty, so HasId
                // reports assignment, not content.
                set { 
                    has_field.set_field(0 , true);
                    _id = value; 
                }
                get {
                    return _id;
                }
            }
            public bool HasId {
                get { return has_field.has_field (0); }
            }
			
            protected override void decode() {
                int tag = -1;
                // Tags other than 1 fall to read_unknow_data rather than being assigned to any
                // field.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            id = deserialize.read_string();
                            break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream){
                serialize.open (stream);
    
                // An id that was never assigned leaves bit 0 clear, so nothing is written between
                // open and close and ToString shows {}.
                if (has_field.has_field (0)) {
                    serialize.write_string (id, 1);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    str += "id:" + id.ToString () + ";";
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
    
            private List<string> _friends;
            public List<string> friends{
                set { 
                    has_field.set_field(0 , true);
                    _friends = value; 
                }
                get {
                    return _friends;
                }
            }
            public bool HasFriends {
                get { return has_field.has_field (0); }
            }
			
            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            // The list goes through the setter, so after decode HasFriends is true
                            // whenever tag 1 was present.
                            friends = deserialize.read_string_list();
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
                    serialize.write_string (friends, 1);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    // Example: friends = ["x","y"] prints {x;y;}. Names are joined without any
                    // label or separator other than the trailing semicolons.
                    foreach (string i in friends) {
                        str += i.ToString () + ";";
                    }
                }
                str += "}";
                return str;
            }
        }
    }
}
