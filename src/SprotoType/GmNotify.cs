/*
 * Holds six optional integer fields (gm_panel, sam, jim, herosam, guild_league, challenge_boss)
 * mapped to Sproto tags 1 through 6 and presence bits 0 through 5. Every setter flags its bit,
 * encode walks the bits in order and writes only flagged fields, and ToString prints the same
 * subset as name:value pairs. decode reads tags until -1, so any subset of fields can arrive. A
 * receiver tells an absent field from one set to 0 through the Has properties.
 */
using Sproto;

namespace SprotoType
{
    public class GmNotify
    {
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Seven, one above the six fields declared below.
            /// </summary>
            static int max_field_count = 7;
            public request() : base(max_field_count) { }
            public request(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private long _gm_panel;
            private long _sam;
            private long _jim;
            private long _herosam;
            private long _guild_league;
            private long _challenge_boss;

            public long gm_panel {
                get { return _gm_panel; }
                set {
                    // The bit index is one less than the wire tag used in encode and decode; keep
                    // both in step when adding a field.
                    has_field.set_field(0, true);
                    _gm_panel = value;
                }
            }
            public bool HasGm_panel { get  {return has_field.has_field(0); }}
            public long sam {
                get { return _sam; }
                set {
                    has_field.set_field(1, true);
                    _sam = value;
                }
            }
            public bool HasSam { get  {return has_field.has_field(1); }}
            public long jim {
                get { return _jim; }
                set {
                    has_field.set_field(2, true);
                    _jim = value;
                }
            }
            public bool HasJim { get  {return has_field.has_field(2); }}
            public long herosam {
                get { return _herosam; }
                set {
                    has_field.set_field(3, true);
                    // Bit 3 pairs with tag 4.
                    _herosam = value;
                }
            }
            public bool HasHerosam { get  {return has_field.has_field(3); }}
            public long guild_league {
                get { return _guild_league; }
                set {
                    has_field.set_field(4, true);
                    _guild_league = value;
                }
            }
            public bool HasGuild_league { get  {return has_field.has_field(4); }}
            public long challenge_boss {
                get { return _challenge_boss; }
                set {
                    has_field.set_field(5, true);
                    // The last field, bit 5, pairs with tag 6.
                    _challenge_boss = value;
                }
            }
            /// <summary>
            /// The Has properties read the same bits that the setters write.
            /// </summary>
            public bool HasChallenge_boss { get  {return has_field.has_field(5); }}

            /// <summary>
            /// Fields can arrive in any order and any subset; only the tags present reach the
            /// setters, leaving the rest unflagged.
            /// </summary>
            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*gm_panel*/:
                        gm_panel = deserialize.read_integer();
                        break;
                    case 2 /*sam*/:
                        sam = deserialize.read_integer();
                        break;
                    case 3 /*jim*/:
                        jim = deserialize.read_integer();
                        break;
                    case 4 /*herosam*/:
                        herosam = deserialize.read_integer();
                        break;
                    case 5 /*guild_league*/:
                        guild_league = deserialize.read_integer();
                        break;
                    case 6 /*challenge_boss*/:
                        challenge_boss = deserialize.read_integer();
                        break;
                    default:
                        // Tags 7 and above are discarded after their data is consumed.
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Output follows the order of the bit checks, so tags are written in ascending order.
            /// </summary>
            public override int encode(SprotoStream stream) {
                this.serialize.open(stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_integer(gm_panel, 1 /*gm_panel*/);
                }
                if (has_field.has_field(1)) {
                    this.serialize.write_integer(sam, 2 /*sam*/);
                }
                if (has_field.has_field(2)) {
                    this.serialize.write_integer(jim, 3 /*jim*/);
                }
                if (has_field.has_field(3)) {
                    this.serialize.write_integer(herosam, 4 /*herosam*/);
                }
                if (has_field.has_field(4)) {
                    this.serialize.write_integer(guild_league, 5 /*guild_league*/);
                }
                if (has_field.has_field(5)) {
                    // For example, setting only gm_panel = 1 and challenge_boss = 2 writes tags 1
                    // and 6 and nothing between.
                    this.serialize.write_integer(challenge_boss, 6 /*challenge_boss*/);
                }
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                // Uses the same bit tests as encode, so the text reflects exactly what would be
                // sent.
                if (has_field.has_field(0)) {
                    debugString = debugString + "gm_panel:" + this.gm_panel + ";";
                }
                if (has_field.has_field(1)) {
                    debugString = debugString + "sam:" + this.sam + ";";
                }
                if (has_field.has_field(2)) {
                    debugString = debugString + "jim:" + this.jim + ";";
                }
                if (has_field.has_field(3)) {
                    debugString = debugString + "herosam:" + this.herosam + ";";
                }
                if (has_field.has_field(4)) {
                    debugString = debugString + "guild_league:" + this.guild_league + ";";
                }
                if (has_field.has_field(5)) {
                    debugString = debugString + "challenge_boss:" + this.challenge_boss + ";";
                }
                // Example: sam = 0 set alone yields {sam:0;}, while nothing set yields {}.
                debugString = debugString + "}";
                return debugString;
            }
        }
    }
}
