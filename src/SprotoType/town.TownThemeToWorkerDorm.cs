/*
 * Nested message types of town whose fields each carry a presence bit in has_field. Every setter
 * marks its bit, so values decoded from a buffer and values assigned by callers are treated alike
 * as present. The byte[] constructors run decode at once, which loops over wire tags and routes
 * each one to a setter. encode opens the serializer on a stream, writes only fields whose bit is
 * set in ascending tag order, and returns the value of serialize.close(). ToString lists only the
 * present fields.
 */
using System;
using System.Collections.Generic;
using Sproto;


namespace SprotoType
{
	public partial class town : Sproto.SprotoTypeBase
	{
	    #region Sub Type
	    public partial class TownProfileExt : Sproto.SprotoTypeBase
	    {
	        #region Data Define
	        private static int max_field_count = 3;
	        #endregion
	        #region meta fn.
	        /// <summary>
	        /// Prints every entry of building_techs and then troop_techs as key,value; with no
	        /// field label, so the two groups run together; e.g. entries 1→A and 2→B give
	        /// {1,A;2,B;}, where A and B are the values' own ToString text.
	        /// </summary>
	        public override string ToString()
	        {
	            string ret = "{";
	            string tab = "";
	            if (this.has_field.has_field(0))
	            {
		            foreach(var _kv in this.building_techs)
	                {
	                    tab = ret;
	                    ret =  tab + _kv.Key.ToString()+","+_kv.Value.ToString()+";";
	                }
	            }
	            if (this.has_field.has_field(1))
	            {
		            foreach(var _kv in this.troop_techs)
	                {
	                    tab = ret;
	                    ret =  tab + _kv.Key.ToString()+","+_kv.Value.ToString()+";";
	                }
	            }
	            ret += "}";
	            return ret;
	        }
	        #endregion
	    }

