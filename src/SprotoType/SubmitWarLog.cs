/*
 * Carries one request with fourteen fields: integers, strings and nested fight and audit objects,
 * numbered as wire tags 1 to 14. Every setter sets presence bit tag minus one. decode routes each
 * tag read from the buffer into the matching setter, so decoding and manual assignment leave the
 * same presence state. encode walks bits 0 to 13 in order and writes each set field with its
 * type's writer; ToString lists the same set fields with labels. Presence alone decides what is
 * emitted, so an assigned zero, empty string or null still counts.
 */
using Sproto;

namespace SprotoType
{
    public class SubmitWarLog
    {
        public class request: SprotoTypeBase
        {
            /// <summary>
            /// Passed to both base constructors as the field-count argument.
            /// </summary>
            private static int max_field_count = 15;

            public request() : base(max_field_count) {}
            /// <summary>
            /// The base is built from the buffer first; decode then reads every tag it holds before
            /// the constructor returns.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {
                decode ();
            }

            private long _lid;
            public long lid {
                get {
                    return this._lid;
                }
                set {
                    // Bit 0 stands for wire tag 1; the same offset of one holds for every field in
                    // this class.
                    base.has_field.set_field(0, true);
                    this._lid = value;
                }
            }
            public bool HasLid {
                get{
                    return base.has_field.has_field(0);
                }
            }
            private long _opponent;
            public long opponent {
                get {
                    return this._opponent;
                }
                set {
                    base.has_field.set_field(1, true);
                    this._opponent = value;
                }
            }
            public bool HasOpponent {
                get{
                    return base.has_field.has_field(1);
                }
            }
            /// <summary>
            /// loot and def_loot share the fight.Loot type but sit under separate tags, 3 and 6, so
            /// the two are never confused on the wire.
            /// </summary>
            private fight.Loot _loot  = null;
            public fight.Loot loot {
                get {
                    return this._loot;
                }
                set {
                    base.has_field.set_field(2, true);
                    this._loot = value;
                }
            }
            public bool HasLoot {
                get{
                    return base.has_field.has_field(2);
                }
            }
            /// <summary>
            /// troops (tag 4) and def_troops (tag 7) are both fight.ExpendedTroops and are told
            /// apart only by tag.
            /// </summary>
            private fight.ExpendedTroops _troops  = null;
            public fight.ExpendedTroops troops {
                get {
                    return this._troops;
                }
                set {
                    base.has_field.set_field(3, true);
                    this._troops = value;
                }
            }
            public bool HasTroops {
                get{
                    return base.has_field.has_field(3);
                }
            }
            /// <summary>
            /// Tag 5, a nested fight.RuinedTown that is encoded and decoded as a single embedded
            /// object.
            /// </summary>
            private fight.RuinedTown _ruined_town  = null;
            public fight.RuinedTown ruined_town {
                get {
                    return this._ruined_town;
                }
                set {
                    base.has_field.set_field(4, true);
                    this._ruined_town = value;
                }
            }
            public bool HasRuined_town {
                get{
                    return base.has_field.has_field(4);
                }
            }
            private fight.Loot _def_loot  = null;
            public fight.Loot def_loot {
                get {
                    return this._def_loot;
                }
                set {
                    base.has_field.set_field(5, true);
                    this._def_loot = value;
                }
            }
            public bool HasDef_loot {
                get{
                    return base.has_field.has_field(5);
                }
            }
            private fight.ExpendedTroops _def_troops  = null;
            public fight.ExpendedTroops def_troops {
                get {
                    return this._def_troops;
                }
                set {
                    base.has_field.set_field(6, true);
                    this._def_troops = value;
                }
            }
            public bool HasDef_troops {
                get{
                    return base.has_field.has_field(6);
                }
            }
            private long _mode;
            public long mode {
                get {
                    return this._mode;
                }
                set {
                    base.has_field.set_field(7, true);
                    this._mode = value;
                }
            }
            public bool HasMode {
                get{
                    return base.has_field.has_field(7);
                }
            }
            private long _replay_version;
            public long replay_version {
                get {
                    return this._replay_version;
                }
                set {
                    base.has_field.set_field(8, true);
                    this._replay_version = value;
                }
            }
            public bool HasReplay_version {
                get{
                    return base.has_field.has_field(8);
                }
            }
            /// <summary>
            /// Tag 10 is a string, read with read_string and written with write_string, unlike its
            /// integer neighbour at tag 9.
            /// </summary>
            private string _replay_id;
            public string replay_id {
                get {
                    return this._replay_id;
                }
                set {
                    base.has_field.set_field(9, true);
                    this._replay_id = value;
                }
            }
            public bool HasReplay_id {
                get{
                    return base.has_field.has_field(9);
                }
            }
            /// <summary>
            /// Tag 11 holds a nested audit.SecRoundEndFlow object.
            /// </summary>
            private audit.SecRoundEndFlow _sec_round_end_flow  = null;
            public audit.SecRoundEndFlow sec_round_end_flow {
                get {
                    return this._sec_round_end_flow;
                }
                set {
                    base.has_field.set_field(10, true);
                    this._sec_round_end_flow = value;
                }
            }
            public bool HasSec_round_end_flow {
                get{
                    return base.has_field.has_field(10);
                }
            }
            private long _op_id;
            public long op_id {
                get {
                    return this._op_id;
                }
                set {
                    base.has_field.set_field(11, true);
                    this._op_id = value;
                }
            }
            public bool HasOp_id {
                get{
                    return base.has_field.has_field(11);
                }
            }
            private long _def_level;
            public long def_level {
                get {
                    return this._def_level;
                }
                set {
                    base.has_field.set_field(12, true);
                    this._def_level = value;
                }
            }
            public bool HasDef_level {
                get{
                    return base.has_field.has_field(12);
                }
            }
            /// <summary>
            /// Tag 14, the highest tag here; its presence bit is 13.
            /// </summary>
            private string _def_name;
            public string def_name {
                get {
                    return this._def_name;
                }
                set {
                    base.has_field.set_field(13, true);
                    this._def_name = value;
                }
            }
            public bool HasDef_name {
                get{
                    return base.has_field.has_field(13);
                }
            }


