/*
 * Holds one optional string, pve, as a Sproto request under tag 1. Assigning it sets presence bit
 * 0, encode writes it only when that bit is set, and the buffer constructor decodes so the bit
 * shows whether tag 1 arrived.
 */
namespace SprotoType
{
    using Sproto;
    //00000000
    public class EndPve
    {
        //00000001
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One more than the single field declared here.
            /// </summary>
            private static int max_field_count = 2;
            
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer)
            {
                decode();
            }
            string _pve;
            // read tags:1,
            //0 : string pve = 1;
            public string pve
            {
                get
                {
                    return _pve;
                }
                set
                {
                    // Even null or an empty string sets the bit, so HasPve means "assigned".
                    this.has_field.set_field(0, true);
                    _pve = value;
                }
            }
            //0
            public bool HasPve
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }
            protected override void decode()
            {
                int tag = -1;
                // Reads until -1. A repeated tag 1 overwrites the earlier string, and other tags
                // are skipped.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1://string pve 1
                        this.pve = this.deserialize.read_string();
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
                    // If pve was never assigned, the message carries no fields.
                    this.serialize.write_string(this.pve, 1);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    // A null pve prints as "pve:;", since C# concatenates null as empty.
                    ret += "pve:" + pve + ";";
                }
                ret += "}";
                return ret;
            }
        }
    }
}
