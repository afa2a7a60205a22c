/*
 * Sends two integers, vtype and finish, as a Sproto request on tags 1 and 2. Setters set presence
 * bits 0 and 1, and encode writes only the assigned fields, in tag order. The buffer constructor
 * decodes immediately, so the Has properties show which tags were present.
 */
namespace SprotoType
{
    using Sproto;
    //00000000
    public class EndVideoAds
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
            long _vtype;
            long _finish;
            // read tags:1,2,
            //0 : long vtype = 1;
            public long vtype
            {
                get
                {
                    // Returns 0 when vtype was never set; HasVtype tells the difference.
                    return _vtype;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    _vtype = value;
                }
            }
            //0
            public bool HasVtype
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }
            //1 : long finish = 2;
            public long finish
            {
                get
                {
                    return _finish;
                }
                set
                {
                    // A finish of 0 counts as present once assigned, so tag 2 is sent with 0.
                    this.has_field.set_field(1, true);
                    _finish = value;
                }
            }
            //1
            public bool HasFinish
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }
            protected override void decode()
            {
                int tag = -1;
                // Reads until -1. Both known tags are integers, and any other tag is skipped.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1://integer vtype 1
                        this.vtype = this.deserialize.read_integer();
                        break;
                    case 2://integer finish 2
                        this.finish = this.deserialize.read_integer();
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
                // Writes tag 1 before tag 2, leaving out any unassigned field.
                if (this.has_field.has_field(0)){	//read tags:1
                    this.serialize.write_integer(this.vtype, 1);
                }
                if (this.has_field.has_field(1)){	//read tags:2
                    this.serialize.write_integer(this.finish, 2);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    // vtype 2 and finish 1 print as "{vtype:2;finish:1;}".
                    ret += "vtype:" + vtype.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    ret += "finish:" + finish.ToString() + ";";
                }
                ret += "}";
                return ret;
            }
        }
    }
}
