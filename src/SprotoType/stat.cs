/*
 * Defines message records for the Sproto binary encoding, nested inside an outer record, stat,
 * that has no fields of its own. Each nested type keeps one backing field per property plus a
 * presence bit in the base class's has_field, indexed from 0. The property setter turns that bit
 * on, and the wire tag is always the bit index plus one. encode opens the shared serializer on a
 * stream, writes only the present fields in ascending tag order and returns close's result. The
 * buffer constructor hands the bytes to the base and then runs decode, which reads tags until -1
 * and assigns through the setters, so decoded fields come back marked present; ToString prints
 * present fields only.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
	/// <summary>
	/// stat declares no fields. Its decode skips every tag it meets and its encode writes a record
	/// with nothing in it, so the type mainly serves as the enclosing scope for the nested message
	/// types below.
	/// </summary>
	public class stat : Sproto.SprotoTypeBase
	{
		/// <summary>
		/// Zero because stat has no tags at all. Every nested type below instead passes its highest
		/// tag plus one.
		/// </summary>
		private static int max_field_count = 0;
		public stat() : base(max_field_count)
		{
		}

		/// <summary>
		/// decode reads through deserialize, so it runs only after the base constructor has been
		/// given the buffer. Every nested type repeats this same base-then-decode order.
		/// </summary>
		public stat(byte[] buffer) : base(max_field_count,buffer) 
		{
			decode();
		}
			
		protected override void decode() 
		{
			int tag = -1;
			// read_tag returning -1 ends the loop. With no cases here, each tag found is passed to
			// read_unknow_data, so stat accepts a record carrying any fields and keeps none of
			// them.
			while(-1 != (tag = deserialize.read_tag())) 
			{
				switch (tag)
				{
					default:
						deserialize.read_unknow_data();
						break;
				}
			}
		}

		/// <summary>
		/// Opens and closes the serializer with nothing written between, so the encoded record has
		/// no fields. The int returned is whatever close reports.
		/// </summary>
		public override int encode(SprotoStream stream)
		{
			serialize.open(stream);
			return serialize.close();
		}

		public override string ToString() 
		{
			// Always yields "{}", since there are no fields to append.
			string content = "{";
			content += "}";
			return content;
		}

		/// <summary>
		/// Holds two integer fields, tid on tag 1 and count on tag 2. DailyTask keys its alchemists
		/// map by tid, so a record's tid decides which slot it lands in there.
		/// </summary>
		public class AlchemistRecord : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Highest tag (2) plus one. Every nested type keeps this same relation between its
			/// count and its tags, so a new field with a higher tag goes together with a higher
			/// count.
			/// </summary>
			private static int max_field_count = 3;
			public AlchemistRecord() : base(max_field_count)
			{
			}

			public AlchemistRecord(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _tid;
			public long tid {
				get { return _tid; }
				set
				{
							// The setter marks presence bit 0 before storing the value, and it
							// does so even for 0. An explicit zero is therefore still encoded,
							// while a tid that was never set is left out. Nothing shown here
							// clears the bit again.
							has_field.set_field(0, true);
					_tid = value; 
				}
			}
			/// <summary>
			/// True only after tid has been assigned, either directly by a caller or by decode
			/// meeting tag 1.
			/// </summary>
			public bool HasTid
			{
				get { return has_field.has_field(0); }
			}
			private long _count;
			public long count {
				get { return _count; }
				set
				{
							// Bit 1 pairs with tag 2, following the index-plus-one rule used by
							// every property in this file.
							has_field.set_field(1, true);
					_count = value; 
				}
			}
			public bool HasCount
			{
				get { return has_field.has_field(1); }
			}

			protected override void decode() 
			{
				int tag = -1;
				// Each case assigns through the property, which marks the field present. If the
				// same tag appears twice, the later value overwrites the earlier one. Unknown tags
				// are skipped, so a sender that adds fields does not break decoding here.
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							tid = deserialize.read_integer();
							break;
						case 2 :
							count = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// Writes tid as tag 1 and count as tag 2, but only when their bits are set. A fresh
			/// AlchemistRecord with nothing assigned encodes as an empty record.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(tid, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(count, 2);
				}
				return serialize.close();
			}

			/// <summary>
			/// Lists only the present fields. For example, tid 7 and count 3 give
			/// "{tid:7;count:3;}", and an unset count is simply omitted.
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "tid:" + tid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "count:" + count.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds refresh_time, an integer on tag 1, and items, a list of BlackMarketItem records on
		/// tag 2.
		/// </summary>
		public class BlackMarket : Sproto.SprotoTypeBase
		{
			private static int max_field_count = 3;
			public BlackMarket() : base(max_field_count)
			{
			}

			public BlackMarket(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _refresh_time;
			public long refresh_time {
				get { return _refresh_time; }
				set
				{
							has_field.set_field(0, true);
					_refresh_time = value; 
				}
			}
			public bool HasRefresh_time
			{
				get { return has_field.has_field(0); }
			}
			/// <summary>
			/// The setter stores the list reference itself. Items added to that same list later are
			/// seen by encode and ToString without assigning the property again.
			/// </summary>
			private List<BlackMarketItem> _items;
			public List<BlackMarketItem> items {
				get { return _items; }
				set
				{
							// Assigning the list sets bit 1 even when the list has no elements, so
							// encode will still write tag 2.
							has_field.set_field(1, true);
					_items = value; 
				}
			}
			public bool HasItems
			{
				get { return has_field.has_field(1); }
			}

			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							refresh_time = deserialize.read_integer();
							break;
						case 2 :
							// read_obj_list builds the BlackMarketItem instances for tag 2. The
							// fields of each item are filled in by that item's own decoding, not
							// by this switch.
							items = deserialize.read_obj_list<BlackMarketItem>();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(refresh_time, 1);
				}
				if (has_field.has_field(1)) {
					// The generic write_obj overload writes the whole items list under tag 2. The
					// guard means items must have been assigned at least once for this call to
					// run.
					serialize.write_obj<BlackMarketItem>(items, 2);
				}
				return serialize.close();
			}

			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "refresh_time:" + refresh_time.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					// List members print without a field label, each followed by ";". With
					// refresh_time 5 and one item holding box_id 1, the result is
					// "{refresh_time:5;{box_id:1;};}".
					foreach (BlackMarketItem mem in items) {
						content += mem.ToString() + ";";
					}
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds nine integer fields on tags 1 through 9. Presence bit n always pairs with tag n+1;
		/// for example, buy_limit uses bit 7 and tag 8.
		/// </summary>
		public class BlackMarketItem : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 10 is the highest tag (9) plus one.
			/// </summary>
			private static int max_field_count = 10;
			public BlackMarketItem() : base(max_field_count)
			{
			}

			public BlackMarketItem(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _box_id;
			public long box_id {
				get { return _box_id; }
				set
				{
							// Bit 0 for box_id. The later properties step the bit up by one each,
							// ending at bit 8 for buy_discount.
							has_field.set_field(0, true);
					_box_id = value; 
				}
			}
			public bool HasBox_id
			{
				get { return has_field.has_field(0); }
			}
			private long _item_id;
			public long item_id {
				get { return _item_id; }
				set
				{
							has_field.set_field(1, true);
					_item_id = value; 
				}
			}
			public bool HasItem_id
			{
				get { return has_field.has_field(1); }
			}
			private long _item_amount;
			public long item_amount {
				get { return _item_amount; }
				set
				{
							has_field.set_field(2, true);
					_item_amount = value; 
				}
			}
			public bool HasItem_amount
			{
				get { return has_field.has_field(2); }
			}
			private long _res_id;
			public long res_id {
				get { return _res_id; }
				set
				{
							has_field.set_field(3, true);
					_res_id = value; 
				}
			}
			public bool HasRes_id
			{
				get { return has_field.has_field(3); }
			}
			private long _res_amount;
			public long res_amount {
				get { return _res_amount; }
				set
				{
							has_field.set_field(4, true);
					_res_amount = value; 
				}
			}
			public bool HasRes_amount
			{
				get { return has_field.has_field(4); }
			}
			private long _buy_rate;
			public long buy_rate {
				get { return _buy_rate; }
				set
				{
							has_field.set_field(5, true);
					_buy_rate = value; 
				}
			}
			public bool HasBuy_rate
			{
				get { return has_field.has_field(5); }
			}
			private long _buy_count;
			public long buy_count {
				get { return _buy_count; }
				set
				{
							has_field.set_field(6, true);
					_buy_count = value; 
				}
			}
			public bool HasBuy_count
			{
				get { return has_field.has_field(6); }
			}
			private long _buy_limit;
			public long buy_limit {
				get { return _buy_limit; }
				set
				{
							has_field.set_field(7, true);
					_buy_limit = value; 
				}
			}
			public bool HasBuy_limit
			{
				get { return has_field.has_field(7); }
			}
			private long _buy_discount;
			public long buy_discount {
				get { return _buy_discount; }
				set
				{
							has_field.set_field(8, true);
					_buy_discount = value; 
				}
			}
			public bool HasBuy_discount
			{
				get { return has_field.has_field(8); }
			}

			/// <summary>
			/// This switch maps tags back to the same properties that encode writes them from.
			/// Changing a tag number on one side but not the other would put decoded values into
			/// the wrong fields.
			/// </summary>
			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							box_id = deserialize.read_integer();
							break;
						case 2 :
							item_id = deserialize.read_integer();
							break;
						case 3 :
							item_amount = deserialize.read_integer();
							break;
						case 4 :
							res_id = deserialize.read_integer();
							break;
						case 5 :
							res_amount = deserialize.read_integer();
							break;
						case 6 :
							buy_rate = deserialize.read_integer();
							break;
						case 7 :
							buy_count = deserialize.read_integer();
							break;
						case 8 :
							buy_limit = deserialize.read_integer();
							break;
						case 9 :
							buy_discount = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// Each field is guarded by its own bit, so only assigned fields reach the stream. For
			/// example, setting just item_id = 40 and buy_count = 2 writes tags 2 and 7 and nothing
			/// else.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(box_id, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(item_id, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(item_amount, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(res_id, 4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(res_amount, 5);
				}
				if (has_field.has_field(5)) {
					serialize.write_integer(buy_rate, 6);
				}
				if (has_field.has_field(6)) {
					serialize.write_integer(buy_count, 7);
				}
				if (has_field.has_field(7)) {
					serialize.write_integer(buy_limit, 8);
				}
				if (has_field.has_field(8)) {
					serialize.write_integer(buy_discount, 9);
				}
				return serialize.close();
			}

			/// <summary>
			/// With only item_id 40 and buy_count 2 set, this returns "{item_id:40;buy_count:2;}",
			/// following the same field order as encode.
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "box_id:" + box_id.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "item_id:" + item_id.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					content += "item_amount:" + item_amount.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					content += "res_id:" + res_id.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					content += "res_amount:" + res_amount.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					content += "buy_rate:" + buy_rate.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					content += "buy_count:" + buy_count.ToString() + ";";
				}
				if (has_field.has_field(7)) {
					content += "buy_limit:" + buy_limit.ToString() + ";";
				}
				if (has_field.has_field(8)) {
					content += "buy_discount:" + buy_discount.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds six integer fields on tags 1 through 6, from bossid to fight_cd_time. All of them
		/// go through read_integer and write_integer.
		/// </summary>
		public class BossContext : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 7 is the highest tag (6) plus one.
			/// </summary>
			private static int max_field_count = 7;
			public BossContext() : base(max_field_count)
			{
			}

			public BossContext(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _bossid;
			public long bossid {
				get { return _bossid; }
				set
				{
							// bossid takes bit 0 and tag 1. The remaining five properties follow
							// in order, up to bit 5 and tag 6 for fight_cd_time.
							has_field.set_field(0, true);
					_bossid = value; 
				}
			}
			public bool HasBossid
			{
				get { return has_field.has_field(0); }
			}
			private long _boss_end_ts;
			public long boss_end_ts {
				get { return _boss_end_ts; }
				set
				{
							has_field.set_field(1, true);
					_boss_end_ts = value; 
				}
			}
			public bool HasBoss_end_ts
			{
				get { return has_field.has_field(1); }
			}
			private long _declare_end_ts;
			public long declare_end_ts {
				get { return _declare_end_ts; }
				set
				{
							has_field.set_field(2, true);
					_declare_end_ts = value; 
				}
			}
			public bool HasDeclare_end_ts
			{
				get { return has_field.has_field(2); }
			}
			private long _declare_limit_num;
			public long declare_limit_num {
				get { return _declare_limit_num; }
				set
				{
							has_field.set_field(3, true);
					_declare_limit_num = value; 
				}
			}
			public bool HasDeclare_limit_num
			{
				get { return has_field.has_field(3); }
			}
			private long _declare_cd_time;
			public long declare_cd_time {
				get { return _declare_cd_time; }
				set
				{
							has_field.set_field(4, true);
					_declare_cd_time = value; 
				}
			}
			public bool HasDeclare_cd_time
			{
				get { return has_field.has_field(4); }
			}
			private long _fight_cd_time;
			public long fight_cd_time {
				get { return _fight_cd_time; }
				set
				{
							has_field.set_field(5, true);
					_fight_cd_time = value; 
				}
			}
			public bool HasFight_cd_time
			{
				get { return has_field.has_field(5); }
			}

			/// <summary>
			/// A record that lacks some tags leaves those properties at 0 with their Has flags
			/// false. Callers can therefore tell an absent declare_limit_num from a zero that was
			/// sent by checking HasDeclare_limit_num.
			/// </summary>
			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							bossid = deserialize.read_integer();
							break;
						case 2 :
							boss_end_ts = deserialize.read_integer();
							break;
						case 3 :
							declare_end_ts = deserialize.read_integer();
							break;
						case 4 :
							declare_limit_num = deserialize.read_integer();
							break;
						case 5 :
							declare_cd_time = deserialize.read_integer();
							break;
						case 6 :
							fight_cd_time = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// Tags are written in ascending order, 1 to 6, matching the cases in decode. Every
			/// encode in this file keeps that order.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(bossid, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(boss_end_ts, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(declare_end_ts, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(declare_limit_num, 4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(declare_cd_time, 5);
				}
				if (has_field.has_field(5)) {
					serialize.write_integer(fight_cd_time, 6);
				}
				return serialize.close();
			}

			/// <summary>
			/// For example, bossid 2 and declare_cd_time 60 produce
			/// "{bossid:2;declare_cd_time:60;}".
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "bossid:" + bossid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "boss_end_ts:" + boss_end_ts.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					content += "declare_end_ts:" + declare_end_ts.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					content += "declare_limit_num:" + declare_limit_num.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					content += "declare_cd_time:" + declare_cd_time.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					content += "fight_cd_time:" + fight_cd_time.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Mixes integers and strings. banner (tag 3) and name (tag 6) go through read_string and
		/// write_string; the other six fields use the integer calls.
		/// </summary>
		public class BossGuildRankItem : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 9 is the highest tag (8) plus one.
			/// </summary>
			private static int max_field_count = 9;
			public BossGuildRankItem() : base(max_field_count)
			{
			}

			public BossGuildRankItem(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _rank;
			public long rank {
				get { return _rank; }
				set
				{
							has_field.set_field(0, true);
					_rank = value; 
				}
			}
			public bool HasRank
			{
				get { return has_field.has_field(0); }
			}
			private long _guildid;
			public long guildid {
				get { return _guildid; }
				set
				{
							has_field.set_field(1, true);
					_guildid = value; 
				}
			}
			public bool HasGuildid
			{
				get { return has_field.has_field(1); }
			}
			private string _banner;
			public string banner {
				get { return _banner; }
				set
				{
							// Strings follow the same presence rule as the integers: any
							// assignment sets bit 2, which is what makes encode write tag 3.
							has_field.set_field(2, true);
					_banner = value; 
				}
			}
			public bool HasBanner
			{
				get { return has_field.has_field(2); }
			}
			private long _guild_country;
			public long guild_country {
				get { return _guild_country; }
				set
				{
							has_field.set_field(3, true);
					_guild_country = value; 
				}
			}
			public bool HasGuild_country
			{
				get { return has_field.has_field(3); }
			}
			private long _level;
			public long level {
				get { return _level; }
				set
				{
							has_field.set_field(4, true);
					_level = value; 
				}
			}
			public bool HasLevel
			{
				get { return has_field.has_field(4); }
			}
			private string _name;
			public string name {
				get { return _name; }
				set
				{
							has_field.set_field(5, true);
					_name = value; 
				}
			}
			public bool HasName
			{
				get { return has_field.has_field(5); }
			}
			private long _medal_total;
			public long medal_total {
				get { return _medal_total; }
				set
				{
							has_field.set_field(6, true);
					_medal_total = value; 
				}
			}
			public bool HasMedal_total
			{
				get { return has_field.has_field(6); }
			}
			private long _score;
			public long score {
				get { return _score; }
				set
				{
							has_field.set_field(7, true);
					_score = value; 
				}
			}
			public bool HasScore
			{
				get { return has_field.has_field(7); }
			}

			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							rank = deserialize.read_integer();
							break;
						case 2 :
							guildid = deserialize.read_integer();
							break;
						case 3 :
							// read_string supplies banner. The kind of read call in each case has
							// to match the write call that encode uses for the same tag, here
							// write_string for tag 3.
							banner = deserialize.read_string();
							break;
						case 4 :
							guild_country = deserialize.read_integer();
							break;
						case 5 :
							level = deserialize.read_integer();
							break;
						case 6 :
							name = deserialize.read_string();
							break;
						case 7 :
							medal_total = deserialize.read_integer();
							break;
						case 8 :
							score = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// rank through score go out as tags 1 to 8. Only tags 3 and 6 use write_string.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(rank, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(guildid, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_string(banner, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(guild_country, 4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(level, 5);
				}
				if (has_field.has_field(5)) {
					serialize.write_string(name, 6);
				}
				if (has_field.has_field(6)) {
					serialize.write_integer(medal_total, 7);
				}
				if (has_field.has_field(7)) {
					serialize.write_integer(score, 8);
				}
				return serialize.close();
			}

			/// <summary>
			/// String fields print their text directly after the label, so banner "x" with rank 1
			/// gives "{rank:1;banner:x;}".
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "rank:" + rank.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "guildid:" + guildid.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					content += "banner:" + banner.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					content += "guild_country:" + guild_country.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					content += "level:" + level.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					content += "name:" + name.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					content += "medal_total:" + medal_total.ToString() + ";";
				}
				if (has_field.has_field(7)) {
					content += "score:" + score.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds eight integer fields on tags 1 through 8, from score to meat_total.
		/// </summary>
		public class BossUserContext : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 9 is the highest tag (8) plus one.
			/// </summary>
			private static int max_field_count = 9;
			public BossUserContext() : base(max_field_count)
			{
			}

			public BossUserContext(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _score;
			public long score {
				get { return _score; }
				set
				{
							has_field.set_field(0, true);
					_score = value; 
				}
			}
			public bool HasScore
			{
				get { return has_field.has_field(0); }
			}
			private long _status;
			public long status {
				get { return _status; }
				set
				{
							has_field.set_field(1, true);
					_status = value; 
				}
			}
			public bool HasStatus
			{
				get { return has_field.has_field(1); }
			}
			private long _declare_num;
			public long declare_num {
				get { return _declare_num; }
				set
				{
							has_field.set_field(2, true);
					_declare_num = value; 
				}
			}
			public bool HasDeclare_num
			{
				get { return has_field.has_field(2); }
			}
			private long _fight_last_end_ts;
			public long fight_last_end_ts {
				get { return _fight_last_end_ts; }
				set
				{
							has_field.set_field(3, true);
					_fight_last_end_ts = value; 
				}
			}
			public bool HasFight_last_end_ts
			{
				get { return has_field.has_field(3); }
			}
			private long _fight_cur_start_ts;
			public long fight_cur_start_ts {
				get { return _fight_cur_start_ts; }
				set
				{
							has_field.set_field(4, true);
					_fight_cur_start_ts = value; 
				}
			}
			public bool HasFight_cur_start_ts
			{
				get { return has_field.has_field(4); }
			}
			private long _battle_count;
			public long battle_count {
				get { return _battle_count; }
				set
				{
							has_field.set_field(5, true);
					_battle_count = value; 
				}
			}
			public bool HasBattle_count
			{
				get { return has_field.has_field(5); }
			}
			private long _gold_total;
			public long gold_total {
				get { return _gold_total; }
				set
				{
							has_field.set_field(6, true);
					_gold_total = value; 
				}
			}
			public bool HasGold_total
			{
				get { return has_field.has_field(6); }
			}
			private long _meat_total;
			public long meat_total {
				get { return _meat_total; }
				set
				{
							has_field.set_field(7, true);
					_meat_total = value; 
				}
			}
			public bool HasMeat_total
			{
				get { return has_field.has_field(7); }
			}

			/// <summary>
			/// Only tags 1 to 8 are recognised. Any other tag goes to read_unknow_data, and the
			/// properties it would have filled stay at 0 with their Has flags false.
			/// </summary>
			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							score = deserialize.read_integer();
							break;
						case 2 :
							status = deserialize.read_integer();
							break;
						case 3 :
							declare_num = deserialize.read_integer();
							break;
						case 4 :
							fight_last_end_ts = deserialize.read_integer();
							break;
						case 5 :
							fight_cur_start_ts = deserialize.read_integer();
							break;
						case 6 :
							battle_count = deserialize.read_integer();
							break;
						case 7 :
							gold_total = deserialize.read_integer();
							break;
						case 8 :
							meat_total = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// For example, a context with only status 1 and battle_count 4 set writes tags 2 and
			/// 6.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(score, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(status, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(declare_num, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(fight_last_end_ts, 4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(fight_cur_start_ts, 5);
				}
				if (has_field.has_field(5)) {
					serialize.write_integer(battle_count, 6);
				}
				if (has_field.has_field(6)) {
					serialize.write_integer(gold_total, 7);
				}
				if (has_field.has_field(7)) {
					serialize.write_integer(meat_total, 8);
				}
				return serialize.close();
			}

			/// <summary>
			/// The output lists the fields in tag order; with the values above it yields
			/// "{status:1;battle_count:4;}".
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "score:" + score.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "status:" + status.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					content += "declare_num:" + declare_num.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					content += "fight_last_end_ts:" + fight_last_end_ts.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					content += "fight_cur_start_ts:" + fight_cur_start_ts.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					content += "battle_count:" + battle_count.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					content += "gold_total:" + gold_total.ToString() + ";";
				}
				if (has_field.has_field(7)) {
					content += "meat_total:" + meat_total.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds eleven fields on tags 1 through 11. Only name (tag 4) is a string, so it alone
		/// uses read_string and write_string.
		/// </summary>
		public class BossUserRankItem : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 12 is the highest tag (11) plus one, the largest count among these types.
			/// </summary>
			private static int max_field_count = 12;
			public BossUserRankItem() : base(max_field_count)
			{
			}

			public BossUserRankItem(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _rank;
			public long rank {
				get { return _rank; }
				set
				{
							has_field.set_field(0, true);
					_rank = value; 
				}
			}
			public bool HasRank
			{
				get { return has_field.has_field(0); }
			}
			private long _uid;
			public long uid {
				get { return _uid; }
				set
				{
							has_field.set_field(1, true);
					_uid = value; 
				}
			}
			public bool HasUid
			{
				get { return has_field.has_field(1); }
			}
			private long _user_level;
			public long user_level {
				get { return _user_level; }
				set
				{
							has_field.set_field(2, true);
					_user_level = value; 
				}
			}
			public bool HasUser_level
			{
				get { return has_field.has_field(2); }
			}
			private string _name;
			public string name {
				get { return _name; }
				set
				{
							// name uses bit 3 and tag 4. This is the one string slot in this type.
							has_field.set_field(3, true);
					_name = value; 
				}
			}
			public bool HasName
			{
				get { return has_field.has_field(3); }
			}
			private long _country;
			public long country {
				get { return _country; }
				set
				{
							has_field.set_field(4, true);
					_country = value; 
				}
			}
			public bool HasCountry
			{
				get { return has_field.has_field(4); }
			}
			private long _declare_num;
			public long declare_num {
				get { return _declare_num; }
				set
				{
							has_field.set_field(5, true);
					_declare_num = value; 
				}
			}
			public bool HasDeclare_num
			{
				get { return has_field.has_field(5); }
			}
			private long _declare_limit_num;
			public long declare_limit_num {
				get { return _declare_limit_num; }
				set
				{
							has_field.set_field(6, true);
					_declare_limit_num = value; 
				}
			}
			public bool HasDeclare_limit_num
			{
				get { return has_field.has_field(6); }
			}
			private long _score;
			public long score {
				get { return _score; }
				set
				{
							has_field.set_field(7, true);
					_score = value; 
				}
			}
			public bool HasScore
			{
				get { return has_field.has_field(7); }
			}
			private long _battle_count;
			public long battle_count {
				get { return _battle_count; }
				set
				{
							has_field.set_field(8, true);
					_battle_count = value; 
				}
			}
			public bool HasBattle_count
			{
				get { return has_field.has_field(8); }
			}
			private long _gold_total;
			public long gold_total {
				get { return _gold_total; }
				set
				{
							has_field.set_field(9, true);
					_gold_total = value; 
				}
			}
			public bool HasGold_total
			{
				get { return has_field.has_field(9); }
			}
			private long _meat_total;
			public long meat_total {
				get { return _meat_total; }
				set
				{
							has_field.set_field(10, true);
					_meat_total = value; 
				}
			}
			public bool HasMeat_total
			{
				get { return has_field.has_field(10); }
			}

			/// <summary>
			/// Each case ties one tag to one property. Tag 4 is the only case that reads a string;
			/// every other case reads an integer.
			/// </summary>
			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							rank = deserialize.read_integer();
							break;
						case 2 :
							uid = deserialize.read_integer();
							break;
						case 3 :
							user_level = deserialize.read_integer();
							break;
						case 4 :
							name = deserialize.read_string();
							break;
						case 5 :
							country = deserialize.read_integer();
							break;
						case 6 :
							declare_num = deserialize.read_integer();
							break;
						case 7 :
							declare_limit_num = deserialize.read_integer();
							break;
						case 8 :
							score = deserialize.read_integer();
							break;
						case 9 :
							battle_count = deserialize.read_integer();
							break;
						case 10 :
							gold_total = deserialize.read_integer();
							break;
						case 11 :
							meat_total = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// Fields are written in tag order, 1 to 11. meat_total comes last, on tag 11 guarded
			/// by bit 10.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(rank, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(uid, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(user_level, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_string(name, 4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(country, 5);
				}
				if (has_field.has_field(5)) {
					serialize.write_integer(declare_num, 6);
				}
				if (has_field.has_field(6)) {
					serialize.write_integer(declare_limit_num, 7);
				}
				if (has_field.has_field(7)) {
					serialize.write_integer(score, 8);
				}
				if (has_field.has_field(8)) {
					serialize.write_integer(battle_count, 9);
				}
				if (has_field.has_field(9)) {
					serialize.write_integer(gold_total, 10);
				}
				if (has_field.has_field(10)) {
					serialize.write_integer(meat_total, 11);
				}
				return serialize.close();
			}

			/// <summary>
			/// For example, rank 1 and name "a" give "{rank:1;name:a;}". Unset fields leave no
			/// trace in the text.
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "rank:" + rank.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "uid:" + uid.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					content += "user_level:" + user_level.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					content += "name:" + name.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					content += "country:" + country.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					content += "declare_num:" + declare_num.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					content += "declare_limit_num:" + declare_limit_num.ToString() + ";";
				}
				if (has_field.has_field(7)) {
					content += "score:" + score.ToString() + ";";
				}
				if (has_field.has_field(8)) {
					content += "battle_count:" + battle_count.ToString() + ";";
				}
				if (has_field.has_field(9)) {
					content += "gold_total:" + gold_total.ToString() + ";";
				}
				if (has_field.has_field(10)) {
					content += "meat_total:" + meat_total.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

	
		/// <summary>
		/// Holds ten fields. These are id; five strings (title, content, img_big, img_small and
		/// link); three further integers; and actids, a list of integers on tag 10.
		/// </summary>
		public class Bulletin : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 11 is the highest tag (10) plus one.
			/// </summary>
			private static int max_field_count = 11;
			public Bulletin() : base(max_field_count)
			{
			}

			public Bulletin(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _id;
			public long id {
				get { return _id; }
				set
				{
							has_field.set_field(0, true);
					_id = value; 
				}
			}
			public bool HasId
			{
				get { return has_field.has_field(0); }
			}
			private string _title;
			public string title {
				get { return _title; }
				set
				{
							has_field.set_field(1, true);
					_title = value; 
				}
			}
			public bool HasTitle
			{
				get { return has_field.has_field(1); }
			}
			private string _content;
			public string content {
				get { return _content; }
				set
				{
							has_field.set_field(2, true);
					_content = value; 
				}
			}
			public bool HasContent
			{
				get { return has_field.has_field(2); }
			}
			private string _img_big;
			public string img_big {
				get { return _img_big; }
				set
				{
							has_field.set_field(3, true);
					_img_big = value; 
				}
			}
			public bool HasImg_big
			{
				get { return has_field.has_field(3); }
			}
			private string _img_small;
			public string img_small {
				get { return _img_small; }
				set
				{
							has_field.set_field(4, true);
					_img_small = value; 
				}
			}
			public bool HasImg_small
			{
				get { return has_field.has_field(4); }
			}
			private string _link;
			public string link {
				get { return _link; }
				set
				{
							has_field.set_field(5, true);
					_link = value; 
				}
			}
			public bool HasLink
			{
				get { return has_field.has_field(5); }
			}
			private long _countdown_visible;
			public long countdown_visible {
				get { return _countdown_visible; }
				set
				{
							has_field.set_field(6, true);
					_countdown_visible = value; 
				}
			}
			public bool HasCountdown_visible
			{
				get { return has_field.has_field(6); }
			}
			private long _start_time;
			public long start_time {
				get { return _start_time; }
				set
				{
							has_field.set_field(7, true);
					_start_time = value; 
				}
			}
			public bool HasStart_time
			{
				get { return has_field.has_field(7); }
			}
			private long _end_time;
			public long end_time {
				get { return _end_time; }
				set
				{
							has_field.set_field(8, true);
					_end_time = value; 
				}
			}
			public bool HasEnd_time
			{
				get { return has_field.has_field(8); }
			}
			/// <summary>
			/// actids holds a List&lt;long&gt;. It is read with read_integer_list and written with
			/// the list overload of write_integer, not element by element.
			/// </summary>
			private List<long> _actids;
			public List<long> actids {
				get { return _actids; }
				set
				{
							has_field.set_field(9, true);
					_actids = value; 
				}
			}
			public bool HasActids
			{
				get { return has_field.has_field(9); }
			}

			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							id = deserialize.read_integer();
							break;
						case 2 :
							title = deserialize.read_string();
							break;
						case 3 :
							content = deserialize.read_string();
							break;
						case 4 :
							img_big = deserialize.read_string();
							break;
						case 5 :
							img_small = deserialize.read_string();
							break;
						case 6 :
							link = deserialize.read_string();
							break;
						case 7 :
							countdown_visible = deserialize.read_integer();
							break;
						case 8 :
							start_time = deserialize.read_integer();
							break;
						case 9 :
							end_time = deserialize.read_integer();
							break;
						case 10 :
							// read_integer_list returns the whole list for tag 10 in one call, and
							// the setter then marks bit 9.
							actids = deserialize.read_integer_list();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(id, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_string(title, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_string(content, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_string(img_big, 4);
				}
				if (has_field.has_field(4)) {
					serialize.write_string(img_small, 5);
				}
				if (has_field.has_field(5)) {
					serialize.write_string(link, 6);
				}
				if (has_field.has_field(6)) {
					serialize.write_integer(countdown_visible, 7);
				}
				if (has_field.has_field(7)) {
					serialize.write_integer(start_time, 8);
				}
				if (has_field.has_field(8)) {
					serialize.write_integer(end_time, 9);
				}
				if (has_field.has_field(9)) {
					// Passing the List<long> selects the list form of write_integer, so all of
					// actids is written under tag 10.
					serialize.write_integer(actids, 10);
				}
				return serialize.close();
			}

			public override string ToString() 
			{
				// The local string is named content, which hides the content property inside this
				// method.
				string content = "{";
				if (has_field.has_field(0)) {
					content += "id:" + id.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "title:" + title.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					// this.content reaches the property because the local variable content shadows
					// it. Without this., the line would append the text built so far instead of
					// the bulletin's content.
					content += "content:" + this.content.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					content += "img_big:" + img_big.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					content += "img_small:" + img_small.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					content += "link:" + link.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					content += "countdown_visible:" + countdown_visible.ToString() + ";";
				}
				if (has_field.has_field(7)) {
					content += "start_time:" + start_time.ToString() + ";";
				}
				if (has_field.has_field(8)) {
					content += "end_time:" + end_time.ToString() + ";";
				}
				if (has_field.has_field(9)) {
					// actids elements print as bare numbers. For example, [3, 5] adds "3;5;" with
					// no field name in front of them.
					foreach (long mem in actids) {
						content += mem.ToString() + ";";
					}
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds five integer fields on tags 1 through 5: status, refresh_ts, last_sign_ts,
		/// now_index and max_index.
		/// </summary>
		public class ContinueSign : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 6 is the highest tag (5) plus one.
			/// </summary>
			private static int max_field_count = 6;
			public ContinueSign() : base(max_field_count)
			{
			}

			public ContinueSign(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _status;
			public long status {
				get { return _status; }
				set
				{
							has_field.set_field(0, true);
					_status = value; 
				}
			}
			public bool HasStatus
			{
				get { return has_field.has_field(0); }
			}
			private long _refresh_ts;
			public long refresh_ts {
				get { return _refresh_ts; }
				set
				{
							has_field.set_field(1, true);
					_refresh_ts = value; 
				}
			}
			public bool HasRefresh_ts
			{
				get { return has_field.has_field(1); }
			}
			private long _last_sign_ts;
			public long last_sign_ts {
				get { return _last_sign_ts; }
				set
				{
							has_field.set_field(2, true);
					_last_sign_ts = value; 
				}
			}
			public bool HasLast_sign_ts
			{
				get { return has_field.has_field(2); }
			}
			private long _now_index;
			public long now_index {
				get { return _now_index; }
				set
				{
							has_field.set_field(3, true);
					_now_index = value; 
				}
			}
			public bool HasNow_index
			{
				get { return has_field.has_field(3); }
			}
			private long _max_index;
			public long max_index {
				get { return _max_index; }
				set
				{
							has_field.set_field(4, true);
					_max_index = value; 
				}
			}
			public bool HasMax_index
			{
				get { return has_field.has_field(4); }
			}

			/// <summary>
			/// The loop simply fills whichever of the five fields appear. Nothing here relates
			/// now_index to max_index or checks either value.
			/// </summary>
			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							status = deserialize.read_integer();
							break;
						case 2 :
							refresh_ts = deserialize.read_integer();
							break;
						case 3 :
							last_sign_ts = deserialize.read_integer();
							break;
						case 4 :
							now_index = deserialize.read_integer();
							break;
						case 5 :
							max_index = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// With only now_index 2 set, just tag 4 is written.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(status, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(refresh_ts, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(last_sign_ts, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(now_index, 4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(max_index, 5);
				}
				return serialize.close();
			}

			/// <summary>
			/// Yields "{now_index:2;}" for that same record.
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "status:" + status.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "refresh_ts:" + refresh_ts.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					content += "last_sign_ts:" + last_sign_ts.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					content += "now_index:" + now_index.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					content += "max_index:" + max_index.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds four fields. gifts, on tag 2, is a list of common.GiftReward records; the other
		/// three are integers.
		/// </summary>
		public class DailyMedal : Sproto.SprotoTypeBase
		{
			private static int max_field_count = 5;
			public DailyMedal() : base(max_field_count)
			{
			}

			public DailyMedal(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _medal;
			public long medal {
				get { return _medal; }
				set
				{
							has_field.set_field(0, true);
					_medal = value; 
				}
			}
			public bool HasMedal
			{
				get { return has_field.has_field(0); }
			}
			/// <summary>
			/// The list reference is stored as given, so it is shared with whoever assigned it.
			/// </summary>
			private List<common.GiftReward> _gifts;
			public List<common.GiftReward> gifts {
				get { return _gifts; }
				set
				{
							has_field.set_field(1, true);
					_gifts = value; 
				}
			}
			public bool HasGifts
			{
				get { return has_field.has_field(1); }
			}
			private long _can_get;
			public long can_get {
				get { return _can_get; }
				set
				{
							has_field.set_field(2, true);
					_can_get = value; 
				}
			}
			public bool HasCan_get
			{
				get { return has_field.has_field(2); }
			}
			private long _next_time;
			public long next_time {
				get { return _next_time; }
				set
				{
							has_field.set_field(3, true);
					_next_time = value; 
				}
			}
			public bool HasNext_time
			{
				get { return has_field.has_field(3); }
			}

			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							medal = deserialize.read_integer();
							break;
						case 2 :
							// read_obj_list<common.GiftReward> returns the decoded list. Each
							// element's own decode governs which of its fields are set.
							gifts = deserialize.read_obj_list<common.GiftReward>();
							break;
						case 3 :
							can_get = deserialize.read_integer();
							break;
						case 4 :
							next_time = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(medal, 1);
				}
				if (has_field.has_field(1)) {
					// The generic write_obj writes the gifts list under tag 2, between the integer
					// tags 1 and 3.
					serialize.write_obj<common.GiftReward>(gifts, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(can_get, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(next_time, 4);
				}
				return serialize.close();
			}

			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "medal:" + medal.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					// gifts entries print unlabeled, between the medal and can_get parts, each
					// using GiftReward's own ToString.
					foreach (common.GiftReward mem in gifts) {
						content += mem.ToString() + ";";
					}
				}
				if (has_field.has_field(2)) {
					content += "can_get:" + can_get.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					content += "next_time:" + next_time.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds recv_time and refresh_time as integers, quests as a list of integers on tag 3, and
		/// status as a string on tag 4.
		/// </summary>
		public class DailyQuests : Sproto.SprotoTypeBase
		{
			private static int max_field_count = 5;
			public DailyQuests() : base(max_field_count)
			{
			}

			public DailyQuests(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _recv_time;
			public long recv_time {
				get { return _recv_time; }
				set
				{
							has_field.set_field(0, true);
					_recv_time = value; 
				}
			}
			public bool HasRecv_time
			{
				get { return has_field.has_field(0); }
			}
			private long _refresh_time;
			public long refresh_time {
				get { return _refresh_time; }
				set
				{
							has_field.set_field(1, true);
					_refresh_time = value; 
				}
			}
			public bool HasRefresh_time
			{
				get { return has_field.has_field(1); }
			}
			private List<long> _quests;
			public List<long> quests {
				get { return _quests; }
				set
				{
							has_field.set_field(2, true);
					_quests = value; 
				}
			}
			public bool HasQuests
			{
				get { return has_field.has_field(2); }
			}
			/// <summary>
			/// status is a string here, unlike the integer status fields in BossUserContext and
			/// ContinueSign, so it uses read_string and write_string.
			/// </summary>
			private string _status;
			public string status {
				get { return _status; }
				set
				{
							has_field.set_field(3, true);
					_status = value; 
				}
			}
			public bool HasStatus
			{
				get { return has_field.has_field(3); }
			}

			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							recv_time = deserialize.read_integer();
							break;
						case 2 :
							refresh_time = deserialize.read_integer();
							break;
						case 3 :
							// quests arrives as one list from read_integer_list, replacing any
							// list assigned before decoding.
							quests = deserialize.read_integer_list();
							break;
						case 4 :
							status = deserialize.read_string();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(recv_time, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(refresh_time, 2);
				}
				if (has_field.has_field(2)) {
					// The List<long> argument picks the list overload of write_integer for tag 3.
					serialize.write_integer(quests, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_string(status, 4);
				}
				return serialize.close();
			}

			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "recv_time:" + recv_time.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "refresh_time:" + refresh_time.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					// quests values print bare. For example, [8, 9] gives "8;9;" ahead of the
					// status part.
					foreach (long mem in quests) {
						content += mem.ToString() + ";";
					}
				}
				if (has_field.has_field(3)) {
					content += "status:" + status.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds a single map field, alchemists, from long to AlchemistRecord on tag 1.
		/// </summary>
		public class DailyTask : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 2 is the highest tag (1) plus one.
			/// </summary>
			private static int max_field_count = 2;
			public DailyTask() : base(max_field_count)
			{
			}

			public DailyTask(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private Dictionary<long,AlchemistRecord> _alchemists;
			public Dictionary<long,AlchemistRecord> alchemists {
				get { return _alchemists; }
				set
				{
							has_field.set_field(0, true);
					_alchemists = value; 
				}
			}
			public bool HasAlchemists
			{
				get { return has_field.has_field(0); }
			}
		/// <summary>
		/// Key function for read_map: each decoded AlchemistRecord is filed under its own tid. For
		/// example, a record with tid 7 lands at alchemists[7]. The function is static, so all
		/// DailyTask instances share it.
		/// </summary>
		private static Sproto.SprotoTypeDeserialize.gen_key_func<long,AlchemistRecord> aec = v=>v.tid;

			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							// read_map takes aec to derive each key from its value rather than
							// reading a separate key. A record decoded without tag 1 has tid 0 and
							// so is filed under key 0.
							alchemists = deserialize.read_map<long ,AlchemistRecord>(aec);
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					// Because decode rebuilds keys through aec, an entry survives a round trip
					// under its record's tid, not under whatever key it was stored with here.
					serialize.write_obj<long, AlchemistRecord>(alchemists, 1);
				}
				return serialize.close();
			}

			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					// Each entry prints as the key, a comma and then the record text. For example,
					// key 7 holding tid 7 and count 3 gives "7,{tid:7;count:3;};".
					foreach(KeyValuePair<long,AlchemistRecord> pair in alchemists) {
						content += pair.Key.ToString() + "," + pair.Value.ToString() + ";";
					}
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds eight fields on tags 1 through 8. id, name and pve are strings; the other five are
		/// integers.
		/// </summary>
		public class Friend : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 9 is the highest tag (8) plus one.
			/// </summary>
			private static int max_field_count = 9;
			public Friend() : base(max_field_count)
			{
			}

			public Friend(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			/// <summary>
			/// id is a string here, unlike the integer id fields of Bulletin and
			/// TxActivityTargetView, so tag 1 goes through read_string and write_string.
			/// </summary>
			private string _id;
			public string id {
				get { return _id; }
				set
				{
							has_field.set_field(0, true);
					_id = value; 
				}
			}
			public bool HasId
			{
				get { return has_field.has_field(0); }
			}
			private string _name;
			public string name {
				get { return _name; }
				set
				{
							has_field.set_field(1, true);
					_name = value; 
				}
			}
			public bool HasName
			{
				get { return has_field.has_field(1); }
			}
			private long _uid;
			public long uid {
				get { return _uid; }
				set
				{
							has_field.set_field(2, true);
					_uid = value; 
				}
			}
			public bool HasUid
			{
				get { return has_field.has_field(2); }
			}
			private long _medal;
			public long medal {
				get { return _medal; }
				set
				{
							has_field.set_field(3, true);
					_medal = value; 
				}
			}
			public bool HasMedal
			{
				get { return has_field.has_field(3); }
			}
			private long _level;
			public long level {
				get { return _level; }
				set
				{
							has_field.set_field(4, true);
					_level = value; 
				}
			}
			public bool HasLevel
			{
				get { return has_field.has_field(4); }
			}
			private string _pve;
			public string pve {
				get { return _pve; }
				set
				{
							has_field.set_field(5, true);
					_pve = value; 
				}
			}
			public bool HasPve
			{
				get { return has_field.has_field(5); }
			}
			private long _last_present_ts;
			public long last_present_ts {
				get { return _last_present_ts; }
				set
				{
							has_field.set_field(6, true);
					_last_present_ts = value; 
				}
			}
			public bool HasLast_present_ts
			{
				get { return has_field.has_field(6); }
			}
			private long _attack_status;
			public long attack_status {
				get { return _attack_status; }
				set
				{
							has_field.set_field(7, true);
					_attack_status = value; 
				}
			}
			public bool HasAttack_status
			{
				get { return has_field.has_field(7); }
			}

			/// <summary>
			/// Tags 1, 2 and 6 read strings, and the rest read integers, matching the write calls
			/// used in encode.
			/// </summary>
			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							id = deserialize.read_string();
							break;
						case 2 :
							name = deserialize.read_string();
							break;
						case 3 :
							uid = deserialize.read_integer();
							break;
						case 4 :
							medal = deserialize.read_integer();
							break;
						case 5 :
							level = deserialize.read_integer();
							break;
						case 6 :
							pve = deserialize.read_string();
							break;
						case 7 :
							last_present_ts = deserialize.read_integer();
							break;
						case 8 :
							attack_status = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// For example, with only name and uid set, tags 2 and 3 are written, in that order.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_string(id, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_string(name, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(uid, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(medal, 4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(level, 5);
				}
				if (has_field.has_field(5)) {
					serialize.write_string(pve, 6);
				}
				if (has_field.has_field(6)) {
					serialize.write_integer(last_present_ts, 7);
				}
				if (has_field.has_field(7)) {
					serialize.write_integer(attack_status, 8);
				}
				return serialize.close();
			}

			/// <summary>
			/// Continuing the same example, name "b" and uid 10 give "{name:b;uid:10;}".
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "id:" + id.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "name:" + name.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					content += "uid:" + uid.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					content += "medal:" + medal.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					content += "level:" + level.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					content += "pve:" + pve.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					content += "last_present_ts:" + last_present_ts.ToString() + ";";
				}
				if (has_field.has_field(7)) {
					content += "attack_status:" + attack_status.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds id as a string on tag 1 and invite_ts as an integer on tag 2.
		/// </summary>
		public class InviteFriend : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 3 is the highest tag (2) plus one.
			/// </summary>
			private static int max_field_count = 3;
			public InviteFriend() : base(max_field_count)
			{
			}

			public InviteFriend(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private string _id;
			public string id {
				get { return _id; }
				set
				{
							has_field.set_field(0, true);
					_id = value; 
				}
			}
			public bool HasId
			{
				get { return has_field.has_field(0); }
			}
			private long _invite_ts;
			public long invite_ts {
				get { return _invite_ts; }
				set
				{
							has_field.set_field(1, true);
					_invite_ts = value; 
				}
			}
			public bool HasInvite_ts
			{
				get { return has_field.has_field(1); }
			}

			/// <summary>
			/// Only tags 1 and 2 are kept. Anything else is skipped through read_unknow_data.
			/// </summary>
			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							id = deserialize.read_string();
							break;
						case 2 :
							invite_ts = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// An invite with just invite_ts set writes tag 2 alone, leaving id absent.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_string(id, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(invite_ts, 2);
				}
				return serialize.close();
			}

			/// <summary>
			/// That invite prints as "{invite_ts:N;}", where N is the stored number.
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "id:" + id.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "invite_ts:" + invite_ts.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds task_id and task_time as integers, cost as a single common.GiftReward on tag 3,
		/// and award as a list of MagicBeanTaskReward on tag 4.
		/// </summary>
		public class MagicBeanTask : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 5 is the highest tag (4) plus one.
			/// </summary>
			private static int max_field_count = 5;
			public MagicBeanTask() : base(max_field_count)
			{
			}

			public MagicBeanTask(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _task_id;
			public long task_id {
				get { return _task_id; }
				set
				{
							has_field.set_field(0, true);
					_task_id = value; 
				}
			}
			public bool HasTask_id
			{
				get { return has_field.has_field(0); }
			}
			private long _task_time;
			public long task_time {
				get { return _task_time; }
				set
				{
							has_field.set_field(1, true);
					_task_time = value; 
				}
			}
			public bool HasTask_time
			{
				get { return has_field.has_field(1); }
			}
			/// <summary>
			/// cost holds one nested record rather than a list, so it goes through the
			/// single-object read and write calls.
			/// </summary>
			private common.GiftReward _cost;
			public common.GiftReward cost {
				get { return _cost; }
				set
				{
							has_field.set_field(2, true);
					_cost = value; 
				}
			}
			public bool HasCost
			{
				get { return has_field.has_field(2); }
			}
			private List<MagicBeanTaskReward> _award;
			public List<MagicBeanTaskReward> award {
				get { return _award; }
				set
				{
							has_field.set_field(3, true);
					_award = value; 
				}
			}
			public bool HasAward
			{
				get { return has_field.has_field(3); }
			}

			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							task_id = deserialize.read_integer();
							break;
						case 2 :
							task_time = deserialize.read_integer();
							break;
						case 3 :
							// read_obj decodes one nested record for tag 3, while read_obj_list on
							// tag 4 yields a whole list.
							cost = deserialize.read_obj<common.GiftReward>();
							break;
						case 4 :
							award = deserialize.read_obj_list<MagicBeanTaskReward>();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(task_id, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(task_time, 2);
				}
				if (has_field.has_field(2)) {
					// The non-generic write_obj call takes the single cost object. The generic
					// form on the next guard writes the award list.
					serialize.write_obj(cost, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_obj<MagicBeanTaskReward>(award, 4);
				}
				return serialize.close();
			}

			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "task_id:" + task_id.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "task_time:" + task_time.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					// cost prints with its label and its own ToString, whereas award entries below
					// print without a label.
					content += "cost:" + cost.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					// Each MagicBeanTaskReward adds its own "{...}" text followed by ";".
					foreach (MagicBeanTaskReward mem in award) {
						content += mem.ToString() + ";";
					}
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds mask, an integer on tag 1, and award, a single common.GiftReward on tag 2.
		/// MagicBeanTask.award holds a list of these records.
		/// </summary>
		public class MagicBeanTaskReward : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 3 is the highest tag (2) plus one.
			/// </summary>
			private static int max_field_count = 3;
			public MagicBeanTaskReward() : base(max_field_count)
			{
			}

			public MagicBeanTaskReward(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _mask;
			public long mask {
				get { return _mask; }
				set
				{
							has_field.set_field(0, true);
					_mask = value; 
				}
			}
			public bool HasMask
			{
				get { return has_field.has_field(0); }
			}
			private common.GiftReward _award;
			public common.GiftReward award {
				get { return _award; }
				set
				{
							has_field.set_field(1, true);
					_award = value; 
				}
			}
			public bool HasAward
			{
				get { return has_field.has_field(1); }
			}

			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							mask = deserialize.read_integer();
							break;
						case 2 :
							// A single nested GiftReward is read for tag 2 and stored through the
							// setter, which marks bit 1.
							award = deserialize.read_obj<common.GiftReward>();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(mask, 1);
				}
				if (has_field.has_field(1)) {
					// Written with the single-object write_obj, mirroring the read_obj call in
					// decode.
					serialize.write_obj(award, 2);
				}
				return serialize.close();
			}

			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "mask:" + mask.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					// award prints labeled, nesting its own braces, for example
					// "{mask:1;award:{...};}".
					content += "award:" + award.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds seven fields: mail_id, timestamp, three strings (sender, title, content),
		/// expire_time, and gifts, a list of common.GiftReward on tag 7.
		/// </summary>
		public class Mail : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 8 is the highest tag (7) plus one.
			/// </summary>
			private static int max_field_count = 8;
			public Mail() : base(max_field_count)
			{
			}

			public Mail(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _mail_id;
			public long mail_id {
				get { return _mail_id; }
				set
				{
							has_field.set_field(0, true);
					_mail_id = value; 
				}
			}
			public bool HasMail_id
			{
				get { return has_field.has_field(0); }
			}
			private long _timestamp;
			public long timestamp {
				get { return _timestamp; }
				set
				{
							has_field.set_field(1, true);
					_timestamp = value; 
				}
			}
			public bool HasTimestamp
			{
				get { return has_field.has_field(1); }
			}
			private string _sender;
			public string sender {
				get { return _sender; }
				set
				{
							has_field.set_field(2, true);
					_sender = value; 
				}
			}
			public bool HasSender
			{
				get { return has_field.has_field(2); }
			}
			private string _title;
			public string title {
				get { return _title; }
				set
				{
							has_field.set_field(3, true);
					_title = value; 
				}
			}
			public bool HasTitle
			{
				get { return has_field.has_field(3); }
			}
			private string _content;
			public string content {
				get { return _content; }
				set
				{
							has_field.set_field(4, true);
					_content = value; 
				}
			}
			public bool HasContent
			{
				get { return has_field.has_field(4); }
			}
			private long _expire_time;
			public long expire_time {
				get { return _expire_time; }
				set
				{
							has_field.set_field(5, true);
					_expire_time = value; 
				}
			}
			public bool HasExpire_time
			{
				get { return has_field.has_field(5); }
			}
			private List<common.GiftReward> _gifts;
			public List<common.GiftReward> gifts {
				get { return _gifts; }
				set
				{
							has_field.set_field(6, true);
					_gifts = value; 
				}
			}
			public bool HasGifts
			{
				get { return has_field.has_field(6); }
			}

			/// <summary>
			/// Strings arrive on tags 3 to 5 and the gift list on tag 7. Each is stored through its
			/// setter, so every field decoded here is marked present.
			/// </summary>
			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							mail_id = deserialize.read_integer();
							break;
						case 2 :
							timestamp = deserialize.read_integer();
							break;
						case 3 :
							sender = deserialize.read_string();
							break;
						case 4 :
							title = deserialize.read_string();
							break;
						case 5 :
							content = deserialize.read_string();
							break;
						case 6 :
							expire_time = deserialize.read_integer();
							break;
						case 7 :
							gifts = deserialize.read_obj_list<common.GiftReward>();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// gifts goes last, as tag 7, through the generic list form of write_obj.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(mail_id, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(timestamp, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_string(sender, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_string(title, 4);
				}
				if (has_field.has_field(4)) {
					serialize.write_string(content, 5);
				}
				if (has_field.has_field(5)) {
					serialize.write_integer(expire_time, 6);
				}
				if (has_field.has_field(6)) {
					serialize.write_obj<common.GiftReward>(gifts, 7);
				}
				return serialize.close();
			}

			public override string ToString() 
			{
				// As in Bulletin, this local named content hides the content property for the rest
				// of the method.
				string content = "{";
				if (has_field.has_field(0)) {
					content += "mail_id:" + mail_id.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "timestamp:" + timestamp.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					content += "sender:" + sender.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					content += "title:" + title.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					// this.content is needed to read the mail's content property, because a bare
					// content here would refer to the string being built.
					content += "content:" + this.content.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					content += "expire_time:" + expire_time.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					// Gift entries print unlabeled after expire_time, each using GiftReward's own
					// ToString.
					foreach (common.GiftReward mem in gifts) {
						content += mem.ToString() + ";";
					}
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds seven fields, rank through growth_medal. Only name, on tag 3, is a string.
		/// </summary>
		public class RankPlayer : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 8 is the highest tag (7) plus one.
			/// </summary>
			private static int max_field_count = 8;
			public RankPlayer() : base(max_field_count)
			{
			}

			public RankPlayer(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _rank;
			public long rank {
				get { return _rank; }
				set
				{
							has_field.set_field(0, true);
					_rank = value; 
				}
			}
			public bool HasRank
			{
				get { return has_field.has_field(0); }
			}
			private long _uid;
			public long uid {
				get { return _uid; }
				set
				{
							has_field.set_field(1, true);
					_uid = value; 
				}
			}
			public bool HasUid
			{
				get { return has_field.has_field(1); }
			}
			private string _name;
			public string name {
				get { return _name; }
				set
				{
							has_field.set_field(2, true);
					_name = value; 
				}
			}
			public bool HasName
			{
				get { return has_field.has_field(2); }
			}
			private long _level;
			public long level {
				get { return _level; }
				set
				{
							has_field.set_field(3, true);
					_level = value; 
				}
			}
			public bool HasLevel
			{
				get { return has_field.has_field(3); }
			}
			private long _medal;
			public long medal {
				get { return _medal; }
				set
				{
							has_field.set_field(4, true);
					_medal = value; 
				}
			}
			public bool HasMedal
			{
				get { return has_field.has_field(4); }
			}
			private long _country;
			public long country {
				get { return _country; }
				set
				{
							has_field.set_field(5, true);
					_country = value; 
				}
			}
			public bool HasCountry
			{
				get { return has_field.has_field(5); }
			}
			private long _growth_medal;
			public long growth_medal {
				get { return _growth_medal; }
				set
				{
							has_field.set_field(6, true);
					_growth_medal = value; 
				}
			}
			public bool HasGrowth_medal
			{
				get { return has_field.has_field(6); }
			}

			/// <summary>
			/// Case 3 is the lone string read; the other six cases read integers.
			/// </summary>
			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							rank = deserialize.read_integer();
							break;
						case 2 :
							uid = deserialize.read_integer();
							break;
						case 3 :
							name = deserialize.read_string();
							break;
						case 4 :
							level = deserialize.read_integer();
							break;
						case 5 :
							medal = deserialize.read_integer();
							break;
						case 6 :
							country = deserialize.read_integer();
							break;
						case 7 :
							growth_medal = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// For example, rank 1, uid 9 and medal 30 write tags 1, 2 and 5.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(rank, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(uid, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_string(name, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(level, 4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(medal, 5);
				}
				if (has_field.has_field(5)) {
					serialize.write_integer(country, 6);
				}
				if (has_field.has_field(6)) {
					serialize.write_integer(growth_medal, 7);
				}
				return serialize.close();
			}

			/// <summary>
			/// That same record prints "{rank:1;uid:9;medal:30;}".
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "rank:" + rank.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "uid:" + uid.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					content += "name:" + name.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					content += "level:" + level.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					content += "medal:" + medal.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					content += "country:" + country.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					content += "growth_medal:" + growth_medal.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds nine fields on tags 1 through 9. icon (tag 5) and atlas_name (tag 6) are strings;
		/// the rest are integers.
		/// </summary>
		public class SummonAnimation : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 10 is the highest tag (9) plus one.
			/// </summary>
			private static int max_field_count = 10;
			public SummonAnimation() : base(max_field_count)
			{
			}

			public SummonAnimation(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _summon_type;
			public long summon_type {
				get { return _summon_type; }
				set
				{
							has_field.set_field(0, true);
					_summon_type = value; 
				}
			}
			public bool HasSummon_type
			{
				get { return has_field.has_field(0); }
			}
			private long _animation_target;
			public long animation_target {
				get { return _animation_target; }
				set
				{
							has_field.set_field(1, true);
					_animation_target = value; 
				}
			}
			public bool HasAnimation_target
			{
				get { return has_field.has_field(1); }
			}
			private long _animation_piece;
			public long animation_piece {
				get { return _animation_piece; }
				set
				{
							has_field.set_field(2, true);
					_animation_piece = value; 
				}
			}
			public bool HasAnimation_piece
			{
				get { return has_field.has_field(2); }
			}
			private long _item_sequence;
			public long item_sequence {
				get { return _item_sequence; }
				set
				{
							has_field.set_field(3, true);
					_item_sequence = value; 
				}
			}
			public bool HasItem_sequence
			{
				get { return has_field.has_field(3); }
			}
			private string _icon;
			public string icon {
				get { return _icon; }
				set
				{
							has_field.set_field(4, true);
					_icon = value; 
				}
			}
			public bool HasIcon
			{
				get { return has_field.has_field(4); }
			}
			private string _atlas_name;
			public string atlas_name {
				get { return _atlas_name; }
				set
				{
							has_field.set_field(5, true);
					_atlas_name = value; 
				}
			}
			public bool HasAtlas_name
			{
				get { return has_field.has_field(5); }
			}
			private long _item_type;
			public long item_type {
				get { return _item_type; }
				set
				{
							has_field.set_field(6, true);
					_item_type = value; 
				}
			}
			public bool HasItem_type
			{
				get { return has_field.has_field(6); }
			}
			private long _consumable_quality;
			public long consumable_quality {
				get { return _consumable_quality; }
				set
				{
							has_field.set_field(7, true);
					_consumable_quality = value; 
				}
			}
			public bool HasConsumable_quality
			{
				get { return has_field.has_field(7); }
			}
			private long _platform;
			public long platform {
				get { return _platform; }
				set
				{
							has_field.set_field(8, true);
					_platform = value; 
				}
			}
			public bool HasPlatform
			{
				get { return has_field.has_field(8); }
			}

			/// <summary>
			/// Tags 5 and 6 use read_string, and every other known tag uses read_integer.
			/// </summary>
			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							summon_type = deserialize.read_integer();
							break;
						case 2 :
							animation_target = deserialize.read_integer();
							break;
						case 3 :
							animation_piece = deserialize.read_integer();
							break;
						case 4 :
							item_sequence = deserialize.read_integer();
							break;
						case 5 :
							icon = deserialize.read_string();
							break;
						case 6 :
							atlas_name = deserialize.read_string();
							break;
						case 7 :
							item_type = deserialize.read_integer();
							break;
						case 8 :
							consumable_quality = deserialize.read_integer();
							break;
						case 9 :
							platform = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// For example, setting summon_type 1 and icon "i" writes tag 1 with write_integer and
			/// tag 5 with write_string.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(summon_type, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(animation_target, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(animation_piece, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(item_sequence, 4);
				}
				if (has_field.has_field(4)) {
					serialize.write_string(icon, 5);
				}
				if (has_field.has_field(5)) {
					serialize.write_string(atlas_name, 6);
				}
				if (has_field.has_field(6)) {
					serialize.write_integer(item_type, 7);
				}
				if (has_field.has_field(7)) {
					serialize.write_integer(consumable_quality, 8);
				}
				if (has_field.has_field(8)) {
					serialize.write_integer(platform, 9);
				}
				return serialize.close();
			}

			/// <summary>
			/// That same record prints "{summon_type:1;icon:i;}".
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "summon_type:" + summon_type.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "animation_target:" + animation_target.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					content += "animation_piece:" + animation_piece.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					content += "item_sequence:" + item_sequence.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					content += "icon:" + icon.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					content += "atlas_name:" + atlas_name.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					content += "item_type:" + item_type.ToString() + ";";
				}
				if (has_field.has_field(7)) {
					content += "consumable_quality:" + consumable_quality.ToString() + ";";
				}
				if (has_field.has_field(8)) {
					content += "platform:" + platform.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds six integer fields on tags 1 through 6, from main_type to cooldown_time.
		/// </summary>
		public class SummonCost : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 7 is the highest tag (6) plus one.
			/// </summary>
			private static int max_field_count = 7;
			public SummonCost() : base(max_field_count)
			{
			}

			public SummonCost(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _main_type;
			public long main_type {
				get { return _main_type; }
				set
				{
							has_field.set_field(0, true);
					_main_type = value; 
				}
			}
			public bool HasMain_type
			{
				get { return has_field.has_field(0); }
			}
			private long _crystal_cost;
			public long crystal_cost {
				get { return _crystal_cost; }
				set
				{
							has_field.set_field(1, true);
					_crystal_cost = value; 
				}
			}
			public bool HasCrystal_cost
			{
				get { return has_field.has_field(1); }
			}
			private long _bloodstone_cost;
			public long bloodstone_cost {
				get { return _bloodstone_cost; }
				set
				{
							has_field.set_field(2, true);
					_bloodstone_cost = value; 
				}
			}
			public bool HasBloodstone_cost
			{
				get { return has_field.has_field(2); }
			}
			private long _activitypoint_cost;
			public long activitypoint_cost {
				get { return _activitypoint_cost; }
				set
				{
							has_field.set_field(3, true);
					_activitypoint_cost = value; 
				}
			}
			public bool HasActivitypoint_cost
			{
				get { return has_field.has_field(3); }
			}
			/// <summary>
			/// discount_rate is stored as a plain long and copied as-is. Nothing in this type
			/// scales, limits or checks it.
			/// </summary>
			private long _discount_rate;
			public long discount_rate {
				get { return _discount_rate; }
				set
				{
							has_field.set_field(4, true);
					_discount_rate = value; 
				}
			}
			public bool HasDiscount_rate
			{
				get { return has_field.has_field(4); }
			}
			private long _cooldown_time;
			public long cooldown_time {
				get { return _cooldown_time; }
				set
				{
							has_field.set_field(5, true);
					_cooldown_time = value; 
				}
			}
			public bool HasCooldown_time
			{
				get { return has_field.has_field(5); }
			}

			/// <summary>
			/// Costs absent from the record stay at 0, with their Has flags false.
			/// </summary>
			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							main_type = deserialize.read_integer();
							break;
						case 2 :
							crystal_cost = deserialize.read_integer();
							break;
						case 3 :
							bloodstone_cost = deserialize.read_integer();
							break;
						case 4 :
							activitypoint_cost = deserialize.read_integer();
							break;
						case 5 :
							discount_rate = deserialize.read_integer();
							break;
						case 6 :
							cooldown_time = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// For example, a cost with only crystal_cost 100 set writes only tag 2.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(main_type, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(crystal_cost, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(bloodstone_cost, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(activitypoint_cost, 4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(discount_rate, 5);
				}
				if (has_field.has_field(5)) {
					serialize.write_integer(cooldown_time, 6);
				}
				return serialize.close();
			}

			/// <summary>
			/// That cost prints as "{crystal_cost:100;}".
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "main_type:" + main_type.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "crystal_cost:" + crystal_cost.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					content += "bloodstone_cost:" + bloodstone_cost.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					content += "activitypoint_cost:" + activitypoint_cost.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					content += "discount_rate:" + discount_rate.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					content += "cooldown_time:" + cooldown_time.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds id as an integer on tag 1 and values as a list of integers on tag 2.
		/// TxActivityView keeps a list of these records.
		/// </summary>
		public class TxActivityTargetView : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 3 is the highest tag (2) plus one.
			/// </summary>
			private static int max_field_count = 3;
			public TxActivityTargetView() : base(max_field_count)
			{
			}

			public TxActivityTargetView(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _id;
			public long id {
				get { return _id; }
				set
				{
							has_field.set_field(0, true);
					_id = value; 
				}
			}
			public bool HasId
			{
				get { return has_field.has_field(0); }
			}
			private List<long> _values;
			public List<long> values {
				get { return _values; }
				set
				{
							has_field.set_field(1, true);
					_values = value; 
				}
			}
			public bool HasValues
			{
				get { return has_field.has_field(1); }
			}

			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							id = deserialize.read_integer();
							break;
						case 2 :
							// read_integer_list returns all values for tag 2 in a single call.
							values = deserialize.read_integer_list();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(id, 1);
				}
				if (has_field.has_field(1)) {
					// The list overload of write_integer writes every element of values under tag
					// 2.
					serialize.write_integer(values, 2);
				}
				return serialize.close();
			}

			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "id:" + id.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					// values print bare. For example, id 4 with values [10, 20] gives
					// "{id:4;10;20;}".
					foreach (long mem in values) {
						content += mem.ToString() + ";";
					}
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds actid as an integer, targets as a list of TxActivityTargetView on tag 2, and
		/// notice_key as a string on tag 3.
		/// </summary>
		public class TxActivityView : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 4 is the highest tag (3) plus one.
			/// </summary>
			private static int max_field_count = 4;
			public TxActivityView() : base(max_field_count)
			{
			}

			public TxActivityView(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _actid;
			public long actid {
				get { return _actid; }
				set
				{
							has_field.set_field(0, true);
					_actid = value; 
				}
			}
			public bool HasActid
			{
				get { return has_field.has_field(0); }
			}
			private List<TxActivityTargetView> _targets;
			public List<TxActivityTargetView> targets {
				get { return _targets; }
				set
				{
							has_field.set_field(1, true);
					_targets = value; 
				}
			}
			public bool HasTargets
			{
				get { return has_field.has_field(1); }
			}
			private string _notice_key;
			public string notice_key {
				get { return _notice_key; }
				set
				{
							has_field.set_field(2, true);
					_notice_key = value; 
				}
			}
			public bool HasNotice_key
			{
				get { return has_field.has_field(2); }
			}

			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							actid = deserialize.read_integer();
							break;
						case 2 :
							// Each target is decoded by TxActivityTargetView itself, including its
							// own integer list.
							targets = deserialize.read_obj_list<TxActivityTargetView>();
							break;
						case 3 :
							notice_key = deserialize.read_string();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(actid, 1);
				}
				if (has_field.has_field(1)) {
					// The targets list is written under tag 2, between the actid and notice_key
					// tags.
					serialize.write_obj<TxActivityTargetView>(targets, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_string(notice_key, 3);
				}
				return serialize.close();
			}

			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "actid:" + actid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					// Targets print unlabeled. For example, one target with id 4 gives
					// "{actid:1;{id:4;};}" when only actid and targets are set.
					foreach (TxActivityTargetView mem in targets) {
						content += mem.ToString() + ";";
					}
				}
				if (has_field.has_field(2)) {
					content += "notice_key:" + notice_key.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds actid, claim, a map event_datas keyed by eventid on tag 3, and update_ver.
		/// TxActivtyUser keys its acts map by this record's actid.
		/// </summary>
		public class TxActivtyContext : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 5 is the highest tag (4) plus one.
			/// </summary>
			private static int max_field_count = 5;
			public TxActivtyContext() : base(max_field_count)
			{
			}

			public TxActivtyContext(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _actid;
			public long actid {
				get { return _actid; }
				set
				{
							has_field.set_field(0, true);
					_actid = value; 
				}
			}
			public bool HasActid
			{
				get { return has_field.has_field(0); }
			}
			private long _claim;
			public long claim {
				get { return _claim; }
				set
				{
							has_field.set_field(1, true);
					_claim = value; 
				}
			}
			public bool HasClaim
			{
				get { return has_field.has_field(1); }
			}
			/// <summary>
			/// The dictionary reference is stored as given. Entries added to it afterwards are
			/// encoded without assigning the property again.
			/// </summary>
			private Dictionary<long,TxActivtyEventData> _event_datas;
			public Dictionary<long,TxActivtyEventData> event_datas {
				get { return _event_datas; }
				set
				{
							has_field.set_field(2, true);
					_event_datas = value; 
				}
			}
			public bool HasEvent_datas
			{
				get { return has_field.has_field(2); }
			}
			private long _update_ver;
			public long update_ver {
				get { return _update_ver; }
				set
				{
							has_field.set_field(3, true);
					_update_ver = value; 
				}
			}
			public bool HasUpdate_ver
			{
				get { return has_field.has_field(3); }
			}
		/// <summary>
		/// aee files each decoded TxActivtyEventData under its eventid. For example, a record with
		/// eventid 12 and num 3 lands at event_datas[12].
		/// </summary>
		private static Sproto.SprotoTypeDeserialize.gen_key_func<long,TxActivtyEventData> aee = v=>v.eventid;

			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							actid = deserialize.read_integer();
							break;
						case 2 :
							claim = deserialize.read_integer();
							break;
						case 3 :
							// The keys come from aee, not from the wire, so two records with the
							// same eventid compete for one key.
							event_datas = deserialize.read_map<long ,TxActivtyEventData>(aee);
							break;
						case 4 :
							update_ver = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(actid, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(claim, 2);
				}
				if (has_field.has_field(2)) {
					// The map is written under tag 3. On decode the keys are rebuilt from each
					// value's eventid.
					serialize.write_obj<long, TxActivtyEventData>(event_datas, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(update_ver, 4);
				}
				return serialize.close();
			}

			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "actid:" + actid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "claim:" + claim.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					// Each entry prints as key, comma and record, for example
					// "12,{eventid:12;num:3;};".
					foreach(KeyValuePair<long,TxActivtyEventData> pair in event_datas) {
						content += pair.Key.ToString() + "," + pair.Value.ToString() + ";";
					}
				}
				if (has_field.has_field(3)) {
					content += "update_ver:" + update_ver.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds eventid and num, both integers. eventid also serves as the map key in
		/// TxActivtyContext.event_datas.
		/// </summary>
		public class TxActivtyEventData : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 3 is the highest tag (2) plus one.
			/// </summary>
			private static int max_field_count = 3;
			public TxActivtyEventData() : base(max_field_count)
			{
			}

			public TxActivtyEventData(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			/// <summary>
			/// Because aee reads this field, a record decoded without tag 1 has eventid 0 and is
			/// filed under key 0.
			/// </summary>
			private long _eventid;
			public long eventid {
				get { return _eventid; }
				set
				{
							has_field.set_field(0, true);
					_eventid = value; 
				}
			}
			public bool HasEventid
			{
				get { return has_field.has_field(0); }
			}
			private long _num;
			public long num {
				get { return _num; }
				set
				{
							has_field.set_field(1, true);
					_num = value; 
				}
			}
			public bool HasNum
			{
				get { return has_field.has_field(1); }
			}

			/// <summary>
			/// Only tags 1 and 2 are kept; other tags are skipped.
			/// </summary>
			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							eventid = deserialize.read_integer();
							break;
						case 2 :
							num = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// eventid is written on tag 1 and num on tag 2, each only when set.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(eventid, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(num, 2);
				}
				return serialize.close();
			}

			/// <summary>
			/// For example, eventid 12 with num 3 prints "{eventid:12;num:3;}".
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "eventid:" + eventid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "num:" + num.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds a single map, acts, from long to TxActivtyContext, keyed by each context's actid.
		/// </summary>
		public class TxActivtyUser : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 2 is the highest tag (1) plus one.
			/// </summary>
			private static int max_field_count = 2;
			public TxActivtyUser() : base(max_field_count)
			{
			}

			public TxActivtyUser(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private Dictionary<long,TxActivtyContext> _acts;
			public Dictionary<long,TxActivtyContext> acts {
				get { return _acts; }
				set
				{
							has_field.set_field(0, true);
					_acts = value; 
				}
			}
			public bool HasActs
			{
				get { return has_field.has_field(0); }
			}
		/// <summary>
		/// aeg keys each decoded context by its actid. Each context's own event_datas map is keyed
		/// in turn by aee, so a user record nests two levels of key functions.
		/// </summary>
		private static Sproto.SprotoTypeDeserialize.gen_key_func<long,TxActivtyContext> aeg = v=>v.actid;

			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							// For example, a context with actid 5 lands at acts[5]; a context
							// lacking tag 1 lands at key 0.
							acts = deserialize.read_map<long ,TxActivtyContext>(aeg);
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					// Writes the whole acts map under tag 1. Keys come back from actid on decode,
					// not from the dictionary keys used here.
					serialize.write_obj<long, TxActivtyContext>(acts, 1);
				}
				return serialize.close();
			}

			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					// Each entry prints as key, comma and the context's full text, including its
					// nested event_datas entries.
					foreach(KeyValuePair<long,TxActivtyContext> pair in acts) {
						content += pair.Key.ToString() + "," + pair.Value.ToString() + ";";
					}
				}
				content += "}";
				return content;
			}
		}

		/// <summary>
		/// Holds vtype and count, integers on tags 1 and 2. The shape matches AlchemistRecord, but
		/// no map takes its keys from these records.
		/// </summary>
		public class VideoAds : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// 3 is the highest tag (2) plus one.
			/// </summary>
			private static int max_field_count = 3;
			public VideoAds() : base(max_field_count)
			{
			}

			public VideoAds(byte[] buffer) : base(max_field_count,buffer) 
			{
				decode();
			}
			
			private long _vtype;
			public long vtype {
				get { return _vtype; }
				set
				{
							has_field.set_field(0, true);
					_vtype = value; 
				}
			}
			public bool HasVtype
			{
				get { return has_field.has_field(0); }
			}
			private long _count;
			public long count {
				get { return _count; }
				set
				{
							has_field.set_field(1, true);
					_count = value; 
				}
			}
			public bool HasCount
			{
				get { return has_field.has_field(1); }
			}

			/// <summary>
			/// Known tags 1 and 2 fill vtype and count; anything else is skipped through
			/// read_unknow_data.
			/// </summary>
			protected override void decode() 
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) 
				{
					switch (tag)
					{
						case 1 :
							vtype = deserialize.read_integer();
							break;
						case 2 :
							count = deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// For example, vtype 2 with count 5 writes tags 1 and 2 in that order.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(vtype, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(count, 2);
				}
				return serialize.close();
			}

			/// <summary>
			/// That record prints "{vtype:2;count:5;}". An unset count would leave just
			/// "{vtype:2;}".
			/// </summary>
			public override string ToString() 
			{
				string content = "{";
				if (has_field.has_field(0)) {
					content += "vtype:" + vtype.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					content += "count:" + count.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}
	}

}
