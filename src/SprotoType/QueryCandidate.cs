/*
 * Defines the response body of the QueryCandidate exchange: a single list of guild.Candidate
 * objects carried under wire tag 2. Presence is tracked in has_field bit 0, so an unset list is
 * neither encoded nor printed.
 */
using System.Collections.Generic;
using Sproto;
			
namespace SprotoType
{
    public class QueryCandidate
    {
        public QueryCandidate() {}
        public class response : Sproto.SprotoTypeBase {
            private static int max_field_count= 2;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private List<guild.Candidate> _candidates;
            public List<guild.Candidate> candidates{
                set { 
                    has_field.set_field(0 , true);
                    _candidates = value; 
                }
                get {
                    return _candidates;
                }
            }
            public bool HasCandidates {
                get { return has_field.has_field (0); }
            }
			
            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        // The candidates field sits at wire tag 2 while its presence bit is index
                        // 0. This case and the write in encode must keep using the same tag, or
                        // the list is skipped as unknown data.
                        case 2:
                            candidates = deserialize.read_obj_list<guild.Candidate>();
                            break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream){
                serialize.open (stream);
    
                // Only a list assigned through the setter, or read by decode, is written. An empty
                // list assigned this way still sets the bit and is passed to write_obj.
                if (has_field.has_field (0)) {
                    serialize.write_obj<guild.Candidate> (candidates, 2);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    foreach (guild.Candidate i in candidates) {
                        str += i.ToString () + ";";
                    }
                }
                str += "}";
                return str;
            }
        }
    }
}
