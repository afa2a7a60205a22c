/*
 * Defines the request and response of a guild ranking exchange. The request carries rtype and
 * country. The response returns a list of guild.GuildGeneral entries together with rtype and
 * country. The response's tags are shifted: guilds takes tag 1, so rtype and country move from
 * tags 1 and 2 in the request to tags 2 and 3 in the reply. As in the other messages, property
 * setters mark presence bits, decode fills them from a buffer, and encode writes only marked
 * fields.
 */
using System.Collections.Generic;
using Sproto;
namespace SprotoType {
    public class  GuildRank {

        //request
        public class request : SprotoTypeBase {
            private static int max_field_count = 3;
            public request() : base(max_field_count) {
            }

            /// <summary>
            /// Decodes immediately, so the caller gets a populated request or one with no presence
            /// bits set if the buffer holds no known tags.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// Backing store for rtype.
            /// </summary>
            private long _rtype;
            /// <summary>
            /// Slot 0, wire tag 1; the setter marks presence even for 0.
            /// </summary>
            public long rtype {
                set { 
                    has_field.set_field((int)0, true);
                    _rtype = value; 
                }
                get { return this._rtype; } 
            }

            public bool HasRtype {
                get { return has_field.has_field((int)0); }
            }

            /// <summary>
            /// Backing store for country.
            /// </summary>
            private long _country;
            /// <summary>
            /// Slot 1, wire tag 2 in the request but tag 3 in the response.
            /// </summary>
            public long country {
                set { 
                    has_field.set_field((int)1, true);
                    _country = value; 
                }
                get { return this._country; } 
            }

            public bool HasCountry {
                get { return has_field.has_field((int)1); }
            }

            protected override void decode () {
                int tag = -1;
                // Loops until read_tag returns -1; tags other than 1 and 2 are consumed by
                // read_unknow_data, and a repeated tag overwrites the earlier value.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*rtype*/:
                            rtype = deserialize.read_integer ();
                            break;
                        case 2/*country*/:
                            country = deserialize.read_integer ();
                            break;
                        default:
                            deserialize.read_unknow_data ();
                            break;
                    }
                }
            }

            /// <summary>
            /// Writes rtype then country, each only if present; with only country = 2 assigned, one
            /// field with tag 2 is written.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field ((int)0)) {
                    serialize.write_integer (rtype, 1/*rtype*/);
                }
                if (has_field.has_field ((int)1)) {
                    serialize.write_integer (country, 2/*country*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// With rtype = 1 and country = 2 it yields {rtype:1;country:2;}.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                   str = str + "rtype:" + rtype.ToString () + ";";
                }
                if (has_field.has_field ((int)1)) {
                   str = str + "country:" + country.ToString () + ";";
                }
                str = str + "}";
                return str;
            }
        }

        //response
        public class response : SprotoTypeBase {
            private static int max_field_count = 4;
            public response() : base(max_field_count) {
            }

            public response(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// Backing list for guilds; it stays null until the property is assigned or decoded.
            /// </summary>
            private List<guild.GuildGeneral> _guilds;
            /// <summary>
            /// Slot 0, wire tag 1. The setter stores the caller's list reference, so later changes
            /// to that list show up in encode and ToString.
            /// </summary>
            public List<guild.GuildGeneral> guilds {
                set { 
                    has_field.set_field((int)0, true);
                    _guilds = value; 
                }
                get { return this._guilds; } 
            }

            public bool HasGuilds {
                get { return has_field.has_field((int)0); }
            }

            /// <summary>
            /// Backing store for rtype.
            /// </summary>
            private long _rtype;
            /// <summary>
            /// Slot 1, wire tag 2, one higher than in the request.
            /// </summary>
            public long rtype {
                set { 
                    has_field.set_field((int)1, true);
                    _rtype = value; 
                }
                get { return this._rtype; } 
            }

            public bool HasRtype {
                get { return has_field.has_field((int)1); }
            }

            /// <summary>
            /// Backing store for country.
            /// </summary>
            private long _country;
            /// <summary>
            /// Slot 2, wire tag 3.
            /// </summary>
            public long country {
                set { 
                    has_field.set_field((int)2, true);
                    _country = value; 
                }
                get { return this._country; } 
            }

            public bool HasCountry {
                get { return has_field.has_field((int)2); }
            }

            protected override void decode () {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*guilds*/:
                            // The element type given here must match the one encode writes with,
                            // since both sides describe the same tag 1.
                            guilds = deserialize.read_obj_list<guild.GuildGeneral> ();
                            break;
                        case 2/*rtype*/:
                            rtype = deserialize.read_integer ();
                            break;
                        case 3/*country*/:
                            country = deserialize.read_integer ();
                            break;
                        default:
                            deserialize.read_unknow_data ();
                            break;
                    }
                }
            }

            public override int encode (Sproto.SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field ((int)0)) {
                    // Writes the whole guilds list as one field under tag 1 through the generic
                    // object writer.
                    serialize.write_obj<guild.GuildGeneral>(guilds, 1/*guilds*/);
                }
                if (has_field.has_field ((int)1)) {
                    serialize.write_integer (rtype, 2/*rtype*/);
                }
                if (has_field.has_field ((int)2)) {
                    serialize.write_integer (country, 3/*country*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Present guilds are printed one element after another, each by its own ToString and
            /// followed by ;, with no field name before them. Example: two guilds printing as A and
            /// B, plus rtype = 1, give {A;B;rtype:1;}. An empty but present list adds nothing.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                    foreach (guild.GuildGeneral v in guilds) {
                        str = str + v.ToString () + ";";
                    }
                }
                if (has_field.has_field ((int)1)) {
                   str = str + "rtype:" + rtype.ToString () + ";";
                }
                if (has_field.has_field ((int)2)) {
                   str = str + "country:" + country.ToString () + ";";
                }
                str = str + "}";
                return str;
            }
        }

    }

}
