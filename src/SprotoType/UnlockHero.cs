/*
 * Holds one request of two integers and a common.Checksum object under wire tags 1 to 3, and moves
 * it to and from the sproto encoding. Setters set presence bit tag minus one. decode assigns
 * through them, and encode and ToString emit only the fields whose bit is set.
 */
using Sproto;

namespace SprotoType
{
    public class UnlockHero
    {
        public class request: SprotoTypeBase
        {
            /// <summary>
            /// Passed as the field-count argument to both constructors.
            /// </summary>
            private static int max_field_count = 4;

            public request() : base(max_field_count) {}
            /// <summary>
            /// The base takes the buffer first, so decode can read from it immediately.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }

            private long _hero_type;
            public long hero_type {
                get {
                    return this._hero_type;
                }
                set {
                    // hero_type is bit 0 and tag 1; a zero value still marks the field present.
                    base.has_field.set_field(0, true);
                    this._hero_type = value;
                }
            }
            public bool HasHero_type {
                get{
                    return base.has_field.has_field(0);
                }
            }
            private long _hero_piece;
            public long hero_piece {
                get {
                    return this._hero_piece;
                }
                set {
                    base.has_field.set_field(1, true);
                    this._hero_piece = value;
                }
            }
            public bool HasHero_piece {
                get{
                    return base.has_field.has_field(1);
                }
            }
            /// <summary>
            /// The checksum is a nested object at tag 3; assigning null still sets bit 2.
            /// </summary>
            private common.Checksum _checksum  = null;
            public common.Checksum checksum {
                get {
                    return this._checksum;
                }
                set {
                    base.has_field.set_field(2, true);
                    this._checksum = value;
                }
            }
            public bool HasChecksum {
                get{
                    return base.has_field.has_field(2);
                }
            }


            protected override void decode ()
            {
                int tag = -1;
                // Reads tags until -1; tag 3 is rebuilt as a common.Checksum with read_obj.
                while (-1 != (tag = this.deserialize.read_tag ())) {
                    switch (tag) {
                    case 1:
                        this.hero_type = this.deserialize.read_integer ();
                        break;
                    case 2:
                        this.hero_piece = this.deserialize.read_integer ();
                        break;
                    case 3:
                        this.checksum = this.deserialize.read_obj<common.Checksum> ();
                        break;
                    default:
                        // Unrecognised tags are consumed so that later fields still decode.
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream)
            {
                this.serialize.open (stream);

                if (base.has_field.has_field(0)) {
                    this.serialize.write_integer (hero_type, 1);
                }
                if (base.has_field.has_field(1)) {
                    this.serialize.write_integer (hero_piece, 2);
                }
                // The object type is inferred from the argument; decode must name the same type
                // for tag 3.
                if (base.has_field.has_field(2)) {
                    this.serialize.write_obj (checksum, 3);
                }

                // Returns the int reported by serialize.close after writing the set fields in tag
                // order.
                return this.serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (base.has_field.has_field(0)) {
                    str += "hero_type:" + hero_type + ";";
                }
                if (base.has_field.has_field(1)) {
                    str += "hero_piece:" + hero_piece + ";";
                }
                if (base.has_field.has_field(2)) {
                    // The checksum prints through its own ToString, for example
                    // {hero_type:4;checksum:X;}.
                    str += "checksum:" + checksum + ";";
                }
                str += "}";
                return str;
            }
        
        }
    }
}
