/*
 * Carries an integer tid and a nested common.Checksum as a Sproto request on tags 1 and 2.
 * Assigning either field sets its presence bit, and encode writes only those fields, in tag order.
 * The buffer constructor decodes right away through the same setters, ignoring unknown tags.
 */
namespace SprotoType
{
    using Sproto;
    using static common;
    //00000000
    public class ExchangeRes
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
            long _tid;
            common.Checksum _checksum;
            // read tags:1,2,
            //0 : long tid = 1;
            public long tid
            {
                get
                {
                    // Returns 0 when tid was never set; HasTid tells that apart from an explicit
                    // 0.
                    return _tid;
                }
                set
                {
                    // Setting tid to 0 still marks it present, so tag 1 is encoded.
                    this.has_field.set_field(0, true);
                    _tid = value;
                }
            }
            //0
            public bool HasTid
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }
            //1 : common.Checksum checksum = 2;
            public common.Checksum checksum
            {
                get
                {
                    return _checksum;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    _checksum = value;
                }
            }
            //1
            public bool HasChecksum
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }
            protected override void decode()
            {
                int tag = -1;
                // Reads until -1. A second occurrence of a tag overwrites the first.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1://integer tid 1
                        this.tid = this.deserialize.read_integer();
                        break;
                    case 2://common.Checksum checksum  2
                        // Decoded as a nested object to match how encode writes tag 2.
                        this.checksum = this.deserialize.read_obj<common.Checksum>();
                        break;
                    default:
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }
            public override int encode(SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0)){	//read tags:1
                    this.serialize.write_integer(this.tid, 1);
                }
                if (this.has_field.has_field(1)){	//read tags:2
                    // Left out entirely when the checksum was never assigned.
                    this.serialize.write_obj(this.checksum, 2);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    // tid 8 alone prints as "{tid:8;}".
                    ret += "tid:" + tid.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    ret += "checksum:" + checksum.ToString() + ";";
                }
                ret += "}";
                return ret;
            }
        }
    }
}
