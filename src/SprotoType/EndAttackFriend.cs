/*
 * Carries an integer star and a nested common.Checksum as a two-field Sproto request. They use
 * field indexes 0 and 1 on the presence side and tags 1 and 2 on the wire. Each setter sets the
 * matching presence bit, and encode sends only flagged fields, in tag order. The byte-array
 * constructor decodes through the same setters, so presence mirrors the input.
 */
namespace SprotoType
{
    using Sproto;
    using static common;
    //00000000
    public class EndAttackFriend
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
            long _star;
            common.Checksum _checksum;
            // read tags:1,2,
            //0 : long star = 1;
            public long star
            {
                get
                {
                    // Returns 0 if star was never set; check HasStar to tell the two apart.
                    return _star;
                }
                set
                {
                    // Setting star to 0 still marks it present, so encode sends tag 1 with 0.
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
                // Stops when read_tag returns -1. Unrecognised tags are skipped and a repeated tag
                // overwrites the earlier value.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1://integer star 1
                        this.star = this.deserialize.read_integer();
                        break;
                    case 2://common.Checksum checksum  2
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
                    this.serialize.write_integer(this.star, 1);
                }
                if (this.has_field.has_field(1)){	//read tags:2
                    // Written as a nested object under tag 2, only when the checksum was assigned.
                    this.serialize.write_obj(this.checksum, 2);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    // With star 3 and no checksum set, the result is "{star:3;}".
                    ret += "star:" + star.ToString() + ";";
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
