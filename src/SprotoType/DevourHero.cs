/*
 * Represents a request with two integer fields, hero_type and type, and one nested common.Checksum
 * object, on tags 1, 2 and 3. Setters set presence bits 0 to 2. encode writes only the flagged
 * fields, in tag order, with the checksum written as a nested object. The buffer constructor
 * decodes immediately, assigning through the same setters.
 */
namespace SprotoType
{
    using Sproto;
    using static common;
    //00000000
    public class DevourHero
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
            long _hero_type;
            long _type;
            /// <summary>
            /// Kept as an object reference; it stays null until assigned or decoded.
            /// </summary>
            common.Checksum _checksum;
            // read tags:1,2,3,
            //0 : long hero_type = 1;
            public long hero_type
            {
                get
                {
                    return _hero_type;
                }
                set
                {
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
            //1 : long type = 2;
            public long type
            {
                get
                {
                    // Reads as 0 when type was never set; HasType tells an unset field from an
                    // explicit 0.
                    return _type;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    _type = value;
                }
            }
            //1
            public bool HasType
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }
            //2 : common.Checksum checksum = 3;
            public common.Checksum checksum
            {
                get
                {
                    return _checksum;
                }
                set
                {
                    // Assigning null still sets presence bit 2.
                    this.has_field.set_field(2, true);
                    _checksum = value;
                }
            }
            //2
            public bool HasChecksum
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }
            protected override void decode()
            {
                int tag = -1;
                // Loops until read_tag yields -1. A repeated tag replaces the earlier value, and
                // tags above 3 are skipped.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1://integer hero_type 1
                        this.hero_type = this.deserialize.read_integer();
                        break;
                    case 2://integer type 2
                        this.type = this.deserialize.read_integer();
                        break;
                    // The checksum is read as one nested object, not as an integer, to match how
                    // encode writes it.
                    case 3://common.Checksum checksum  3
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
                // hero_type goes out under tag 1 even when its value is 0, provided it was
                // assigned.
                if (this.has_field.has_field(0)){	//read tags:1
                    this.serialize.write_integer(this.hero_type, 1);
                }
                if (this.has_field.has_field(1)){	//read tags:2
                    this.serialize.write_integer(this.type, 2);
                }
                if (this.has_field.has_field(2)){	//read tags:3
                    // The checksum is written as a single nested object under tag 3.
                    this.serialize.write_obj(this.checksum, 3);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    ret += "hero_type:" + hero_type.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    ret += "type:" + type.ToString() + ";";
                }
                if (has_field.has_field(2))
                {
                    // Uses the checksum's own ToString text; this line runs only when the field
                    // was assigned.
                    ret += "checksum:" + checksum.ToString() + ";";
                }
                ret += "}";
                return ret;
            }
        }
    }
}
