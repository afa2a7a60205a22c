/*
 * Defines the response body of the QueryTxActivity exchange: one list of stat.TxActivityView
 * objects at wire tag 1, present only when assigned or decoded. has_field bit 0 governs whether
 * encode writes the list and ToString shows it.
 */
using System.Collections.Generic;
using Sproto;
			
namespace SprotoType
{
    public class QueryTxActivity
    {
        public QueryTxActivity() {}
        public class response : Sproto.SprotoTypeBase {
            private static int max_field_count= 2;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private List<stat.TxActivityView> _acts;
            public List<stat.TxActivityView> acts{
                set { 
                    has_field.set_field(0 , true);
                    _acts = value; 
                }
                get {
                    return _acts;
                }
            }
            public bool HasActs {
                get { return has_field.has_field (0); }
            }
			
            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            // read_obj_list rebuilds every element from the body; any other tag is
                            // skipped by read_unknow_data.
                            acts = deserialize.read_obj_list<stat.TxActivityView>();
                            break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream){
                serialize.open (stream);
    
                // Without bit 0, nothing is written between open and close.
                if (has_field.has_field (0)) {
                    serialize.write_obj<stat.TxActivityView> (acts, 1);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    // Entries are joined unlabelled with trailing semicolons, and an unset list
                    // prints {}. A present null list would throw on enumeration.
                    foreach (stat.TxActivityView i in acts) {
                        str += i.ToString () + ";";
                    }
                }
                str += "}";
                return str;
            }
        }
    }
}