	    /// <summary>
	    /// Four long fields on wire tags 1 to 4; each wire tag is its has_field index plus one, so
	    /// castle_bg is bit 1 but tag 2, and decode and encode must both keep that mapping or
	    /// values land in the wrong field.
	    /// </summary>
	    public class TownTheme : Sproto.SprotoTypeBase
	    {
	        #region Data Define
	        /// <summary>
	        /// Slot count passed to the base constructor; the four properties use indices 0 to 3.
	        /// </summary>
	        private static int max_field_count = 5;
	        private long _castle_skin;
	        private long _castle_bg;
	        private long _castle_skin_on;
	        private long _castle_bg_on;
	        #endregion
	        #region property define.
	        public long castle_skin
	        {
	            get
	            {
	                return _castle_skin;
	            }
	            // Marks bit 0 even for a value of 0, so an explicit zero is encoded while a
	            // never-set field is skipped.
	            set
	            {
	                has_field.set_field(0, true);
	                _castle_skin = value;
	            }
	        }
	        /// <summary>
	        /// True after any assignment or after decode met tag 1; while false, castle_skin simply
	        /// reads as 0.
	        /// </summary>
	        public bool HasCastle_skin
	        {
	            get
	            {
	                return has_field.has_field(0);
	            }
	        }
	        public long castle_bg
	        {
	            get
	            {
	                return _castle_bg;
	            }
	            set
	            {
	                has_field.set_field(1, true);
	                _castle_bg = value;
	            }
	        }
	        public bool HasCastle_bg
	        {
	            get
	            {
	                return has_field.has_field(1);
	            }
	        }
	        public long castle_skin_on
	        {
	            get
	            {
	                return _castle_skin_on;
	            }
	            set
	            {
	                has_field.set_field(2, true);
	                _castle_skin_on = value;
	            }
	        }
	        public bool HasCastle_skin_on
	        {
	            get
	            {
	                return has_field.has_field(2);
	            }
	        }
	        public long castle_bg_on
	        {
	            get
	            {
	                return _castle_bg_on;
	            }
	            set
	            {
	                has_field.set_field(3, true);
	                _castle_bg_on = value;
	            }
	        }
	        public bool HasCastle_bg_on
	        {
	            get
	            {
	                return has_field.has_field(3);
	            }
	        }
	        #endregion
	        #region Ctor.
	        public TownTheme():base(max_field_count)
	        {
	        }
	        /// <summary>
	        /// decode runs before the constructor returns, so the object is filled at once; fields
	        /// missing from the buffer keep 0 and their Has property stays false.
	        /// </summary>
	        public TownTheme(byte[] buffer):base(max_field_count, buffer)
	        {
	            decode();
	        }
	        #endregion
	        #region Decode
	        protected override void decode()
	        {
	            int tag = -1;
	            // read_tag returns -1 when no tags remain, which ends the loop; tags may arrive in
	            // any order, and a repeated tag overwrites the earlier value through the setter.
	            while(-1 != (tag = deserialize.read_tag()))
	            {
	                switch(tag)
	                {
	                case 1:
	                    this.castle_skin = this.deserialize.read_integer();
	                    break;
	                case 2:
	                    this.castle_bg = this.deserialize.read_integer();
	                    break;
	                case 3:
	                    this.castle_skin_on = this.deserialize.read_integer();
	                    break;
	                case 4:
	                    this.castle_bg_on = this.deserialize.read_integer();
	                    break;
	                // Unknown tags, including tag 0 which this type does not use, go to
	                // read_unknow_data so the loop can move on to the following fields.
	                default:
	                    this.deserialize.read_unknow_data();
	                    break;
	                }
	            }
	        }
	        #endregion
	        #region Encode
	        /// <summary>
	        /// Example: with only castle_skin and castle_bg_on set, tags 1 and 4 are written and
	        /// tags 2 and 3 are left out of the message.
	        /// </summary>
	        public override int encode(SprotoStream stream)
	        {
	            this.serialize.open(stream);
	            if (this.has_field.has_field(0))
	            {
	                this.serialize.write_integer(this.castle_skin, 1);
	            }
	            if (this.has_field.has_field(1))
	            {
	                this.serialize.write_integer(this.castle_bg, 2);
	            }
	            if (this.has_field.has_field(2))
	            {
	                this.serialize.write_integer(this.castle_skin_on, 3);
	            }
	            if (this.has_field.has_field(3))
	            {
	                this.serialize.write_integer(this.castle_bg_on, 4);
	            }
	            return this.serialize.close();
	        }
	        #endregion
	        #region meta fn.
	        /// <summary>
	        /// Example: castle_skin 5 and castle_bg_on 1 set gives {castle_skin:5;castle_bg_on:1;};
	        /// an object with nothing set gives {}.
	        /// </summary>
	        public override string ToString()
	        {
	            string ret = "{";
	            if (this.has_field.has_field(0))
	            {
	                ret = ret + "castle_skin:" + this.castle_skin.ToString()+";";
	            }
	            if (this.has_field.has_field(1))
	            {
	                ret = ret + "castle_bg:" + this.castle_bg.ToString()+";";
	            }
	            if (this.has_field.has_field(2))
	            {
	                ret = ret + "castle_skin_on:" + this.castle_skin_on.ToString()+";";
	            }
	            if (this.has_field.has_field(3))
	            {
	                ret = ret + "castle_bg_on:" + this.castle_bg_on.ToString()+";";
	            }
	            ret += "}";
	            return ret;
	        }
	        #endregion
	    }

