/*
 * Defines message records nested in town and converts them between objects and a tagged binary
 * stream through the Sproto base class. Each property setter shown records presence by setting bit
 * i in the inherited has_field mask. decode runs from the buffer constructor and assigns through
 * those same setters, so a decoded object reports exactly which fields arrived. encode and
 * ToString walk that mask and emit only the present fields. Wire tags are the bit index plus one,
 * except in Hero, which skips tag 12. max_field_count is one above the highest tag a class uses
 * and is handed to the base constructor.
 */
namespace SprotoType
{
	public partial class town : Sproto.SprotoTypeBase
	{
		public partial class Dragon : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Appends a "name:value;" pair for each field whose presence bit (0 to 6) is set, in
			/// index order, between braces. With no bits set the result is "{}". With only level 3
			/// and exp 40 set it is "{level:3;exp:40;}".
			/// </summary>
			override public string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "bid:" + bid.ToString () + ";";
				}
				if (has_field.has_field(1))
				{
					ret += "level:" + level.ToString () + ";";
				}
				if (has_field.has_field(2))
				{
					ret += "exp:" + exp.ToString () + ";";
				}
				if (has_field.has_field(3))
				{
					ret += "satiety:" + satiety.ToString () + ";";
				}
				if (has_field.has_field(4))
				{
					ret += "last_feed_ts:" + last_feed_ts.ToString () + ";";
				}
				if (has_field.has_field(5))
				{
					ret += "name:" + name.ToString () + ";";
				}
				if (has_field.has_field(6))
				{
					ret += "change_name_num:" + change_name_num.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
			/// <summary>
			/// Matches the index range 0 to 6 read by ToString: with tags one above their index,
			/// the highest tag is 7, and this count is one more than that.
			/// </summary>
			static protected int max_field_count = 8;
		}
		/// <summary>
		/// Tracks an item id, a count and a timestamp on presence bits 0 to 2, carried as wire tags
		/// 1 to 3.
		/// </summary>
		public class ExchangeItem : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Every presence bit starts cleared, so encode writes no field values until a property
			/// is assigned.
			/// </summary>
			public ExchangeItem() : base(max_field_count) {}
			/// <summary>
			/// decode runs after the base constructor has received buffer, and it reads through the
			/// inherited deserialize reader. The new object therefore comes back already filled
			/// with whatever tags the buffer holds.
			/// </summary>
			public ExchangeItem(byte[] buffer) : base(max_field_count, buffer) 
			{
				decode ();
			}
			private long _tid;
			public long tid
			{
				get { return _tid; }
				// Any assignment sets bit 0, including 0. No setter here ever clears a bit, so
				// once assigned, tid is always encoded and printed.
				set { has_field.set_field(0, true); _tid = value; }
			}
			public bool HasTid{ get { return has_field.has_field(0); } }

			private long _count;
			public long count
			{
				get { return _count; }
				set { has_field.set_field(1, true); _count = value; }
			}
			public bool HasCount{ get { return has_field.has_field(1); } }

			private long _last_ts;
			public long last_ts
			{
				get { return _last_ts; }
				set { has_field.set_field(2, true); _last_ts = value; }
			}
			public bool HasLast_ts{ get { return has_field.has_field(2); } }

