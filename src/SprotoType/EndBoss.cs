/*
 * Sends two integers, town_id and score, as a Sproto request on tags 1 and 2. Each assignment sets
 * the field's presence bit, and encode writes only assigned fields, in tag order. The byte-array
 * constructor decodes at once, so HasTown_id and HasScore report which tags the input contained.
 */
namespace SprotoType
{
    using Sproto;
    //00000000
    public class EndBoss
    {
        //00000001
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One more than the two fields declared here.
            /// </summary>
            private static int max_field_count = 3;
            
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer)
            {
                // Only this constructor decodes. A request made with the parameterless constructor
                // has neither field present.
                decode();
            }
            long _town_id;
            long _score;
            // read tags:1,2,
            //0 : long town_id = 1;
            public long town_id
            {
                get
                {
                    // Gives 0 when town_id was never set. The Has property tells an unset field
                    // from a real 0.
                    return _town_id;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    _town_id = value;
                }
            }
            //0
            public bool HasTown_id
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }
            //1 : long score = 2;
            public long score
            {
                get
                {
                    return _score;
                }
                set
                {
                    // A score of 0 is still sent once assigned, because presence comes from the
                    // assignment, not from the value.
                    this.has_field.set_field(1, true);
                    _score = value;
                }
            }
            //1
            public bool HasScore
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }
            protected override void decode()
            {
                int tag = -1;
                // Reads tags until -1. Both known tags are integers, and a duplicate tag keeps the
                // last value read.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1://integer town_id 1
                        this.town_id = this.deserialize.read_integer();
                        break;
                    case 2://integer score 2
                        this.score = this.deserialize.read_integer();
                        break;
                    default:
                        // Data under an unknown tag is consumed so that later tags are still read
                        // correctly.
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }
            public override int encode(SprotoStream stream)
            {
                this.serialize.open(stream);
                // Writes tag 1 then tag 2, skipping any field that was never assigned.
                if (this.has_field.has_field(0)){	//read tags:1
                    this.serialize.write_integer(this.town_id, 1);
                }
                if (this.has_field.has_field(1)){	//read tags:2
                    this.serialize.write_integer(this.score, 2);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    // town_id 4 and score 120 print as "{town_id:4;score:120;}".
                    ret += "town_id:" + town_id.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    ret += "score:" + score.ToString() + ";";
                }
                ret += "}";
                return ret;
            }
        }
    }
}
