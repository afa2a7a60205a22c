/*
 * Carries star, a nested common.Checksum and op_id as a Sproto request on tags 1, 2 and 3. Each
 * setter sets presence bit 0, 1 or 2. encode writes the flagged fields in tag order, with the
 * checksum as a nested object. The buffer constructor runs decode, which assigns through the same
 * setters, so presence matches the incoming tags.
 */
namespace SprotoType
{
    using Sproto;
    using static common;
    //00000000
    public class EndChallenge
    {
        //00000001
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One more than the three fields declared here.
            /// </summary>
            private static int max_field_count = 4;
            
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer)
            {
                decode();
            }
            long _star;
            common.Checksum _checksum;
            /// <summary>
            /// Holds 0 until assigned; presence is tracked separately in bit 2.
            /// </summary>
            long _op_id;
            // read tags:1,2,3,
            //0 : long star = 1;
            public long star
            {
                get
                {
                    // Reads as 0 when never set; HasStar tells that apart from an explicit 0.
                    return _star;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    _star = value;
                }
            }
            //0
            public bool HasStar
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
                    // Assigning null still sets bit 1.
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
            //2 : long op_id = 3;
            public long op_id
            {
                get
                {
                    return _op_id;
                }
                set
                {
                    this.has_field.set_field(2, true);
                    _op_id = value;
                }
            }
            //2
            public bool HasOp_id
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }
            protected override void decode()
            {
                int tag = -1;
                // Loops until read_tag returns -1. Each case must use the reader that matches the
                // wire type, or later tags would be misread.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1://integer star 1
                        this.star = this.deserialize.read_integer();
                        break;
                    // Read as one nested object to match write_obj in encode.
                    case 2://common.Checksum checksum  2
                        this.checksum = this.deserialize.read_obj<common.Checksum>();
                        break;
                    case 3://integer op_id 3
                        this.op_id = this.deserialize.read_integer();
                        break;
                    default:
                        // Unknown tags are skipped, so extra fields in the input do not stop
                        // decoding.
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }
            public override int encode(SprotoStream stream)
            {
                this.serialize.open(stream);
                // Fields go out in ascending tag order, and only those that were assigned.
                if (this.has_field.has_field(0)){	//read tags:1
                    this.serialize.write_integer(this.star, 1);
                }
                if (this.has_field.has_field(1)){	//read tags:2
                    this.serialize.write_obj(this.checksum, 2);
                }
                // An op_id of 0 is still written once it has been assigned.
                if (this.has_field.has_field(2)){	//read tags:3
                    this.serialize.write_integer(this.op_id, 3);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    ret += "star:" + star.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    ret += "checksum:" + checksum.ToString() + ";";
                }
                if (has_field.has_field(2))
                {
                    // Fields print in tag order, so star 2 and op_id 9 with no checksum give
                    // "{star:2;op_id:9;}".
                    ret += "op_id:" + op_id.ToString() + ";";
                }
                ret += "}";
                return ret;
            }
        }
    }
}
