/*
 * Defines the request and response of a guild view exchange. The request sends a guildid under tag
 * 1. The response returns an errcode under tag 1 and a nested guild.Guild object under tag 2. The
 * nested object is encoded with write_obj and decoded with read_obj. Setters mark presence bits,
 * the buffer constructors decode immediately, and encode writes only present fields.
 */
using Sproto;
namespace SprotoType {
    public class  GuildView {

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
            /// Backing store for guildid.
            /// </summary>
            private long _guildid;
            /// <summary>
            /// Slot 0, wire tag 1; assigning 0 still marks it present and sends it.
            /// </summary>
            public long guildid {
                set { 
                    has_field.set_field((int)0, true);
                    _guildid = value; 
                }
                get { return this._guildid; } 
            }

            public bool HasGuildid {
                get { return has_field.has_field((int)0); }
            }

            protected override void decode () {
                int tag = -1;
                // Reads until read_tag returns -1; tags other than 1 are skipped.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*guildid*/:
                            guildid = deserialize.read_integer ();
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
                    serialize.write_integer (guildid, 1/*guildid*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// For guildid = 42 it yields {guildid:42;}.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                   str = str + "guildid:" + guildid.ToString () + ";";
                }
                str = str + "}";
                return str;
            }
        }

        //response
        public class response : SprotoTypeBase {
            private static int max_field_count = 3;
            public response() : base(max_field_count) {
            }

            public response(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }
            /// <summary>
            /// Backing store for errcode.
            /// </summary>
            private long _errcode;
            /// <summary>
            /// Slot 0, wire tag 1.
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
            /// Backing store for the nested guild object; null until assigned or decoded.
            /// </summary>
            private guild.Guild _guild;
            /// <summary>
            /// Slot 1, wire tag 2; stores the object reference without copying.
            /// </summary>
            public guild.Guild guild {
                set { 
                    has_field.set_field((int)1, true);
                    _guild = value; 
                }
                get { return this._guild; } 
            }

            public bool HasGuild {
                get { return has_field.has_field((int)1); }
            }

            protected override void decode () {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*errcode*/:
                            errcode = deserialize.read_integer ();
                            break;
                        case 2/*guild*/:
                            // Builds a fresh guild.Guild from this field's bytes; a repeated tag 2
                            // replaces the earlier object.
                            guild = deserialize.read_obj<guild.Guild> ();
                            break;
                        default:
                            deserialize.read_unknow_data ();
                            break;
                    }
                }
            }

            /// <summary>
            /// Writes errcode then the guild object, each only when present; a reply carrying just
            /// errcode = 3 encodes one field.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field ((int)0)) {
                    serialize.write_integer (errcode, 1/*errcode*/);
                }
                if (has_field.has_field ((int)1)) {
                    serialize.write_obj (guild, 2/*guild*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Prints the nested guild through its own ToString after the guild: label; with only
            /// errcode = 3 present it gives {errcode:3;}.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                   str = str + "errcode:" + errcode.ToString () + ";";
                }
                if (has_field.has_field ((int)1)) {
                   str = str + "guild:" + guild.ToString () + ";";
                }
                str = str + "}";
                return str;
            }
        }

    }

}
