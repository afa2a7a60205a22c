/*
 * Holds one request of two integers, theme_src and item_id, under wire tags 1 and 2, and converts
 * it to and from the sproto encoding. Setters set presence bits 0 and 1. decode assigns through
 * them, and encode and ToString skip any unset field.
 */
using Sproto;

namespace SprotoType
{
    public class UpdateCastleTheme
    {
        public class request: SprotoTypeBase
        {
            /// <summary>
            /// Passed as the field-count argument to both constructors.
            /// </summary>
            private static int max_field_count = 3;

            public request() : base(max_field_count) {}
            /// <summary>
            /// The base gets the buffer first, so decode reads a ready buffer.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }

            private long _theme_src;
            public long theme_src {
                get {
                    return this._theme_src;
                }
                set {
                    // Bit 0 pairs with tag 1; a value of 0 still counts as set and is encoded.
                    base.has_field.set_field(0, true);
                    this._theme_src = value;
                }
            }
            public bool HasTheme_src {
                get{
                    return base.has_field.has_field(0);
                }
            }
            private long _item_id;
            public long item_id {
                get {
                    return this._item_id;
                }
                set {
                    base.has_field.set_field(1, true);
                    this._item_id = value;
                }
            }
            public bool HasItem_id {
                get{
                    return base.has_field.has_field(1);
                }
            }


            protected override void decode ()
            {
                int tag = -1;
                // Reads until read_tag returns -1; unknown tags fall to the default case and are
                // skipped.
                while (-1 != (tag = this.deserialize.read_tag ())) {
                    switch (tag) {
                    case 1:
                        this.theme_src = this.deserialize.read_integer ();
                        break;
                    case 2:
                        this.item_id = this.deserialize.read_integer ();
                        break;
                    default:
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream)
            {
                this.serialize.open (stream);

                // Fields are written in tag order, and only when their presence bit is set.
                if (base.has_field.has_field(0)) {
                    this.serialize.write_integer (theme_src, 1);
                }
                if (base.has_field.has_field(1)) {
                    this.serialize.write_integer (item_id, 2);
                }

                // Returns the int reported by serialize.close.
                return this.serialize.close ();
            }
            public override string ToString ()
            {
                // With theme_src 2 and item_id 9 set, this builds {theme_src:2;item_id:9;}.
                string str = "{";
                if (base.has_field.has_field(0)) {
                    str += "theme_src:" + theme_src + ";";
                }
                if (base.has_field.has_field(1)) {
                    str += "item_id:" + item_id + ";";
                }
                str += "}";
                return str;
            }
        
        }
    }
}
