/*
 * Carries one integer, lid, as a Sproto request under tag 1. Assigning lid sets presence bit 0,
 * encode writes it only when that bit is set, and the buffer constructor decodes so the bit
 * reflects the incoming data.
 */
namespace SprotoType
{
    using Sproto;
    //00000000
    public class EndWar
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
            long _lid;
            // read tags:1,
            //0 : long lid = 1;
            public long lid
            {
                get
                {
                    // Gives 0 when lid was never set; HasLid tells that apart from an explicit 0.
                    return _lid;
                }
                set
                {
                    // Assigning 0 still marks lid present, so it is encoded.
                    this.has_field.set_field(0, true);
                    _lid = value;
                }
            }
            //0
            public bool HasLid
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }
            protected override void decode()
            {
                int tag = -1;
                // Reads until -1. A repeated tag 1 keeps the last value, and other tags are
                // skipped.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1://integer lid 1
                        this.lid = this.deserialize.read_integer();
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
                    // When lid is unassigned, the encoded message has no fields.
                    this.serialize.write_integer(this.lid, 1);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    // lid 12 prints as "{lid:12;}", and an unset lid prints as "{}".
                    ret += "lid:" + lid.ToString() + ";";
                }
                ret += "}";
                return ret;
            }
        }
    }
}
