/*
 * Defines the request and response of a guild search exchange. The request carries a name string
 * under tag 1. The response returns the matching list of guild.GuildGeneral entries under tag 1.
 * Presence bits set by the setters decide what encode writes and what ToString prints, and the
 * buffer constructors decode at once.
 */
using System.Collections.Generic;
using Sproto;
namespace SprotoType {
    public class  GuildSearch {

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
            /// Backing store for name; null until assigned or decoded.
            /// </summary>
            private string _name;
            /// <summary>
            /// Slot 0, wire tag 1; assigning null or an empty string still marks name as present.
            /// </summary>
            public string name {
                set { 
                    has_field.set_field((int)0, true);
                    _name = value; 
                }
                get { return this._name; } 
            }

            public bool HasName {
                get { return has_field.has_field((int)0); }
            }

            protected override void decode () {
                int tag = -1;
                // Reads until read_tag returns -1; tag 1 is read as a string and other tags are
                // skipped.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*name*/:
                            name = deserialize.read_string ();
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
                    serialize.write_string (name, 1/*name*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// For name = "abc" it yields {name:abc;}; an unset name gives {}.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                   str = str + "name:" + name.ToString () + ";";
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
            /// Slot 0, wire tag 1; stores the given list reference without copying it.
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
                            // If tag 1 appears twice, the second list replaces the first.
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
                    // Writes the whole list as a single tag 1 field, only when guilds is present.
                    serialize.write_obj<guild.GuildGeneral>(guilds, 1/*guilds*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Prints each guild's own ToString followed by ; with no label, so two results
            /// printing as A and B give {A;B;}.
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
