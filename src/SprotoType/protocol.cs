/*
 * Defines request messages for a set of game actions, plus response messages for the two
 * town-visit actions. Every message derives from Sproto.SprotoTypeBase and sits inside an outer
 * class named for the action. Each message keeps its values in private fields behind properties.
 * Their setters also set a bit in the inherited has_field, so whether a value was sent is tracked
 * apart from the value itself. Building a message from a byte array runs decode, which reads tags
 * until read_tag returns -1 and routes each known tag through its setter. encode opens the
 * inherited serializer on a stream, writes only the fields whose bit is set under their wire tag,
 * and returns close()'s result.
 */
namespace SprotoType
{
    /// <summary>
    /// Holds only the nested request type, so callers write UpdateTraining.request.
    /// </summary>
    public class UpdateTraining
    {
        /// <summary>
        /// Empty constructor; an instance of the outer class carries no state of its own.
        /// </summary>
        public UpdateTraining()
    {
    }
    
        /// <summary>
        /// Four fields travel under wire tags 1 to 4, and their presence is kept in has_field bits
        /// 0 to 3.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            /// <summary>
            /// Static, so all instances share it and hand it to the base constructor; its value is
            /// 5, one more than the four properties below.
            /// </summary>
            private static int max_field_count = 5;
            /// <summary>
            /// Builds an empty message: every Has* property reads false and every getter returns
            /// its default (0 or null) until a setter runs.
            /// </summary>
            public request() : base(max_field_count) {}
            /// <summary>
            /// The base receives the buffer before decode runs, so the inherited deserializer is
            /// ready; once construction returns, the Has* flags show which tags arrived.
            /// </summary>
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            protected override void decode () {
                // -1 is the value read_tag returns when no tags remain, which ends the loop below.
                int tagname = -1;
                // The loop runs once per tag in the buffer. With an empty field list it exits at
                // once and leaves every Has* false.
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    // Each case assigns through the property setter rather than the backing field,
                    // so tag 1 also sets presence bit 0. Dropping the setter would leave HasUbid
                    // false and make encode skip the value.
                    case 1 :
                        this.ubid = this.deserialize.read_integer ();
                        break;
                    case 2 :
                        this.start_ts = this.deserialize.read_integer ();
                        break;
                    case 3 :
                        // Replaces the whole list. If tag 3 appeared twice, the later list would
                        // win, because the setter simply overwrites.
                        this.troops = this.deserialize.read_obj_list<common.Troop> ();
                        break;
                    case 4 :
                        // Reads a nested common.Checksum object, as opposed to the list reader
                        // used for tag 3.
                        this.checksum = this.deserialize.read_obj<common.Checksum> ();
                        break;
                    // Tags with no case here, such as a tag 5, are handed to read_unknow_data, and
                    // the loop moves on to the next tag instead of stopping.
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Backing store; it stays 0 until the setter or decode assigns it.
            /// </summary>
            private long _ubid;
            public long ubid {
                get { 
                    return _ubid;
                }
                // The presence bit is set on every assignment, including an assignment of 0.
                // Setting ubid = 0 therefore still makes encode write tag 1.
                set {
                    has_field.set_field (0, true);
                    _ubid = value;
                }
            }
            /// <summary>
            /// The only way to tell an ubid that was never set from one set to 0, since the getter
            /// returns 0 in both cases.
            /// </summary>
            public bool HasUbid {
                get {
                    return has_field.has_field (0);
                }
            }
            /// <summary>
            /// Second field, which maps wire tag 2 to presence bit 1.
            /// </summary>
            private long _start_ts;
            public long start_ts {
                get { 
                    return _start_ts;
                }
                set {
                    has_field.set_field (1, true);
                    _start_ts = value;
                }
            }
            public bool HasStart_ts {
                get {
                    return has_field.has_field (1);
                }
            }
            /// <summary>
            /// The list reference is stored as given, without a copy. Changes made to the list
            /// after assignment show up in encode and ToString.
            /// </summary>
            private System.Collections.Generic.List<common.Troop> _troops;
            public System.Collections.Generic.List<common.Troop> troops {
                get { 
                    return _troops;
                }
                // Assigning null still sets bit 2, so HasTroops alone does not mean the list is
                // non-null.
                set {
                    has_field.set_field (2, true);
                    _troops = value;
                }
            }
            public bool HasTroops {
                get {
                    return has_field.has_field (2);
                }
            }
            /// <summary>
            /// Nested object carried under wire tag 4, with presence kept in bit 3.
            /// </summary>
            private common.Checksum _checksum;
            public common.Checksum checksum {
                get { 
                    return _checksum;
                }
                set {
                    has_field.set_field (3, true);
                    _checksum = value;
                }
            }
            public bool HasChecksum {
                get {
                    return has_field.has_field (3);
                }
            }
            /// <summary>
            /// The result depends on the setters having been used: a value stored any other way
            /// with its bit unset is left out of the output.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                // The serializer must be opened on the target stream before any write_* call and
                // closed after the last one.
                this.serialize.open (stream);
                // Each check follows the same bit-to-tag mapping as decode (bit 0 to tag 1), and
                // the writes go in ascending tag order.
                if (this.has_field.has_field (0)) {
                    this.serialize.write_integer (this.ubid, 1);
                    }
                if (this.has_field.has_field (1)) {
                    this.serialize.write_integer (this.start_ts, 2);
                    }
                if (this.has_field.has_field (2)) {
                    // The generic write_obj overload takes the troop list and writes it under tag
                    // 3.
                    this.serialize.write_obj<common.Troop> (this.troops, 3);
                    }
                if (this.has_field.has_field (3)) {
                    // The non-generic overload writes a single nested object, here under tag 4.
                    this.serialize.write_obj(this.checksum, 4);
                    }
                // encode's return value is exactly what close() reports.
                return this.serialize.close ();
            }
            /// <summary>
            /// Renders the fields that are present. For example, ubid 7 and start_ts 100 with
            /// nothing else set give "{ubid:7;start_ts:100;}".
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "ubid:" + ubid.ToString () + ";";
                    }
                if (this.has_field.has_field (1)) {
                    ret += "start_ts:" + start_ts.ToString () + ";";
                    }
                // List entries are appended without a "troops:" label, each followed by ';'. The
                // list must be non-null whenever bit 2 is set, because foreach dereferences it.
                if (this.has_field.has_field (2)) {
                    foreach (common.Troop i in this.troops) {
                        ret += i.ToString() + ";";
                        }
                    }
                // When bit 3 is set, checksum must be non-null, because its ToString is called
                // directly.
                if (this.has_field.has_field (3)) {
                    ret += "checksum:" + this.checksum.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
    /// <summary>
    /// Wrapper for the Upgrade.request message; it has no response type.
    /// </summary>
    public class Upgrade
    {
        public Upgrade()
    {
    }
    
        /// <summary>
        /// Three fields under tags 1 to 3 and bits 0 to 2; max_field_count is 4.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count = 4;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// Same read loop as the other requests. Tag 2 lands in working_bid, and its setter
            /// sets bit 1.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        this.ubid = this.deserialize.read_integer ();
                        break;
                    case 2 :
                        this.working_bid = this.deserialize.read_integer ();
                        break;
                    case 3 :
                        // The checksum arrives as a nested object under tag 3 here, not tag 4 as
                        // in UpdateTraining.request; each type keeps its own numbering.
                        this.checksum = this.deserialize.read_obj<common.Checksum> ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Unrelated to UpdateTraining.request.ubid apart from the shared name; each type keeps
            /// its own has_field.
            /// </summary>
            private long _ubid;
            public long ubid {
                get { 
                    return _ubid;
                }
                set {
                    has_field.set_field (0, true);
                    _ubid = value;
                }
            }
            public bool HasUbid {
                get {
                    return has_field.has_field (0);
                }
            }
            private long _working_bid;
            public long working_bid {
                get { 
                    return _working_bid;
                }
                // Assigning here is what lets encode include tag 2; a value placed in _working_bid
                // directly would stay invisible to it.
                set {
                    has_field.set_field (1, true);
                    _working_bid = value;
                }
            }
            public bool HasWorking_bid {
                get {
                    return has_field.has_field (1);
                }
            }
            private common.Checksum _checksum;
            public common.Checksum checksum {
                get { 
                    return _checksum;
                }
                set {
                    has_field.set_field (2, true);
                    _checksum = value;
                }
            }
            public bool HasChecksum {
                get {
                    return has_field.has_field (2);
                }
            }
            /// <summary>
            /// A request with no setters called writes no fields at all; open and close still run.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_integer (this.ubid, 1);
                    }
                if (this.has_field.has_field (1)) {
                    this.serialize.write_integer (this.working_bid, 2);
                    }
                // The checksum goes out under tag 3, matching case 3 in decode.
                if (this.has_field.has_field (2)) {
                    this.serialize.write_obj(this.checksum, 3);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// For example, ubid 3 and working_bid 9 give "{ubid:3;working_bid:9;}".
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "ubid:" + ubid.ToString () + ";";
                    }
                if (this.has_field.has_field (1)) {
                    ret += "working_bid:" + working_bid.ToString () + ";";
                    }
                if (this.has_field.has_field (2)) {
                    ret += "checksum:" + this.checksum.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
    /// <summary>
    /// Wrapper for UpgradeBuildingTech.request.
    /// </summary>
    public class UpgradeBuildingTech
    {
        public UpgradeBuildingTech()
    {
    }
    
        /// <summary>
        /// All three fields are integers, under tags 1 to 3, so encoding and decoding never touch
        /// nested objects.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count = 4;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// bid, working_bid and tech_type take tags 1, 2 and 3 and set bits 0, 1 and 2
            /// respectively.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        this.bid = this.deserialize.read_integer ();
                        break;
                    case 2 :
                        this.working_bid = this.deserialize.read_integer ();
                        break;
                    case 3 :
                        // Goes through the tech_type setter, which sets bit 2.
                        this.tech_type = this.deserialize.read_integer ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// This type uses bid where Upgrade.request uses ubid; the two are separate fields with
            /// separate tags.
            /// </summary>
            private long _bid;
            public long bid {
                get { 
                    return _bid;
                }
                set {
                    has_field.set_field (0, true);
                    _bid = value;
                }
            }
            public bool HasBid {
                get {
                    return has_field.has_field (0);
                }
            }
            private long _working_bid;
            public long working_bid {
                get { 
                    return _working_bid;
                }
                set {
                    has_field.set_field (1, true);
                    _working_bid = value;
                }
            }
            public bool HasWorking_bid {
                get {
                    return has_field.has_field (1);
                }
            }
            /// <summary>
            /// Third field, stored at bit 2 and written under tag 3.
            /// </summary>
            private long _tech_type;
            public long tech_type {
                get { 
                    return _tech_type;
                }
                set {
                    has_field.set_field (2, true);
                    _tech_type = value;
                }
            }
            public bool HasTech_type {
                get {
                    return has_field.has_field (2);
                }
            }
            /// <summary>
            /// Writes up to three integers, skipping any whose setter never ran.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_integer (this.bid, 1);
                    }
                if (this.has_field.has_field (1)) {
                    this.serialize.write_integer (this.working_bid, 2);
                    }
                if (this.has_field.has_field (2)) {
                    this.serialize.write_integer (this.tech_type, 3);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// Integer fields print through long.ToString(), so a negative tech_type shows its
            /// minus sign.
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "bid:" + bid.ToString () + ";";
                    }
                if (this.has_field.has_field (1)) {
                    ret += "working_bid:" + working_bid.ToString () + ";";
                    }
                if (this.has_field.has_field (2)) {
                    ret += "tech_type:" + tech_type.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
    /// <summary>
    /// Wrapper for UpgradeHeroStar.request.
    /// </summary>
    public class UpgradeHeroStar
    {
        public UpgradeHeroStar()
    {
    }
    
        /// <summary>
        /// Two integer fields under tags 1 and 2; max_field_count is 3.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count = 3;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// hero_type takes tag 1 and bit 0; count takes tag 2 and bit 1.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        this.hero_type = this.deserialize.read_integer ();
                        break;
                    case 2 :
                        // count is an ordinary message field that came from the wire, not the size
                        // of a collection.
                        this.count = this.deserialize.read_integer ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            private long _hero_type;
            public long hero_type {
                get { 
                    return _hero_type;
                }
                set {
                    has_field.set_field (0, true);
                    _hero_type = value;
                }
            }
            public bool HasHero_type {
                get {
                    return has_field.has_field (0);
                }
            }
            /// <summary>
            /// Holds the value sent under tag 2; HasCount tells an unset value apart from an
            /// explicit 0.
            /// </summary>
            private long _count;
            public long count {
                get { 
                    return _count;
                }
                set {
                    has_field.set_field (1, true);
                    _count = value;
                }
            }
            public bool HasCount {
                get {
                    return has_field.has_field (1);
                }
            }
            /// <summary>
            /// The two writes keep ascending tag order, matching the cases in decode.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_integer (this.hero_type, 1);
                    }
                if (this.has_field.has_field (1)) {
                    this.serialize.write_integer (this.count, 2);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// For example, hero_type 4 and count 2 give "{hero_type:4;count:2;}".
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "hero_type:" + hero_type.ToString () + ";";
                    }
                if (this.has_field.has_field (1)) {
                    ret += "count:" + count.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
    /// <summary>
    /// Wrapper for UpgradeMagicBean.request.
    /// </summary>
    public class UpgradeMagicBean
    {
        public UpgradeMagicBean()
    {
    }
    
        /// <summary>
        /// A single integer field; max_field_count is 2.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count = 2;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// Only tag 1 has a case, so every other tag in the buffer is skipped by the default
            /// branch.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        this.ubid = this.deserialize.read_integer ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Defaults to 0 until tag 1 is decoded or the setter is called.
            /// </summary>
            private long _ubid;
            public long ubid {
                get { 
                    return _ubid;
                }
                set {
                    has_field.set_field (0, true);
                    _ubid = value;
                }
            }
            public bool HasUbid {
                get {
                    return has_field.has_field (0);
                }
            }
            /// <summary>
            /// With ubid unset, the output holds no fields, yet open and close still run, so the
            /// caller gets close()'s result for an empty message.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_integer (this.ubid, 1);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// An empty request renders as "{}".
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "ubid:" + ubid.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
    /// <summary>
    /// Wrapper for UpgradeSkill.request.
    /// </summary>
    public class UpgradeSkill
    {
        public UpgradeSkill()
    {
    }
    
        /// <summary>
        /// Fields are hero_type, skill and checksum under tags 1 to 3 and bits 0 to 2.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count = 4;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// Same loop shape as the other requests. The nested checksum is read only when tag 3
            /// appears.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        this.hero_type = this.deserialize.read_integer ();
                        break;
                    case 2 :
                        this.skill = this.deserialize.read_integer ();
                        break;
                    case 3 :
                        // When tag 3 is missing, _checksum stays null and HasChecksum stays false.
                        this.checksum = this.deserialize.read_obj<common.Checksum> ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            private long _hero_type;
            public long hero_type {
                get { 
                    return _hero_type;
                }
                set {
                    has_field.set_field (0, true);
                    _hero_type = value;
                }
            }
            public bool HasHero_type {
                get {
                    return has_field.has_field (0);
                }
            }
            /// <summary>
            /// Second field, set from tag 2 and stored at bit 1.
            /// </summary>
            private long _skill;
            public long skill {
                get { 
                    return _skill;
                }
                set {
                    has_field.set_field (1, true);
                    _skill = value;
                }
            }
            public bool HasSkill {
                get {
                    return has_field.has_field (1);
                }
            }
            /// <summary>
            /// Nested object stored at bit 2.
            /// </summary>
            private common.Checksum _checksum;
            public common.Checksum checksum {
                get { 
                    return _checksum;
                }
                set {
                    has_field.set_field (2, true);
                    _checksum = value;
                }
            }
            public bool HasChecksum {
                get {
                    return has_field.has_field (2);
                }
            }
            /// <summary>
            /// Both integers go first and the nested checksum last, following tag order.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_integer (this.hero_type, 1);
                    }
                if (this.has_field.has_field (1)) {
                    this.serialize.write_integer (this.skill, 2);
                    }
                if (this.has_field.has_field (2)) {
                    this.serialize.write_obj(this.checksum, 3);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// checksum.ToString() is reached only when bit 2 is set, which requires a non-null
            /// checksum at that point.
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "hero_type:" + hero_type.ToString () + ";";
                    }
                if (this.has_field.has_field (1)) {
                    ret += "skill:" + skill.ToString () + ";";
                    }
                if (this.has_field.has_field (2)) {
                    ret += "checksum:" + this.checksum.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
    /// <summary>
    /// Wrapper for UpgradeVip.request.
    /// </summary>
    public class UpgradeVip
    {
        public UpgradeVip()
    {
    }
    
        /// <summary>
        /// The wire tags here are 2 and 3, not 1 and 2, while the presence bits still start at 0. A
        /// tag 1 in the buffer has no case and is skipped.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count = 3;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// The mapping is offset: tag 2 sets bit 0 and tag 3 sets bit 1. Renumbering either
            /// side alone would split decode and encode.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    // For example, a buffer with tags 2 and 3 leaves HasChecksum and
                    // HasUpgrade_type both true, at bits 0 and 1.
                    case 2 :
                        this.checksum = this.deserialize.read_obj<common.Checksum> ();
                        break;
                    // upgrade_type is read from tag 3 and stored at bit 1.
                    case 3 :
                        this.upgrade_type = this.deserialize.read_integer ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            private common.Checksum _checksum;
            public common.Checksum checksum {
                get { 
                    return _checksum;
                }
                // Bit 0 here belongs to checksum, even though checksum travels under tag 2.
                set {
                    has_field.set_field (0, true);
                    _checksum = value;
                }
            }
            public bool HasChecksum {
                get {
                    return has_field.has_field (0);
                }
            }
            private long _upgrade_type;
            public long upgrade_type {
                get { 
                    return _upgrade_type;
                }
                // Sets bit 1, which encode maps back to tag 3.
                set {
                    has_field.set_field (1, true);
                    _upgrade_type = value;
                }
            }
            public bool HasUpgrade_type {
                get {
                    return has_field.has_field (1);
                }
            }
            /// <summary>
            /// Bit 0 is written under tag 2 and bit 1 under tag 3. No tag 1 is ever emitted, so a
            /// decoded-then-re-encoded message drops any skipped tag 1 data.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_obj(this.checksum, 2);
                    }
                if (this.has_field.has_field (1)) {
                    this.serialize.write_integer (this.upgrade_type, 3);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// Prints checksum before upgrade_type, following bit order.
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "checksum:" + this.checksum.ToString () + ";";
                    }
                if (this.has_field.has_field (1)) {
                    ret += "upgrade_type:" + upgrade_type.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
    /// <summary>
    /// Wrapper for UseBuildingTech.request.
    /// </summary>
    public class UseBuildingTech
    {
        public UseBuildingTech()
    {
    }
    
        /// <summary>
        /// Two integers, bid and tech_type, under tags 1 and 2.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count = 3;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// Compared with UpgradeBuildingTech.request, this type has no working_bid, so
            /// tech_type moves to tag 2 and bit 1.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        this.bid = this.deserialize.read_integer ();
                        break;
                    case 2 :
                        this.tech_type = this.deserialize.read_integer ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Set from tag 1 and stored at bit 0.
            /// </summary>
            private long _bid;
            public long bid {
                get { 
                    return _bid;
                }
                set {
                    has_field.set_field (0, true);
                    _bid = value;
                }
            }
            public bool HasBid {
                get {
                    return has_field.has_field (0);
                }
            }
            /// <summary>
            /// Stored at bit 1 here, whereas UpgradeBuildingTech.request stores its tech_type at
            /// bit 2.
            /// </summary>
            private long _tech_type;
            public long tech_type {
                get { 
                    return _tech_type;
                }
                set {
                    has_field.set_field (1, true);
                    _tech_type = value;
                }
            }
            public bool HasTech_type {
                get {
                    return has_field.has_field (1);
                }
            }
            /// <summary>
            /// Writes bid under tag 1 and tech_type under tag 2, each only if its setter ran.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_integer (this.bid, 1);
                    }
                if (this.has_field.has_field (1)) {
                    this.serialize.write_integer (this.tech_type, 2);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// For example, bid 12 with tech_type unset gives "{bid:12;}".
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "bid:" + bid.ToString () + ";";
                    }
                if (this.has_field.has_field (1)) {
                    ret += "tech_type:" + tech_type.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
    /// <summary>
    /// Wrapper for UseItem.request.
    /// </summary>
    public class UseItem
    {
        public UseItem()
    {
    }
    
        /// <summary>
        /// A list of common.Item under tag 1 and a checksum under tag 2.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count = 3;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// The item list is read whole through read_obj_list.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        // Assigning through the setter sets bit 0 even when the decoded list is
                        // empty.
                        this.items = this.deserialize.read_obj_list<common.Item> ();
                        break;
                    case 2 :
                        this.checksum = this.deserialize.read_obj<common.Checksum> ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// The caller's list reference is kept as is, so changes made after assignment affect
            /// later encodes.
            /// </summary>
            private System.Collections.Generic.List<common.Item> _items;
            public System.Collections.Generic.List<common.Item> items {
                get { 
                    return _items;
                }
                set {
                    has_field.set_field (0, true);
                    _items = value;
                }
            }
            public bool HasItems {
                get {
                    return has_field.has_field (0);
                }
            }
            private common.Checksum _checksum;
            public common.Checksum checksum {
                get { 
                    return _checksum;
                }
                set {
                    has_field.set_field (1, true);
                    _checksum = value;
                }
            }
            public bool HasChecksum {
                get {
                    return has_field.has_field (1);
                }
            }
            /// <summary>
            /// Writes the list first and the checksum second, following tag order.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    // The generic overload writes the list of common.Item under tag 1.
                    this.serialize.write_obj<common.Item> (this.items, 1);
                    }
                if (this.has_field.has_field (1)) {
                    this.serialize.write_obj(this.checksum, 2);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// Items print unlabeled, each followed by ';'. For example, two items A and B plus a
            /// checksum give "{A;B;checksum:...;}".
            /// </summary>
            public override string ToString () {
                string ret = "{";
                // items must be non-null whenever bit 0 is set, because foreach dereferences it.
                if (this.has_field.has_field (0)) {
                    foreach (common.Item i in this.items) {
                        ret += i.ToString() + ";";
                        }
                    }
                if (this.has_field.has_field (1)) {
                    ret += "checksum:" + this.checksum.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
    /// <summary>
    /// Wrapper for UseLayout.request.
    /// </summary>
    public class UseLayout
    {
        public UseLayout()
    {
    }
    
        /// <summary>
        /// A single field, layout_id, under tag 1; max_field_count is 2.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count = 2;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// Any tag other than 1 is skipped, so only layout_id can be set by decoding.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        this.layout_id = this.deserialize.read_integer ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Defaults to 0; HasLayout_id separates an unset value from 0.
            /// </summary>
            private long _layout_id;
            public long layout_id {
                get { 
                    return _layout_id;
                }
                set {
                    has_field.set_field (0, true);
                    _layout_id = value;
                }
            }
            public bool HasLayout_id {
                get {
                    return has_field.has_field (0);
                }
            }
            /// <summary>
            /// Writes tag 1 only when layout_id has been assigned.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_integer (this.layout_id, 1);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// Gives "{}" or "{layout_id:N;}".
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "layout_id:" + layout_id.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
    /// <summary>
    /// Wrapper for UseTroopTech.request.
    /// </summary>
    public class UseTroopTech
    {
        public UseTroopTech()
    {
    }
    
        /// <summary>
        /// Two integers, troop_type and tech_type, under tags 1 and 2.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count = 3;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// troop_type sets bit 0 and tech_type sets bit 1 as they are read.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        this.troop_type = this.deserialize.read_integer ();
                        break;
                    case 2 :
                        this.tech_type = this.deserialize.read_integer ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Set from tag 1 and stored at bit 0.
            /// </summary>
            private long _troop_type;
            public long troop_type {
                get { 
                    return _troop_type;
                }
                set {
                    has_field.set_field (0, true);
                    _troop_type = value;
                }
            }
            public bool HasTroop_type {
                get {
                    return has_field.has_field (0);
                }
            }
            private long _tech_type;
            public long tech_type {
                get { 
                    return _tech_type;
                }
                set {
                    has_field.set_field (1, true);
                    _tech_type = value;
                }
            }
            public bool HasTech_type {
                get {
                    return has_field.has_field (1);
                }
            }
            /// <summary>
            /// Writes only the integers whose bits are set, in tag order.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_integer (this.troop_type, 1);
                    }
                if (this.has_field.has_field (1)) {
                    this.serialize.write_integer (this.tech_type, 2);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// For example, troop_type 2 and tech_type 5 give "{troop_type:2;tech_type:5;}".
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "troop_type:" + troop_type.ToString () + ";";
                    }
                if (this.has_field.has_field (1)) {
                    ret += "tech_type:" + tech_type.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
    /// <summary>
    /// Wrapper for VipChangeNofity.request; the name is used as spelled.
    /// </summary>
    public class VipChangeNofity
    {
        public VipChangeNofity()
    {
    }
    
        /// <summary>
        /// Two integers, vip_point and vip_end_ts, under tags 1 and 2.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count = 3;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// Reads up to two integers. Repeats of a tag overwrite the earlier value through the
            /// setter.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        this.vip_point = this.deserialize.read_integer ();
                        break;
                    case 2 :
                        this.vip_end_ts = this.deserialize.read_integer ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Set from tag 1 and stored at bit 0.
            /// </summary>
            private long _vip_point;
            public long vip_point {
                get { 
                    return _vip_point;
                }
                set {
                    has_field.set_field (0, true);
                    _vip_point = value;
                }
            }
            public bool HasVip_point {
                get {
                    return has_field.has_field (0);
                }
            }
            /// <summary>
            /// Set from tag 2 and stored at bit 1; the value is carried as a plain long.
            /// </summary>
            private long _vip_end_ts;
            public long vip_end_ts {
                get { 
                    return _vip_end_ts;
                }
                set {
                    has_field.set_field (1, true);
                    _vip_end_ts = value;
                }
            }
            public bool HasVip_end_ts {
                get {
                    return has_field.has_field (1);
                }
            }
            /// <summary>
            /// Writes whichever of vip_point and vip_end_ts have been assigned.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_integer (this.vip_point, 1);
                    }
                if (this.has_field.has_field (1)) {
                    this.serialize.write_integer (this.vip_end_ts, 2);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// For example, with only vip_end_ts set to 50 the output is "{vip_end_ts:50;}".
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "vip_point:" + vip_point.ToString () + ";";
                    }
                if (this.has_field.has_field (1)) {
                    ret += "vip_end_ts:" + vip_end_ts.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
    /// <summary>
    /// Unlike the types above, this action pairs its request with a response type.
    /// </summary>
    public class VisitRawTown
    {
        public VisitRawTown()
    {
    }
    
        /// <summary>
        /// Carries a single uid under tag 1.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count = 2;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// Only tag 1 has a case; anything else goes through read_unknow_data.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        this.uid = this.deserialize.read_integer ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Defaults to 0 until assigned; HasUid tells an unset value apart from 0.
            /// </summary>
            private long _uid;
            public long uid {
                get { 
                    return _uid;
                }
                set {
                    has_field.set_field (0, true);
                    _uid = value;
                }
            }
            public bool HasUid {
                get {
                    return has_field.has_field (0);
                }
            }
            /// <summary>
            /// Writes tag 1 only if uid was assigned.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_integer (this.uid, 1);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// Gives "{}" or "{uid:N;}".
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "uid:" + uid.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
        /// <summary>
        /// The reply type: a single nested town.SvrTown under tag 1.
        /// </summary>
        public class response : Sproto.SprotoTypeBase {
            private static int max_field_count = 2;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// The response decodes like the requests do, as soon as it is built from a byte array.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        // The nested object type is town.SvrTown, whereas VisitTown.response reads
                        // town.Town.
                        this.town = this.deserialize.read_obj<town.SvrTown> ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Null until tag 1 is decoded or the setter runs; HasTown reports which case holds.
            /// </summary>
            private town.SvrTown _town;
            public town.SvrTown town {
                get { 
                    return _town;
                }
                set {
                    has_field.set_field (0, true);
                    _town = value;
                }
            }
            public bool HasTown {
                get {
                    return has_field.has_field (0);
                }
            }
            /// <summary>
            /// The nested object goes out under tag 1 through the non-generic write_obj.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_obj(this.town, 1);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// The town must be non-null whenever bit 0 is set, since its ToString is called
            /// directly.
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    // The nested object's own ToString text is embedded between "town:" and ';'.
                    ret += "town:" + this.town.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
    /// <summary>
    /// Request and response pair that matches VisitRawTown in shape, but its response carries
    /// town.Town.
    /// </summary>
    public class VisitTown
    {
        public VisitTown()
    {
    }
    
        /// <summary>
        /// Same layout as VisitRawTown.request: a single uid under tag 1.
        /// </summary>
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count = 2;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// Reads tag 1 into uid and skips everything else.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        this.uid = this.deserialize.read_integer ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Stored at bit 0.
            /// </summary>
            private long _uid;
            public long uid {
                get { 
                    return _uid;
                }
                set {
                    has_field.set_field (0, true);
                    _uid = value;
                }
            }
            public bool HasUid {
                get {
                    return has_field.has_field (0);
                }
            }
            /// <summary>
            /// Writes uid under tag 1 when it has been set.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_integer (this.uid, 1);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// Renders the uid when present, giving "{}" otherwise.
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "uid:" + uid.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
        /// <summary>
        /// Reply carrying a single town.Town under tag 1.
        /// </summary>
        public class response : Sproto.SprotoTypeBase {
            private static int max_field_count = 2;
            public response() : base(max_field_count) {}
            /// <summary>
            /// The buffer goes to the base before decode, as with every other type here.
            /// </summary>
            public response(byte[] buffer) : base(max_field_count, buffer) {
                this.decode ();
            }
            /// <summary>
            /// Fills town only when tag 1 is present; otherwise the property stays null.
            /// </summary>
            protected override void decode () {
                int tagname = -1;
                while ((tagname = this.deserialize.read_tag ()) != -1) {
                    switch (tagname) {
                    case 1 :
                        // Reads a town.Town; a response holding a town.SvrTown belongs to
                        // VisitRawTown instead.
                        this.town = this.deserialize.read_obj<town.Town> ();
                        break;
                    default :
                        this.deserialize.read_unknow_data ();
                        break;
                    }
                }
            }
            /// <summary>
            /// Presence is kept at bit 0; a null assigned through the setter still sets the bit.
            /// </summary>
            private town.Town _town;
            public town.Town town {
                get { 
                    return _town;
                }
                set {
                    has_field.set_field (0, true);
                    _town = value;
                }
            }
            public bool HasTown {
                get {
                    return has_field.has_field (0);
                }
            }
            /// <summary>
            /// Writes the nested town.Town under tag 1.
            /// </summary>
            public override int encode (Sproto.SprotoStream stream) {
                this.serialize.open (stream);
                if (this.has_field.has_field (0)) {
                    this.serialize.write_obj(this.town, 1);
                    }
                return this.serialize.close ();
            }
            /// <summary>
            /// The town must be non-null when HasTown is true, since its ToString is called without
            /// a null check.
            /// </summary>
            public override string ToString () {
                string ret = "{";
                if (this.has_field.has_field (0)) {
                    ret += "town:" + this.town.ToString () + ";";
                    }
                ret += "}";
                return ret;
            }
        }
    }
}
