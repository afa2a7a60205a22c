/*
 * Defines the response body of the QueryInviteList exchange: a single list of stat.InviteFriend
 * objects at wire tag 1, whose presence is kept in has_field bit 0. encode, decode and ToString
 * all check that bit, so an unset list is skipped in each of them.
 */
using System.Collections.Generic;
using Sproto;
			
namespace SprotoType
{
    public class QueryInviteList
    {
        public QueryInviteList() {}
        public class response : Sproto.SprotoTypeBase {
            /// <summary>
            /// One more than the single declared field; only bit 0 is used.
            /// </summary>
            private static int max_field_count= 2;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private List<stat.InviteFriend> _friends;
            public List<stat.InviteFriend> friends{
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
                // Loops until read_tag returns -1 and skips unknown tags. A tag 1 is read through
                // the setter, which marks friends present.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            friends = deserialize.read_obj_list<stat.InviteFriend>();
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
                    serialize.write_obj<stat.InviteFriend> (friends, 1);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    // Elements print unlabelled, each followed by a semicolon; for example, two
                    // invites give {p;q;}, with p and q their own ToString output.
                    foreach (stat.InviteFriend i in friends) {
                        str += i.ToString () + ";";
                    }
                }
                str += "}";
                return str;
            }
        }
    }
}
