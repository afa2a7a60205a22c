/*
 * Defines the request and response messages of a guild-modify exchange as sproto message classes.
 * Each field is backed by a presence bit in the inherited has_field set. To send, build a message
 * with the parameterless constructor, assign properties, then call encode, which writes only the
 * assigned fields to a SprotoStream. To receive, pass the bytes to the buffer constructor, which
 * decodes them at once through the same property setters, so a field read from the wire is marked
 * present exactly like one set by hand. Both classes put the same settings fields under tags 11 to
 * 17; they differ at the start, where the request sends flag as tag 1 while the response uses tag
 * 1 for errcode and moves flag to tag 10.
 */
using Sproto;
namespace SprotoType {
    /// <summary>
    /// Has no members of its own and only groups the nested request and response, which callers
    /// reach as GuildModify.request and GuildModify.response.
    /// </summary>
    public class  GuildModify {

        //request
        public class request : SprotoTypeBase {
            /// <summary>
            /// Passed to the base as the size of the presence set; it is 10 while only slots 0 to 7
            /// are used below, so slots 8 and 9 are never set or read in this class.
            /// </summary>
            private static int max_field_count = 10;
            /// <summary>
            /// Starts with every presence bit clear, so encode on a fresh request writes no fields
            /// and ToString returns {}.
            /// </summary>
            public request() : base(max_field_count) {
            }

            /// <summary>
            /// The base initializer runs before this body, so the base already holds the buffer
            /// when decode reads it through the inherited deserialize object.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// Backing store for flag; its default 0 is indistinguishable from a sent 0 unless
            /// HasFlag is checked.
            /// </summary>
            private long _flag;
            /// <summary>
            /// Presence slot 0, wire tag 1. The setter marks the slot before storing, so assigning
            /// 0 still counts as present and will be encoded; nothing in this class clears a slot
            /// again.
            /// </summary>
            public long flag {
                set { 
                    has_field.set_field((int)0, true);
                    _flag = value; 
                }
                get { return this._flag; } 
            }

            /// <summary>
            /// Tells an assigned or decoded flag apart from an untouched one, which the getter
            /// alone cannot do.
            /// </summary>
            public bool HasFlag {
                get { return has_field.has_field((int)0); }
            }

            /// <summary>
            /// Backing store for ivite_type, read only when slot 1 is marked.
            /// </summary>
            private long _ivite_type;
            /// <summary>
            /// Presence slot 1 but wire tag 11: the slot index only orders fields inside the
            /// presence set, while the tag is what goes on the wire, so the two numbers need not
            /// match.
            /// </summary>
            public long ivite_type {
                set { 
                    has_field.set_field((int)1, true);
                    _ivite_type = value; 
                }
                get { return this._ivite_type; } 
            }

            public bool HasIvite_type {
                get { return has_field.has_field((int)1); }
            }

            /// <summary>
            /// Backing store for medal_min.
            /// </summary>
            private long _medal_min;
            /// <summary>
            /// Presence slot 2, wire tag 12; like every setter here it marks presence regardless of
            /// the value.
            /// </summary>
            public long medal_min {
                set { 
                    has_field.set_field((int)2, true);
                    _medal_min = value; 
                }
                get { return this._medal_min; } 
            }

            public bool HasMedal_min {
                get { return has_field.has_field((int)2); }
            }

            /// <summary>
            /// Backing store for banner; null until assigned or decoded.
            /// </summary>
            private string _banner;
            /// <summary>
            /// String field in slot 3, wire tag 13; assigning null still marks the slot present.
            /// </summary>
            public string banner {
                set { 
                    has_field.set_field((int)3, true);
                    _banner = value; 
                }
                get { return this._banner; } 
            }

            public bool HasBanner {
                get { return has_field.has_field((int)3); }
            }

            /// <summary>
            /// Backing store for desc.
            /// </summary>
            private string _desc;
            /// <summary>
            /// Slot 4, wire tag 14.
            /// </summary>
            public string desc {
                set { 
                    has_field.set_field((int)4, true);
                    _desc = value; 
                }
                get { return this._desc; } 
            }

            public bool HasDesc {
                get { return has_field.has_field((int)4); }
            }

