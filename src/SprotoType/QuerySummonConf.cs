/*
 * Defines the response body of the QuerySummonConf exchange, which carries two object lists:
 * stat.SummonAnimation entries at tag 1 and stat.SummonCost entries at tag 2. Presence bits 0 and
 * 1 track the lists independently, so a body may hold either list, both or neither. encode writes
 * them in tag order.
 */
using System.Collections.Generic;
using Sproto;
			
namespace SprotoType
{
    public class QuerySummonConf
    {
        public QuerySummonConf() {}
        public class response : Sproto.SprotoTypeBase {
            /// <summary>
            /// Sized for two fields plus one, matching bits 0 and 1.
            /// </summary>
            private static int max_field_count= 3;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private List<stat.SummonAnimation> _data;
            public List<stat.SummonAnimation> data{
                set { 
                    has_field.set_field(0 , true);
                    _data = value; 
                }
                get {
                    return _data;
                }
            }
            public bool HasData {
                get { return has_field.has_field (0); }
            }
			
            private List<stat.SummonCost> _costs;
            public List<stat.SummonCost> costs{
                set { 
                    // Bit 1 pairs with wire tag 2, so keep the index, the case label in decode and
                    // the tag in encode in step when editing.
                    has_field.set_field(1 , true);
                    _costs = value; 
                }
                get {
                    return _costs;
                }
            }
            public bool HasCosts {
                get { return has_field.has_field (1); }
            }
			
            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    // Each case assigns through its setter, so after decode HasData and HasCosts
                    // reflect exactly which tags were present. Unknown tags are skipped.
                    switch (tag) {
                        case 1:
                            data = deserialize.read_obj_list<stat.SummonAnimation>();
                            break;
                        case 2:
                            costs = deserialize.read_obj_list<stat.SummonCost>();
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
                    serialize.write_obj<stat.SummonAnimation> (data, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_obj<stat.SummonCost> (costs, 2);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    // Both lists print unlabelled into one string. Output such as {a;b;c;} cannot
                    // show which entries were animations and which were costs without checking
                    // HasData and HasCosts.
                    foreach (stat.SummonAnimation i in data) {
                        str += i.ToString () + ";";
                    }
                }
                if (has_field.has_field (1)) {
                    foreach (stat.SummonCost i in costs) {
                        str += i.ToString () + ";";
                    }
                }
                str += "}";
                return str;
            }
        }
    }
}