	    /// <summary>
	    /// Carries a list of common.Troop on tag 1 (bit 0) and a timestamp on tag 2 (bit 1).
	    /// </summary>
	    public class TrainingProduce : Sproto.SprotoTypeBase
	    {
	        #region Data Define
	        private static int max_field_count = 3;
	        private List<common.Troop> _troops;
	        public List<common.Troop> troops
	        {
	            get
	            {
	                return _troops;
	            }
	            // Stores the caller's list reference rather than a copy, so later changes to that
	            // list show through this property and reach encode.
	            set
	            {
	                has_field.set_field(0, true);
	                _troops = value;
	            }
	        }
	        private long _timestamp;
	        public long timestamp
	        {
	            get
	            {
	                return _timestamp;
	            }
	            set
	            {
	                has_field.set_field(1, true);
	                _timestamp = value;
	            }
	        }
	        #endregion
	        #region property define.
	        public bool HasTroops
	        {
	            get
	            {
	                return has_field.has_field(0);
	            }
	        }
	        public bool HasTimestamp
	        {
	            get
	            {
	                return has_field.has_field(1);
	            }
	        }
	        #endregion
	        #region Ctor.
	        public TrainingProduce():base(max_field_count)
	        {
	        }
	        public TrainingProduce(byte[] buffer):base(max_field_count, buffer)
	        {
	            decode();
	        }
	        #endregion
	        #region Decode
	        protected override void decode()
	        {
	            int tag = -1;
	            while(-1 != (tag = deserialize.read_tag()))
	            {
	                switch(tag)
	                {
	                case 1:
	                    // The decoded troop list replaces any earlier value through the setter,
	                    // which also marks bit 0.
	                    this.troops = this.deserialize.read_obj_list<common.Troop>();
	                    break;
	                case 2:
	                    this.timestamp = this.deserialize.read_integer();
	                    break;
	                default:
	                    this.deserialize.read_unknow_data();
	                    break;
	                }
	            }
	        }
	        #endregion
	        #region Encode
	        public override int encode(SprotoStream stream)
	        {
	            this.serialize.open(stream);
	            if (this.has_field.has_field(0))
	            {
	                // The whole list is handed to write_obj as one field under tag 1.
	                this.serialize.write_obj<common.Troop>(this.troops, 1);
	            }
	            if (this.has_field.has_field(1))
	            {
	                this.serialize.write_integer(this.timestamp, 2);
	            }
	            return this.serialize.close();
	        }
	        #endregion
	        #region meta fn.
	        /// <summary>
	        /// Each troop prints through its own ToString followed by ; with no troops label, e.g.
	        /// two troops T1, T2 and timestamp 9 give {T1;T2;timestamp:9;}.
	        /// </summary>
	        public override string ToString()
	        {
	            string ret = "{";
	            if (this.has_field.has_field(0))
	            {
		            foreach(var _kv in this.troops)
	                {
	                    ret =  ret + _kv.ToString()+";";
	                }
	            }
	            if (this.has_field.has_field(1))
	            {
	                ret = ret + "timestamp:" + this.timestamp.ToString()+";";
	            }
	            ret += "}";
	            return ret;
	        }
	        #endregion
	    }

	    /// <summary>
	    /// Pairs a troop_type (tag 1, bit 0) with a level (tag 2, bit 1).
	    /// </summary>
	    public class TroopLevel : Sproto.SprotoTypeBase
	    {
	        #region Data Define
	        private static int max_field_count = 3;
	        private long _troop_type;
	        private long _level;
	        #endregion
	        #region property define.
	        public long troop_type
	        {
	            get
	            {
	                return _troop_type;
	            }
	            set
	            {
	                has_field.set_field(0, true);
	                _troop_type = value;
	            }
	        }
	        public bool HasTroop_type
	        {
	            get
	            {
	                return has_field.has_field(0);
	            }
	        }
	        public long level
	        {
	            get
	            {
	                return _level;
	            }
	            set
	            {
	                has_field.set_field(1, true);
	                _level = value;
	            }
	        }
	        public bool HasLevel
	        {
	            get
	            {
	                return has_field.has_field(1);
	            }
	        }
	        #endregion
	        #region Ctor.
	        public TroopLevel():base(max_field_count)
	        {
	        }
	        public TroopLevel(byte[] buffer):base(max_field_count, buffer)
	        {
	            decode();
	        }
	        #endregion
	        #region Decode
	        /// <summary>
	        /// Tag 0 and any tag above 2 fall to the default branch and are skipped.
	        /// </summary>
	        protected override void decode()
	        {
	            int tag = -1;
	            while(-1 != (tag = deserialize.read_tag()))
	            {
	                switch(tag)
	                {
	                case 1:
	                    this.troop_type = this.deserialize.read_integer();
	                    break;
	                case 2:
	                    this.level = this.deserialize.read_integer();
	                    break;
	                default:
	                    this.deserialize.read_unknow_data();
	                    break;
	                }
	            }
	        }
	        #endregion
	        #region Encode
	        /// <summary>
	        /// Writes troop_type then level, each only if its bit is set, so a level-only object
	        /// produces just tag 2.
	        /// </summary>
	        public override int encode(SprotoStream stream)
	        {
	            this.serialize.open(stream);
	            if (this.has_field.has_field(0))
	            {
	                this.serialize.write_integer(this.troop_type, 1);
	            }
	            if (this.has_field.has_field(1))
	            {
	                this.serialize.write_integer(this.level, 2);
	            }
	            return this.serialize.close();
	        }
	        #endregion
	        #region meta fn.
	        /// <summary>
	        /// Example: troop_type 2 and level 5 give {troop_type:2;level:5;}.
	        /// </summary>
	        public override string ToString()
	        {
	            string ret = "{";
	            if (this.has_field.has_field(0))
	            {
	                ret = ret + "troop_type:" + this.troop_type.ToString()+";";
	            }
	            if (this.has_field.has_field(1))
	            {
	                ret = ret + "level:" + this.level.ToString()+";";
	            }
	            ret += "}";
	            return ret;
	        }
	        #endregion
	    }