            /// <summary>
            /// Backing store for notice.
            /// </summary>
            private string _notice;
            /// <summary>
            /// Slot 5, wire tag 15.
            /// </summary>
            public string notice {
                set { 
                    has_field.set_field((int)5, true);
                    _notice = value; 
                }
                get { return this._notice; } 
            }

            public bool HasNotice {
                get { return has_field.has_field((int)5); }
            }

            /// <summary>
            /// Backing store for contact_way.
            /// </summary>
            private string _contact_way;
            /// <summary>
            /// Slot 6, wire tag 16.
            /// </summary>
            public string contact_way {
                set { 
                    has_field.set_field((int)6, true);
                    _contact_way = value; 
                }
                get { return this._contact_way; } 
            }

            public bool HasContact_way {
                get { return has_field.has_field((int)6); }
            }

            /// <summary>
            /// Backing store for country.
            /// </summary>
            private long _country;
            /// <summary>
            /// Slot 7, wire tag 17, the highest tag this request reads or writes.
            /// </summary>
            public long country {
                set { 
                    has_field.set_field((int)7, true);
                    _country = value; 
                }
                get { return this._country; } 
            }

            public bool HasCountry {
                get { return has_field.has_field((int)7); }
            }

            /// <summary>
            /// Reads tag after tag until read_tag returns -1 at the end of the data, storing each
            /// known field through its property so its presence bit is set. If a tag appears twice,
            /// both values are read and the later one is kept. Unrecognised tags go to
            /// read_unknow_data, which consumes their value so the loop can continue with the next
            /// tag.
            /// </summary>
            protected override void decode () {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        // Tags 2 to 10 have no case here, so any of them falls to the default
                        // branch and is skipped like any other unknown tag.
                        case 1/*flag*/:
                            flag = deserialize.read_integer ();
                            break;
                        case 11/*ivite_type*/:
                            ivite_type = deserialize.read_integer ();
                            break;
                        case 12/*medal_min*/:
                            medal_min = deserialize.read_integer ();
                            break;
                        case 13/*banner*/:
                            banner = deserialize.read_string ();
                            break;
                        case 14/*desc*/:
                            desc = deserialize.read_string ();
                            break;
                        case 15/*notice*/:
                            notice = deserialize.read_string ();
                            break;
                        case 16/*contact_way*/:
                            contact_way = deserialize.read_string ();
                            break;
                        case 17/*country*/:
                            country = deserialize.read_integer ();
                            break;
                        // Without this branch an unknown tag's value would stay unread and the
                        // next read_tag would start inside it.
                        default:
                            deserialize.read_unknow_data ();
                            break;
                    }
                }
            }