            protected override void decode ()
            {
                int tag = -1;
                // read_tag returns -1 once the buffer is used up, so the loop fills only the tags
                // actually present and leaves the rest clear.
                while (-1 != (tag = this.deserialize.read_tag ())) {
                    switch (tag) {
                    case 1:
                        this.lid = this.deserialize.read_integer ();
                        break;
                    case 2:
                        this.opponent = this.deserialize.read_integer ();
                        break;
                    // Object fields are rebuilt by read_obj with the concrete type given, so each
                    // tag must keep the type the encoder used for it.
                    case 3:
                        this.loot = this.deserialize.read_obj<fight.Loot> ();
                        break;
                    case 4:
                        this.troops = this.deserialize.read_obj<fight.ExpendedTroops> ();
                        break;
                    case 5:
                        this.ruined_town = this.deserialize.read_obj<fight.RuinedTown> ();
                        break;
                    case 6:
                        this.def_loot = this.deserialize.read_obj<fight.Loot> ();
                        break;
                    case 7:
                        this.def_troops = this.deserialize.read_obj<fight.ExpendedTroops> ();
                        break;
                    case 8:
                        this.mode = this.deserialize.read_integer ();
                        break;
                    case 9:
                        this.replay_version = this.deserialize.read_integer ();
                        break;
                    // Tags 10 and 14 are the only string fields; all other non-object tags are
                    // read as integers.
                    case 10:
                        this.replay_id = this.deserialize.read_string ();
                        break;
                    case 11:
                        this.sec_round_end_flow = this.deserialize.read_obj<audit.SecRoundEndFlow> ();
                        break;
                    case 12:
                        this.op_id = this.deserialize.read_integer ();
                        break;
                    case 13:
                        this.def_level = this.deserialize.read_integer ();
                        break;
                    case 14:
                        this.def_name = this.deserialize.read_string ();
                        break;
                    // Tags outside 1 to 14 have their data skipped, so payloads that carry extra
                    // fields still decode.
                    default:
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Writes set fields in tag order 1 to 14 and returns the int reported by
            /// serialize.close.
            /// </summary>
            public override int encode (SprotoStream stream)
            {
                this.serialize.open (stream);

                // Each check tests bit n and writes tag n plus one; with only lid and mode set,
                // just tags 1 and 8 are written.
                if (base.has_field.has_field(0)) {
                    this.serialize.write_integer (lid, 1);
                }
                if (base.has_field.has_field(1)) {
                    this.serialize.write_integer (opponent, 2);
                }
                if (base.has_field.has_field(2)) {
                    // Here write_obj infers the object type from the argument, whereas decode
                    // names the type explicitly.
                    this.serialize.write_obj (loot, 3);
                }
                if (base.has_field.has_field(3)) {
                    this.serialize.write_obj (troops, 4);
                }
                if (base.has_field.has_field(4)) {
                    this.serialize.write_obj (ruined_town, 5);
                }
                if (base.has_field.has_field(5)) {
                    this.serialize.write_obj (def_loot, 6);
                }
                if (base.has_field.has_field(6)) {
                    this.serialize.write_obj (def_troops, 7);
                }
                if (base.has_field.has_field(7)) {
                    this.serialize.write_integer (mode, 8);
                }
                if (base.has_field.has_field(8)) {
                    this.serialize.write_integer (replay_version, 9);
                }
                if (base.has_field.has_field(9)) {
                    this.serialize.write_string (replay_id, 10);
                }
                if (base.has_field.has_field(10)) {
                    this.serialize.write_obj (sec_round_end_flow, 11);
                }
                if (base.has_field.has_field(11)) {
                    this.serialize.write_integer (op_id, 12);
                }
                if (base.has_field.has_field(12)) {
                    this.serialize.write_integer (def_level, 13);
                }
                if (base.has_field.has_field(13)) {
                    this.serialize.write_string (def_name, 14);
                }

                // open and close bracket all the writes, so no field may be written after this
                // return.
                return this.serialize.close ();
            }
            public override string ToString ()
            {
                // Builds a label:value; list in tag order, for example {lid:4;mode:1;} when only
                // those two are set.
                string str = "{";
                if (base.has_field.has_field(0)) {
                    str += "lid:" + lid + ";";
                }
                if (base.has_field.has_field(1)) {
                    str += "opponent:" + opponent + ";";
                }
                if (base.has_field.has_field(2)) {
                    // Objects are concatenated through their own ToString; a null loot whose bit
                    // is set yields loot:; because C# concatenates null as empty text.
                    str += "loot:" + loot + ";";
                }
                if (base.has_field.has_field(3)) {
                    str += "troops:" + troops + ";";
                }
                if (base.has_field.has_field(4)) {
                    str += "ruined_town:" + ruined_town + ";";
                }
                if (base.has_field.has_field(5)) {
                    str += "def_loot:" + def_loot + ";";
                }
                if (base.has_field.has_field(6)) {
                    str += "def_troops:" + def_troops + ";";
                }
                if (base.has_field.has_field(7)) {
                    str += "mode:" + mode + ";";
                }
                if (base.has_field.has_field(8)) {
                    str += "replay_version:" + replay_version + ";";
                }
                if (base.has_field.has_field(9)) {
                    str += "replay_id:" + replay_id + ";";
                }
                if (base.has_field.has_field(10)) {
                    str += "sec_round_end_flow:" + sec_round_end_flow + ";";
                }
                if (base.has_field.has_field(11)) {
                    str += "op_id:" + op_id + ";";
                }
                if (base.has_field.has_field(12)) {
                    str += "def_level:" + def_level + ";";
                }
                if (base.has_field.has_field(13)) {
                    // def_name is the last entry before the closing brace.
                    str += "def_name:" + def_name + ";";
                }
                str += "}";
                return str;
            }
        
        }
    }
}