			/// <summary>
			/// Loops until read_tag returns -1. Known tags go through the property setters, so
			/// their presence bits get set. A tag that appears twice keeps its last value. Any
			/// other tag is consumed by read_unknow_data, so the reader moves past it and data that
			/// carries extra fields still decodes.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						case 1 :
							tid = deserialize.read_integer();
							break;
						case 2 :
							count = deserialize.read_integer();
							break;
						case 3 :
							last_ts = deserialize.read_integer();
							break;
						default :
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// Opens the serializer on stream, writes each present field under tag index plus one
			/// in ascending order, and returns whatever close reports. With only tid 7 and count 2
			/// set, tags 1 and 2 are written and last_ts is left out.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (has_field.has_field(0))
				{
					this.serialize.write_integer(tid, 1);
				}
				if (has_field.has_field(1))
				{
					this.serialize.write_integer(count, 2);
				}
				if (has_field.has_field(2))
				{
					this.serialize.write_integer(last_ts, 3);
				}
				return this.serialize.close();
			}

			/// <summary>
			/// Prints only the present fields. With tid 7 and count 2 set the result is
			/// "{tid:7;count:2;}", and a fresh instance prints "{}".
			/// </summary>
			override public string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "tid:" + tid.ToString () + ";";
				}
				if (has_field.has_field(1))
				{
					ret += "count:" + count.ToString () + ";";
				}
				if (has_field.has_field(2))
				{
					ret += "last_ts:" + last_ts.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
			/// <summary>
			/// The highest wire tag, 3, plus one.
			/// </summary>
			static protected int max_field_count = 4;
		}
		/// <summary>
		/// Holds one counter on presence bit 0, carried as wire tag 1.
		/// </summary>
		public class ExtData : Sproto.SprotoTypeBase
		{
			public ExtData() : base(max_field_count) {}
			public ExtData(byte[] buffer) : base(max_field_count, buffer) 
			{
				decode ();
			}
			private long _daily_quest_times;
			public long daily_quest_times
			{
				get { return _daily_quest_times; }
				set { has_field.set_field(0, true); _daily_quest_times = value; }
			}
			public bool HasDaily_quest_times{ get { return has_field.has_field(0); } }

			/// <summary>
			/// Only tag 1 is recognised. Any other tag in the buffer is skipped, so
			/// daily_quest_times stays unset unless tag 1 is present.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						case 1 :
							daily_quest_times = deserialize.read_integer();
							break;
						default :
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// If daily_quest_times was never assigned, no field is written, and close is still
			/// called to finish the message.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (has_field.has_field(0))
				{
					this.serialize.write_integer(daily_quest_times, 1);
				}
				return this.serialize.close();
			}

			override public string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "daily_quest_times:" + daily_quest_times.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
			/// <summary>
			/// The only wire tag, 1, plus one.
			/// </summary>
			static protected int max_field_count = 2;
		}
		/// <summary>
		/// Pairs an integer session with a nested town.TownFactor message. Bits 0 and 1 are carried
		/// as tags 1 and 2.
		/// </summary>
		public class Factors : Sproto.SprotoTypeBase
		{
			public Factors() : base(max_field_count) {}
			public Factors(byte[] buffer) : base(max_field_count, buffer) 
			{
				decode ();
			}
			private long _session;
			public long session
			{
				get { return _session; }
				set { has_field.set_field(0, true); _session = value; }
			}
			public bool HasSession{ get { return has_field.has_field(0); } }

			private town.TownFactor _factor;
			public town.TownFactor factor
			{
				get { return _factor; }
				// The reference is stored as given, so the bit is set even when null is assigned.
				set { has_field.set_field(1, true); _factor = value; }
			}
			public bool HasFactor{ get { return has_field.has_field(1); } }

			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						case 1 :
							session = deserialize.read_integer();
							break;
						case 2 :
							// Tag 2 is decoded as an embedded town.TownFactor message rather than
							// as an integer. The result replaces any earlier factor.
							factor = deserialize.read_obj<town.TownFactor>();
							break;
						default :
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			public override int encode(Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (has_field.has_field(0))
				{
					this.serialize.write_integer(session, 1);
				}
				if (has_field.has_field(1))
				{
					// write_obj serializes the nested message under tag 2. This is the counterpart
					// of read_obj in decode.
					this.serialize.write_obj(factor, 2);
				}
				return this.serialize.close();
			}

			override public string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "session:" + session.ToString () + ";";
				}
				if (has_field.has_field(1))
				{
					// Prints the nested message's own ToString inline, giving something like
					// "factor:{...};".
					ret += "factor:" + factor.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
			/// <summary>
			/// The highest tag, 2, plus one.
			/// </summary>
			static protected int max_field_count = 3;
		}
		/// <summary>
		/// Three integer fields (function id, status, client type) on bits 0 to 2, carried as tags
		/// 1 to 3.
		/// </summary>
		public class FuncStatus : Sproto.SprotoTypeBase
		{
			public FuncStatus() : base(max_field_count) {}
			public FuncStatus(byte[] buffer) : base(max_field_count, buffer) 
			{
				decode ();
			}
			private long _func_id;
			public long func_id
			{
				get { return _func_id; }
				set { has_field.set_field(0, true); _func_id = value; }
			}
			public bool HasFunc_id{ get { return has_field.has_field(0); } }

			private long _status;
			public long status
			{
				get { return _status; }
				set { has_field.set_field(1, true); _status = value; }
			}
			public bool HasStatus{ get { return has_field.has_field(1); } }

			private long _client_type;
			public long client_type
			{
				get { return _client_type; }
				set { has_field.set_field(2, true); _client_type = value; }
			}
			public bool HasClient_type{ get { return has_field.has_field(2); } }

			/// <summary>
			/// The cases map tags 1 to 3 onto bits 0 to 2 through the setters. Anything else is
			/// skipped.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						case 1 :
							func_id = deserialize.read_integer();
							break;
						case 2 :
							status = deserialize.read_integer();
							break;
						case 3 :
							client_type = deserialize.read_integer();
							break;
						default :
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// Writes fields in ascending tag order, the same order decode accepts them.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (has_field.has_field(0))
				{
					this.serialize.write_integer(func_id, 1);
				}
				if (has_field.has_field(1))
				{
					this.serialize.write_integer(status, 2);
				}
				if (has_field.has_field(2))
				{
					this.serialize.write_integer(client_type, 3);
				}
				return this.serialize.close();
			}

			override public string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "func_id:" + func_id.ToString () + ";";
				}
				if (has_field.has_field(1))
				{
					ret += "status:" + status.ToString () + ";";
				}
				if (has_field.has_field(2))
				{
					ret += "client_type:" + client_type.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
			static protected int max_field_count = 4;
		}
		/// <summary>
		/// Fourteen fields on presence bits 0 to 13. Wire tag 12 is never used, so bits 0 to 10 map
		/// to tags 1 to 11, while bits 11, 12 and 13 map to tags 13, 14 and 15. That is why
		/// max_field_count is 16.
		/// </summary>
		public class Hero : Sproto.SprotoTypeBase
		{
			public Hero() : base(max_field_count) {}
			public Hero(byte[] buffer) : base(max_field_count, buffer) 
			{
				decode ();
			}
			private long _hero_type;
			public long hero_type
			{
				get { return _hero_type; }
				set { has_field.set_field(0, true); _hero_type = value; }
			}
			public bool HasHero_type{ get { return has_field.has_field(0); } }

			private long _level;
			public long level
			{
				get { return _level; }
				set { has_field.set_field(1, true); _level = value; }
			}
			public bool HasLevel{ get { return has_field.has_field(1); } }

			private long _experience;
			public long experience
			{
				get { return _experience; }
				set { has_field.set_field(2, true); _experience = value; }
			}
			public bool HasExperience{ get { return has_field.has_field(2); } }

			/// <summary>
			/// Holds the caller's list by reference. Adding to it after assignment changes what
			/// encode writes, and the presence bit stays as it was.
			/// </summary>
			private System.Collections.Generic.List<long> _skill;
			public System.Collections.Generic.List<long> skill
			{
				get { return _skill; }
				set { has_field.set_field(3, true); _skill = value; }
			}
			public bool HasSkill{ get { return has_field.has_field(3); } }

			private System.Collections.Generic.List<long> _unused_skill;
			public System.Collections.Generic.List<long> unused_skill
			{
				get { return _unused_skill; }
				set { has_field.set_field(4, true); _unused_skill = value; }
			}
			public bool HasUnused_skill{ get { return has_field.has_field(4); } }

			private long _hp;
			public long hp
			{
				get { return _hp; }
				set { has_field.set_field(5, true); _hp = value; }
			}
			public bool HasHp{ get { return has_field.has_field(5); } }

			private long _star;
			public long star
			{
				get { return _star; }
				set { has_field.set_field(6, true); _star = value; }
			}
			public bool HasStar{ get { return has_field.has_field(6); } }

			private long _evolution_start;
			public long evolution_start
			{
				get { return _evolution_start; }
				set { has_field.set_field(7, true); _evolution_start = value; }
			}
			public bool HasEvolution_start{ get { return has_field.has_field(7); } }

			private long _state;
			public long state
			{
				get { return _state; }
				set { has_field.set_field(8, true); _state = value; }
			}
			public bool HasState{ get { return has_field.has_field(8); } }

			private long _spirit_start;
			public long spirit_start
			{
				get { return _spirit_start; }
				set { has_field.set_field(9, true); _spirit_start = value; }
			}
			public bool HasSpirit_start{ get { return has_field.has_field(9); } }

			private long _recover_start;
			public long recover_start
			{
				get { return _recover_start; }
				set { has_field.set_field(10, true); _recover_start = value; }
			}
			public bool HasRecover_start{ get { return has_field.has_field(10); } }

			private long _reset_skill;
			public long reset_skill
			{
				get { return _reset_skill; }
				set { has_field.set_field(11, true); _reset_skill = value; }
			}
			public bool HasReset_skill{ get { return has_field.has_field(11); } }

			private long _throne_tid;
			public long throne_tid
			{
				get { return _throne_tid; }
				set { has_field.set_field(12, true); _throne_tid = value; }
			}
			public bool HasThrone_tid{ get { return has_field.has_field(12); } }

			private long _star_exp;
			public long star_exp
			{
				get { return _star_exp; }
				set { has_field.set_field(13, true); _star_exp = value; }
			}
			public bool HasStar_exp{ get { return has_field.has_field(13); } }

			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						case 1 :
							hero_type = deserialize.read_integer();
							break;
						case 2 :
							level = deserialize.read_integer();
							break;
						case 3 :
							experience = deserialize.read_integer();
							break;
						case 4 :
							// read_integer_list reads the whole list under tag 4 in one call and
							// replaces any list assigned earlier.
							skill = deserialize.read_integer_list();
							break;
						case 5 :
							unused_skill = deserialize.read_integer_list();
							break;
						case 6 :
							hp = deserialize.read_integer();
							break;
						case 7 :
							star = deserialize.read_integer();
							break;
						case 8 :
							evolution_start = deserialize.read_integer();
							break;
						case 9 :
							state = deserialize.read_integer();
							break;
						case 10 :
							spirit_start = deserialize.read_integer();
							break;
						case 11 :
							recover_start = deserialize.read_integer();
							break;
						// There is no case 12, so a tag 12 value in the buffer falls through to
						// default and is skipped. reset_skill is read from tag 13.
						case 13 :
							reset_skill = deserialize.read_integer();
							break;
						case 14 :
							throne_tid = deserialize.read_integer();
							break;
						case 15 :
							star_exp = deserialize.read_integer();
							break;
						default :
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			public override int encode(Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (has_field.has_field(0))
				{
					this.serialize.write_integer(hero_type, 1);
				}
				if (has_field.has_field(1))
				{
					this.serialize.write_integer(level, 2);
				}
				if (has_field.has_field(2))
				{
					this.serialize.write_integer(experience, 3);
				}
				if (has_field.has_field(3))
				{
					// The list overload of write_integer emits all of skill as one field under tag
					// 4. unused_skill follows the same way under tag 5.
					this.serialize.write_integer(skill, 4);
				}
				if (has_field.has_field(4))
				{
					this.serialize.write_integer(unused_skill, 5);
				}
				if (has_field.has_field(5))
				{
					this.serialize.write_integer(hp, 6);
				}
				if (has_field.has_field(6))
				{
					this.serialize.write_integer(star, 7);
				}
				if (has_field.has_field(7))
				{
					this.serialize.write_integer(evolution_start, 8);
				}
				if (has_field.has_field(8))
				{
					this.serialize.write_integer(state, 9);
				}
				if (has_field.has_field(9))
				{
					this.serialize.write_integer(spirit_start, 10);
				}
				if (has_field.has_field(10))
				{
					this.serialize.write_integer(recover_start, 11);
				}
				// Bit 11 is written under tag 13, not 12. This must stay in step with case 13 in
				// decode, or reset_skill will not come back after a round trip.
				if (has_field.has_field(11))
				{
					this.serialize.write_integer(reset_skill, 13);
				}
				if (has_field.has_field(12))
				{
					this.serialize.write_integer(throne_tid, 14);
				}
				if (has_field.has_field(13))
				{
					this.serialize.write_integer(star_exp, 15);
				}
				return this.serialize.close();
			}

			override public string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "hero_type:" + hero_type.ToString () + ";";
				}
				if (has_field.has_field(1))
				{
					ret += "level:" + level.ToString () + ";";
				}
				if (has_field.has_field(2))
				{
					ret += "experience:" + experience.ToString () + ";";
				}
				// List elements are printed without a field label. skill holding 3 and 5
				// contributes "3;5;", and unused_skill's values follow in the same unlabeled form.
				if (has_field.has_field(3))
				{
					foreach (var _val in skill)
					{
						ret += _val.ToString () + ";";
					}
				}
				if (has_field.has_field(4))
				{
					foreach (var _val in unused_skill)
					{
						ret += _val.ToString () + ";";
					}
				}
				if (has_field.has_field(5))
				{
					ret += "hp:" + hp.ToString () + ";";
				}
				if (has_field.has_field(6))
				{
					ret += "star:" + star.ToString () + ";";
				}
				if (has_field.has_field(7))
				{
					ret += "evolution_start:" + evolution_start.ToString () + ";";
				}
				if (has_field.has_field(8))
				{
					ret += "state:" + state.ToString () + ";";
				}
				if (has_field.has_field(9))
				{
					ret += "spirit_start:" + spirit_start.ToString () + ";";
				}
				if (has_field.has_field(10))
				{
					ret += "recover_start:" + recover_start.ToString () + ";";
				}
				if (has_field.has_field(11))
				{
					ret += "reset_skill:" + reset_skill.ToString () + ";";
				}
				if (has_field.has_field(12))
				{
					ret += "throne_tid:" + throne_tid.ToString () + ";";
				}
				if (has_field.has_field(13))
				{
					ret += "star_exp:" + star_exp.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
			/// <summary>
			/// The highest wire tag used, 15, plus one. Tag 12 is skipped but still counted in the
			/// range.
			/// </summary>
			static protected int max_field_count = 16;
		}
		/// <summary>
		/// An id and count pair on bits 0 and 1, carried as tags 1 and 2.
		/// </summary>
		public class Item : Sproto.SprotoTypeBase
		{
			public Item() : base(max_field_count) {}
			public Item(byte[] buffer) : base(max_field_count, buffer) 
			{
				decode ();
			}
			private long _id;
			public long id
			{
				get { return _id; }
				set { has_field.set_field(0, true); _id = value; }
			}
			public bool HasId{ get { return has_field.has_field(0); } }

			private long _count;
			public long count
			{
				get { return _count; }
				set { has_field.set_field(1, true); _count = value; }
			}
			public bool HasCount{ get { return has_field.has_field(1); } }

			/// <summary>
			/// Tags 1 and 2 fill id and count through their setters. Any other tag is read past and
			/// dropped.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						case 1 :
							id = deserialize.read_integer();
							break;
						case 2 :
							count = deserialize.read_integer();
							break;
						default :
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// With only id set, just tag 1 is written. With neither set, only the open and close
			/// calls happen.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (has_field.has_field(0))
				{
					this.serialize.write_integer(id, 1);
				}
				if (has_field.has_field(1))
				{
					this.serialize.write_integer(count, 2);
				}
				return this.serialize.close();
			}

			override public string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "id:" + id.ToString () + ";";
				}
				if (has_field.has_field(1))
				{
					ret += "count:" + count.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
			/// <summary>
			/// The highest tag, 2, plus one.
			/// </summary>
			static protected int max_field_count = 3;
		}
		/// <summary>
		/// Four integer fields: a building id, two type codes and a timestamp, on bits 0 to 3
		/// carried as tags 1 to 4.
		/// </summary>
		public class Laboratory : Sproto.SprotoTypeBase
		{
			public Laboratory() : base(max_field_count) {}
			public Laboratory(byte[] buffer) : base(max_field_count, buffer) 
			{
				decode ();
			}
			private long _bid;
			public long bid
			{
				get { return _bid; }
				set { has_field.set_field(0, true); _bid = value; }
			}
			public bool HasBid{ get { return has_field.has_field(0); } }

			private long _main_type;
			public long main_type
			{
				get { return _main_type; }
				set { has_field.set_field(1, true); _main_type = value; }
			}
			public bool HasMain_type{ get { return has_field.has_field(1); } }

			private long _sub_type;
			public long sub_type
			{
				get { return _sub_type; }
				set { has_field.set_field(2, true); _sub_type = value; }
			}
			public bool HasSub_type{ get { return has_field.has_field(2); } }

			private long _timestamp;
			public long timestamp
			{
				get { return _timestamp; }
				set { has_field.set_field(3, true); _timestamp = value; }
			}
			public bool HasTimestamp{ get { return has_field.has_field(3); } }

			/// <summary>
			/// The same tag-to-setter loop as the other classes, with tags 1 to 4. Unrecognised
			/// tags are skipped.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						case 1 :
							bid = deserialize.read_integer();
							break;
						case 2 :
							main_type = deserialize.read_integer();
							break;
						case 3 :
							sub_type = deserialize.read_integer();
							break;
						case 4 :
							timestamp = deserialize.read_integer();
							break;
						default :
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// Emits present fields under tags 1 to 4 in ascending order and returns the result of
			/// close.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (has_field.has_field(0))
				{
					this.serialize.write_integer(bid, 1);
				}
				if (has_field.has_field(1))
				{
					this.serialize.write_integer(main_type, 2);
				}
				if (has_field.has_field(2))
				{
					this.serialize.write_integer(sub_type, 3);
				}
				if (has_field.has_field(3))
				{
					this.serialize.write_integer(timestamp, 4);
				}
				return this.serialize.close();
			}

			override public string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "bid:" + bid.ToString () + ";";
				}
				if (has_field.has_field(1))
				{
					ret += "main_type:" + main_type.ToString () + ";";
				}
				if (has_field.has_field(2))
				{
					ret += "sub_type:" + sub_type.ToString () + ";";
				}
				if (has_field.has_field(3))
				{
					ret += "timestamp:" + timestamp.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
			/// <summary>
			/// The highest tag, 4, plus one.
			/// </summary>
			static protected int max_field_count = 5;
		}
		/// <summary>
		/// Holds a current value and a dictionary of town.TownLayoutProfile entries, carried as
		/// tags 1 and 2.
		/// </summary>
		public class LayoutExt : Sproto.SprotoTypeBase
		{
			public LayoutExt() : base(max_field_count) {}
			public LayoutExt(byte[] buffer) : base(max_field_count, buffer) 
			{
				decode ();
			}
			private long _current;
			public long current
			{
				get { return _current; }
				set { has_field.set_field(0, true); _current = value; }
			}
			public bool HasCurrent{ get { return has_field.has_field(0); } }

			/// <summary>
			/// Entries are expected to be keyed by their profile's layout_id, because that is how
			/// decode builds the map.
			/// </summary>
			private System.Collections.Generic.Dictionary<long, town.TownLayoutProfile> _profiles;
			public System.Collections.Generic.Dictionary<long, town.TownLayoutProfile> profiles
			{
				get { return _profiles; }
				set { has_field.set_field(1, true); _profiles = value; }
			}
			public bool HasProfiles{ get { return has_field.has_field(1); } }

			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						case 1 :
							current = deserialize.read_integer();
							break;
						case 2 :
							// read_map reads the profile messages and uses the selector to key
							// each one by its own layout_id. The dictionary keys are therefore
							// taken from the decoded values.
							profiles = deserialize.read_map<long, town.TownLayoutProfile>(v => v.layout_id);
							break;
						default :
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			public override int encode(Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (has_field.has_field(0))
				{
					this.serialize.write_integer(current, 1);
				}
				if (has_field.has_field(1))
				{
					// The whole dictionary is passed to write_obj under tag 2. On decode the keys
					// are rebuilt from each profile's layout_id.
					this.serialize.write_obj(profiles, 2);
				}
				return this.serialize.close();
			}

			override public string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "current:" + current.ToString () + ";";
				}
				if (has_field.has_field(1))
				{
					// Each entry prints as "key,value;". A key of 2 gives "2,{...};", where the
					// value is the profile's own ToString.
					foreach (var _val in profiles)
					{
						ret += _val.Key.ToString() + "," + _val.Value.ToString () + ";";
					}
				}
				ret += "}";
				return ret;
			}
			/// <summary>
			/// The highest tag, 2, plus one.
			/// </summary>
			static protected int max_field_count = 3;
		}
		/// <summary>
		/// Five integer fields on bits 0 to 4, carried as tags 1 to 5: a building id, level, exp, a
		/// task id and a task end timestamp.
		/// </summary>
		public class MagicBean : Sproto.SprotoTypeBase
		{
			public MagicBean() : base(max_field_count) {}
			public MagicBean(byte[] buffer) : base(max_field_count, buffer) 
			{
				decode ();
			}
			private long _bid;
			public long bid
			{
				get { return _bid; }
				set { has_field.set_field(0, true); _bid = value; }
			}
			public bool HasBid{ get { return has_field.has_field(0); } }

			private long _level;
			public long level
			{
				get { return _level; }
				set { has_field.set_field(1, true); _level = value; }
			}
			public bool HasLevel{ get { return has_field.has_field(1); } }

			private long _exp;
			public long exp
			{
				get { return _exp; }
				set { has_field.set_field(2, true); _exp = value; }
			}
			public bool HasExp{ get { return has_field.has_field(2); } }

			private long _task_id;
			public long task_id
			{
				get { return _task_id; }
				set { has_field.set_field(3, true); _task_id = value; }
			}
			public bool HasTask_id{ get { return has_field.has_field(3); } }

			private long _task_end_ts;
			public long task_end_ts
			{
				get { return _task_end_ts; }
				set { has_field.set_field(4, true); _task_end_ts = value; }
			}
			public bool HasTask_end_ts{ get { return has_field.has_field(4); } }

			/// <summary>
			/// Tags 1 to 5 map onto bits 0 to 4 through the setters. Other tags are consumed and
			/// discarded.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						case 1 :
							bid = deserialize.read_integer();
							break;
						case 2 :
							level = deserialize.read_integer();
							break;
						case 3 :
							exp = deserialize.read_integer();
							break;
						case 4 :
							task_id = deserialize.read_integer();
							break;
						case 5 :
							task_end_ts = deserialize.read_integer();
							break;
						default :
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// Each present field is written in ascending tag order. For example, with task_id set
			/// and task_end_ts unset, tag 4 is written and tag 5 is not.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (has_field.has_field(0))
				{
					this.serialize.write_integer(bid, 1);
				}
				if (has_field.has_field(1))
				{
					this.serialize.write_integer(level, 2);
				}
				if (has_field.has_field(2))
				{
					this.serialize.write_integer(exp, 3);
				}
				if (has_field.has_field(3))
				{
					this.serialize.write_integer(task_id, 4);
				}
				if (has_field.has_field(4))
				{
					this.serialize.write_integer(task_end_ts, 5);
				}
				return this.serialize.close();
			}

			/// <summary>
			/// Fields print in index order. An instance holding only bid 9 and level 2 gives
			/// "{bid:9;level:2;}".
			/// </summary>
			override public string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "bid:" + bid.ToString () + ";";
				}
				if (has_field.has_field(1))
				{
					ret += "level:" + level.ToString () + ";";
				}
				if (has_field.has_field(2))
				{
					ret += "exp:" + exp.ToString () + ";";
				}
				if (has_field.has_field(3))
				{
					ret += "task_id:" + task_id.ToString () + ";";
				}
				if (has_field.has_field(4))
				{
					ret += "task_end_ts:" + task_end_ts.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
			/// <summary>
			/// The highest tag, 5, plus one.
			/// </summary>
			static protected int max_field_count = 6;
		}
		/// <summary>
		/// A type code and level pair on bits 0 and 1, carried as tags 1 and 2.
		/// </summary>
		public class MagicLevel : Sproto.SprotoTypeBase
		{
			public MagicLevel() : base(max_field_count) {}
			public MagicLevel(byte[] buffer) : base(max_field_count, buffer) 
			{
				decode ();
			}
			private long _magic_type;
			public long magic_type
			{
				get { return _magic_type; }
				set { has_field.set_field(0, true); _magic_type = value; }
			}
			public bool HasMagic_type{ get { return has_field.has_field(0); } }

			private long _level;
			public long level
			{
				get { return _level; }
				set { has_field.set_field(1, true); _level = value; }
			}
			public bool HasLevel{ get { return has_field.has_field(1); } }

			/// <summary>
			/// Reads tags 1 and 2 into magic_type and level. Everything else is skipped.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						case 1 :
							magic_type = deserialize.read_integer();
							break;
						case 2 :
							level = deserialize.read_integer();
							break;
						default :
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// Writes whichever of tags 1 and 2 have their presence bits set.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (has_field.has_field(0))
				{
					this.serialize.write_integer(magic_type, 1);
				}
				if (has_field.has_field(1))
				{
					this.serialize.write_integer(level, 2);
				}
				return this.serialize.close();
			}

			override public string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "magic_type:" + magic_type.ToString () + ";";
				}
				if (has_field.has_field(1))
				{
					ret += "level:" + level.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
			/// <summary>
			/// The highest tag, 2, plus one.
			/// </summary>
			static protected int max_field_count = 3;
		}
		/// <summary>
		/// A building id, point value and timestamp on bits 0 to 2, carried as tags 1 to 3.
		/// </summary>
		public class MagicRoom : Sproto.SprotoTypeBase
		{
			public MagicRoom() : base(max_field_count) {}
			public MagicRoom(byte[] buffer) : base(max_field_count, buffer) 
			{
				decode ();
			}
			private long _bid;
			public long bid
			{
				get { return _bid; }
				set { has_field.set_field(0, true); _bid = value; }
			}
			public bool HasBid{ get { return has_field.has_field(0); } }

			private long _point;
			public long point
			{
				get { return _point; }
				set { has_field.set_field(1, true); _point = value; }
			}
			public bool HasPoint{ get { return has_field.has_field(1); } }

			private long _timestamp;
			public long timestamp
			{
				get { return _timestamp; }
				set { has_field.set_field(2, true); _timestamp = value; }
			}
			public bool HasTimestamp{ get { return has_field.has_field(2); } }

			/// <summary>
			/// The same pattern as the sibling classes: set fields through the setters and skip
			/// unknown tags until read_tag gives -1.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						case 1 :
							bid = deserialize.read_integer();
							break;
						case 2 :
							point = deserialize.read_integer();
							break;
						case 3 :
							timestamp = deserialize.read_integer();
							break;
						default :
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// Omits any of the three fields never assigned. A decoded instance re-encodes only the
			/// tags it received, plus any set since.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (has_field.has_field(0))
				{
					this.serialize.write_integer(bid, 1);
				}
				if (has_field.has_field(1))
				{
					this.serialize.write_integer(point, 2);
				}
				if (has_field.has_field(2))
				{
					this.serialize.write_integer(timestamp, 3);
				}
				return this.serialize.close();
			}

			override public string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "bid:" + bid.ToString () + ";";
				}
				if (has_field.has_field(1))
				{
					ret += "point:" + point.ToString () + ";";
				}
				if (has_field.has_field(2))
				{
					ret += "timestamp:" + timestamp.ToString () + ";";
				}
				ret += "}";
				return ret;
			}
			/// <summary>
			/// The highest tag, 3, plus one.
			/// </summary>
			static protected int max_field_count = 4;
		}
		public partial class Mine : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Passes max_field_count to the base so presence tracking covers bits 0 to 2, which
			/// the accessors below use.
			/// </summary>
			public Mine() : base(max_field_count) {}
			/// <summary>
			/// Decodes straight from buffer, as the other record types do.
			/// </summary>
			public Mine(byte[] buffer) : base(max_field_count, buffer) 
			{
				decode ();
			}
			private long _bid;
			public long bid
			{
				get { return _bid; }
				set { has_field.set_field(0, true); _bid = value; }
			}
			public bool HasBid{ get { return has_field.has_field(0); } }

			private long _timestamp;
			public long timestamp
			{
				get { return _timestamp; }
				set { has_field.set_field(1, true); _timestamp = value; }
			}
			public bool HasTimestamp{ get { return has_field.has_field(1); } }

			private long _amount;
			public long amount
			{
				get { return _amount; }
				set { has_field.set_field(2, true); _amount = value; }
			}
			public bool HasAmount{ get { return has_field.has_field(2); } }

			/// <summary>
			/// Maps tags 1 to 3 to bid, timestamp and amount. Any other tag is read past with
			/// read_unknow_data.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						case 1 :
							bid = deserialize.read_integer();
							break;
						case 2 :
							timestamp = deserialize.read_integer();
							break;
						case 3 :
							amount = deserialize.read_integer();
							break;
						default :
							deserialize.read_unknow_data ();
							break;
					}
				}
			}

			/// <summary>
			/// Writes bid, timestamp and amount under tags 1 to 3, only when present, and returns
			/// the result of close.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (has_field.has_field(0))
				{
					this.serialize.write_integer(bid, 1);
				}
				if (has_field.has_field(1))
				{
					this.serialize.write_integer(timestamp, 2);
				}
				if (has_field.has_field(2))
				{
					this.serialize.write_integer(amount, 3);
				}
				return this.serialize.close();
			}
		}
	}
}