	    /// <summary>
	    /// Holds troop_type, use_tech and a map of TroopTechItem, on tags 1, 2 and 3 with bits 0, 1
	    /// and 2.
	    /// </summary>
	    public class TroopTech : Sproto.SprotoTypeBase
	    {
	        #region Data
	        private static int max_field_count = 4;
	        private long _troop_type;
	        private long _use_tech;
	        private Dictionary<long, TroopTechItem>_techs;
	        #endregion
	        #region property define.
	        public long troop_type
	        {
	            get {
	                return _troop_type;
	            }
	            set
	            {
	                has_field.set_field(0, true);
	                _troop_type = value;
	            }
	        }
	        public bool HasTroop_type
	        {
	            get {
	                return has_field.has_field(0);
	            }
	        }
	        public long use_tech
	        {
	            get {
	                return _use_tech;
	            }
	            set
	            {
	                has_field.set_field(1, true);
	                _use_tech = value;
	            }
	        }
	        public bool HasUse_tech
	        {
	            get {
	                return has_field.has_field(1);
	            }
	        }
	        public Dictionary<long, TroopTechItem> techs
	        {
	            get {
	                return _techs;
	            }
	            // Keeps the caller's dictionary reference, so entries added to it later are still
	            // encoded.
	            set
	            {
	                has_field.set_field(2, true);
	                _techs = value;
	            }
	        }
	        public bool HasTechs
	        {
	            get {
	                return has_field.has_field(2);
	            }
	        }
	        #endregion
	        #region Ctor.
	        public TroopTech():base(max_field_count)
	        {
	        }
	        public TroopTech(byte[] buffer):base(max_field_count, buffer)
	        {
	            decode();
	        }
	        #endregion
	        #region Decode
	        /// <summary>
	        /// Key function given to read_map: each decoded TroopTechItem is filed under its own
	        /// ttype, e.g. an item with ttype 4 and level 2 ends up at techs[4], and an item whose
	        /// ttype was never set gets key 0. As an instance field initializer it is assigned
	        /// before the constructor body calls decode.
	        /// </summary>
	        SprotoTypeDeserialize.gen_key_func<long, TroopTechItem> gen_techs_key = (TroopTechItem v) =>
	        {
	            return v.ttype;
	        };
	        protected override void decode()
	        {
	            int tag = -1;
	            while(-1 != (tag = deserialize.read_tag()))
	            {
	                switch(tag)
	                {
	                case 1:
	                    this.troop_type = this.deserialize.read_integer();
	                    break;
	                case 2:
	                    this.use_tech = this.deserialize.read_integer();
	                    break;
	                case 3:
	                    // read_map builds the dictionary using gen_techs_key for the keys, and the
	                    // setter marks bit 2.
	                    this.techs = this.deserialize.read_map<long, TroopTechItem>(gen_techs_key);
	                    break;
	                default:
	                    this.deserialize.read_unknow_data();
	                    break;
	                }
	            }
	        }
	        #endregion
	        #region Encode
	        public override int encode(SprotoStream stream)
	        {
	            this.serialize.open(stream);
	            if (this.has_field.has_field(0))
	            {
	                this.serialize.write_integer(this.troop_type, 1);
	            }
	            if (this.has_field.has_field(1))
	            {
	                this.serialize.write_integer(this.use_tech, 2);
	            }
	            if (this.has_field.has_field(2))
	            {
	                // The whole map goes to write_obj as a single field under tag 3, only when
	                // techs was assigned or decoded.
	                this.serialize.write_obj<long, TroopTechItem>(this.techs, 3);
	            }
	            return this.serialize.close();
	        }
	        #endregion
	        #region meta fn.
	        /// <summary>
	        /// Map entries print as key, a comma, then the item's own ToString, e.g.
	        /// {troop_type:1;4,{ttype:4;level:2;};}.
	        /// </summary>
	        public override string ToString()
	        {
	            string ret = "{";
	            if (this.has_field.has_field(0))
	            {
	                ret = ret + "troop_type:" + this.troop_type.ToString()+";";
	            }
	            if (this.has_field.has_field(1))
	            {
	                ret = ret + "use_tech:" + this.use_tech.ToString()+";";
	            }
	            if (this.has_field.has_field(2))
	            {
		            foreach(var _kv in this.techs)
	                {
	                    string tab = ret;
	                    ret =  tab + _kv.Key.ToString()+","+_kv.Value.ToString()+";";
	                }
	            }
	            ret += "}";
	            return ret;
	        }
	        #endregion
	    }

