/*
 * Holds one request of three integers, large_id, middle_id and small_id, under wire tags 1 to 3,
 * and moves it to and from the sproto encoding. Setters set presence bit tag minus one. decode
 * reads integers through them, and encode and ToString include only fields whose bit is set. A
 * sender can therefore send any subset of the three ids.
 */
using Sproto;

namespace SprotoType
{
    public class UpdateBeginner
    {
        public class request: SprotoTypeBase
        {
            /// <summary>
            /// Passed as the field-count argument to both constructors.
            /// </summary>
            private static int max_field_count = 4;

            public request() : base(max_field_count) {}
            /// <summary>
            /// The base receives the buffer before decode runs, so the ids are filled when
            /// construction returns.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }

            private long _large_id;
            public long large_id {
                get {
                    return this._large_id;
                }
                set {
                    // Bit 0 goes with tag 1; middle_id and small_id follow at bits 1 and 2.
                    base.has_field.set_field(0, true);
                    this._large_id = value;
                }
            }
            public bool HasLarge_id {
                get{
                    return base.has_field.has_field(0);
                }
            }
            private long _middle_id;
            public long middle_id {
                get {
                    return this._middle_id;
                }
                set {
                    base.has_field.set_field(1, true);
                    this._middle_id = value;
                }
            }
            public bool HasMiddle_id {
                get{
                    return base.has_field.has_field(1);
                }
            }
            private long _small_id;
            public long small_id {
                get {
                    return this._small_id;
                }
                set {
                    base.has_field.set_field(2, true);
                    this._small_id = value;
                }
            }
            public bool HasSmall_id {
                get{
                    return base.has_field.has_field(2);
                }
            }


            protected override void decode ()
            {
                int tag = -1;
                // Loops until read_tag returns -1; each known tag is read as an integer and
                // assigned.
                while (-1 != (tag = this.deserialize.read_tag ())) {
                    switch (tag) {
                    case 1:
                        this.large_id = this.deserialize.read_integer ();
                        break;
                    case 2:
                        this.middle_id = this.deserialize.read_integer ();
                        break;
                    case 3:
                        this.small_id = this.deserialize.read_integer ();
                        break;
                    default:
                        // Any tag other than 1 to 3 is consumed and skipped.
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream)
            {
                this.serialize.open (stream);

                // Only set ids are written; setting only small_id writes just tag 3, and the
                // receiver sees the other two as absent.
                if (base.has_field.has_field(0)) {
                    this.serialize.write_integer (large_id, 1);
                }
                if (base.has_field.has_field(1)) {
                    this.serialize.write_integer (middle_id, 2);
                }
                if (base.has_field.has_field(2)) {
                    this.serialize.write_integer (small_id, 3);
                }

                // Returns the int reported by serialize.close.
                return this.serialize.close ();
            }
            public override string ToString ()
            {
                // Produces something like {large_id:1;small_id:2;}, leaving out any id that was
                // never set.
                string str = "{";
                if (base.has_field.has_field(0)) {
                    str += "large_id:" + large_id + ";";
                }
                if (base.has_field.has_field(1)) {
                    str += "middle_id:" + middle_id + ";";
                }
                if (base.has_field.has_field(2)) {
                    str += "small_id:" + small_id + ";";
                }
                str += "}";
                return str;
            }
        
        }
    }
}
