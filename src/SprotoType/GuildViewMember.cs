/*
 * Defines the request and response of a guild member listing exchange. The request sends a guildid
 * under tag 1. The response returns an errcode under tag 1 and a list of guild.GuildMember entries
 * under tag 2. The list is written with write_obj and read with read_obj_list. Setters mark
 * presence bits, the buffer constructors decode immediately, and encode leaves out any field that
 * was never assigned.
 */
using System.Collections.Generic;
using Sproto;
namespace SprotoType {
    public class  GuildViewMember {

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
            /// Slot 0, wire tag 1; marked present on every assignment, 0 included.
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
                // Reads until read_tag returns -1; only tag 1 is kept.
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
            /// For guildid = 9 it yields {guildid:9;}.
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
            /// Backing list for members; null until assigned or decoded.
            /// </summary>
            private List<guild.GuildMember> _members;
            /// <summary>
            /// Slot 1, wire tag 2; stores the caller's list reference, so changes to that list
            /// after assignment are what encode sends.
            /// </summary>
            public List<guild.GuildMember> members {
                set { 
                    has_field.set_field((int)1, true);
                    _members = value; 
                }
                get { return this._members; } 
            }

            public bool HasMembers {
                get { return has_field.has_field((int)1); }
            }

            protected override void decode () {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*errcode*/:
                            errcode = deserialize.read_integer ();
                            break;
                        case 2/*members*/:
                            // A repeated tag 2 replaces the whole list rather than extending it.
                            members = deserialize.read_obj_list<guild.GuildMember> ();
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
                    serialize.write_integer (errcode, 1/*errcode*/);
                }
                if (has_field.has_field ((int)1)) {
                    // Writes the full member list as a single tag 2 field, after errcode when both
                    // are present.
                    serialize.write_obj<guild.GuildMember>(members, 2/*members*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// errcode prints with its label, but members print one after another, each by its own
            /// ToString and followed by ;, with no label. Example: errcode = 0 and two members
            /// printing as M1 and M2 give {errcode:0;M1;M2;}.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                   str = str + "errcode:" + errcode.ToString () + ";";
                }
                if (has_field.has_field ((int)1)) {
                    foreach (guild.GuildMember v in members) {
                        str = str + v.ToString () + ";";
                    }
                }
                str = str + "}";
                return str;
            }
        }

    }

}
