/*
 * Holds one field, a list of guild.ChallengeRank under Sproto tag 1 and presence bit 0. encode
 * sends it only when flagged, and decode fills it through read_obj_list and skips other tags.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
    public class GuildChallengeRank
    {
        public class response : SprotoTypeBase
        {
            /// <summary>
            /// Two, one above its single field.
            /// </summary>
            static int max_field_count = 2;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private List<guild.ChallengeRank> _ranks;

            public  List<guild.ChallengeRank> ranks {
                get { return _ranks; }
                set {
                    has_field.set_field(0, true);
                    _ranks = value;
                }
            }
            public bool HasRanks { get  {return has_field.has_field(0); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*ranks*/:
                        // Replaces any previous list if tag 1 repeats.
                        ranks = deserialize.read_obj_list<guild.ChallengeRank>();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            public override int encode(SprotoStream stream) {
                this.serialize.open(stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_obj(ranks, 1 /*ranks*/);
                }
                // If ranks is unflagged, no field is written.
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    // Throws if ranks was set to null while flagged; an empty list just yields {}.
                    foreach(var i in ranks)
                    {
                        // Each rank appears through its own ToString followed by ;, with no field
                        // name.
                        debugString = debugString + i.ToString() + ";";
                    }
                }
                debugString = debugString + "}";
                return debugString;
            }
        }
    }
}
