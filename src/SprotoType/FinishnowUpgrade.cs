/*
 * Same shape as the training message plus a third field, checksum, which is a nested
 * common.Checksum object rather than an integer. Presence is tracked per field at indices 0 to 2,
 * matched to wire tags 1 to 3, and only present fields are encoded, in tag order. Decoding reads
 * tags until -1, routes known ones through the setters and skips anything else.
 */
using Sproto;

namespace SprotoType
{
    public class FinishnowUpgrade
    {
        /// <summary>
        /// The request's constructors read this outer static; 4 is one more than the request's
        /// three fields.
        /// </summary>
        static int max_field_count = 4;
        public class request : SprotoTypeBase
        {
            public  request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private long _ubid;
            private long _crystal;
            private common.Checksum _checksum;

            public long ubid {
                get { return _ubid; }
                set {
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
            public  common.Checksum checksum {
                get { return _checksum; }
                set {
                    // Presence is set whatever reference is assigned, including null.
                    has_field.set_field(2, true);
                    _checksum = value;
                }
            }
            public bool HasChecksum { get  {return has_field.has_field(2); }}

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
                    case 3 /*checksum*/:
                        // read_obj decodes a nested common.Checksum; a repeated tag 3 replaces the
                        // earlier value, since the setter just overwrites.
                        checksum = deserialize.read_obj<common.Checksum>();
                        break;
                    default:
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
                if (has_field.has_field(2)) {
                    this.serialize.write_obj(checksum, 3 /*checksum*/);
                }
                // Returns whatever close reports for the finished encoding; open must come before
                // the writes so they go to the given stream.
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
                if (has_field.has_field(2)) {
                    // Concatenation calls the nested object's ToString; a null checksum marked
                    // present adds an empty value, giving "checksum:;".
                    debugString = debugString + "checksum:" + this.checksum + ";";
                }
                debugString = debugString + "}";
                return debugString;
            }
        }
    }
}