            /// <summary>
            /// Opens the serializer on the stream, writes each present field with its tag, and
            /// returns the value close reports. Fields go out in slot order, which here is also
            /// ascending tag order 1, 11, 12 … 17, and absent fields are left out entirely.
            /// Example: with only flag = 3 and desc = "hi" assigned, just tag 1 and tag 14 are
            /// written.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                // open must come before any write and close must end the sequence; the return
                // value comes from close.
                serialize.open (stream);
                if (has_field.has_field ((int)0)) {
                    serialize.write_integer (flag, 1/*flag*/);
                }
                if (has_field.has_field ((int)1)) {
                    serialize.write_integer (ivite_type, 11/*ivite_type*/);
                }
                if (has_field.has_field ((int)2)) {
                    serialize.write_integer (medal_min, 12/*medal_min*/);
                }
                if (has_field.has_field ((int)3)) {
                    serialize.write_string (banner, 13/*banner*/);
                }
                if (has_field.has_field ((int)4)) {
                    serialize.write_string (desc, 14/*desc*/);
                }
                if (has_field.has_field ((int)5)) {
                    serialize.write_string (notice, 15/*notice*/);
                }
                if (has_field.has_field ((int)6)) {
                    serialize.write_string (contact_way, 16/*contact_way*/);
                }
                if (has_field.has_field ((int)7)) {
                    serialize.write_integer (country, 17/*country*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Builds a debug string of the present fields in slot order, each as name:value;
            /// inside braces. With flag = 3 and desc = "hi" it yields {flag:3;desc:hi;}, and with
            /// nothing assigned it yields {}.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                   str = str + "flag:" + flag.ToString () + ";";
                }
                if (has_field.has_field ((int)1)) {
                   str = str + "ivite_type:" + ivite_type.ToString () + ";";
                }
                if (has_field.has_field ((int)2)) {
                   str = str + "medal_min:" + medal_min.ToString () + ";";
                }
                if (has_field.has_field ((int)3)) {
                   str = str + "banner:" + banner.ToString () + ";";
                }
                if (has_field.has_field ((int)4)) {
                   str = str + "desc:" + desc.ToString () + ";";
                }
                if (has_field.has_field ((int)5)) {
                   str = str + "notice:" + notice.ToString () + ";";
                }
                if (has_field.has_field ((int)6)) {
                   str = str + "contact_way:" + contact_way.ToString () + ";";
                }
                if (has_field.has_field ((int)7)) {
                   str = str + "country:" + country.ToString () + ";";
                }
                str = str + "}";
                return str;
            }
        }

        //response
        public class response : SprotoTypeBase {
            /// <summary>
            /// Only slots 0 to 8 are touched below.
            /// </summary>
            private static int max_field_count = 11;
            public response() : base(max_field_count) {
            }

            /// <summary>
            /// Decodes immediately, so a response built from bytes already has its presence bits
            /// set when the constructor returns.
            /// </summary>
            public response(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// Backing store for errcode.
            /// </summary>
            private long _errcode;
            /// <summary>
            /// Slot 0, wire tag 1, the same tag that carries flag in the request. Bytes must be
            /// decoded with the class for their direction, because the same tag fills a different
            /// field in each.
            /// </summary>
            public long errcode {
                set { 
                    has_field.set_field((int)0, true);
                    _errcode = value; 
                }
                get { return this._errcode; } 
            }

            public bool HasErrcode {
                get { return has_field.has_field((int)0); }
            }

            /// <summary>
            /// Backing store for flag.
            /// </summary>
            private long _flag;
            /// <summary>
            /// Slot 1 but wire tag 10 here, unlike tag 1 in the request.
            /// </summary>
            public long flag {
                set { 
                    has_field.set_field((int)1, true);
                    _flag = value; 
                }
                get { return this._flag; } 
            }

            public bool HasFlag {
                get { return has_field.has_field((int)1); }
            }

            /// <summary>
            /// Backing store for ivite_type.
            /// </summary>
            private long _ivite_type;
            /// <summary>
            /// Slot 2, tag 11; from here on the tags equal the request's, while slots sit one
            /// higher.
            /// </summary>
            public long ivite_type {
                set { 
                    has_field.set_field((int)2, true);
                    _ivite_type = value; 
                }
                get { return this._ivite_type; } 
            }

            public bool HasIvite_type {
                get { return has_field.has_field((int)2); }
            }

            /// <summary>
            /// Backing store for medal_min.
            /// </summary>
            private long _medal_min;
            /// <summary>
            /// Slot 3, tag 12.
            /// </summary>
            public long medal_min {
                set { 
                    has_field.set_field((int)3, true);
                    _medal_min = value; 
                }
                get { return this._medal_min; } 
            }

            public bool HasMedal_min {
                get { return has_field.has_field((int)3); }
            }

            /// <summary>
            /// Backing store for banner.
            /// </summary>
            private string _banner;
            /// <summary>
            /// Slot 4, tag 13.
            /// </summary>
            public string banner {
                set { 
                    has_field.set_field((int)4, true);
                    _banner = value; 
                }
                get { return this._banner; } 
            }

            public bool HasBanner {
                get { return has_field.has_field((int)4); }
            }

            /// <summary>
            /// Backing store for desc.
            /// </summary>
            private string _desc;
            /// <summary>
            /// Slot 5, tag 14.
            /// </summary>
            public string desc {
                set { 
                    has_field.set_field((int)5, true);
                    _desc = value; 
                }
                get { return this._desc; } 
            }

            public bool HasDesc {
                get { return has_field.has_field((int)5); }
            }

            /// <summary>
            /// Backing store for notice.
            /// </summary>
            private string _notice;
            /// <summary>
            /// Slot 6, tag 15.
            /// </summary>
            public string notice {
                set { 
                    has_field.set_field((int)6, true);
                    _notice = value; 
                }
                get { return this._notice; } 
            }

            public bool HasNotice {
                get { return has_field.has_field((int)6); }
            }

            /// <summary>
            /// Backing store for contact_way.
            /// </summary>
            private string _contact_way;
            /// <summary>
            /// Slot 7, tag 16.
            /// </summary>
            public string contact_way {
                set { 
                    has_field.set_field((int)7, true);
                    _contact_way = value; 
                }
                get { return this._contact_way; } 
            }

            public bool HasContact_way {
                get { return has_field.has_field((int)7); }
            }

            /// <summary>
            /// Backing store for country.
            /// </summary>
            private long _country;
            /// <summary>
            /// Slot 8, tag 17.
            /// </summary>
            public long country {
                set { 
                    has_field.set_field((int)8, true);
                    _country = value; 
                }
                get { return this._country; } 
            }

            public bool HasCountry {
                get { return has_field.has_field((int)8); }
            }

            /// <summary>
            /// Same loop as the request's decode: it ends when read_tag returns -1, and tags 2 to 9
            /// or above 17 are skipped through the default branch.
            /// </summary>
            protected override void decode () {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*errcode*/:
                            errcode = deserialize.read_integer ();
                            break;
                        case 10/*flag*/:
                            flag = deserialize.read_integer ();
                            break;
                        case 11/*ivite_type*/:
                            ivite_type = deserialize.read_integer ();
                            break;
                        case 12/*medal_min*/:
                            medal_min = deserialize.read_integer ();
                            break;
                        case 13/*banner*/:
                            banner = deserialize.read_string ();
                            break;
                        case 14/*desc*/:
                            desc = deserialize.read_string ();
                            break;
                        case 15/*notice*/:
                            notice = deserialize.read_string ();
                            break;
                        case 16/*contact_way*/:
                            contact_way = deserialize.read_string ();
                            break;
                        case 17/*country*/:
                            country = deserialize.read_integer ();
                            break;
                        default:
                            deserialize.read_unknow_data ();
                            break;
                    }
                }
            }

            /// <summary>
            /// Writes present fields in slot order, which gives tags 1, 10, 11 … 17. Presence, not
            /// value, decides what is written: a response with only errcode = 0 assigned still
            /// encodes one field.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field ((int)0)) {
                    serialize.write_integer (errcode, 1/*errcode*/);
                }
                if (has_field.has_field ((int)1)) {
                    serialize.write_integer (flag, 10/*flag*/);
                }
                if (has_field.has_field ((int)2)) {
                    serialize.write_integer (ivite_type, 11/*ivite_type*/);
                }
                if (has_field.has_field ((int)3)) {
                    serialize.write_integer (medal_min, 12/*medal_min*/);
                }
                if (has_field.has_field ((int)4)) {
                    serialize.write_string (banner, 13/*banner*/);
                }
                if (has_field.has_field ((int)5)) {
                    serialize.write_string (desc, 14/*desc*/);
                }
                if (has_field.has_field ((int)6)) {
                    serialize.write_string (notice, 15/*notice*/);
                }
                if (has_field.has_field ((int)7)) {
                    serialize.write_string (contact_way, 16/*contact_way*/);
                }
                if (has_field.has_field ((int)8)) {
                    serialize.write_integer (country, 17/*country*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Same format as the request's ToString, with errcode first when present, so a reply
            /// holding only errcode = 5 prints {errcode:5;}.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                   str = str + "errcode:" + errcode.ToString () + ";";
                }
                if (has_field.has_field ((int)1)) {
                   str = str + "flag:" + flag.ToString () + ";";
                }
                if (has_field.has_field ((int)2)) {
                   str = str + "ivite_type:" + ivite_type.ToString () + ";";
                }
                if (has_field.has_field ((int)3)) {
                   str = str + "medal_min:" + medal_min.ToString () + ";";
                }
                if (has_field.has_field ((int)4)) {
                   str = str + "banner:" + banner.ToString () + ";";
                }
                if (has_field.has_field ((int)5)) {
                   str = str + "desc:" + desc.ToString () + ";";
                }
                if (has_field.has_field ((int)6)) {
                   str = str + "notice:" + notice.ToString () + ";";
                }
                if (has_field.has_field ((int)7)) {
                   str = str + "contact_way:" + contact_way.ToString () + ";";
                }
                if (has_field.has_field ((int)8)) {
                   str = str + "country:" + country.ToString () + ";";
                }
                str = str + "}";
                return str;
            }
        }

    }

}
