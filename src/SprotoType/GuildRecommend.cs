/*
 * Defines the request and response of a guild recommendation exchange. The request sends a single
 * rtype under tag 1. The response returns a list of guild.GuildGeneral entries under tag 1. Both
 * classes set presence bits through their setters, decode at construction from a buffer, and
 * encode only fields that are present.
 */
using System.Collections.Generic;
using Sproto;
namespace SprotoType {
    public class  GuildRecommend {

        //request
        public class request : SprotoTypeBase {
            /// <summary>
            /// Two slots are allocated, but only slot 0 is used.
            /// </summary>
            private static int max_field_count = 2;
            public request() : base(max_field_count) {
            }

            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// Backing store for rtype.
            /// </summary>
            private long _rtype;
            /// <summary>
            /// Slot 0, wire tag 1; assigning any value, 0 included, makes encode write it.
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

            protected override void decode () {
                int tag = -1;
                // Reads until read_tag returns -1; only tag 1 is kept, everything else is skipped.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*rtype*/:
                            rtype = deserialize.read_integer ();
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
                    serialize.write_integer (rtype, 1/*rtype*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Prints {rtype:3;} for rtype = 3, or {} when unset.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                   str = str + "rtype:" + rtype.ToString () + ";";
                }
                str = str + "}";
                return str;
            }
        }

        //response
        public class response : SprotoTypeBase {
            private static int max_field_count = 2;
            public response() : base(max_field_count) {
            }

            public response(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// Backing list for guilds; null until assigned or decoded.
            /// </summary>
            private List<guild.GuildGeneral> _guilds;
            /// <summary>
            /// Slot 0, wire tag 1; the list reference is stored as given.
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

            protected override void decode () {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*guilds*/:
                            // A repeated tag 1 replaces the whole list, not appends to it.
                            guilds = deserialize.read_obj_list<guild.GuildGeneral> ();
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
                    // The list goes out as one field under tag 1, and only when guilds has been
                    // assigned.
                    serialize.write_obj<guild.GuildGeneral>(guilds, 1/*guilds*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Elements are printed in list order without a field name, each followed by ;, so a
            /// single guild printing as X gives {X;}.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                    foreach (guild.GuildGeneral v in guilds) {
                        str = str + v.ToString () + ";";
                    }
                }
                str = str + "}";
                return str;
            }
        }

    }

}
