/*
 * Defines the fight message types: an outer fight class with no fields, and nested classes that
 * each map numbered wire tags to typed properties for Sproto encoding and decoding. Every property
 * setter marks a presence bit in has_field before it stores the value. encode, ToString and the
 * Has properties read only those bits, so a field counts as present exactly when it has been
 * assigned, whether by a caller or by decode. Decoding runs from the buffer constructor: it pulls
 * tags from deserialize until read_tag gives -1 and assigns each value through the same setters.
 * Several types nest others: WarLog holds Fighter, LootLog and CombatUnit values, RuinedTown holds
 * three building and room lists, and ExpendedTroops holds HeroHp and CombatUnit lists.
 */
namespace SprotoType
{
    using System.Collections.Generic;

    /// <summary>
    /// Outer type with no properties of its own. Its nested classes, reached as fight.BossRule,
    /// fight.WarLog and so on, are the types that carry fields, and they refer to one another
    /// through the fully qualified global::SprotoType.fight path.
    /// </summary>
    public class fight : Sproto.SprotoTypeBase
    {

        /// <summary>
        /// Zero because this type declares no properties. It is static, shared by every fight
        /// instance, and passed to the base by both constructors.
        /// </summary>
        private static int max_field_count = 0;

        /// <summary>
        /// Creates an instance with nothing decoded; since there are no properties, it encodes the
        /// same as a decoded one.
        /// </summary>
        public fight() : base(max_field_count)
        {
        }

        /// <summary>
        /// The base constructor gets the buffer first and decode runs only afterwards, because
        /// decode reads through this.deserialize rather than from the buffer argument.
        /// </summary>
        public fight(byte[] buffer) : base(max_field_count, buffer)
        {
            this.decode();
        }

        protected override void decode()
        {
            // Starts at -1 only as a placeholder; the loop condition assigns the real tag before
            // anything reads it.
            int tag = -1;
            // read_tag giving -1 is the only way out of the loop, so decode consumes tags until
            // the deserializer reports none left.
            while ((tag = this.deserialize.read_tag()) != -1)
            {
                switch(tag) {
                // With no case labels, every tag read for this type lands here, so whatever the
                // buffer holds, no state on this object changes.
                default:
                    this.deserialize.read_unknow_data();
                    break;
                }
            }
        }

        public override int encode(Sproto.SprotoStream stream)
        {
            // Opens the serializer on the stream and closes it at once with no writes in between;
            // the value returned is whatever close reports for a struct with no fields.
            this.serialize.open(stream);
            return this.serialize.close();
        }

        public override string ToString()
        {
            // Always produces the two-character string "{}", since there are no fields to append
            // between the braces.
            string ret = "{";
            ret += "}";
            return ret;
        }

        /// <summary>
        /// Groups two lists, troop rules under wire tag 1 and anchor rules under wire tag 2. Both
        /// element types are sibling nested classes of fight, BossTroopRule and
        /// BossTroopAnchorRule.
        /// </summary>
        public class BossRule : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static and shared by all BossRule instances; both constructors pass it to the base.
            /// The presence indexes used in this class are 0 and 1.
            /// </summary>
            private static int max_field_count = 3;

