/*
 * Holds three optional fields, uid, token and device, for a Sproto request. Field indexes 0, 1 and
 * 2 map to wire tags 1, 2 and 3. Each setter sets its presence bit, and encode writes only the
 * fields whose bit is set, in tag order. The buffer constructor calls decode, which assigns
 * through the same setters, so the Has properties reflect exactly the tags found in the input.
 */
namespace SprotoType
{
    using Sproto;
    //00000000
    public class DeviceBind
    {
        //00000001
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One more than the three fields declared here; bits 0 to 2 are the ones in use.
            /// </summary>
            private static int max_field_count = 4;
            
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer)
            {
                decode();
            }
            long _uid;
            string _token;
            string _device;
            // read tags:1,2,3,
            //0 : long uid = 1;
            public long uid
            {
                get
                {
                    // Returns the stored value whether or not it was set, so an unset uid reads as
                    // 0. Use HasUid to tell "never set" from "set to 0".
                    return _uid;
                }
                set
                {
                    // Assigning 0 still sets the bit, so encode will then send tag 1 with value 0;
                    // only a field that was never assigned is left out.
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
            //2 : string device = 3;
            public string device
            {
                get
                {
                    return _device;
                }
                set
                {
                    this.has_field.set_field(2, true);
                    _device = value;
                }
            }
            //2
            public bool HasDevice
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }
            protected override void decode()
            {
                int tag = -1;
                // Keeps reading until read_tag signals the end with -1. Tags other than 1 to 3
                // have their data skipped so the loop stays aligned.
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
                    case 3://string device 3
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
                // Fields are written in ascending tag order, and each one only if it was assigned.
                if (this.has_field.has_field(0)){	//read tags:1
                    this.serialize.write_integer(this.uid, 1);
                }
                if (this.has_field.has_field(1)){	//read tags:2
                    this.serialize.write_string(this.token, 2);
                }
                if (this.has_field.has_field(2)){	//read tags:3
                    this.serialize.write_string(this.device, 3);
                }
                // Returns whatever the serializer reports when it closes the stream.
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
                    // In C# a null string concatenates as empty, so a token that was set to null
                    // prints as "token:;".
                    ret += "token:" + token + ";";
                }
                if (has_field.has_field(2))
                {
                    ret += "device:" + device + ";";
                }
                ret += "}";
                return ret;
            }
        }
    }
}
