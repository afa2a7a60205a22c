/*
 * Defines a request and a response, each moving three fields between properties and sproto tags 1
 * to 3. The request pairs two integers with a common.Checksum object. The response pairs two
 * integers with a list of common.GiftReward. Each class keeps its own presence bits, set by its
 * setters at tag minus one, and its decode, encode and ToString use only those bits, so the two
 * classes share no state.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
    public class SummonHero
    {
        public class request: SprotoTypeBase
        {
            /// <summary>
            /// Passed as the field-count argument to both request constructors.
            /// </summary>
            private static int max_field_count = 4;

            public request() : base(max_field_count) {}
            /// <summary>
            /// The base takes the buffer before decode runs, so a request built from bytes is
            /// complete on return.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }

            private long _type;
            public long type {
                get {
                    return this._type;
                }
                set {
                    // type is bit 0 and tag 1; assigning any value, including 0, marks it for
                    // encoding.
                    base.has_field.set_field(0, true);
                    this._type = value;
                }
            }
            public bool HasType {
                get{
                    return base.has_field.has_field(0);
                }
            }
            private long _subtype;
            public long subtype {
                get {
                    return this._subtype;
                }
                set {
                    base.has_field.set_field(1, true);
                    this._subtype = value;
                }
            }
            public bool HasSubtype {
                get{
                    return base.has_field.has_field(1);
                }
            }
            /// <summary>
            /// checksum is a nested object under tag 3; setting it to null still sets bit 2.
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
                // Reads tags until -1; tags 1 and 2 become integers and tag 3 becomes a decoded
                // common.Checksum.
                while (-1 != (tag = this.deserialize.read_tag ())) {
                    switch (tag) {
                    case 1:
                        this.type = this.deserialize.read_integer ();
                        break;
                    case 2:
                        this.subtype = this.deserialize.read_integer ();
                        break;
                    case 3:
                        this.checksum = this.deserialize.read_obj<common.Checksum> ();
                        break;
                    default:
                        // Any other tag is consumed and dropped so reading can continue past it.
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream)
            {
                this.serialize.open (stream);

                if (base.has_field.has_field(0)) {
                    this.serialize.write_integer (type, 1);
                }
                if (base.has_field.has_field(1)) {
                    this.serialize.write_integer (subtype, 2);
                }
                if (base.has_field.has_field(2)) {
                    // The checksum is encoded as an embedded object under tag 3, only when bit 2
                    // is set.
                    this.serialize.write_obj (checksum, 3);
                }

                return this.serialize.close ();
            }
            /// <summary>
            /// A set checksum is shown through its own ToString after the label, for example
            /// {type:2;subtype:1;checksum:X;}.
            /// </summary>
            public override string ToString ()
            {
                string str = "{";
                if (base.has_field.has_field(0)) {
                    str += "type:" + type + ";";
                }
                if (base.has_field.has_field(1)) {
                    str += "subtype:" + subtype + ";";
                }
                if (base.has_field.has_field(2)) {
                    str += "checksum:" + checksum + ";";
                }
                str += "}";
                return str;
            }
        
        }


        /// <summary>
        /// The response holds its own presence bits; nothing links it to a request object, so
        /// callers must pair the two.
        /// </summary>
        public class response: SprotoTypeBase
        {
            private static int max_field_count = 4;

            public response() : base(max_field_count) {}
            /// <summary>
            /// As with the request, the base consumes the buffer first and decode then fills the
            /// fields.
            /// </summary>
            public response(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }

            /// <summary>
            /// point uses bit 0 and tag 1, free_ts bit 1 and tag 2.
            /// </summary>
            private long _point;
            public long point {
                get {
                    return this._point;
                }
                set {
                    base.has_field.set_field(0, true);
                    this._point = value;
                }
            }
            public bool HasPoint {
                get{
                    return base.has_field.has_field(0);
                }
            }
            private long _free_ts;
            public long free_ts {
                get {
                    return this._free_ts;
                }
                set {
                    base.has_field.set_field(1, true);
                    this._free_ts = value;
                }
            }
            public bool HasFree_ts {
                get{
                    return base.has_field.has_field(1);
                }
            }
            /// <summary>
            /// gifts is a list under tag 3; the whole list is replaced on assignment, and bit 2 is
            /// set even for an empty list.
            /// </summary>
            private List<common.GiftReward> _gifts  = null;
            public List<common.GiftReward> gifts {
                get {
                    return this._gifts;
                }
                set {
                    base.has_field.set_field(2, true);
                    this._gifts = value;
                }
            }
            public bool HasGifts {
                get {
                    return base.has_field.has_field(2);
                }
            }

            protected override void decode ()
            {
                int tag = -1;
                // The loop runs until read_tag returns -1; fields missing from the buffer keep
                // their bits clear.
                while (-1 != (tag = this.deserialize.read_tag ())) {
                    switch (tag) {
                    case 1:
                        this.point = this.deserialize.read_integer ();
                        break;
                    case 2:
                        this.free_ts = this.deserialize.read_integer ();
                        break;
                    case 3:
                        // read_obj_list rebuilds the entire GiftReward list from the single tag 3
                        // entry.
                        this.gifts = this.deserialize.read_obj_list<common.GiftReward> ();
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

                if (base.has_field.has_field(0)) {
                    this.serialize.write_integer (point, 1);
                }
                if (base.has_field.has_field(1)) {
                    this.serialize.write_integer (free_ts, 2);
                }
                if (base.has_field.has_field(2)) {
                    // The list is written as one tag 3 entry through the generic write_obj
                    // overload.
                    this.serialize.write_obj<common.GiftReward> (gifts, 3);
                }
                // Returns the int reported by serialize.close once every set field has been
                // written.
                return this.serialize.close ();
            }

            public override string ToString ()
            {
                string str = "{";
                // point and free_ts are labelled; the gifts entries that follow are not.
                if (base.has_field.has_field (0)) {
                    str += "point:" + point + ";";
                }
                if (base.has_field.has_field(1)) {
                    str += "free_ts:" + free_ts + ";";
                }
                if (base.has_field.has_field(2)) {
                    // Each gift's ToString is appended with a trailing semicolon and no label;
                    // point 10 and two gifts give {point:10;G1;G2;}.
                    foreach (var item_gifts in gifts) {
                        str += item_gifts.ToString () + ";";
                    }
                }
                str += "}";
                return str;
            }
        }
    }
}