	    /// <summary>
	    /// Element type of TroopTech.techs; decode there uses its ttype as the dictionary key, so
	    /// ttype should be set on items placed in that map.
	    /// </summary>
	    public class TroopTechItem : Sproto.SprotoTypeBase
	    {
	        #region Data Define
	        private static int max_field_count = 3;
	        private long _ttype;
	        private long _level;
	        #endregion
	        #region property define.
	        public long ttype
	        {
	            get
	            {
	                return _ttype;
	            }
	            set
	            {
	                // Marks bit 0 even when ttype is 0, so an explicit zero is encoded on tag 1.
	                has_field.set_field(0, true);
	                _ttype = value;
	            }
	        }
	        public bool HasTtype
	        {
	            get
	            {
	                return has_field.has_field(0);
	            }
	        }
	        public long level
	        {
	            get
	            {
	                return _level;
	            }
	            set
	            {
	                has_field.set_field(1, true);
	                _level = value;
	            }
	        }
	        public bool HasLevel
	        {
	            get
	            {
	                return has_field.has_field(1);
	            }
	        }
	        #endregion
	        #region Ctor.
	        public TroopTechItem():base(max_field_count)
	        {
	        }
	        public TroopTechItem(byte[] buffer):base(max_field_count, buffer)
	        {
	            decode();
	        }
	        #endregion
	        #region Decode
	        /// <summary>
	        /// Tags 1 and 2 fill ttype and level; every other tag is skipped through
	        /// read_unknow_data.
	        /// </summary>
	        protected override void decode()
	        {
	            int tag = -1;
	            while(-1 != (tag = deserialize.read_tag()))
	            {
	                switch(tag)
	                {
	                case 1:
	                    this.ttype = this.deserialize.read_integer();
	                    break;
	                case 2:
	                    this.level = this.deserialize.read_integer();
	                    break;
	                default:
	                    this.deserialize.read_unknow_data();
	                    break;
	                }
	            }
	        }
	        #endregion
	        #region Encode
	        /// <summary>
	        /// Example: ttype 4 and level 2 set writes tag 1 with 4 and tag 2 with 2.
	        /// </summary>
	        public override int encode(SprotoStream stream)
	        {
	            this.serialize.open(stream);
	            if (this.has_field.has_field(0))
	            {
	                this.serialize.write_integer(this.ttype, 1);
	            }
	            if (this.has_field.has_field(1))
	            {
	                this.serialize.write_integer(this.level, 2);
	            }
	            return this.serialize.close();
	        }
	        #endregion
	        #region meta fn.
	        public override string ToString()
	        {
	            string ret = "{";
	            if (this.has_field.has_field(0))
	            {
	                ret = ret + "ttype:" + this.ttype.ToString()+";";
	            }
	            if (this.has_field.has_field(1))
	            {
	                ret = ret + "level:" + this.level.ToString()+";";
	            }
	            ret += "}";
	            return ret;
	        }
	        #endregion
	    }

