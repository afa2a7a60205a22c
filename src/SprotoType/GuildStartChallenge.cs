/*
 * Defines the request and response of a guild start-challenge exchange. The request sends a
 * challenge_id under tag 1. The response returns an ok integer under tag 1 and a nested town.Town
 * object under tag 2. The nested object is written and read through the generic object writer and
 * reader. As elsewhere, setters mark presence, the buffer constructor decodes immediately, and
 * encode skips absent fields.
 */
using Sproto;
namespace SprotoType {
    public class  GuildStartChallenge {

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
            /// Backing store for challenge_id.
            /// </summary>
            private long _challenge_id;
            /// <summary>
            /// Slot 0, wire tag 1; marked present on every assignment.
            /// </summary>
            public long challenge_id {
                set { 
                    has_field.set_field((int)0, true);
                    _challenge_id = value; 
                }
                get { return this._challenge_id; } 
            }

            public bool HasChallenge_id {
                get { return has_field.has_field((int)0); }
            }

            protected override void decode () {
                int tag = -1;
                // Reads until read_tag returns -1; only tag 1 is kept.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*challenge_id*/:
                            challenge_id = deserialize.read_integer ();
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
                    serialize.write_integer (challenge_id, 1/*challenge_id*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// For challenge_id = 7 it yields {challenge_id:7;}.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                   str = str + "challenge_id:" + challenge_id.ToString () + ";";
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
            /// Backing store for ok.
            /// </summary>
            private long _ok;
            /// <summary>
            /// Slot 0, wire tag 1.
            /// </summary>
            public long ok {
                set { 
                    has_field.set_field((int)0, true);
                    _ok = value; 
                }
                get { return this._ok; } 
            }

            public bool HasOk {
                get { return has_field.has_field((int)0); }
            }

            /// <summary>
            /// Backing store for the nested town object; null until assigned or decoded.
            /// </summary>
            private town.Town _town;
            /// <summary>
            /// Slot 1, wire tag 2; holds the object reference as given, so later changes to it are
            /// seen by encode.
            /// </summary>
            public town.Town town {
                set { 
                    has_field.set_field((int)1, true);
                    _town = value; 
                }
                get { return this._town; } 
            }

            public bool HasTown {
                get { return has_field.has_field((int)1); }
            }

            protected override void decode () {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1/*ok*/:
                            ok = deserialize.read_integer ();
                            break;
                        case 2/*town*/:
                            // read_obj builds a new town.Town from the bytes of this field,
                            // replacing any earlier value when tag 2 repeats.
                            town = deserialize.read_obj<town.Town> ();
                            break;
                        default:
                            deserialize.read_unknow_data ();
                            break;
                    }
                }
            }

            /// <summary>
            /// Writes ok, then town as a nested object under tag 2; a reply with only ok = 1 set
            /// encodes just tag 1.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                serialize.open (stream);
                if (has_field.has_field ((int)0)) {
                    serialize.write_integer (ok, 1/*ok*/);
                }
                if (has_field.has_field ((int)1)) {
                    serialize.write_obj (town, 2/*town*/);
                }
                return serialize.close ();
            }

            /// <summary>
            /// Nests the town's own ToString after the town: label, so the result reads like
            /// {ok:1;town:{…};} when the town prints in the same brace style.
            /// </summary>
            public override string ToString () {
                string str = "{";
                if (has_field.has_field ((int)0)) {
                   str = str + "ok:" + ok.ToString () + ";";
                }
                if (has_field.has_field ((int)1)) {
                   str = str + "town:" + town.ToString () + ";";
                }
                str = str + "}";
                return str;
            }
        }

    }

}
