/*
 * Packs an integer hero_type and a nested common.Checksum into a Sproto request on tags 1 and 2.
 * Each setter sets its presence bit, and encode emits only the assigned fields, in tag order, with
 * the checksum as a nested object. The byte-array constructor decodes through the same setters and
 * skips unknown tags.
 */
namespace SprotoType
{
    using Sproto;
    using static common;
    //00000000
    public class EvolutionHero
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
            long _hero_type;
            common.Checksum _checksum;
            // read tags:1,2,
            //0 : long hero_type = 1;
            public long hero_type
            {
                get
                {
                    // Returns 0 if hero_type was never set; use HasHero_type to tell the two
                    // apart.
                    return _hero_type;
                }
                set
                {
                    // Presence comes from the assignment, not the value, so 0 is still sent.
                    this.has_field.set_field(0, true);
                    _hero_type = value;
                }
            }
            //0
            public bool HasHero_type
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
                // Loops until read_tag returns -1. Duplicate tags keep the last value read.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1://integer hero_type 1
                        this.hero_type = this.deserialize.read_integer();
                        break;
                    case 2://common.Checksum checksum  2
                        // Read as one nested object, matching write_obj in encode.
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
                    this.serialize.write_integer(this.hero_type, 1);
                }
                if (this.has_field.has_field(1)){	//read tags:2
                    // Only an assigned checksum is written under tag 2.
                    this.serialize.write_obj(this.checksum, 2);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    // hero_type 5 with no checksum prints as "{hero_type:5;}".
                    ret += "hero_type:" + hero_type.ToString() + ";";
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