            /// <summary>
            /// Leaves both lists null with no presence bit set by this class; a caller assigns
            /// troops or anchors before encoding.
            /// </summary>
            public BossRule() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode fills the two lists from it
            /// through their setters.
            /// </summary>
            public BossRule(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// Backing list for wire tag 1; it stays null until a caller or decode assigns it.
            /// </summary>
            private List<global::SprotoType.fight.BossTroopRule> _troops;

            public List<global::SprotoType.fight.BossTroopRule> troops
            {
                get
                {
                    return this._troops;
                }
                set
                {
                    // The presence bit is set before the store and whatever the value, so
                    // assigning null or an empty list still counts as present. No code in these
                    // types ever clears a presence bit.
                    this.has_field.set_field(0, true);
                    this._troops = value;
                }
            }

            /// <summary>
            /// True once troops has been assigned by a caller or by decode, even when the list is
            /// empty.
            /// </summary>
            public bool HasTroops
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// Backing list for wire tag 2, null until assigned.
            /// </summary>
            private List<global::SprotoType.fight.BossTroopAnchorRule> _anchors;

            public List<global::SprotoType.fight.BossTroopAnchorRule> anchors
            {
                get
                {
                    return this._anchors;
                }
                set
                {
                    // Index 1 pairs with wire tag 2. In this class the presence index is always
                    // one less than the tag.
                    this.has_field.set_field(1, true);
                    this._anchors = value;
                }
            }

            public bool HasAnchors
            {
                get
                {
                    // Reads the same bit that the anchors setter marks, so a decoded buffer that
                    // held tag 2 reports true here.
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Fills properties in whatever order the tags arrive. Because each case assigns
            /// through a setter, decode also sets the matching presence bit for every known tag it
            /// reads.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                // Loops until read_tag signals the end with -1; each pass handles exactly one tag.
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        // read_obj_list builds the whole list of BossTroopRule elements for tag 1.
                        // If tag 1 appears twice, the second list replaces the first instead of
                        // being appended to it.
                        this.troops = this.deserialize.read_obj_list<global::SprotoType.fight.BossTroopRule>();
                        break;
                    case 2:
                        // Same pattern for tag 2 with BossTroopAnchorRule as the element type.
                        this.anchors = this.deserialize.read_obj_list<global::SprotoType.fight.BossTroopAnchorRule>();
                        break;
                    default:
                        // Tags other than 1 and 2 go to read_unknow_data and set no property or
                        // presence bit.
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes only the fields whose presence bits are set, in ascending tag order (1 then
            /// 2), between open and close on this instance's serializer, and returns the value from
            /// close. A freshly built BossRule with nothing assigned writes no fields at all.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    // The check uses presence index 0 but writes tag 1; this pairing has to stay
                    // in step with decode's case 1, or a round trip would put the list under the
                    // wrong property.
                    this.serialize.write_obj<global::SprotoType.fight.BossTroopRule>(this.troops, 1);
                }
                if (this.has_field.has_field(1))
                {
                    // Index 1 goes out as tag 2, matching decode's case 2.
                    this.serialize.write_obj<global::SprotoType.fight.BossTroopAnchorRule>(this.anchors, 2);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// List elements are appended through their own ToString with no field label, each
            /// followed by ';'. For example, one troop rule with start_ts 5 and no anchors gives
            /// {{start_ts:5;};}. A field whose bit is set needs a non-null list here, because
            /// foreach runs over it directly.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    foreach (var obj in this.troops) {
                        ret += obj.ToString() + ";";
                    }
                }
                if (this.has_field.has_field(1))
                {
                    // Unlike the troops loop, this foreach has no braces, so only the single
                    // append line that follows belongs to it.
                    foreach (var obj in this.anchors) 
                        ret += obj.ToString() + ";";
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Holds two integers, start_ts under tag 1 and anchor_id under tag 2, and serves as the
        /// element type of BossRule.anchors.
        /// </summary>
        public class BossTroopAnchorRule : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by every instance and passed to the base by both constructors; this
            /// class uses presence indexes 0 and 1.
            /// </summary>
            private static int max_field_count = 3;

            public BossTroopAnchorRule() : base(max_field_count)
            {
            }

            /// <summary>
            /// The base receives the buffer before decode reads the two integer tags from it.
            /// </summary>
            public BossTroopAnchorRule(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// Backing value for tag 1; while unassigned it holds the long default of 0, but encode
            /// and ToString skip it.
            /// </summary>
            private long _start_ts;

            public long start_ts
            {
                get
                {
                    return this._start_ts;
                }
                set
                {
                    // Setting 0 still marks the field present, so encode writes tag 1 with value 0
                    // rather than leaving it out.
                    this.has_field.set_field(0, true);
                    this._start_ts = value;
                }
            }

            public bool HasStart_ts
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// Backing value for tag 2, presence index 1.
            /// </summary>
            private long _anchor_id;

            public long anchor_id
            {
                get
                {
                    return this._anchor_id;
                }
                set
                {
                    // Marks presence index 1, which encode pairs with wire tag 2.
                    this.has_field.set_field(1, true);
                    this._anchor_id = value;
                }
            }

            public bool HasAnchor_id
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Both known tags are integers read with read_integer straight into long properties; a
            /// tag that appears twice leaves the later value in place.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.start_ts = this.deserialize.read_integer();
                        break;
                    case 2:
                        this.anchor_id = this.deserialize.read_integer();
                        break;
                    default:
                        // Any tag beyond 2 goes to read_unknow_data and changes neither property.
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes in ascending tag order. With only start_ts = 100 assigned, just tag 1 is
            /// written; anchor_id stays out because its presence bit is clear, even though its
            /// backing value is 0.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.start_ts, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.anchor_id, 2);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// With start_ts = 100 and anchor_id = 7 the result is {start_ts:100;anchor_id:7;}. A
            /// field that was never set is left out entirely rather than shown as 0.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret += "start_ts:" + this.start_ts + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret += "anchor_id:" + this.anchor_id + ";";
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Holds four integers under tags 1 to 4 (start_ts, troop_type, troop_amount, interval) and
        /// serves as the element type of BossRule.troops.
        /// </summary>
        public class BossTroopRule : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and handed to the base by both constructors; the
            /// presence indexes used below run from 0 to 3.
            /// </summary>
            private static int max_field_count = 5;

            public BossTroopRule() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode assigns the four integer
            /// properties through their setters.
            /// </summary>
            public BossTroopRule(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// Tag 1 value, presence index 0.
            /// </summary>
            private long _start_ts;

            public long start_ts
            {
                get
                {
                    return this._start_ts;
                }
                set
                {
                    // Marks bit 0 even for a zero value, so an explicitly set 0 is still encoded.
                    this.has_field.set_field(0, true);
                    this._start_ts = value;
                }
            }

            public bool HasStart_ts
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// Tag 2 value, presence index 1.
            /// </summary>
            private long _troop_type;

            public long troop_type
            {
                get
                {
                    return this._troop_type;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._troop_type = value;
                }
            }

            public bool HasTroop_type
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Tag 3 value, presence index 2.
            /// </summary>
            private long _troop_amount;

            public long troop_amount
            {
                get
                {
                    return this._troop_amount;
                }
                set
                {
                    // Bit 2 is what encode checks before writing tag 3.
                    this.has_field.set_field(2, true);
                    this._troop_amount = value;
                }
            }

            public bool HasTroop_amount
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }

            /// <summary>
            /// Tag 4 value, presence index 3.
            /// </summary>
            private long _interval;

            public long interval
            {
                get
                {
                    return this._interval;
                }
                set
                {
                    // Bit 3 is the highest index this class marks.
                    this.has_field.set_field(3, true);
                    this._interval = value;
                }
            }

            public bool HasInterval
            {
                get
                {
                    return this.has_field.has_field(3);
                }
            }

            /// <summary>
            /// Maps tags 1 to 4 onto start_ts, troop_type, troop_amount and interval in that order.
            /// The presence index is the tag minus one, so reading tag 3 sets bit 2.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.start_ts = this.deserialize.read_integer();
                        break;
                    case 2:
                        this.troop_type = this.deserialize.read_integer();
                        break;
                    case 3:
                        this.troop_amount = this.deserialize.read_integer();
                        break;
                    case 4:
                        this.interval = this.deserialize.read_integer();
                        break;
                    default:
                        // Tags outside 1 to 4 go to read_unknow_data and leave all four bits as
                        // they were.
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Each check pairs bit i with tag i + 1. With only troop_amount and interval set, bits
            /// 2 and 3 are on, and tags 3 and 4 are written in that order.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.start_ts, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.troop_type, 2);
                }
                if (this.has_field.has_field(2))
                {
                    this.serialize.write_integer(this.troop_amount, 3);
                }
                if (this.has_field.has_field(3))
                {
                    this.serialize.write_integer(this.interval, 4);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// Labels each present field by its property name. troop_type = 2 and troop_amount = 30
            /// give {troop_type:2;troop_amount:30;}.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret += "start_ts:" + this.start_ts + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret += "troop_type:" + this.troop_type + ";";
                }
                if (this.has_field.has_field(2))
                {
                    ret += "troop_amount:" + this.troop_amount + ";";
                }
                if (this.has_field.has_field(3))
                {
                    ret += "interval:" + this.interval + ";";
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Holds nine integer fields under tags 1 to 9 with presence bits 0 to 8 and serves as the
        /// element type of the combat_units lists in ExpendedTroops and WarLog.
        /// </summary>
        public class CombatUnit : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and passed to the base by both constructors;
            /// presence indexes 0 to 8 are used below.
            /// </summary>
            private static int max_field_count = 10;

            public CombatUnit() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode reads up to nine integer tags.
            /// </summary>
            public CombatUnit(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// Tag 1 value, presence index 0.
            /// </summary>
            private long _combat_type;

            public long combat_type
            {
                get
                {
                    return this._combat_type;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    this._combat_type = value;
                }
            }

            public bool HasCombat_type
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// Tag 2 value, presence index 1.
            /// </summary>
            private long _unit_type;

            public long unit_type
            {
                get
                {
                    return this._unit_type;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._unit_type = value;
                }
            }

            public bool HasUnit_type
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Tag 3 value, presence index 2.
            /// </summary>
            private long _level;

            public long level
            {
                get
                {
                    return this._level;
                }
                set
                {
                    this.has_field.set_field(2, true);
                    this._level = value;
                }
            }

            public bool HasLevel
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }

            /// <summary>
            /// Tag 4 value, presence index 3.
            /// </summary>
            private long _count;

            public long count
            {
                get
                {
                    return this._count;
                }
                set
                {
                    this.has_field.set_field(3, true);
                    this._count = value;
                }
            }

            public bool HasCount
            {
                get
                {
                    return this.has_field.has_field(3);
                }
            }

            /// <summary>
            /// Tag 5 value, presence index 4. It is stored independently of count; nothing here
            /// checks one against the other.
            /// </summary>
            private long _dead_count;

            public long dead_count
            {
                get
                {
                    return this._dead_count;
                }
                set
                {
                    this.has_field.set_field(4, true);
                    this._dead_count = value;
                }
            }

            public bool HasDead_count
            {
                get
                {
                    return this.has_field.has_field(4);
                }
            }

            /// <summary>
            /// Tag 6 value, presence index 5.
            /// </summary>
            private long _tech_type;

            public long tech_type
            {
                get
                {
                    return this._tech_type;
                }
                set
                {
                    this.has_field.set_field(5, true);
                    this._tech_type = value;
                }
            }

            public bool HasTech_type
            {
                get
                {
                    return this.has_field.has_field(5);
                }
            }

            /// <summary>
            /// Tag 7 value, presence index 6.
            /// </summary>
            private long _tech_level;

            public long tech_level
            {
                get
                {
                    return this._tech_level;
                }
                set
                {
                    this.has_field.set_field(6, true);
                    this._tech_level = value;
                }
            }

            public bool HasTech_level
            {
                get
                {
                    return this.has_field.has_field(6);
                }
            }

            /// <summary>
            /// Tag 8 value, presence index 7.
            /// </summary>
            private long _shadow_count;

            public long shadow_count
            {
                get
                {
                    return this._shadow_count;
                }
                set
                {
                    this.has_field.set_field(7, true);
                    this._shadow_count = value;
                }
            }

            public bool HasShadow_count
            {
                get
                {
                    return this.has_field.has_field(7);
                }
            }

            /// <summary>
            /// Tag 9 value, presence index 8, the last field in this class.
            /// </summary>
            private long _shadow_dead_count;

            public long shadow_dead_count
            {
                get
                {
                    return this._shadow_dead_count;
                }
                set
                {
                    // Bit 8 is the highest index this class marks; encode pairs it with tag 9.
                    this.has_field.set_field(8, true);
                    this._shadow_dead_count = value;
                }
            }

            public bool HasShadow_dead_count
            {
                get
                {
                    return this.has_field.has_field(8);
                }
            }

            /// <summary>
            /// Nine integer cases, with tag n filling presence bit n - 1. Every value comes from
            /// read_integer, and any tag above 9 goes to read_unknow_data.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.combat_type = this.deserialize.read_integer();
                        break;
                    case 2:
                        this.unit_type = this.deserialize.read_integer();
                        break;
                    case 3:
                        this.level = this.deserialize.read_integer();
                        break;
                    case 4:
                        this.count = this.deserialize.read_integer();
                        break;
                    case 5:
                        this.dead_count = this.deserialize.read_integer();
                        break;
                    case 6:
                        this.tech_type = this.deserialize.read_integer();
                        break;
                    case 7:
                        this.tech_level = this.deserialize.read_integer();
                        break;
                    case 8:
                        this.shadow_count = this.deserialize.read_integer();
                        break;
                    case 9:
                        this.shadow_dead_count = this.deserialize.read_integer();
                        break;
                    default:
                        // Unlisted tags leave the properties and their presence bits untouched.
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Checks bits 0 to 8 in turn and writes tags 1 to 9 in ascending order. An instance
            /// with only count = 10 and dead_count = 3 writes just tags 4 and 5.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.combat_type, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.unit_type, 2);
                }
                if (this.has_field.has_field(2))
                {
                    this.serialize.write_integer(this.level, 3);
                }
                if (this.has_field.has_field(3))
                {
                    this.serialize.write_integer(this.count, 4);
                }
                if (this.has_field.has_field(4))
                {
                    this.serialize.write_integer(this.dead_count, 5);
                }
                if (this.has_field.has_field(5))
                {
                    this.serialize.write_integer(this.tech_type, 6);
                }
                if (this.has_field.has_field(6))
                {
                    this.serialize.write_integer(this.tech_level, 7);
                }
                if (this.has_field.has_field(7))
                {
                    this.serialize.write_integer(this.shadow_count, 8);
                }
                if (this.has_field.has_field(8))
                {
                    this.serialize.write_integer(this.shadow_dead_count, 9);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// Labels each present field by name. For count = 10 and dead_count = 3 the result is
            /// {count:10;dead_count:3;}; the other seven fields are omitted.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret += "combat_type:" + this.combat_type + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret += "unit_type:" + this.unit_type + ";";
                }
                if (this.has_field.has_field(2))
                {
                    ret += "level:" + this.level + ";";
                }
                if (this.has_field.has_field(3))
                {
                    ret += "count:" + this.count + ";";
                }
                if (this.has_field.has_field(4))
                {
                    ret += "dead_count:" + this.dead_count + ";";
                }
                if (this.has_field.has_field(5))
                {
                    ret += "tech_type:" + this.tech_type + ";";
                }
                if (this.has_field.has_field(6))
                {
                    ret += "tech_level:" + this.tech_level + ";";
                }
                if (this.has_field.has_field(7))
                {
                    ret += "shadow_count:" + this.shadow_count + ";";
                }
                if (this.has_field.has_field(8))
                {
                    ret += "shadow_dead_count:" + this.shadow_dead_count + ";";
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Mixes two lists, HeroHp under tag 1 and CombatUnit under tag 3, with five integer fields
        /// under tags 2 and 4 to 7. Presence bits run from 0 to 6, one below each tag.
        /// </summary>
        public class ExpendedTroops : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and passed to the base by both constructors; indexes
            /// 0 to 6 are used below.
            /// </summary>
            private static int max_field_count = 8;

            public ExpendedTroops() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode fills the two lists and five
            /// integers.
            /// </summary>
            public ExpendedTroops(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// List for tag 1, whose elements are decoded as HeroHp; null until assigned.
            /// </summary>
            private List<global::SprotoType.fight.HeroHp> _heros;

            public List<global::SprotoType.fight.HeroHp> heros
            {
                get
                {
                    return this._heros;
                }
                set
                {
                    // Marks bit 0 even when the assigned list is empty or null.
                    this.has_field.set_field(0, true);
                    this._heros = value;
                }
            }

            public bool HasHeros
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// Integer for tag 2, presence index 1.
            /// </summary>
            private long _magic_point;

            public long magic_point
            {
                get
                {
                    return this._magic_point;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._magic_point = value;
                }
            }

            public bool HasMagic_point
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// List for tag 3 of CombatUnit entries; presence index 2.
            /// </summary>
            private List<global::SprotoType.fight.CombatUnit> _combat_units;

            public List<global::SprotoType.fight.CombatUnit> combat_units
            {
                get
                {
                    return this._combat_units;
                }
                set
                {
                    this.has_field.set_field(2, true);
                    this._combat_units = value;
                }
            }

            public bool HasCombat_units
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }

            /// <summary>
            /// Integer for tag 4, presence index 3.
            /// </summary>
            private long _magic_room_ts;

            public long magic_room_ts
            {
                get
                {
                    return this._magic_room_ts;
                }
                set
                {
                    this.has_field.set_field(3, true);
                    this._magic_room_ts = value;
                }
            }

            public bool HasMagic_room_ts
            {
                get
                {
                    return this.has_field.has_field(3);
                }
            }

            /// <summary>
            /// Integer for tag 5, presence index 4.
            /// </summary>
            private long _magic_room_point;

            public long magic_room_point
            {
                get
                {
                    return this._magic_room_point;
                }
                set
                {
                    this.has_field.set_field(4, true);
                    this._magic_room_point = value;
                }
            }

            public bool HasMagic_room_point
            {
                get
                {
                    return this.has_field.has_field(4);
                }
            }

            /// <summary>
            /// Integer for tag 6, presence index 5.
            /// </summary>
            private long _heart;

            public long heart
            {
                get
                {
                    return this._heart;
                }
                set
                {
                    this.has_field.set_field(5, true);
                    this._heart = value;
                }
            }

            public bool HasHeart
            {
                get
                {
                    return this.has_field.has_field(5);
                }
            }

            /// <summary>
            /// Integer for tag 7, presence index 6.
            /// </summary>
            private long _heart_ts;

            public long heart_ts
            {
                get
                {
                    return this._heart_ts;
                }
                set
                {
                    this.has_field.set_field(6, true);
                    this._heart_ts = value;
                }
            }

            public bool HasHeart_ts
            {
                get
                {
                    return this.has_field.has_field(6);
                }
            }

            /// <summary>
            /// The list tags 1 and 3 use read_obj_list with their element type, while the integer
            /// tags use read_integer. A list tag read twice replaces the earlier list rather than
            /// appending to it.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.heros = this.deserialize.read_obj_list<global::SprotoType.fight.HeroHp>();
                        break;
                    case 2:
                        this.magic_point = this.deserialize.read_integer();
                        break;
                    case 3:
                        this.combat_units = this.deserialize.read_obj_list<global::SprotoType.fight.CombatUnit>();
                        break;
                    case 4:
                        this.magic_room_ts = this.deserialize.read_integer();
                        break;
                    case 5:
                        this.magic_room_point = this.deserialize.read_integer();
                        break;
                    case 6:
                        this.heart = this.deserialize.read_integer();
                        break;
                    case 7:
                        this.heart_ts = this.deserialize.read_integer();
                        break;
                    default:
                        // Tags beyond 7 go to read_unknow_data and set no property.
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Lists go through write_obj with the element type as the generic argument, and
            /// integers through write_integer; the writes stay in ascending tag order from 1 to 7.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_obj<global::SprotoType.fight.HeroHp>(this.heros, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.magic_point, 2);
                }
                if (this.has_field.has_field(2))
                {
                    this.serialize.write_obj<global::SprotoType.fight.CombatUnit>(this.combat_units, 3);
                }
                if (this.has_field.has_field(3))
                {
                    this.serialize.write_integer(this.magic_room_ts, 4);
                }
                if (this.has_field.has_field(4))
                {
                    this.serialize.write_integer(this.magic_room_point, 5);
                }
                if (this.has_field.has_field(5))
                {
                    this.serialize.write_integer(this.heart, 6);
                }
                if (this.has_field.has_field(6))
                {
                    this.serialize.write_integer(this.heart_ts, 7);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// Lists are flattened without a label, so in the output the HeroHp entries and
            /// CombatUnit entries are told apart only by their own field names. One hero
            /// {hero_type:1;} plus magic_point = 4 yields {{hero_type:1;};magic_point:4;}.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    foreach (var obj in this.heros) {
                        ret += obj.ToString() + ";";
                    }
                }
                if (this.has_field.has_field(1))
                {
                    ret += "magic_point:" + this.magic_point + ";";
                }
                if (this.has_field.has_field(2))
                {
                    foreach (var obj in this.combat_units) {
                        ret += obj.ToString() + ";";
                    }
                }
                if (this.has_field.has_field(3))
                {
                    ret += "magic_room_ts:" + this.magic_room_ts + ";";
                }
                if (this.has_field.has_field(4))
                {
                    ret += "magic_room_point:" + this.magic_room_point + ";";
                }
                if (this.has_field.has_field(5))
                {
                    ret += "heart:" + this.heart + ";";
                }
                if (this.has_field.has_field(6))
                {
                    ret += "heart_ts:" + this.heart_ts + ";";
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Holds four fields: uid (tag 1), name (tag 2, a string), level (tag 3) and medal (tag 4).
        /// WarLog holds two of these, under its tags 4 and 5.
        /// </summary>
        public class Fighter : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and passed to the base by both constructors; indexes
            /// 0 to 3 are used below.
            /// </summary>
            private static int max_field_count = 5;

            public Fighter() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode fills the four fields, reading
            /// name as a string.
            /// </summary>
            public Fighter(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// Tag 1 value, presence index 0.
            /// </summary>
            private long _uid;

            public long uid
            {
                get
                {
                    return this._uid;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    this._uid = value;
                }
            }

            public bool HasUid
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// The string field of this class; it is decoded with read_string and encoded with
            /// write_string rather than the integer calls.
            /// </summary>
            private string _name;

            public string name
            {
                get
                {
                    return this._name;
                }
                set
                {
                    // Assigning null still sets presence bit 1, and ToString then calls
                    // name.ToString() on it.
                    this.has_field.set_field(1, true);
                    this._name = value;
                }
            }

            public bool HasName
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Tag 3 value, presence index 2.
            /// </summary>
            private long _level;

            public long level
            {
                get
                {
                    return this._level;
                }
                set
                {
                    this.has_field.set_field(2, true);
                    this._level = value;
                }
            }

            public bool HasLevel
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }

            /// <summary>
            /// Tag 4 value, presence index 3.
            /// </summary>
            private long _medal;

            public long medal
            {
                get
                {
                    return this._medal;
                }
                set
                {
                    this.has_field.set_field(3, true);
                    this._medal = value;
                }
            }

            public bool HasMedal
            {
                get
                {
                    return this.has_field.has_field(3);
                }
            }

            /// <summary>
            /// Tags 1, 3 and 4 are read as integers and tag 2 as a string; the read call for each
            /// case has to match the type the encoder wrote for that tag.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.uid = this.deserialize.read_integer();
                        break;
                    case 2:
                        // read_string result goes through the setter, so a decoded name also marks
                        // bit 1.
                        this.name = this.deserialize.read_string();
                        break;
                    case 3:
                        this.level = this.deserialize.read_integer();
                        break;
                    case 4:
                        this.medal = this.deserialize.read_integer();
                        break;
                    default:
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes in ascending tag order, switching to write_string for tag 2 only.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.uid, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_string(this.name, 2);
                }
                if (this.has_field.has_field(2))
                {
                    this.serialize.write_integer(this.level, 3);
                }
                if (this.has_field.has_field(3))
                {
                    this.serialize.write_integer(this.medal, 4);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// A present name must be non-null here, since ToString is called on it directly. uid =
            /// 9 with name "a" gives {uid:9;name:a;}.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret += "uid:" + this.uid + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret += "name:" + this.name.ToString() + ";";
                }
                if (this.has_field.has_field(2))
                {
                    ret += "level:" + this.level + ";";
                }
                if (this.has_field.has_field(3))
                {
                    ret += "medal:" + this.medal + ";";
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Holds two integers, hero_type (tag 1) and hero_level (tag 2); Troops carries a list of
        /// these under its tag 3.
        /// </summary>
        public class Hero : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and passed to the base by both constructors;
            /// presence indexes 0 and 1 are used.
            /// </summary>
            private static int max_field_count = 3;

            public Hero() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode reads the two integer tags.
            /// </summary>
            public Hero(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// Tag 1 value, presence index 0.
            /// </summary>
            private long _hero_type;

            public long hero_type
            {
                get
                {
                    return this._hero_type;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    this._hero_type = value;
                }
            }

            public bool HasHero_type
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// Tag 2 value, presence index 1.
            /// </summary>
            private long _hero_level;

            public long hero_level
            {
                get
                {
                    return this._hero_level;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._hero_level = value;
                }
            }

            public bool HasHero_level
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Tag 1 fills hero_type and tag 2 fills hero_level; any other tag is passed to
            /// read_unknow_data.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.hero_type = this.deserialize.read_integer();
                        break;
                    case 2:
                        this.hero_level = this.deserialize.read_integer();
                        break;
                    default:
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes tag 1 then tag 2, each only when its bit is set.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.hero_type, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.hero_level, 2);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// hero_type = 4 and hero_level = 12 give {hero_type:4;hero_level:12;}.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret += "hero_type:" + this.hero_type + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret += "hero_level:" + this.hero_level + ";";
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Holds hero_type (tag 1) and exp (tag 2) as integers; Loot holds a list of these under
        /// its tag 13.
        /// </summary>
        public class HeroExp : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and handed to the base by both constructors; indexes
            /// 0 and 1 are used.
            /// </summary>
            private static int max_field_count = 3;

            public HeroExp() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode reads the two integer tags.
            /// </summary>
            public HeroExp(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// Tag 1 value, presence index 0.
            /// </summary>
            private long _hero_type;

            public long hero_type
            {
                get
                {
                    return this._hero_type;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    this._hero_type = value;
                }
            }

            public bool HasHero_type
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// Tag 2 value, presence index 1. A decoded 0 still marks it present.
            /// </summary>
            private long _exp;

            public long exp
            {
                get
                {
                    return this._exp;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._exp = value;
                }
            }

            public bool HasExp
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Two integer cases; a repeated tag leaves the later value.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.hero_type = this.deserialize.read_integer();
                        break;
                    case 2:
                        this.exp = this.deserialize.read_integer();
                        break;
                    default:
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes tag 1 then tag 2, each only when its presence bit is on.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.hero_type, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.exp, 2);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// hero_type = 3 and exp = 50 give {hero_type:3;exp:50;}.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret += "hero_type:" + this.hero_type + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret += "exp:" + this.exp + ";";
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Holds hero_type, cur_hp and last_ts as integers under tags 1 to 3; ExpendedTroops lists
        /// these under its tag 1.
        /// </summary>
        public class HeroHp : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and passed to the base by both constructors; indexes
            /// 0 to 2 are used.
            /// </summary>
            private static int max_field_count = 4;

            public HeroHp() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode reads up to three integer tags.
            /// </summary>
            public HeroHp(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// Tag 1 value, presence index 0.
            /// </summary>
            private long _hero_type;

            public long hero_type
            {
                get
                {
                    return this._hero_type;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    this._hero_type = value;
                }
            }

            public bool HasHero_type
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// Tag 2 value, presence index 1.
            /// </summary>
            private long _cur_hp;

            public long cur_hp
            {
                get
                {
                    return this._cur_hp;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._cur_hp = value;
                }
            }

            public bool HasCur_hp
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Tag 3 value, presence index 2.
            /// </summary>
            private long _last_ts;

            public long last_ts
            {
                get
                {
                    return this._last_ts;
                }
                set
                {
                    this.has_field.set_field(2, true);
                    this._last_ts = value;
                }
            }

            public bool HasLast_ts
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }

            /// <summary>
            /// Tags 1 to 3 map to presence bits 0 to 2 through the setters; other tags go to
            /// read_unknow_data.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.hero_type = this.deserialize.read_integer();
                        break;
                    case 2:
                        this.cur_hp = this.deserialize.read_integer();
                        break;
                    case 3:
                        this.last_ts = this.deserialize.read_integer();
                        break;
                    default:
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes tags 1 to 3 in ascending order, skipping any whose bit is clear.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.hero_type, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.cur_hp, 2);
                }
                if (this.has_field.has_field(2))
                {
                    this.serialize.write_integer(this.last_ts, 3);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// cur_hp = 80 alone gives {cur_hp:80;}; hero_type and last_ts are left out because
            /// their bits are clear.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret += "hero_type:" + this.hero_type + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret += "cur_hp:" + this.cur_hp + ";";
                }
                if (this.has_field.has_field(2))
                {
                    ret += "last_ts:" + this.last_ts + ";";
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// The largest type here: sixteen fields, fourteen integers plus two lists (HeroExp under
        /// tag 13 and town.Item under tag 14). Presence bits 0 to 15 sit one below tags 1 to 16.
        /// </summary>
        public class Loot : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by every Loot and passed to the base by both constructors; the
            /// presence indexes used below run from 0 to 15.
            /// </summary>
            private static int max_field_count = 17;

            public Loot() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode reads up to sixteen tags.
            /// </summary>
            public Loot(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// Tag 1 value, presence index 0.
            /// </summary>
            private long _star;

            public long star
            {
                get
                {
                    return this._star;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    this._star = value;
                }
            }

            public bool HasStar
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// Tag 2 value, presence index 1.
            /// </summary>
            private long _damage;

            public long damage
            {
                get
                {
                    return this._damage;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._damage = value;
                }
            }

            public bool HasDamage
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Tag 3 value, presence index 2.
            /// </summary>
            private long _crystal;

            public long crystal
            {
                get
                {
                    return this._crystal;
                }
                set
                {
                    this.has_field.set_field(2, true);
                    this._crystal = value;
                }
            }

            public bool HasCrystal
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }

            /// <summary>
            /// Tag 4 value, presence index 3.
            /// </summary>
            private long _gold;

            public long gold
            {
                get
                {
                    return this._gold;
                }
                set
                {
                    this.has_field.set_field(3, true);
                    this._gold = value;
                }
            }

            public bool HasGold
            {
                get
                {
                    return this.has_field.has_field(3);
                }
            }

            /// <summary>
            /// Tag 5 value, presence index 4.
            /// </summary>
            private long _meat;

            public long meat
            {
                get
                {
                    return this._meat;
                }
                set
                {
                    this.has_field.set_field(4, true);
                    this._meat = value;
                }
            }

            public bool HasMeat
            {
                get
                {
                    return this.has_field.has_field(4);
                }
            }

            /// <summary>
            /// Tags 6 to 9 carry blood1 to blood4 in order, presence indexes 5 to 8.
            /// </summary>
            private long _blood1;

            public long blood1
            {
                get
                {
                    return this._blood1;
                }
                set
                {
                    this.has_field.set_field(5, true);
                    this._blood1 = value;
                }
            }

            public bool HasBlood1
            {
                get
                {
                    return this.has_field.has_field(5);
                }
            }

            private long _blood2;

            public long blood2
            {
                get
                {
                    return this._blood2;
                }
                set
                {
                    this.has_field.set_field(6, true);
                    this._blood2 = value;
                }
            }

            public bool HasBlood2
            {
                get
                {
                    return this.has_field.has_field(6);
                }
            }

            private long _blood3;

            public long blood3
            {
                get
                {
                    return this._blood3;
                }
                set
                {
                    this.has_field.set_field(7, true);
                    this._blood3 = value;
                }
            }

            public bool HasBlood3
            {
                get
                {
                    return this.has_field.has_field(7);
                }
            }

            private long _blood4;

            public long blood4
            {
                get
                {
                    return this._blood4;
                }
                set
                {
                    this.has_field.set_field(8, true);
                    this._blood4 = value;
                }
            }

            public bool HasBlood4
            {
                get
                {
                    return this.has_field.has_field(8);
                }
            }

            /// <summary>
            /// Tag 10 value, presence index 9.
            /// </summary>
            private long _spirit;

            public long spirit
            {
                get
                {
                    return this._spirit;
                }
                set
                {
                    this.has_field.set_field(9, true);
                    this._spirit = value;
                }
            }

            public bool HasSpirit
            {
                get
                {
                    return this.has_field.has_field(9);
                }
            }

            /// <summary>
            /// Tag 11 value, presence index 10.
            /// </summary>
            private long _hero_piece;

            public long hero_piece
            {
                get
                {
                    return this._hero_piece;
                }
                set
                {
                    this.has_field.set_field(10, true);
                    this._hero_piece = value;
                }
            }

            public bool HasHero_piece
            {
                get
                {
                    return this.has_field.has_field(10);
                }
            }

            /// <summary>
            /// Tag 12 value, presence index 11.
            /// </summary>
            private long _heart;

            public long heart
            {
                get
                {
                    return this._heart;
                }
                set
                {
                    this.has_field.set_field(11, true);
                    this._heart = value;
                }
            }

            public bool HasHeart
            {
                get
                {
                    return this.has_field.has_field(11);
                }
            }

            /// <summary>
            /// List for tag 13 of HeroExp entries, presence index 12.
            /// </summary>
            private List<global::SprotoType.fight.HeroExp> _hero_exp;

            public List<global::SprotoType.fight.HeroExp> hero_exp
            {
                get
                {
                    return this._hero_exp;
                }
                set
                {
                    this.has_field.set_field(12, true);
                    this._hero_exp = value;
                }
            }

            public bool HasHero_exp
            {
                get
                {
                    return this.has_field.has_field(12);
                }
            }

            /// <summary>
            /// List for tag 14 whose element type comes from the town namespace rather than from
            /// fight; those elements' own ToString supplies their text in Loot.ToString.
            /// </summary>
            private List<global::SprotoType.town.Item> _items;

            public List<global::SprotoType.town.Item> items
            {
                get
                {
                    return this._items;
                }
                set
                {
                    this.has_field.set_field(13, true);
                    this._items = value;
                }
            }

            public bool HasItems
            {
                get
                {
                    return this.has_field.has_field(13);
                }
            }

            /// <summary>
            /// Tag 15 value, presence index 14.
            /// </summary>
            private long _activity_point;

            public long activity_point
            {
                get
                {
                    return this._activity_point;
                }
                set
                {
                    this.has_field.set_field(14, true);
                    this._activity_point = value;
                }
            }

            public bool HasActivity_point
            {
                get
                {
                    return this.has_field.has_field(14);
                }
            }

            /// <summary>
            /// Tag 16 value, presence index 15, the highest index in this class.
            /// </summary>
            private long _score;

            public long score
            {
                get
                {
                    return this._score;
                }
                set
                {
                    this.has_field.set_field(15, true);
                    this._score = value;
                }
            }

            public bool HasScore
            {
                get
                {
                    return this.has_field.has_field(15);
                }
            }

            /// <summary>
            /// Fourteen integer cases plus two list cases at tags 13 and 14; each assignment goes
            /// through a setter, so bit tag - 1 is set for every known tag read.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.star = this.deserialize.read_integer();
                        break;
                    case 2:
                        this.damage = this.deserialize.read_integer();
                        break;
                    case 3:
                        this.crystal = this.deserialize.read_integer();
                        break;
                    case 4:
                        this.gold = this.deserialize.read_integer();
                        break;
                    case 5:
                        this.meat = this.deserialize.read_integer();
                        break;
                    case 6:
                        this.blood1 = this.deserialize.read_integer();
                        break;
                    case 7:
                        this.blood2 = this.deserialize.read_integer();
                        break;
                    case 8:
                        this.blood3 = this.deserialize.read_integer();
                        break;
                    case 9:
                        this.blood4 = this.deserialize.read_integer();
                        break;
                    case 10:
                        this.spirit = this.deserialize.read_integer();
                        break;
                    case 11:
                        this.hero_piece = this.deserialize.read_integer();
                        break;
                    case 12:
                        this.heart = this.deserialize.read_integer();
                        break;
                    case 13:
                        // read_obj_list returns the full HeroExp list for tag 13, replacing any
                        // list already assigned.
                        this.hero_exp = this.deserialize.read_obj_list<global::SprotoType.fight.HeroExp>();
                        break;
                    case 14:
                        // The town.Item list for tag 14 is read the same way with the element type
                        // from the town namespace.
                        this.items = this.deserialize.read_obj_list<global::SprotoType.town.Item>();
                        break;
                    case 15:
                        this.activity_point = this.deserialize.read_integer();
                        break;
                    case 16:
                        this.score = this.deserialize.read_integer();
                        break;
                    default:
                        // Tags above 16 go to read_unknow_data without touching any property.
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes in ascending tag order from 1 to 16. With star = 3 and items set, tag 1 is
            /// written first and then tag 14, and nothing else.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.star, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.damage, 2);
                }
                if (this.has_field.has_field(2))
                {
                    this.serialize.write_integer(this.crystal, 3);
                }
                if (this.has_field.has_field(3))
                {
                    this.serialize.write_integer(this.gold, 4);
                }
                if (this.has_field.has_field(4))
                {
                    this.serialize.write_integer(this.meat, 5);
                }
                if (this.has_field.has_field(5))
                {
                    this.serialize.write_integer(this.blood1, 6);
                }
                if (this.has_field.has_field(6))
                {
                    this.serialize.write_integer(this.blood2, 7);
                }
                if (this.has_field.has_field(7))
                {
                    this.serialize.write_integer(this.blood3, 8);
                }
                if (this.has_field.has_field(8))
                {
                    this.serialize.write_integer(this.blood4, 9);
                }
                if (this.has_field.has_field(9))
                {
                    this.serialize.write_integer(this.spirit, 10);
                }
                if (this.has_field.has_field(10))
                {
                    this.serialize.write_integer(this.hero_piece, 11);
                }
                if (this.has_field.has_field(11))
                {
                    this.serialize.write_integer(this.heart, 12);
                }
                if (this.has_field.has_field(12))
                {
                    // Lists pass their element type to write_obj, as decode does with
                    // read_obj_list.
                    this.serialize.write_obj<global::SprotoType.fight.HeroExp>(this.hero_exp, 13);
                }
                if (this.has_field.has_field(13))
                {
                    this.serialize.write_obj<global::SprotoType.town.Item>(this.items, 14);
                }
                if (this.has_field.has_field(14))
                {
                    this.serialize.write_integer(this.activity_point, 15);
                }
                if (this.has_field.has_field(15))
                {
                    this.serialize.write_integer(this.score, 16);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// Output follows presence-index order, so the unlabelled hero_exp and items entries
            /// appear between heart and activity_point. star = 3 with gold = 200 gives
            /// {star:3;gold:200;}.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret += "star:" + this.star + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret += "damage:" + this.damage + ";";
                }
                if (this.has_field.has_field(2))
                {
                    ret += "crystal:" + this.crystal + ";";
                }
                if (this.has_field.has_field(3))
                {
                    ret += "gold:" + this.gold + ";";
                }
                if (this.has_field.has_field(4))
                {
                    ret += "meat:" + this.meat + ";";
                }
                if (this.has_field.has_field(5))
                {
                    ret += "blood1:" + this.blood1 + ";";
                }
                if (this.has_field.has_field(6))
                {
                    ret += "blood2:" + this.blood2 + ";";
                }
                if (this.has_field.has_field(7))
                {
                    ret += "blood3:" + this.blood3 + ";";
                }
                if (this.has_field.has_field(8))
                {
                    ret += "blood4:" + this.blood4 + ";";
                }
                if (this.has_field.has_field(9))
                {
                    ret += "spirit:" + this.spirit + ";";
                }
                if (this.has_field.has_field(10))
                {
                    ret += "hero_piece:" + this.hero_piece + ";";
                }
                if (this.has_field.has_field(11))
                {
                    ret += "heart:" + this.heart + ";";
                }
                if (this.has_field.has_field(12))
                {
                    foreach (var obj in this.hero_exp) {
                        ret += obj.ToString() + ";";
                    }
                }
                if (this.has_field.has_field(13))
                {
                    foreach (var obj in this.items) {
                        ret += obj.ToString() + ";";
                    }
                }
                if (this.has_field.has_field(14))
                {
                    ret += "activity_point:" + this.activity_point + ";";
                }
                if (this.has_field.has_field(15))
                {
                    ret += "score:" + this.score + ";";
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// A smaller record: star, damage, win, gold and meat as integers under tags 1 to 5, plus a
        /// town.Item list under tag 6. WarLog embeds one of these under its tag 6.
        /// </summary>
        public class LootLog : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and passed to the base by both constructors; indexes
            /// 0 to 5 are used below.
            /// </summary>
            private static int max_field_count = 7;

            public LootLog() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode reads up to six tags.
            /// </summary>
            public LootLog(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// Tag 1 value, presence index 0.
            /// </summary>
            private long _star;

            public long star
            {
                get
                {
                    return this._star;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    this._star = value;
                }
            }

            public bool HasStar
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// Tag 2 value, presence index 1.
            /// </summary>
            private long _damage;

            public long damage
            {
                get
                {
                    return this._damage;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._damage = value;
                }
            }

            public bool HasDamage
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Tag 3 value, stored as a long like the other integers; presence index 2.
            /// </summary>
            private long _win;

            public long win
            {
                get
                {
                    return this._win;
                }
                set
                {
                    this.has_field.set_field(2, true);
                    this._win = value;
                }
            }

            public bool HasWin
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }

            /// <summary>
            /// Tag 4 value, presence index 3.
            /// </summary>
            private long _gold;

            public long gold
            {
                get
                {
                    return this._gold;
                }
                set
                {
                    this.has_field.set_field(3, true);
                    this._gold = value;
                }
            }

            public bool HasGold
            {
                get
                {
                    return this.has_field.has_field(3);
                }
            }

            /// <summary>
            /// Tag 5 value, presence index 4.
            /// </summary>
            private long _meat;

            public long meat
            {
                get
                {
                    return this._meat;
                }
                set
                {
                    this.has_field.set_field(4, true);
                    this._meat = value;
                }
            }

            public bool HasMeat
            {
                get
                {
                    return this.has_field.has_field(4);
                }
            }

            /// <summary>
            /// List for tag 6 with elements from the town namespace; presence index 5.
            /// </summary>
            private List<global::SprotoType.town.Item> _items;

            public List<global::SprotoType.town.Item> items
            {
                get
                {
                    return this._items;
                }
                set
                {
                    this.has_field.set_field(5, true);
                    this._items = value;
                }
            }

            public bool HasItems
            {
                get
                {
                    return this.has_field.has_field(5);
                }
            }

            /// <summary>
            /// Tags 1 to 5 are integers and tag 6 is a list; anything else goes to
            /// read_unknow_data.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.star = this.deserialize.read_integer();
                        break;
                    case 2:
                        this.damage = this.deserialize.read_integer();
                        break;
                    case 3:
                        this.win = this.deserialize.read_integer();
                        break;
                    case 4:
                        this.gold = this.deserialize.read_integer();
                        break;
                    case 5:
                        this.meat = this.deserialize.read_integer();
                        break;
                    case 6:
                        this.items = this.deserialize.read_obj_list<global::SprotoType.town.Item>();
                        break;
                    default:
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes in ascending order from tag 1 to 6. A LootLog with only items assigned writes
            /// tag 6 alone.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.star, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.damage, 2);
                }
                if (this.has_field.has_field(2))
                {
                    this.serialize.write_integer(this.win, 3);
                }
                if (this.has_field.has_field(3))
                {
                    this.serialize.write_integer(this.gold, 4);
                }
                if (this.has_field.has_field(4))
                {
                    this.serialize.write_integer(this.meat, 5);
                }
                if (this.has_field.has_field(5))
                {
                    this.serialize.write_obj<global::SprotoType.town.Item>(this.items, 6);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// win = 1 and gold = 500 give {win:1;gold:500;}; item entries, when present, follow
            /// without a label.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret += "star:" + this.star + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret += "damage:" + this.damage + ";";
                }
                if (this.has_field.has_field(2))
                {
                    ret += "win:" + this.win + ";";
                }
                if (this.has_field.has_field(3))
                {
                    ret += "gold:" + this.gold + ";";
                }
                if (this.has_field.has_field(4))
                {
                    ret += "meat:" + this.meat + ";";
                }
                if (this.has_field.has_field(5))
                {
                    foreach (var obj in this.items) {
                        ret += obj.ToString() + ";";
                    }
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Holds ubid, type and amount as integers under tags 1 to 3; RuinedTown lists these under
        /// its tag 1.
        /// </summary>
        public class Muggedbuilding : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and handed to the base by both constructors; indexes
            /// 0 to 2 are used.
            /// </summary>
            private static int max_field_count = 4;

            public Muggedbuilding() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode reads up to three integer tags.
            /// </summary>
            public Muggedbuilding(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// Tag 1 value, presence index 0.
            /// </summary>
            private long _ubid;

            public long ubid
            {
                get
                {
                    return this._ubid;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    this._ubid = value;
                }
            }

            public bool HasUbid
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// Tag 2 value, presence index 1.
            /// </summary>
            private long _type;

            public long type
            {
                get
                {
                    return this._type;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._type = value;
                }
            }

            public bool HasType
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Tag 3 value, presence index 2.
            /// </summary>
            private long _amount;

            public long amount
            {
                get
                {
                    return this._amount;
                }
                set
                {
                    this.has_field.set_field(2, true);
                    this._amount = value;
                }
            }

            public bool HasAmount
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }

            /// <summary>
            /// Tags 1 to 3 fill ubid, type and amount through their setters; other tags go to
            /// read_unknow_data.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.ubid = this.deserialize.read_integer();
                        break;
                    case 2:
                        this.type = this.deserialize.read_integer();
                        break;
                    case 3:
                        this.amount = this.deserialize.read_integer();
                        break;
                    default:
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes tags 1 to 3 in order for whichever bits are set.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.ubid, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.type, 2);
                }
                if (this.has_field.has_field(2))
                {
                    this.serialize.write_integer(this.amount, 3);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// ubid = 7 and amount = 40 give {ubid:7;amount:40;}.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret += "ubid:" + this.ubid + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret += "type:" + this.type + ";";
                }
                if (this.has_field.has_field(2))
                {
                    ret += "amount:" + this.amount + ";";
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Holds ubid (tag 1) and count (tag 2); RuinedTown lists these under its tag 3.
        /// </summary>
        public class RuinedBuilding : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and passed to the base by both constructors; indexes
            /// 0 and 1 are used.
            /// </summary>
            private static int max_field_count = 3;

            public RuinedBuilding() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode reads the two integer tags.
            /// </summary>
            public RuinedBuilding(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// Tag 1 value, presence index 0.
            /// </summary>
            private long _ubid;

            public long ubid
            {
                get
                {
                    return this._ubid;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    this._ubid = value;
                }
            }

            public bool HasUbid
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// Tag 2 value, presence index 1.
            /// </summary>
            private long _count;

            public long count
            {
                get
                {
                    return this._count;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._count = value;
                }
            }

            public bool HasCount
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Two integer cases; any other tag goes to read_unknow_data.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.ubid = this.deserialize.read_integer();
                        break;
                    case 2:
                        this.count = this.deserialize.read_integer();
                        break;
                    default:
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes tag 1 then tag 2, each only when its bit is on.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.ubid, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.count, 2);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// ubid = 7 and count = 2 give {ubid:7;count:2;}.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret += "ubid:" + this.ubid + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret += "count:" + this.count + ";";
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Holds three lists and nothing else: Muggedbuilding entries (tag 1), SentryRoom entries
        /// (tag 2) and RuinedBuilding entries (tag 3).
        /// </summary>
        public class RuinedTown : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and passed to the base by both constructors; indexes
            /// 0 to 2 are used below.
            /// </summary>
            private static int max_field_count = 4;

            public RuinedTown() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode reads the three lists.
            /// </summary>
            public RuinedTown(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// List for tag 1, presence index 0.
            /// </summary>
            private List<global::SprotoType.fight.Muggedbuilding> _buildings;

            public List<global::SprotoType.fight.Muggedbuilding> buildings
            {
                get
                {
                    return this._buildings;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    this._buildings = value;
                }
            }

            public bool HasBuildings
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// List for tag 2, presence index 1.
            /// </summary>
            private List<global::SprotoType.fight.SentryRoom> _sentry_room;

            public List<global::SprotoType.fight.SentryRoom> sentry_room
            {
                get
                {
                    return this._sentry_room;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._sentry_room = value;
                }
            }

            public bool HasSentry_room
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// List for tag 3, presence index 2.
            /// </summary>
            private List<global::SprotoType.fight.RuinedBuilding> _ruined_buildings;

            public List<global::SprotoType.fight.RuinedBuilding> ruined_buildings
            {
                get
                {
                    return this._ruined_buildings;
                }
                set
                {
                    this.has_field.set_field(2, true);
                    this._ruined_buildings = value;
                }
            }

            public bool HasRuined_buildings
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }

            /// <summary>
            /// Each case reads a complete list with read_obj_list for its element type; a repeated
            /// tag replaces the list read earlier.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.buildings = this.deserialize.read_obj_list<global::SprotoType.fight.Muggedbuilding>();
                        break;
                    case 2:
                        this.sentry_room = this.deserialize.read_obj_list<global::SprotoType.fight.SentryRoom>();
                        break;
                    case 3:
                        this.ruined_buildings = this.deserialize.read_obj_list<global::SprotoType.fight.RuinedBuilding>();
                        break;
                    default:
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes the three lists in tag order 1, 2, 3, passing each element type to write_obj.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_obj<global::SprotoType.fight.Muggedbuilding>(this.buildings, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_obj<global::SprotoType.fight.SentryRoom>(this.sentry_room, 2);
                }
                if (this.has_field.has_field(2))
                {
                    this.serialize.write_obj<global::SprotoType.fight.RuinedBuilding>(this.ruined_buildings, 3);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// All three lists are flattened without labels. One Muggedbuilding {ubid:7;} and one
            /// RuinedBuilding {count:2;} give {{ubid:7;};{count:2;};}; every present list must be
            /// non-null for the foreach.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    foreach (var obj in this.buildings) {
                        ret += obj.ToString() + ";";
                    }
                }
                if (this.has_field.has_field(1))
                {
                    foreach (var obj in this.sentry_room) {
                        ret += obj.ToString() + ";";
                    }
                }
                if (this.has_field.has_field(2))
                {
                    foreach (var obj in this.ruined_buildings) {
                        ret += obj.ToString() + ";";
                    }
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Holds ubid (tag 1) and a list of common.Troop (tag 2), whose element type lives outside
        /// the fight class; RuinedTown lists these under its tag 2.
        /// </summary>
        public class SentryRoom : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and passed to the base by both constructors; indexes
            /// 0 and 1 are used.
            /// </summary>
            private static int max_field_count = 3;

            public SentryRoom() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode reads ubid and the troop list.
            /// </summary>
            public SentryRoom(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// Tag 1 value, presence index 0.
            /// </summary>
            private long _ubid;

            public long ubid
            {
                get
                {
                    return this._ubid;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    this._ubid = value;
                }
            }

            public bool HasUbid
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// List for tag 2 of common.Troop entries, presence index 1.
            /// </summary>
            private List<global::SprotoType.common.Troop> _troops;

            public List<global::SprotoType.common.Troop> troops
            {
                get
                {
                    return this._troops;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._troops = value;
                }
            }

            public bool HasTroops
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Tag 1 is an integer and tag 2 a list of common.Troop; other tags go to
            /// read_unknow_data.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.ubid = this.deserialize.read_integer();
                        break;
                    case 2:
                        this.troops = this.deserialize.read_obj_list<global::SprotoType.common.Troop>();
                        break;
                    default:
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes ubid first and the troop list second, matching decode's tag numbers.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.ubid, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_obj<global::SprotoType.common.Troop>(this.troops, 2);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// Prints ubid with a label, then each troop's own ToString output followed by ';'.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret += "ubid:" + this.ubid + ";";
                }
                if (this.has_field.has_field(1))
                {
                    foreach (var obj in this.troops) {
                        ret += obj.ToString() + ";";
                    }
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Holds three lists: common.Troop (tag 1), common.Magic (tag 2) and fight.Hero (tag 3).
        /// </summary>
        public class Troops : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and passed to the base by both constructors; indexes
            /// 0 to 2 are used below.
            /// </summary>
            private static int max_field_count = 4;

            public Troops() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode reads the three lists.
            /// </summary>
            public Troops(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }
            /// <summary>
            /// List for tag 1, presence index 0.
            /// </summary>
            private List<global::SprotoType.common.Troop> _troops;

            public List<global::SprotoType.common.Troop> troops
            {
                get
                {
                    return this._troops;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    this._troops = value;
                }
            }

            public bool HasTroops
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// List for tag 2 of common.Magic entries, presence index 1.
            /// </summary>
            private List<global::SprotoType.common.Magic> _magics;

            public List<global::SprotoType.common.Magic> magics
            {
                get
                {
                    return this._magics;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._magics = value;
                }
            }

            public bool HasMagics
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// List for tag 3 of fight.Hero entries, presence index 2.
            /// </summary>
            private List<global::SprotoType.fight.Hero> _heroes;

            public List<global::SprotoType.fight.Hero> heroes
            {
                get
                {
                    return this._heroes;
                }
                set
                {
                    this.has_field.set_field(2, true);
                    this._heroes = value;
                }
            }

            public bool HasHeroes
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }

            /// <summary>
            /// Each list tag maps to one read_obj_list call with its element type; other tags go to
            /// read_unknow_data.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.troops = this.deserialize.read_obj_list<global::SprotoType.common.Troop>();
                        break;
                    case 2:
                        this.magics = this.deserialize.read_obj_list<global::SprotoType.common.Magic>();
                        break;
                    case 3:
                        this.heroes = this.deserialize.read_obj_list<global::SprotoType.fight.Hero>();
                        break;
                    default:
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes the three lists in tag order 1 to 3.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_obj<global::SprotoType.common.Troop>(this.troops, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_obj<global::SprotoType.common.Magic>(this.magics, 2);
                }
                if (this.has_field.has_field(2))
                {
                    this.serialize.write_obj<global::SprotoType.fight.Hero>(this.heroes, 3);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// Lists are printed without labels. One Hero {hero_type:4;} alone gives
            /// {{hero_type:4;};}.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    foreach (var obj in this.troops) {
                        ret += obj.ToString() + ";";
                    }
                }
                if (this.has_field.has_field(1))
                {
                    foreach (var obj in this.magics) {
                        ret += obj.ToString() + ";";
                    }
                }
                if (this.has_field.has_field(2))
                {
                    foreach (var obj in this.heroes) {
                        ret += obj.ToString() + ";";
                    }
                }
                ret += "}";
                return ret;
            }
        }

        /// <summary>
        /// Holds twelve fields: scalars under tags 1 to 3 and 7 to 8, two Fighter objects under
        /// tags 4 and 5, a LootLog under tag 6, a CombatUnit list, and a string replay_id. The wire
        /// tags jump from 8 to 11, so from combat_units onward the presence index is three below
        /// the tag instead of one.
        /// </summary>
        public class WarLog : Sproto.SprotoTypeBase
        {

            /// <summary>
            /// Static, shared by all instances and passed to the base by both constructors; the
            /// presence indexes used below run from 0 to 11.
            /// </summary>
            private static int max_field_count = 14;

            public WarLog() : base(max_field_count)
            {
            }

            /// <summary>
            /// Base setup with the buffer comes first, then decode reads scalars, nested objects
            /// and the unit list.
            /// </summary>
            public WarLog(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }

            /// <summary>
            /// Tag 1 value, presence index 0.
            /// </summary>
            private long _lid;

            public long lid
            {
                get
                {
                    return this._lid;
                }
                set
                {
                    this.has_field.set_field(0, true);
                    this._lid = value;
                }
            }

            public bool HasLid
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }

            /// <summary>
            /// Tag 2 value, presence index 1.
            /// </summary>
            private long _type;

            public long type
            {
                get
                {
                    return this._type;
                }
                set
                {
                    this.has_field.set_field(1, true);
                    this._type = value;
                }
            }

            public bool HasType
            {
                get
                {
                    return this.has_field.has_field(1);
                }
            }

            /// <summary>
            /// Tag 3 value, presence index 2.
            /// </summary>
            private long _timestamp;

            public long timestamp
            {
                get
                {
                    return this._timestamp;
                }
                set
                {
                    this.has_field.set_field(2, true);
                    this._timestamp = value;
                }
            }

            public bool HasTimestamp
            {
                get
                {
                    return this.has_field.has_field(2);
                }
            }

            /// <summary>
            /// First Fighter field, read from tag 4 with read_obj as one nested instance; presence
            /// index 3.
            /// </summary>
            private global::SprotoType.fight.Fighter _attacker;

            public global::SprotoType.fight.Fighter attacker
            {
                get
                {
                    return this._attacker;
                }
                set
                {
                    this.has_field.set_field(3, true);
                    this._attacker = value;
                }
            }

            public bool HasAttacker
            {
                get
                {
                    return this.has_field.has_field(3);
                }
            }

            /// <summary>
            /// Second Fighter field, tag 5, presence index 4.
            /// </summary>
            private global::SprotoType.fight.Fighter _defender;

            public global::SprotoType.fight.Fighter defender
            {
                get
                {
                    return this._defender;
                }
                set
                {
                    this.has_field.set_field(4, true);
                    this._defender = value;
                }
            }

            public bool HasDefender
            {
                get
                {
                    return this.has_field.has_field(4);
                }
            }

            /// <summary>
            /// Nested LootLog for tag 6, presence index 5.
            /// </summary>
            private global::SprotoType.fight.LootLog _loot;

            public global::SprotoType.fight.LootLog loot
            {
                get
                {
                    return this._loot;
                }
                set
                {
                    this.has_field.set_field(5, true);
                    this._loot = value;
                }
            }

            public bool HasLoot
            {
                get
                {
                    return this.has_field.has_field(5);
                }
            }

            /// <summary>
            /// Tag 7 value, presence index 6.
            /// </summary>
            private long _country;

            public long country
            {
                get
                {
                    return this._country;
                }
                set
                {
                    this.has_field.set_field(6, true);
                    this._country = value;
                }
            }

            public bool HasCountry
            {
                get
                {
                    return this.has_field.has_field(6);
                }
            }

            /// <summary>
            /// Tag 8 value, presence index 7.
            /// </summary>
            private long _mode;

            public long mode
            {
                get
                {
                    return this._mode;
                }
                set
                {
                    this.has_field.set_field(7, true);
                    this._mode = value;
                }
            }

            public bool HasMode
            {
                get
                {
                    return this.has_field.has_field(7);
                }
            }

            /// <summary>
            /// CombatUnit list for tag 11, although its presence index is 8.
            /// </summary>
            private List<global::SprotoType.fight.CombatUnit> _combat_units;

            public List<global::SprotoType.fight.CombatUnit> combat_units
            {
                get
                {
                    return this._combat_units;
                }
                set
                {
                    this.has_field.set_field(8, true);
                    this._combat_units = value;
                }
            }

            public bool HasCombat_units
            {
                get
                {
                    return this.has_field.has_field(8);
                }
            }

            /// <summary>
            /// Tag 12 value, presence index 9.
            /// </summary>
            private long _can_revenge;

            public long can_revenge
            {
                get
                {
                    return this._can_revenge;
                }
                set
                {
                    this.has_field.set_field(9, true);
                    this._can_revenge = value;
                }
            }

            public bool HasCan_revenge
            {
                get
                {
                    return this.has_field.has_field(9);
                }
            }

            /// <summary>
            /// String for tag 13, presence index 10; read with read_string and written with
            /// write_string.
            /// </summary>
            private string _replay_id;

            public string replay_id
            {
                get
                {
                    return this._replay_id;
                }
                set
                {
                    this.has_field.set_field(10, true);
                    this._replay_id = value;
                }
            }

            public bool HasReplay_id
            {
                get
                {
                    return this.has_field.has_field(10);
                }
            }

            /// <summary>
            /// Tag 14 value, presence index 11.
            /// </summary>
            private long _replay_version;

            public long replay_version
            {
                get
                {
                    return this._replay_version;
                }
                set
                {
                    this.has_field.set_field(11, true);
                    this._replay_version = value;
                }
            }

            public bool HasReplay_version
            {
                get
                {
                    return this.has_field.has_field(11);
                }
            }

            /// <summary>
            /// Reads single nested objects with read_obj and the unit list with read_obj_list; each
            /// assignment goes through a setter and so marks its presence bit.
            /// </summary>
            protected override void decode()
            {
                int tag = -1;
                while ((tag = this.deserialize.read_tag()) != -1)
                {
                    switch(tag) {
                    case 1:
                        this.lid = this.deserialize.read_integer();
                        break;
                    case 2:
                        this.type = this.deserialize.read_integer();
                        break;
                    case 3:
                        this.timestamp = this.deserialize.read_integer();
                        break;
                    case 4:
                        // read_obj returns one Fighter decoded from tag 4's payload, replacing any
                        // earlier value.
                        this.attacker = this.deserialize.read_obj<global::SprotoType.fight.Fighter>();
                        break;
                    case 5:
                        this.defender = this.deserialize.read_obj<global::SprotoType.fight.Fighter>();
                        break;
                    case 6:
                        this.loot = this.deserialize.read_obj<global::SprotoType.fight.LootLog>();
                        break;
                    case 7:
                        this.country = this.deserialize.read_integer();
                        break;
                    case 8:
                        this.mode = this.deserialize.read_integer();
                        break;
                    // The case list skips from 8 to 11, so tags 9 and 10, if present, go to the
                    // default branch like any other unlisted tag and set no property.
                    case 11:
                        this.combat_units = this.deserialize.read_obj_list<global::SprotoType.fight.CombatUnit>();
                        break;
                    case 12:
                        this.can_revenge = this.deserialize.read_integer();
                        break;
                    case 13:
                        this.replay_id = this.deserialize.read_string();
                        break;
                    case 14:
                        this.replay_version = this.deserialize.read_integer();
                        break;
                    default:
                        // Unlisted tags, including 9 and 10, go to read_unknow_data.
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes in ascending tag order: 1 to 8, then 11 to 14. A WarLog with only lid and
            /// replay_id set writes tags 1 and 13.
            /// </summary>
            public override int encode(Sproto.SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.lid, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.type, 2);
                }
                if (this.has_field.has_field(2))
                {
                    this.serialize.write_integer(this.timestamp, 3);
                }
                if (this.has_field.has_field(3))
                {
                    // Single nested objects use write_obj without a type argument, while the list
                    // field below passes the element type explicitly.
                    this.serialize.write_obj(this.attacker, 4);
                }
                if (this.has_field.has_field(4))
                {
                    this.serialize.write_obj(this.defender, 5);
                }
                if (this.has_field.has_field(5))
                {
                    this.serialize.write_obj(this.loot, 6);
                }
                if (this.has_field.has_field(6))
                {
                    this.serialize.write_integer(this.country, 7);
                }
                if (this.has_field.has_field(7))
                {
                    this.serialize.write_integer(this.mode, 8);
                }
                if (this.has_field.has_field(8))
                {
                    // Bit 8 maps to tag 11 here, not tag 9; any new field has to keep its index
                    // and tag pairing consistent with decode's cases.
                    this.serialize.write_obj<global::SprotoType.fight.CombatUnit>(this.combat_units, 11);
                }
                if (this.has_field.has_field(9))
                {
                    this.serialize.write_integer(this.can_revenge, 12);
                }
                if (this.has_field.has_field(10))
                {
                    this.serialize.write_string(this.replay_id, 13);
                }
                if (this.has_field.has_field(11))
                {
                    this.serialize.write_integer(this.replay_version, 14);
                }
                return this.serialize.close();
            }

            /// <summary>
            /// Nested objects are labelled and rendered by their own ToString, so a set defender
            /// with uid 9 shows as defender:{uid:9;};. Every set object, list or string must be
            /// non-null, because ToString or foreach is applied to it directly.
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret += "lid:" + this.lid + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret += "type:" + this.type + ";";
                }
                if (this.has_field.has_field(2))
                {
                    ret += "timestamp:" + this.timestamp + ";";
                }
                if (this.has_field.has_field(3))
                {
                    ret += "attacker:" + this.attacker.ToString() + ";";
                }
                if (this.has_field.has_field(4))
                {
                    ret += "defender:" + this.defender.ToString() + ";";
                }
                if (this.has_field.has_field(5))
                {
                    ret += "loot:" + this.loot.ToString() + ";";
                }
                if (this.has_field.has_field(6))
                {
                    ret += "country:" + this.country + ";";
                }
                if (this.has_field.has_field(7))
                {
                    ret += "mode:" + this.mode + ";";
                }
                if (this.has_field.has_field(8))
                {
                    // Unit entries are appended without a label, between mode and can_revenge in
                    // the output.
                    foreach (var obj in this.combat_units) {
                        ret += obj.ToString() + ";";
                    }
                }
                if (this.has_field.has_field(9))
                {
                    ret += "can_revenge:" + this.can_revenge + ";";
                }
                if (this.has_field.has_field(10))
                {
                    // replay_id is printed via its ToString, so a set replay_id must be non-null
                    // here.
                    ret += "replay_id:" + this.replay_id.ToString() + ";";
                }
                if (this.has_field.has_field(11))
                {
                    ret += "replay_version:" + this.replay_version + ";";
                }
                ret += "}";
                return ret;
            }
        }
    }
}
