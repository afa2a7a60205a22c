/*
 * Holds one request made of a ubid integer and a list of common.Troop objects, and converts it to
 * and from the sproto wire form. Each property setter sets a presence bit at index tag minus one.
 * The buffer constructor fills the properties through those same setters by calling decode. encode
 * and ToString then emit only the fields whose bit is set, so whether a field was assigned, not
 * its value, decides what is written.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
    public class StationSentry
    {
        public class request: SprotoTypeBase
        {
            private static int max_field_count = 3;

            public request() : base(max_field_count) {}
            /// <summary>
            /// The base constructor runs first and receives the buffer, so decode can read from it
            /// at once; the object is fully populated when construction returns.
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
                    // Bit 0 pairs with wire tag 1. Assigning 0 still marks the field present, so a
                    // zero ubid is encoded and not skipped.
                    base.has_field.set_field(0, true);
                    this._ubid = value;
                }
            }
            public bool HasUbid {
                get{
                    return base.has_field.has_field(0);
                }
            }
            private List<common.Troop> _troops  = null;
            public List<common.Troop> troops {
                get {
                    return this._troops;
                }
                set {
                    // Assigning null also sets the bit, because the setter never looks at the
                    // value.
                    base.has_field.set_field(1, true);
                    this._troops = value;
                }
            }
            public bool HasTroops {
                get{
                    return base.has_field.has_field(1);
                }
            }


            protected override void decode ()
            {
                int tag = -1;
                // read_tag yields -1 when no fields remain, which ends the loop; each case only
                // assigns, so the order of tags in the buffer does not matter.
                while (-1 != (tag = this.deserialize.read_tag ())) {
                    switch (tag) {
                    case 1:
                        this.ubid = this.deserialize.read_integer ();
                        break;
                    case 2:
                        this.troops = this.deserialize.read_obj_list<common.Troop> ();
                        break;
                    // Tags with no case here, such as 3, are read past and discarded so that later
                    // fields still decode.
                    default:
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream)
            {
                this.serialize.open (stream);

                // Fields go out in ascending tag order; an object with no bits set produces an
                // encoding with no fields at all.
                if (base.has_field.has_field(0)) {
                    this.serialize.write_integer (ubid, 1);
                }
                if (base.has_field.has_field(1)) {
                    this.serialize.write_obj<common.Troop>(troops, 2);
                }

                return this.serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (base.has_field.has_field(0)) {
                    str += "ubid:" + ubid + ";";
                }
                if (base.has_field.has_field(1)) {
                    // Troops are appended bare, each followed by a semicolon, with no field label;
                    // ubid 5 and two troops give {ubid:5;A;B;}, where A and B are each troop's own
                    // ToString.
                    foreach (var item_troops in troops) {
                        str += item_troops.ToString () + ";";
                    }
                }
                str += "}";
                return str;
            }
        
        }
    }
}
