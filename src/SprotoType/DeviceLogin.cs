/*
 * Defines both directions of one exchange. The request carries an optional device string under tag
 * 1. The response carries uid, token and code under tags 1 to 3. Each nested class keeps its own
 * presence bits: a setter sets the bit for its field index, encode writes only the flagged fields,
 * and the byte-array constructor decodes at once through those setters. Unknown tags are skipped
 * in both classes.
 */
namespace SprotoType
{
    using Sproto;
    //00000000
    public class DeviceLogin
    {
        //00000001
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One more than the single device field; each nested class has its own count.
            /// </summary>
            private static int max_field_count = 2;
            
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer)
            {
                // Only this constructor decodes. The parameterless one starts with no fields
                // present.
                decode();
            }
            string _device;
            // read tags:1,
            //0 : string device = 1;
            public string device
            {
                get
                {
                    return _device;
                }
                set
                {
                    // Assigning null still sets the bit. HasDevice means "assigned", not
                    // "non-empty".
                    this.has_field.set_field(0, true);
                    _device = value;
                }
            }
            //0
            public bool HasDevice
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }
            protected override void decode()
            {
                int tag = -1;
                // A repeated tag 1 overwrites the earlier device string. Any other tag is passed
                // to read_unknow_data and ignored.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1://string device 1
                        this.device = this.deserialize.read_string();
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
                // When the device was never assigned, the message carries no fields at all.
                if (this.has_field.has_field(0)){	//read tags:1
                    this.serialize.write_string(this.device, 1);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    // A null device prints as "device:;" because C# concatenates null as an empty
                    // string.
                    ret += "device:" + device + ";";
                }
                ret += "}";
                return ret;
            }
        }
        //00000002
        public class response : SprotoTypeBase
        {
            /// <summary>
            /// One more than the three response fields, uid, token and code.
            /// </summary>
            private static int max_field_count = 4;
            
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer)
            {
                // The response is decoded from bytes in the same way as the request, using this
                // class's own tag table.
                decode();
            }
            long _uid;
            string _token;
            long _code;
            // read tags:1,2,3,
            //0 : long uid = 1;
            public long uid
            {
                // Returns 0 when uid was never set. HasUid tells that apart from a real 0.
                get
                {
                    return _uid;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    _uid = value;
                }
            }
            //0
            public bool HasUid
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }
            //1 : string token = 2;
            public string token
            {
                get
                {
                    return _token;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    _token = value;
                }
            }
            //1
            public bool HasToken
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }
            //2 : long code = 3;
            public long code
            {
                get
                {
                    return _code;
                }
                set
                {
                    // A code of 0 counts as present once assigned, so it is sent as tag 3 with
                    // value 0.
                    this.has_field.set_field(2, true);
                    _code = value;
                }
            }
            //2
            public bool HasCode
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }
            protected override void decode()
            {
                int tag = -1;
                // Tags 1 and 3 are read as integers and tag 2 as a string. Reading a tag with the
                // wrong reader would shift every later field, which is why the cases must match
                // the wire types.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1://integer uid 1
                        this.uid = this.deserialize.read_integer();
                        break;
                    case 2://string token 2
                        this.token = this.deserialize.read_string();
                        break;
                    // Stored through the code setter, so HasCode becomes true only when tag 3 is
                    // actually present in the buffer.
                    case 3://integer code 3
                        this.code = this.deserialize.read_integer();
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
                // Writes in tag order 1, 2, 3, skipping any field whose bit is clear. A response
                // with only code set emits just tag 3.
                if (this.has_field.has_field(0)){	//read tags:1
                    this.serialize.write_integer(this.uid, 1);
                }
                if (this.has_field.has_field(1)){	//read tags:2
                    this.serialize.write_string(this.token, 2);
                }
                if (this.has_field.has_field(2)){	//read tags:3
                    this.serialize.write_integer(this.code, 3);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    ret += "uid:" + uid.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    ret += "token:" + token + ";";
                }
                if (has_field.has_field(2))
                {
                    // Fields print in tag order, so uid 5 and code 0 with no token give
                    // "{uid:5;code:0;}".
                    ret += "code:" + code.ToString() + ";";
                }
                ret += "}";
                return ret;
            }
        }
    }
}
