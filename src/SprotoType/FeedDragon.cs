/*
 * Sends two integers, ubid and dragon_bid, as a Sproto request on tags 1 and 2. Setters set
 * presence bits 0 and 1, and encode writes only the assigned fields, in tag order. The buffer
 * constructor decodes at once, so the Has properties reflect which tags arrived.
 */
namespace SprotoType
{
    using Sproto;
    //00000000
    public class FeedDragon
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
                decode();
            }
            long _ubid;
            long _dragon_bid;
            // read tags:1,2,
            //0 : long ubid = 1;
            public long ubid
            {
                get
                {
                    // Returns 0 when ubid was never set; HasUbid tells that apart from an explicit
                    // 0.
                    return _ubid;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    _ubid = value;
                }
            }
            //0
            public bool HasUbid
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }
            //1 : long dragon_bid = 2;
            public long dragon_bid
            {
                get
                {
                    return _dragon_bid;
                }
                set
                {
                    // Any assignment, 0 included, sets bit 1 and puts tag 2 in the output.
                    this.has_field.set_field(1, true);
                    _dragon_bid = value;
                }
            }
            //1
            public bool HasDragon_bid
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }
            protected override void decode()
            {
                int tag = -1;
                // Reads until read_tag gives -1. Both known tags are integers, and a repeated tag
                // keeps the last value.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1://integer ubid 1
                        this.ubid = this.deserialize.read_integer();
                        break;
                    case 2://integer dragon_bid 2
                        this.dragon_bid = this.deserialize.read_integer();
                        break;
                    default:
                        // Unknown tags are consumed so that decoding continues past them.
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }
            public override int encode(SprotoStream stream)
            {
                this.serialize.open(stream);
                // Writes tag 1 then tag 2, skipping any unassigned field.
                if (this.has_field.has_field(0)){	//read tags:1
                    this.serialize.write_integer(this.ubid, 1);
                }
                if (this.has_field.has_field(1)){	//read tags:2
                    this.serialize.write_integer(this.dragon_bid, 2);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    // ubid 3 and dragon_bid 11 print as "{ubid:3;dragon_bid:11;}".
                    ret += "ubid:" + ubid.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    ret += "dragon_bid:" + dragon_bid.ToString() + ";";
                }
                ret += "}";
                return ret;
            }
        }
    }
}
