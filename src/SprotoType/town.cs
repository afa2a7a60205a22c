/*
 * Defines message types whose contents are read from and written to a tagged binary stream through
 * the Sproto serializer. Every type follows one cycle: a property setter stores the value and
 * marks a presence bit, encode writes only the fields whose bit is set, and decode reads tags
 * until the reader returns -1, assigning through those same setters. Presence bit n always pairs
 * with wire tag n + 1. The byte-array constructors decode at once, so a buffer-built object is
 * fully populated when construction returns. town itself carries no fields and acts as the
 * enclosing scope for the nested message types, which refer to one another by name.
 */
using System.Collections.Generic;
using Sproto;
using SprotoType;

namespace SprotoType {
	public partial class town : SprotoTypeBase {
		/// <summary>
		/// town declares no fields, so this count is zero and its encode and decode have nothing to
		/// map.
		/// </summary>
		static int max_field_count = 0;		
		public town():base(max_field_count) {
		}

		/// <summary>
		/// The base constructor runs before this body, so it has already been given the buffer when
		/// decode starts reading tags.
		/// </summary>
		public town(byte[] buffer):base(max_field_count, buffer) {
			decode ();
		}
		/// <summary>
		/// Since no tag is known here, every tag in the buffer goes to read_unknow_data and is
		/// skipped, and an object built from a buffer ends up with no values.
		/// </summary>
		protected override void decode() {
			int tag = -1;
			while (-1 != (tag = deserialize.read_tag())) {
				switch (tag) {
				default:
					deserialize.read_unknow_data ();
					break;
				}	
			}
		}
			
		/// <summary>
		/// open and close bracket an empty message: nothing is written between them, and the result
		/// of close is returned as the encoded size.
		/// </summary>
		public override int encode (SprotoStream stream) {
			serialize.open (stream);

			return serialize.close ();
		}

		/// <summary>
		/// With no fields the text is always "{}".
		/// </summary>
		public override string ToString()
		{
			string retstr = "{";
			retstr += "}";
			return retstr;
		}

		/// <summary>
		/// The count passed to the base constructor is the class-wide static, so all instances
		/// share it. Properties map to presence bits 0 to 2 and to tags 1 to 3.
		/// </summary>
		public class AlchemistHut : SprotoTypeBase {
			static int max_field_count = 4;			
			public AlchemistHut():base(max_field_count) {
			}

			public AlchemistHut(byte[] buffer):base(max_field_count, buffer) {
				decode ();
			}

			/// <summary>
			/// Each property follows one pattern: the setter raises its presence bit before
			/// storing, and the getter returns the stored value whether or not the bit is set.
			/// </summary>
			long _bid;
			public long bid {
				get {return _bid;}
				// The bit is raised for any value, zero included, so setting bid = 0 still marks
				// it present and encode writes tag 1 with 0, which differs from never setting it.
				set {
					has_field.set_field (0, true);
					_bid = value;
				}
			}
			/// <summary>
			/// Use this to tell an absent bid from a real 0, because the getter returns the long
			/// default of 0 in both cases.
			/// </summary>
			public bool HasBid {
				get { return has_field.has_field (0); }
			}

			/// <summary>
			/// The nested task object is kept by reference. The setter raises bit 1 even for null,
			/// and encode then hands that value to write_obj.
			/// </summary>
			AlchemistHutTask _cur;
			public AlchemistHutTask cur {
				get {return _cur;}
				set {
					has_field.set_field (1, true);
					_cur = value;
				}
			}
			public bool HasCur {
				get { return has_field.has_field (1); }
			}

			long _end_ts;
			public long end_ts {
				get {return _end_ts;}
				set {
					has_field.set_field (2, true);
					_end_ts = value;
				}
			}
			public bool HasEnd_ts {
				get { return has_field.has_field (2); }
			}

