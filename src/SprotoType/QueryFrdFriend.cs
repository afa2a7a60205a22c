/*
 * Defines both bodies of the QueryFrdFriend exchange. The request holds a string id at tag 1 and a
 * list of strings at tag 2, tracked by presence bits 0 and 1; the response holds a list of
 * stat.Friend objects at tag 1. In both classes, decode sets fields through their property
 * setters, so the presence bits reflect what arrived. encode and ToString walk those same bits in
 * tag order.
 */
using System.Collections.Generic;
using Sproto;
			
namespace SprotoType
{
    public class QueryFrdFriend
    {
        public QueryFrdFriend() {}
        public class request : Sproto.SprotoTypeBase {
            /// <summary>
            /// Sized for two fields plus one, matching the presence bits 0 and 1 used below.
            /// </summary>
            private static int max_field_count= 3;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private string _my_frd_id;
            public string my_frd_id{
                set { 
                    has_field.set_field(0 , true);
                    _my_frd_id = value; 
                }
                get {
                    return _my_frd_id;
                }
            }
            public bool HasMy_frd_id {
                get { return has_field.has_field (0); }
            }
			
            private List<string> _friends;
            public List<string> friends{
                set { 
                    // Index 1 here pairs with wire tag 2 in decode and encode; renumbering one
                    // side without the other would put friends under the wrong tag.
                    has_field.set_field(1 , true);
                    _friends = value; 
                }
                get {
                    return _friends;
                }
            }
            public bool HasFriends {
                get { return has_field.has_field (1); }
            }
			
            protected override void decode() {
                int tag = -1;
                // Fields can arrive in any order and each case assigns independently. A body with
                // only tag 2 therefore leaves HasMy_frd_id false and my_frd_id null.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            my_frd_id = deserialize.read_string();
                            break;
                        case 2:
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
                    serialize.write_string (my_frd_id, 1);
                }
                if (has_field.has_field (1)) {
                    // write_string is given the whole List<string> here, the list form of the same
                    // call used for my_frd_id above.
                    serialize.write_string (friends, 2);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                // Example: my_frd_id = "a" and friends = ["b","c"] yield {my_frd_id:a;b;c;}, since
                // list entries carry no label. A present null string or list would throw on the
                // member access.
                string str = "{";
                if (has_field.has_field (0)) {
                    str += "my_frd_id:" + my_frd_id.ToString () + ";";
                }
                if (has_field.has_field (1)) {
                    foreach (string i in friends) {
                        str += i.ToString () + ";";
                    }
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
    
            private List<stat.Friend> _friends;
            public List<stat.Friend> friends{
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
                            // read_obj_list builds each stat.Friend from the body; any tag other
                            // than 1 is skipped.
                            friends = deserialize.read_obj_list<stat.Friend>();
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
                    serialize.write_obj<stat.Friend> (friends, 1);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    foreach (stat.Friend i in friends) {
                        str += i.ToString () + ";";
                    }
                }
                str += "}";
                return str;
            }
        }
    }
}
