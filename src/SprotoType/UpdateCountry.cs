/*
 * Holds one request of two integers, country and update_type, under wire tags 1 and 2, and
 * converts it to and from the sproto encoding. Setters set presence bits 0 and 1. decode fills
 * fields through them, and encode and ToString include only fields marked present.
 */
using Sproto;

namespace SprotoType
{
    public class UpdateCountry
    {
        public class request: SprotoTypeBase
        {
            /// <summary>
            /// Passed as the field-count argument to both constructors.
            /// </summary>
            private static int max_field_count = 3;

            public request() : base(max_field_count) {}
            /// <summary>
            /// The base receives the buffer before decode runs, so the object is filled on return.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }

            private long _country;
            public long country {
                get {
                    return this._country;
                }
                set {
                    // Bit 0 goes with tag 1; country is a long here and is written with
                    // write_integer.
                    base.has_field.set_field(0, true);
                    this._country = value;
                }
            }
            public bool HasCountry {
                get{
                    return base.has_field.has_field(0);
                }
            }
            private long _update_type;
            public long update_type {
                get {
                    return this._update_type;
                }
                set {
                    base.has_field.set_field(1, true);
                    this._update_type = value;
                }
            }
            public bool HasUpdate_type {
                get{
                    return base.has_field.has_field(1);
                }
            }


            protected override void decode ()
            {
                int tag = -1;
                // Loops until read_tag returns -1, assigning each known tag through its setter.
                while (-1 != (tag = this.deserialize.read_tag ())) {
                    switch (tag) {
                    case 1:
                        this.country = this.deserialize.read_integer ();
                        break;
                    case 2:
                        this.update_type = this.deserialize.read_integer ();
                        break;
                    default:
                        // Tags other than 1 and 2 are consumed and ignored.
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream)
            {
                this.serialize.open (stream);

                if (base.has_field.has_field(0)) {
                    this.serialize.write_integer (country, 1);
                }
                // update_type is written under tag 2 only if it was assigned or decoded.
                if (base.has_field.has_field(1)) {
                    this.serialize.write_integer (update_type, 2);
                }

                // Returns the int reported by serialize.close.
                return this.serialize.close ();
            }
            public override string ToString ()
            {
                // With only update_type set to 1, this builds {update_type:1;}.
                string str = "{";
                if (base.has_field.has_field(0)) {
                    str += "country:" + country + ";";
                }
                if (base.has_field.has_field(1)) {
                    str += "update_type:" + update_type + ";";
                }
                str += "}";
                return str;
            }
        
        }
    }
}