			/// <summary>
			/// Loops until read_tag returns -1. Each known tag goes to the matching setter, which
			/// also raises the presence bit, so a decoded object reports Has* as true for exactly
			/// the tags that were in the buffer.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
					case 1:
						bid = deserialize.read_integer ();
						break;
					case 2:
						// read_obj builds the nested AlchemistHutTask from the sub-message stored
						// under tag 2.
						cur = deserialize.read_obj<AlchemistHutTask> ();
						break;
					case 3:
						end_ts = deserialize.read_integer ();
						break;
					// A tag with no case here, for example tag 4, has its data consumed by
					// read_unknow_data so the next read_tag starts at the following field instead
					// of failing.
					default:
						deserialize.read_unknow_data ();
						break;
					}	
				}
			}
			
			/// <summary>
			/// Writes fields in ascending tag order, skipping any whose presence bit is clear, so
			/// an object with only end_ts set produces a message holding just tag 3.
			/// </summary>
			public override int encode (SprotoStream stream) {
				serialize.open (stream);

				if (has_field.has_field (0)) {
					serialize.write_integer (bid, 1);
				}
				if (has_field.has_field (1)) {
					serialize.write_obj (cur, 2);
				}
				if (has_field.has_field (2)) {
					serialize.write_integer (end_ts, 3);
				}

				return serialize.close ();
			}

			/// <summary>
			/// Builds text such as "{bid:7;end_ts:100;}", listing present fields only. cur is
			/// rendered through its own ToString.
			/// </summary>
			public override string ToString()
			{
				string retstr = "{";
				if (has_field.has_field (0)) {
					retstr += "bid:" + bid.ToString () + ";";
				}
				if (has_field.has_field (1)) {
					retstr += "cur:" + cur.ToString () + ";";
				}
				if (has_field.has_field (2)) {
					retstr += "end_ts:" + end_ts.ToString () + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Fields 0 to 4 map to tags 1 to 5. cost and loot are lists and award is a single object,
		/// all of the GiftReward type from the common scope.
		/// </summary>
		public class AlchemistHutTask : SprotoTypeBase {
			static int max_field_count = 6;			
			public AlchemistHutTask():base(max_field_count) {
			}

			public AlchemistHutTask(byte[] buffer):base(max_field_count, buffer) {
				decode ();
			}

			long _tid;
			public long tid {
				get {return _tid;}
				set {
					has_field.set_field (0, true);
					_tid = value;
				}
			}
			public bool HasTid {
				get { return has_field.has_field (0); }
			}

			long _count;
			public long count {
				get {return _count;}
				set {
					has_field.set_field (1, true);
					_count = value;
				}
			}
			public bool HasCount {
				get { return has_field.has_field (1); }
			}

			/// <summary>
			/// The setter stores the list reference itself, so changes made later through that
			/// reference appear in the next encode.
			/// </summary>
			List<common.GiftReward> _cost;
			public List<common.GiftReward> cost {
				get {return _cost;}
				set {
					has_field.set_field (2, true);
					_cost = value;
				}
			}
			public bool HasCost {
				get { return has_field.has_field (2); }
			}

			common.GiftReward _award;
			public common.GiftReward award {
				get {return _award;}
				set {
					has_field.set_field (3, true);
					_award = value;
				}
			}
			public bool HasAward {
				get { return has_field.has_field (3); }
			}

			List<common.GiftReward> _loot;
			public List<common.GiftReward> loot {
				get {return _loot;}
				set {
					has_field.set_field (4, true);
					_loot = value;
				}
			}
			public bool HasLoot {
				get { return has_field.has_field (4); }
			}

			protected override void decode() {
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
					case 1:
						tid = deserialize.read_integer ();
						break;
					case 2:
						count = deserialize.read_integer ();
						break;
					case 3:
						// read_obj_list decodes the whole repeated field under tag 3 into a new
						// list, and assigning it replaces any earlier list.
						cost = deserialize.read_obj_list<common.GiftReward> ();
						break;
					case 4:
						award = deserialize.read_obj<common.GiftReward> ();
						break;
					case 5:
						loot = deserialize.read_obj_list<common.GiftReward> ();
						break;
					default:
						deserialize.read_unknow_data ();
						break;
					}	
				}
			}
			
			/// <summary>
			/// Lists and single objects are both written through write_obj under their own tags:
			/// cost under 3, award under 4 and loot under 5.
			/// </summary>
			public override int encode (SprotoStream stream) {
				serialize.open (stream);

				if (has_field.has_field (0)) {
					serialize.write_integer (tid, 1);
				}
				if (has_field.has_field (1)) {
					serialize.write_integer (count, 2);
				}
				if (has_field.has_field (2)) {
					serialize.write_obj (cost, 3);
				}
				if (has_field.has_field (3)) {
					serialize.write_obj (award, 4);
				}
				if (has_field.has_field (4)) {
					serialize.write_obj (loot, 5);
				}

				return serialize.close ();
			}

			public override string ToString()
			{
				string retstr = "{";
				if (has_field.has_field (0)) {
					retstr += "tid:" + tid.ToString () + ";";
				}
				if (has_field.has_field (1)) {
					retstr += "count:" + count.ToString () + ";";
				}
				// List items are printed one by one without a "cost:" label, so cost and loot
				// entries in the output can only be told apart by position.
				if (has_field.has_field (2)) {
					foreach (var item in cost) {
						retstr += item.ToString () + ";";
					}
				}
				if (has_field.has_field (3)) {
					retstr += "award:" + award.ToString () + ";";
				}
				if (has_field.has_field (4)) {
					foreach (var item in loot) {
						retstr += item.ToString () + ";";
					}
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Holds a numeric bid (bit 0, tag 1) and a nested TrainingProduce (bit 1, tag 2).
		/// </summary>
		public class Barrack : SprotoTypeBase {
			static int max_field_count = 3;			
			public Barrack():base(max_field_count) {
			}

			public Barrack(byte[] buffer):base(max_field_count, buffer) {
				decode ();
			}

			long _bid;
			public long bid {
				get {return _bid;}
				set {
					has_field.set_field (0, true);
					_bid = value;
				}
			}
			public bool HasBid {
				get { return has_field.has_field (0); }
			}

			TrainingProduce _produce;
			public TrainingProduce produce {
				get {return _produce;}
				set {
					has_field.set_field (1, true);
					_produce = value;
				}
			}
			public bool HasProduce {
				get { return has_field.has_field (1); }
			}

			/// <summary>
			/// Same tag loop as the other types: tag 1 goes to read_integer, tag 2 to read_obj, and
			/// anything else is skipped.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
					case 1:
						bid = deserialize.read_integer ();
						break;
					case 2:
						produce = deserialize.read_obj<TrainingProduce> ();
						break;
					default:
						deserialize.read_unknow_data ();
						break;
					}	
				}
			}
			
			public override int encode (SprotoStream stream) {
				serialize.open (stream);

				if (has_field.has_field (0)) {
					serialize.write_integer (bid, 1);
				}
				if (has_field.has_field (1)) {
					serialize.write_obj (produce, 2);
				}

				return serialize.close ();
			}

			public override string ToString()
			{
				string retstr = "{";
				if (has_field.has_field (0)) {
					retstr += "bid:" + bid.ToString () + ";";
				}
				// produce is rendered through its own ToString once its presence bit is set.
				if (has_field.has_field (1)) {
					retstr += "produce:" + produce.ToString () + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Aggregates the other building types. Five fields are dictionaries keyed by a long, and
		/// four are single nested objects. Bits 0 to 8 pair with tags 1 to 9.
		/// </summary>
		public class Building : SprotoTypeBase {
			static int max_field_count = 10;			
			public Building():base(max_field_count) {
			}

			public Building(byte[] buffer):base(max_field_count, buffer) {
				decode ();
			}

			/// <summary>
			/// Keys in this dictionary come from each Mine's bid when decoded, so an entry added
			/// under a key that differs from its value's bid comes back under the bid after a round
			/// trip.
			/// </summary>
			Dictionary<long, Mine> _mines;
			public Dictionary<long, Mine> mines {
				get {return _mines;}
				set {
					has_field.set_field (0, true);
					_mines = value;
				}
			}
			public bool HasMines {
				get { return has_field.has_field (0); }
			}

			Dictionary<long, WorkerDorm> _worker_dorms;
			public Dictionary<long, WorkerDorm> worker_dorms {
				get {return _worker_dorms;}
				set {
					has_field.set_field (1, true);
					_worker_dorms = value;
				}
			}
			public bool HasWorker_dorms {
				get { return has_field.has_field (1); }
			}

			Dictionary<long, Barrack> _barracks;
			public Dictionary<long, Barrack> barracks {
				get {return _barracks;}
				set {
					has_field.set_field (2, true);
					_barracks = value;
				}
			}
			public bool HasBarracks {
				get { return has_field.has_field (2); }
			}

			Laboratory _laboratory;
			public Laboratory laboratory {
				get {return _laboratory;}
				set {
					has_field.set_field (3, true);
					_laboratory = value;
				}
			}
			public bool HasLaboratory {
				get { return has_field.has_field (3); }
			}

			MagicRoom _magic_room;
			public MagicRoom magic_room {
				get {return _magic_room;}
				set {
					has_field.set_field (4, true);
					_magic_room = value;
				}
			}
			public bool HasMagic_room {
				get { return has_field.has_field (4); }
			}

			Dictionary<long, SentryRoom> _sentry_rooms;
			public Dictionary<long, SentryRoom> sentry_rooms {
				get {return _sentry_rooms;}
				set {
					has_field.set_field (5, true);
					_sentry_rooms = value;
				}
			}
			public bool HasSentry_rooms {
				get { return has_field.has_field (5); }
			}

			MagicBean _magic_bean;
			public MagicBean magic_bean {
				get {return _magic_bean;}
				set {
					has_field.set_field (6, true);
					_magic_bean = value;
				}
			}
			public bool HasMagic_bean {
				get { return has_field.has_field (6); }
			}

			Dictionary<long, Dragon> _dragons;
			public Dictionary<long, Dragon> dragons {
				get {return _dragons;}
				set {
					has_field.set_field (7, true);
					_dragons = value;
				}
			}
			public bool HasDragons {
				get { return has_field.has_field (7); }
			}

			AlchemistHut _alchemist_hut;
			public AlchemistHut alchemist_hut {
				get {return _alchemist_hut;}
				set {
					has_field.set_field (8, true);
					_alchemist_hut = value;
				}
			}
			public bool HasAlchemist_hut {
				get { return has_field.has_field (8); }
			}

			protected override void decode() {
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
					case 1:
						// The lambda tells read_map how to derive each entry's key from the
						// decoded element. A Mine whose bid was never set yields key 0, the long
						// default.
						mines = deserialize.read_map<long, Mine> ((Mine v)=>{return v.bid;});
						break;
					case 2:
						worker_dorms = deserialize.read_map<long, WorkerDorm> ((WorkerDorm v)=>{return v.bid;});
						break;
					case 3:
						barracks = deserialize.read_map<long, Barrack> ((Barrack v)=>{return v.bid;});
						break;
					case 4:
						laboratory = deserialize.read_obj<Laboratory> ();
						break;
					case 5:
						magic_room = deserialize.read_obj<MagicRoom> ();
						break;
					case 6:
						sentry_rooms = deserialize.read_map<long, SentryRoom> ((SentryRoom v)=>{return v.bid;});
						break;
					case 7:
						magic_bean = deserialize.read_obj<MagicBean> ();
						break;
					case 8:
						// dragons is keyed by each Dragon's bid, using the bid property declared
						// in Dragon.
						dragons = deserialize.read_map<long, Dragon> ((Dragon v)=>{return v.bid;});
						break;
					case 9:
						// alchemist_hut is a single object rather than a map, so no key selector
						// is needed.
						alchemist_hut = deserialize.read_obj<AlchemistHut> ();
						break;
					default:
						deserialize.read_unknow_data ();
						break;
					}	
				}
			}
			
			/// <summary>
			/// Maps and single objects alike go through write_obj with their tag. Only present
			/// fields are emitted, in tag order 1 to 9.
			/// </summary>
			public override int encode (SprotoStream stream) {
				serialize.open (stream);

				if (has_field.has_field (0)) {
					serialize.write_obj (mines, 1);
				}
				if (has_field.has_field (1)) {
					serialize.write_obj (worker_dorms, 2);
				}
				if (has_field.has_field (2)) {
					serialize.write_obj (barracks, 3);
				}
				if (has_field.has_field (3)) {
					serialize.write_obj (laboratory, 4);
				}
				if (has_field.has_field (4)) {
					serialize.write_obj (magic_room, 5);
				}
				if (has_field.has_field (5)) {
					serialize.write_obj (sentry_rooms, 6);
				}
				if (has_field.has_field (6)) {
					serialize.write_obj (magic_bean, 7);
				}
				if (has_field.has_field (7)) {
					serialize.write_obj (dragons, 8);
				}
				if (has_field.has_field (8)) {
					serialize.write_obj (alchemist_hut, 9);
				}

				return serialize.close ();
			}

			public override string ToString()
			{
				string retstr = "{";
				if (has_field.has_field (0)) {
					// Map entries print as "key,value;" with no field name, so entries from
					// different dictionaries run together in the output.
					foreach (var item in mines) {
						retstr += item.Key.ToString () + "," + item.Value.ToString () + ";";
					}
				}
				if (has_field.has_field (1)) {
					foreach (var item in worker_dorms) {
						retstr += item.Key.ToString () + "," + item.Value.ToString () + ";";
					}
				}
				if (has_field.has_field (2)) {
					foreach (var item in barracks) {
						retstr += item.Key.ToString () + "," + item.Value.ToString () + ";";
					}
				}
				if (has_field.has_field (3)) {
					retstr += "laboratory:" + laboratory.ToString () + ";";
				}
				if (has_field.has_field (4)) {
					retstr += "magic_room:" + magic_room.ToString () + ";";
				}
				if (has_field.has_field (5)) {
					foreach (var item in sentry_rooms) {
						retstr += item.Key.ToString () + "," + item.Value.ToString () + ";";
					}
				}
				if (has_field.has_field (6)) {
					retstr += "magic_bean:" + magic_bean.ToString () + ";";
				}
				if (has_field.has_field (7)) {
					foreach (var item in dragons) {
						retstr += item.Key.ToString () + "," + item.Value.ToString () + ";";
					}
				}
				if (has_field.has_field (8)) {
					retstr += "alchemist_hut:" + alchemist_hut.ToString () + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Four integer fields (bid, level, x, y) on bits 0 to 3 and tags 1 to 4.
		/// </summary>
		public class BuildingProfile : SprotoTypeBase {
			static int max_field_count = 5;			
			public BuildingProfile():base(max_field_count) {
			}

			public BuildingProfile(byte[] buffer):base(max_field_count, buffer) {
				decode ();
			}

			long _bid;
			public long bid {
				get {return _bid;}
				set {
					has_field.set_field (0, true);
					_bid = value;
				}
			}
			public bool HasBid {
				get { return has_field.has_field (0); }
			}

			long _level;
			public long level {
				get {return _level;}
				set {
					has_field.set_field (1, true);
					_level = value;
				}
			}
			public bool HasLevel {
				get { return has_field.has_field (1); }
			}

			/// <summary>
			/// x and y are plain longs. A position of (0, 0) is only sent if the setters were
			/// called, because an unset coordinate is skipped by encode.
			/// </summary>
			long _x;
			public long x {
				get {return _x;}
				set {
					has_field.set_field (2, true);
					_x = value;
				}
			}
			public bool HasX {
				get { return has_field.has_field (2); }
			}

			long _y;
			public long y {
				get {return _y;}
				set {
					has_field.set_field (3, true);
					_y = value;
				}
			}
			public bool HasY {
				get { return has_field.has_field (3); }
			}

			/// <summary>
			/// A tag outside 1 to 4 is skipped, so extra fields in the buffer leave this object
			/// unchanged.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
					case 1:
						bid = deserialize.read_integer ();
						break;
					case 2:
						level = deserialize.read_integer ();
						break;
					case 3:
						x = deserialize.read_integer ();
						break;
					case 4:
						y = deserialize.read_integer ();
						break;
					default:
						deserialize.read_unknow_data ();
						break;
					}	
				}
			}
			
			public override int encode (SprotoStream stream) {
				serialize.open (stream);

				if (has_field.has_field (0)) {
					serialize.write_integer (bid, 1);
				}
				if (has_field.has_field (1)) {
					serialize.write_integer (level, 2);
				}
				if (has_field.has_field (2)) {
					serialize.write_integer (x, 3);
				}
				if (has_field.has_field (3)) {
					serialize.write_integer (y, 4);
				}

				return serialize.close ();
			}

			public override string ToString()
			{
				string retstr = "{";
				if (has_field.has_field (0)) {
					retstr += "bid:" + bid.ToString () + ";";
				}
				if (has_field.has_field (1)) {
					retstr += "level:" + level.ToString () + ";";
				}
				if (has_field.has_field (2)) {
					retstr += "x:" + x.ToString () + ";";
				}
				if (has_field.has_field (3)) {
					retstr += "y:" + y.ToString () + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Holds bid, use_tech and a map of BuildingTechItem on tags 1 to 3.
		/// </summary>
		public class BuildingTech : SprotoTypeBase {
			static int max_field_count = 4;			
			public BuildingTech():base(max_field_count) {
			}

			public BuildingTech(byte[] buffer):base(max_field_count, buffer) {
				decode ();
			}

			long _bid;
			public long bid {
				get {return _bid;}
				set {
					has_field.set_field (0, true);
					_bid = value;
				}
			}
			public bool HasBid {
				get { return has_field.has_field (0); }
			}

			long _use_tech;
			public long use_tech {
				get {return _use_tech;}
				set {
					has_field.set_field (1, true);
					_use_tech = value;
				}
			}
			public bool HasUse_tech {
				get { return has_field.has_field (1); }
			}

			/// <summary>
			/// Unlike the bid-keyed maps in Building, this dictionary is keyed by each item's ttype
			/// when decoded.
			/// </summary>
			Dictionary<long, BuildingTechItem> _techs;
			public Dictionary<long, BuildingTechItem> techs {
				get {return _techs;}
				set {
					has_field.set_field (2, true);
					_techs = value;
				}
			}
			public bool HasTechs {
				get { return has_field.has_field (2); }
			}

			protected override void decode() {
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
					case 1:
						bid = deserialize.read_integer ();
						break;
					case 2:
						use_tech = deserialize.read_integer ();
						break;
					case 3:
						// If two decoded items share a ttype, both map to one key, and how that
						// clash is resolved is left to read_map.
						techs = deserialize.read_map<long, BuildingTechItem> ((BuildingTechItem v)=>{return v.ttype;});
						break;
					default:
						deserialize.read_unknow_data ();
						break;
					}	
				}
			}
			
			public override int encode (SprotoStream stream) {
				serialize.open (stream);

				if (has_field.has_field (0)) {
					serialize.write_integer (bid, 1);
				}
				if (has_field.has_field (1)) {
					serialize.write_integer (use_tech, 2);
				}
				if (has_field.has_field (2)) {
					serialize.write_obj (techs, 3);
				}

				return serialize.close ();
			}

			public override string ToString()
			{
				string retstr = "{";
				if (has_field.has_field (0)) {
					retstr += "bid:" + bid.ToString () + ";";
				}
				if (has_field.has_field (1)) {
					retstr += "use_tech:" + use_tech.ToString () + ";";
				}
				// techs prints as "ttype,item;" pairs and has no label.
				if (has_field.has_field (2)) {
					foreach (var item in techs) {
						retstr += item.Key.ToString () + "," + item.Value.ToString () + ";";
					}
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// A single entry in BuildingTech.techs: ttype on tag 1 serves as its map key, and level is
		/// on tag 2.
		/// </summary>
		public class BuildingTechItem : SprotoTypeBase {
			static int max_field_count = 3;			
			public BuildingTechItem():base(max_field_count) {
			}

			public BuildingTechItem(byte[] buffer):base(max_field_count, buffer) {
				decode ();
			}

			long _ttype;
			public long ttype {
				get {return _ttype;}
				set {
					has_field.set_field (0, true);
					_ttype = value;
				}
			}
			public bool HasTtype {
				get { return has_field.has_field (0); }
			}

			long _level;
			public long level {
				get {return _level;}
				set {
					has_field.set_field (1, true);
					_level = value;
				}
			}
			public bool HasLevel {
				get { return has_field.has_field (1); }
			}

			/// <summary>
			/// ttype is assigned through its setter, so HasTtype becomes true whenever tag 1 is
			/// present in the buffer.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
					case 1:
						ttype = deserialize.read_integer ();
						break;
					case 2:
						level = deserialize.read_integer ();
						break;
					default:
						deserialize.read_unknow_data ();
						break;
					}	
				}
			}
			
			public override int encode (SprotoStream stream) {
				serialize.open (stream);

				if (has_field.has_field (0)) {
					serialize.write_integer (ttype, 1);
				}
				if (has_field.has_field (1)) {
					serialize.write_integer (level, 2);
				}

				return serialize.close ();
			}

			public override string ToString()
			{
				string retstr = "{";
				if (has_field.has_field (0)) {
					retstr += "ttype:" + ttype.ToString () + ";";
				}
				if (has_field.has_field (1)) {
					retstr += "level:" + level.ToString () + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Three integers (ubid, count, amount) on tags 1 to 3. Each is written only if its setter
		/// was called.
		/// </summary>
		public class CollectUnit : SprotoTypeBase {
			static int max_field_count = 4;			
			public CollectUnit():base(max_field_count) {
			}

			public CollectUnit(byte[] buffer):base(max_field_count, buffer) {
				decode ();
			}

			long _ubid;
			public long ubid {
				get {return _ubid;}
				set {
					has_field.set_field (0, true);
					_ubid = value;
				}
			}
			public bool HasUbid {
				get { return has_field.has_field (0); }
			}

			long _count;
			public long count {
				get {return _count;}
				set {
					has_field.set_field (1, true);
					_count = value;
				}
			}
			public bool HasCount {
				get { return has_field.has_field (1); }
			}

			long _amount;
			public long amount {
				get {return _amount;}
				set {
					has_field.set_field (2, true);
					_amount = value;
				}
			}
			public bool HasAmount {
				get { return has_field.has_field (2); }
			}

			/// <summary>
			/// Fields that are absent from the buffer keep the long default of 0 and leave their
			/// Has* flags false.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
					case 1:
						ubid = deserialize.read_integer ();
						break;
					case 2:
						count = deserialize.read_integer ();
						break;
					case 3:
						amount = deserialize.read_integer ();
						break;
					default:
						deserialize.read_unknow_data ();
						break;
					}	
				}
			}
			
			public override int encode (SprotoStream stream) {
				serialize.open (stream);

				if (has_field.has_field (0)) {
					serialize.write_integer (ubid, 1);
				}
				if (has_field.has_field (1)) {
					serialize.write_integer (count, 2);
				}
				if (has_field.has_field (2)) {
					serialize.write_integer (amount, 3);
				}

				return serialize.close ();
			}

			public override string ToString()
			{
				string retstr = "{";
				if (has_field.has_field (0)) {
					retstr += "ubid:" + ubid.ToString () + ";";
				}
				if (has_field.has_field (1)) {
					retstr += "count:" + count.ToString () + ";";
				}
				if (has_field.has_field (2)) {
					retstr += "amount:" + amount.ToString () + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Carries one repeated field: a list of FuncStatus under tag 1 on presence bit 0.
		/// </summary>
		public class ContorlFlag : SprotoTypeBase {
			static int max_field_count = 2;			
			public ContorlFlag():base(max_field_count) {
			}

			public ContorlFlag(byte[] buffer):base(max_field_count, buffer) {
				decode ();
			}

			List<FuncStatus> _funcs;
			public List<FuncStatus> funcs {
				get {return _funcs;}
				set {
					has_field.set_field (0, true);
					_funcs = value;
				}
			}
			public bool HasFuncs {
				get { return has_field.has_field (0); }
			}

			protected override void decode() {
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
					case 1:
						// The whole list is decoded in one call, and the assignment replaces any
						// list set earlier.
						funcs = deserialize.read_obj_list<FuncStatus> ();
						break;
					default:
						deserialize.read_unknow_data ();
						break;
					}	
				}
			}
			
			public override int encode (SprotoStream stream) {
				serialize.open (stream);

				if (has_field.has_field (0)) {
					serialize.write_obj (funcs, 1);
				}

				return serialize.close ();
			}

			public override string ToString()
			{
				string retstr = "{";
				if (has_field.has_field (0)) {
					// Each FuncStatus is printed with its own ToString followed by ";", without a
					// field label.
					foreach (var item in funcs) {
						retstr += item.ToString () + ";";
					}
				}
				retstr += "}";
				return retstr;
			}
		}
		public partial class Dragon : SprotoTypeBase {
			/// <summary>
			/// Dragon is partial, so the max_field_count used here is declared at class scope
			/// rather than in this constructor.
			/// </summary>
			public Dragon():base(max_field_count) {
			}

			public Dragon(byte[] buffer):base(max_field_count, buffer) {
				decode ();
			}

			/// <summary>
			/// bid also serves as the key when Building decodes its dragons map.
			/// </summary>
			long _bid;
			public long bid {
				get {return _bid;}
				set {
					has_field.set_field (0, true);
					_bid = value;
				}
			}
			public bool HasBid {
				get { return has_field.has_field (0); }
			}

			long _level;
			public long level {
				get {return _level;}
				set {
					has_field.set_field (1, true);
					_level = value;
				}
			}
			public bool HasLevel {
				get { return has_field.has_field (1); }
			}

			long _exp;
			public long exp {
				get {return _exp;}
				set {
					has_field.set_field (2, true);
					_exp = value;
				}
			}
			public bool HasExp {
				get { return has_field.has_field (2); }
			}

			long _satiety;
			public long satiety {
				get {return _satiety;}
				set {
					has_field.set_field (3, true);
					_satiety = value;
				}
			}
			public bool HasSatiety {
				get { return has_field.has_field (3); }
			}

			/// <summary>
			/// Stored and sent as a plain long on tag 5, with no conversion in this class.
			/// </summary>
			long _last_feed_ts;
			public long last_feed_ts {
				get {return _last_feed_ts;}
				set {
					has_field.set_field (4, true);
					_last_feed_ts = value;
				}
			}
			public bool HasLast_feed_ts {
				get { return has_field.has_field (4); }
			}

			/// <summary>
			/// The only string field in these types. The setter marks bit 5 even for null or an
			/// empty string.
			/// </summary>
			string _name;
			public string name {
				get {return _name;}
				set {
					has_field.set_field (5, true);
					_name = value;
				}
			}
			public bool HasName {
				get { return has_field.has_field (5); }
			}

			long _change_name_num;
			public long change_name_num {
				get {return _change_name_num;}
				set {
					has_field.set_field (6, true);
					_change_name_num = value;
				}
			}
			public bool HasChange_name_num {
				get { return has_field.has_field (6); }
			}

			/// <summary>
			/// Seven tags map to bits 0 to 6. Tag 6 goes through read_string and all the others
			/// through read_integer.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
					case 1:
						bid = deserialize.read_integer ();
						break;
					case 2:
						level = deserialize.read_integer ();
						break;
					case 3:
						exp = deserialize.read_integer ();
						break;
					case 4:
						satiety = deserialize.read_integer ();
						break;
					case 5:
						last_feed_ts = deserialize.read_integer ();
						break;
					case 6:
						name = deserialize.read_string ();
						break;
					case 7:
						change_name_num = deserialize.read_integer ();
						break;
					default:
						deserialize.read_unknow_data ();
						break;
					}	
				}
			}
			
			/// <summary>
			/// Writes present fields in tag order 1 to 7. name on tag 6 uses write_string, and the
			/// rest use write_integer.
			/// </summary>
			public override int encode (SprotoStream stream) {
				serialize.open (stream);

				if (has_field.has_field (0)) {
					serialize.write_integer (bid, 1);
				}
				if (has_field.has_field (1)) {
					serialize.write_integer (level, 2);
				}
				if (has_field.has_field (2)) {
					serialize.write_integer (exp, 3);
				}
				if (has_field.has_field (3)) {
					serialize.write_integer (satiety, 4);
				}
				if (has_field.has_field (4)) {
					serialize.write_integer (last_feed_ts, 5);
				}
				if (has_field.has_field (5)) {
					serialize.write_string (name, 6);
				}
				if (has_field.has_field (6)) {
					serialize.write_integer (change_name_num, 7);
				}

				// close finishes the message begun by open and its result is returned, so a Dragon
				// with no fields set still yields a valid empty message.
				return serialize.close ();
			}
		}
	}
}
