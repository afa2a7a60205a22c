/*
 * Holds one request of two integers, ubid and hero_type, under wire tags 1 and 2, and moves it to
 * and from the sproto encoding. The setters record presence bits 0 and 1. decode assigns through
 * those setters, so a decoded object reports exactly the tags it received. encode and ToString
 * skip any field whose bit is clear.
 */
using Sproto;

namespace SprotoType
{
    public class StationedHero
    {
        public class request: SprotoTypeBase
        {
            private static int max_field_count = 3;

            public request() : base(max_field_count) {}
            /// <summary>
            /// The base receives the buffer before decode runs, which is why decode can be called
            /// straight from the constructor.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }

            private long _ubid;
            public long ubid {
                get {
                    return this._ubid;
                }
                set {
                    // Presence index is the wire tag minus one, so bit 0 goes with tag 1; a value
                    // of 0 still counts as present.
                    base.has_field.set_field(0, true);
                    this._ubid = value;
                }
            }
            public bool HasUbid {
                get{
                    return base.has_field.has_field(0);
                }
            }
            private long _hero_type;
            public long hero_type {
                get {
                    return this._hero_type;
                }
                set {
                    base.has_field.set_field(1, true);
                    this._hero_type = value;
                }
            }
            public bool HasHero_type {
                get{
                    return base.has_field.has_field(1);
                }
            }


            protected override void decode ()
            {
                int tag = -1;
                // The loop ends when read_tag returns -1. If a tag repeats, the later value
                // overwrites the earlier one.
                while (-1 != (tag = this.deserialize.read_tag ())) {
                    switch (tag) {
                    case 1:
                        this.ubid = this.deserialize.read_integer ();
                        break;
                    case 2:
                        this.hero_type = this.deserialize.read_integer ();
                        break;
                    // An unrecognised tag has its data consumed so the reader stays aligned for
                    // the next tag.
                    default:
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream)
            {
                this.serialize.open (stream);

                // Only fields with their bit set are written. A request with only hero_type set
                // encodes just tag 2.
                if (base.has_field.has_field(0)) {
                    this.serialize.write_integer (ubid, 1);
                }
                if (base.has_field.has_field(1)) {
                    this.serialize.write_integer (hero_type, 2);
                }

                return this.serialize.close ();
            }
            public override string ToString ()
            {
                // With both fields set to 3 and 7 this builds {ubid:3;hero_type:7;}; with neither
                // set it builds {}.
                string str = "{";
                if (base.has_field.has_field(0)) {
                    str += "ubid:" + ubid + ";";
                }
                if (base.has_field.has_field(1)) {
                    str += "hero_type:" + hero_type + ";";
                }
                str += "}";
                return str;
            }
        
        }
    }
}