	    /// <summary>
	    /// Five long fields on tags 1 to 5 with bits 0 to 4; each tag is its bit index plus one, as
	    /// in the other town types.
	    /// </summary>
	    public class WorkerDorm : Sproto.SprotoTypeBase
	    {
	        #region Data Define
	        /// <summary>
	        /// Slot count passed to the base constructor; the five properties use indices 0 to 4.
	        /// </summary>
	        private static int max_field_count = 6;
	        private long _bid;
	        private long _working_bid;
	        private long _timestamp;
	        private long _sub_type;
	        private long _sub_id;
	        #endregion
	        #region property define.
	        public long bid
	        {
	            get
	            {
	                return _bid;
	            }
	            set
	            {
	                has_field.set_field(0, true);
	                _bid = value;
	            }
	        }
	        public bool HasBid
	        {
	            get
	            {
	                return has_field.has_field(0);
	            }
	        }
	        public long working_bid
	        {
	            get
	            {
	                return _working_bid;
	            }
	            set
	            {
	                has_field.set_field(1, true);
	                _working_bid = value;
	            }
	        }
	        public bool HasWorking_bid
	        {
	            get
	            {
	                return has_field.has_field(1);
	            }
	        }
	        public long timestamp
	        {
	            get
	            {
	                return _timestamp;
	            }
	            set
	            {
	                has_field.set_field(2, true);
	                _timestamp = value;
	            }
	        }
	        public bool HasTimestamp
	        {
	            get
	            {
	                return has_field.has_field(2);
	            }
	        }
	        public long sub_type
	        {
	            get
	            {
	                return _sub_type;
	            }
	            set
	            {
	                has_field.set_field(3, true);
	                _sub_type = value;
	            }
	        }
	        public bool HasSub_type
	        {
	            get
	            {
	                return has_field.has_field(3);
	            }
	        }
	        public long sub_id
	        {
	            get
	            {
	                return _sub_id;
	            }
	            set
	            {
	                has_field.set_field(4, true);
	                _sub_id = value;
	            }
	        }
	        public bool HasSub_id
	        {
	            get
	            {
	                return has_field.has_field(4);
	            }
	        }
	        #endregion
	        #region Ctor.
	        public WorkerDorm():base(max_field_count)
	        {
	        }
	        /// <summary>
	        /// Decoding inside the constructor leaves unsent fields at 0 with their Has property
	        /// false.
	        /// </summary>
	        public WorkerDorm(byte[] buffer):base(max_field_count, buffer)
	        {
	            decode();
	        }
	        #endregion
	        #region Decode
	        protected override void decode()
	        {
	            int tag = -1;
	            // read_tag returning -1 ends the loop; each known tag goes through its setter, so
	            // the matching Has property becomes true.
	            while(-1 != (tag = deserialize.read_tag()))
	            {
	                switch(tag)
	                {
	                case 1:
	                    this.bid = this.deserialize.read_integer();
	                    break;
	                case 2:
	                    this.working_bid = this.deserialize.read_integer();
	                    break;
	                case 3:
	                    this.timestamp = this.deserialize.read_integer();
	                    break;
	                case 4:
	                    this.sub_type = this.deserialize.read_integer();
	                    break;
	                case 5:
	                    this.sub_id = this.deserialize.read_integer();
	                    break;
	                // Tag 0 and tags above 5 are skipped so later known fields are still read.
	                default:
	                    this.deserialize.read_unknow_data();
	                    break;
	                }
	            }
	        }
	        #endregion
	        #region Encode
	        /// <summary>
	        /// Fields go out in tag order 1 to 5, but only those whose bit is set; a dorm with only
	        /// bid 10 writes just tag 1.
	        /// </summary>
	        public override int encode(SprotoStream stream)
	        {
	            this.serialize.open(stream);
	            if (this.has_field.has_field(0))
	            {
	                this.serialize.write_integer(this.bid, 1);
	            }
	            if (this.has_field.has_field(1))
	            {
	                this.serialize.write_integer(this.working_bid, 2);
	            }
	            if (this.has_field.has_field(2))
	            {
	                this.serialize.write_integer(this.timestamp, 3);
	            }
	            if (this.has_field.has_field(3))
	            {
	                this.serialize.write_integer(this.sub_type, 4);
	            }
	            if (this.has_field.has_field(4))
	            {
	                this.serialize.write_integer(this.sub_id, 5);
	            }
	            return this.serialize.close();
	        }
	        #endregion
	        #region meta fn.
	        /// <summary>
	        /// Example: bid 10 and sub_id 3 set give {bid:10;sub_id:3;}; unset fields, even if
	        /// their value would be 0, are left out.
	        /// </summary>
	        public override string ToString()
	        {
	            string ret = "{";
	            if (this.has_field.has_field(0))
	            {
	                ret = ret + "bid:" + this.bid.ToString()+";";
	            }
	            if (this.has_field.has_field(1))
	            {
	                ret = ret + "working_bid:" + this.working_bid.ToString()+";";
	            }
	            if (this.has_field.has_field(2))
	            {
	                ret = ret + "timestamp:" + this.timestamp.ToString()+";";
	            }
	            if (this.has_field.has_field(3))
	            {
	                ret = ret + "sub_type:" + this.sub_type.ToString()+";";
	            }
	            if (this.has_field.has_field(4))
	            {
	                ret = ret + "sub_id:" + this.sub_id.ToString()+";";
	            }
	            ret += "}";
	            return ret;
	        }
	        #endregion
	    }
	    #endregion
	}
}
