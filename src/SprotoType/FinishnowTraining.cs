/*
 * Holds two optional integer fields, ubid and crystal, and converts them to and from the Sproto
 * wire format. Each property setter records presence in the base class's has_field bitmap at a
 * zero-based index, and encode and ToString check that bitmap, so only assigned fields are written
 * or printed. Building from a byte array runs decode at once. decode reads tagged values until
 * read_tag returns -1 and passes each through the same setters, so decoded fields also count as
 * present.
 */
using Sproto;

namespace SprotoType
{
    public class FinishnowTraining
    {
        /// <summary>
        /// The nested request reads this through outer-class scope; it is one more than the two
        /// fields declared.
        /// </summary>
        static int max_field_count = 3;
        public class request : SprotoTypeBase
        {
            public  request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private long _ubid;
            private long _crystal;

            public long ubid {
                get { return _ubid; }
                set {
                    // Index 0 here pairs with wire tag 1; assigning even 0 marks the field
                    // present, so it will be encoded.
                    has_field.set_field(0, true);
                    _ubid = value;
                }
            }
            public bool HasUbid { get  {return has_field.has_field(0); }}
            public long crystal {
                get { return _crystal; }
                set {
                    has_field.set_field(1, true);
                    _crystal = value;
                }
            }
            public bool HasCrystal { get  {return has_field.has_field(1); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*ubid*/:
                        ubid = deserialize.read_integer();
                        break;
                    case 2 /*crystal*/:
                        crystal = deserialize.read_integer();
                        break;
                    default:
                        // Tags other than 1 and 2 are consumed and dropped, so a buffer carrying
                        // extra fields still decodes.
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            public override int encode(SprotoStream stream) {
                this.serialize.open(stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_integer(ubid, 1 /*ubid*/);
                }
                if (has_field.has_field(1)) {
                    this.serialize.write_integer(crystal, 2 /*crystal*/);
                }
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    debugString = debugString + "ubid:" + this.ubid + ";";
                }
                if (has_field.has_field(1)) {
                    debugString = debugString + "crystal:" + this.crystal + ";";
                }
                debugString = debugString + "}";
                return debugString;
            }
        }
    }
}
