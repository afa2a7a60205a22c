/*
 * Defines Sproto-serializable records for guild war messages, nested inside a guildwar type that
 * has no fields of its own. Every record follows one pattern. Each property setter stores its
 * value and sets a presence bit in has_field. decode reads tags from deserialize until read_tag
 * returns -1 and passes each value through those setters. encode writes only the marked fields in
 * ascending tag order and then returns serialize.close(). A field at presence index i always
 * travels under wire tag i + 1. Records nest inside each other: LordwarGuild holds LordwarGuard
 * lists, which hold LordWarGuardLog lists, and LordwarInfo holds LordwarGuildBase and WarReward
 * lists.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType{
	/// <summary>
	/// Has no fields and is used only as the enclosing scope for the nested records, which are
	/// referred to as guildwar.X; its own encoding is an empty record.
	/// </summary>
	public class guildwar : Sproto.SprotoTypeBase{
		/// <summary>
		/// No fields are declared, so the base constructor receives 0 and no presence index is ever
		/// set on this type.
		/// </summary>
		static int max_field_count = 0;
		public guildwar():base(max_field_count){}
		/// <summary>
		/// Decoding is eager: once the base constructor has taken the buffer, decode reads it at
		/// once, so the new instance is complete when construction returns.
		/// </summary>
		public guildwar(byte[] buffer):base(max_field_count, buffer){
			decode ();
		}
		/// <summary>
		/// There are no known tags here, so every tag goes to read_unknow_data and is skipped; any
		/// buffer that parses still ends up as an empty record.
		/// </summary>
		protected override void decode ()
		{
			int tagnumber;
			while ((tagnumber = deserialize.read_tag()) != -1) {
				switch(tagnumber){
					default:
						deserialize.read_unknow_data ();
						break;
				}
			}
		}
		/// <summary>
		/// Opens the stream and closes it straight away, so the written record has no fields; the
		/// returned int is whatever serialize.close reports.
		/// </summary>
		public override int encode (Sproto.SprotoStream stream)
		{
			this.serialize.open(stream);
			return this.serialize.close();
		}
		/// <summary>
		/// Always returns "{}" because there is nothing to list.
		/// </summary>
		public override string ToString ()
		{
			string ret = "{";
			ret += "}";
			return ret;
		}
		/// <summary>
		/// Carries two optional integers, have_join and declare_cd_time, at presence indices 0 and
		/// 1, which map to wire tags 1 and 2.
		/// </summary>
		public class GuildWarinfo : Sproto.SprotoTypeBase{
			/// <summary>
			/// This count is passed to the base constructor for every instance; the presence
			/// indices used below are only 0 and 1.
			/// </summary>
			static int max_field_count = 3;
			long _have_join ;
			long _declare_cd_time ;
			public GuildWarinfo():base(max_field_count){}
			public GuildWarinfo(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			/// <summary>
			/// The setter is the only place the presence bit is set. Assigning 0 still marks the
			/// field present, so it gets encoded. A field that was never assigned also reads back
			/// as 0 but is left out of encode and ToString.
			/// </summary>
			public long have_join{
				set{
					has_field.set_field(0,true);
					_have_join = value;
				}
				get{
					return _have_join;
				}
			}
			/// <summary>
			/// This is how a caller tells an explicit 0 from an absent field; the getter alone
			/// returns 0 in both cases.
			/// </summary>
			public bool HasHave_join{
				get{
					return has_field.has_field(0);
				}
			}
			public long declare_cd_time{
				set{
					has_field.set_field(1,true);
					_declare_cd_time = value;
				}
				get{
					return _declare_cd_time;
				}
			}
			public bool HasDeclare_cd_time{
				get{
					return has_field.has_field(1);
				}
			}
			/// <summary>
			/// Tag 1 fills have_join and tag 2 fills declare_cd_time. Because assignment goes
			/// through the setters, decoding sets the matching presence bits as a side effect. A
			/// repeated tag overwrites the earlier value. Unknown tags are skipped, so input
			/// carrying extra fields still decodes.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //have_join
							this.have_join = this.deserialize.read_integer();
							break;
						case 2 : //declare_cd_time
							this.declare_cd_time = this.deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// Example: with only have_join = 7 assigned, only tag 1 is written, and a decoder of
			/// this type will then report HasDeclare_cd_time as false.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.have_join,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_integer(this.declare_cd_time,2);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Lists only the present fields, each as name:value followed by a semicolon. Both set
			/// gives "{have_join:7;declare_cd_time:30;}"; neither set gives "{}".
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "have_join:" + this.have_join.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					ret += "declare_cd_time:" + this.declare_cd_time.ToString() + ";";
				}
				ret += "}";
				return ret;
			}		}		public class LordWarGuardLog : Sproto.SprotoTypeBase{
			/// <summary>
			/// LordWarGuardLog pairs order_id with count and is the element type of
			/// LordwarGuard.logs; order_id uses index 0 / tag 1 and count uses index 1 / tag 2.
			/// </summary>
			static int max_field_count = 3;
			long _order_id ;
			long _count ;
			public LordWarGuardLog():base(max_field_count){}
			public LordWarGuardLog(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			/// <summary>
			/// Assigning here marks index 0 present even for a 0 value, so order_id will then
			/// always be written by encode.
			/// </summary>
			public long order_id{
				set{
					has_field.set_field(0,true);
					_order_id = value;
				}
				get{
					return _order_id;
				}
			}
			public bool HasOrder_id{
				get{
					return has_field.has_field(0);
				}
			}
			/// <summary>
			/// count sits at presence index 1, which is written under tag 2 in encode and read back
			/// from tag 2 in decode.
			/// </summary>
			public long count{
				set{
					has_field.set_field(1,true);
					_count = value;
				}
				get{
					return _count;
				}
			}
			public bool HasCount{
				get{
					return has_field.has_field(1);
				}
			}
			/// <summary>
			/// Tags may arrive in any order, since the switch handles each one independently; only
			/// tags 1 and 2 are stored and the rest are skipped.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //order_id
							this.order_id = this.deserialize.read_integer();
							break;
						case 2 : //count
							this.count = this.deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// Writes tag 1 before tag 2, and each only if its presence bit is set; the tag numbers
			/// here must match the case labels in decode or values would land in the wrong field.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.order_id,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_integer(this.count,2);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Used by LordwarGuard.ToString for each log entry, so a log with order_id 3 and count
			/// 2 shows there as "{order_id:3;count:2;}".
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "order_id:" + this.order_id.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					ret += "count:" + this.count.ToString() + ";";
				}
				ret += "}";
				return ret;
			}		}		public class LordwarGuard : Sproto.SprotoTypeBase{
			/// <summary>
			/// LordwarGuard has ten optional fields: integers, two strings (name and replay_id) and
			/// a nested list of LordWarGuardLog. Presence indices 0 to 9 map to tags 1 to 10 in
			/// declaration order, so score at index 9 travels as tag 10.
			/// </summary>
			static int max_field_count = 11;
			long _uid ;
			string _name ;
			long _level ;
			long _position ;
			long _index_id ;
			long _status ;
			/// <summary>
			/// Holds nested records. The setter stores the caller's list reference, so later
			/// changes to that list show up in the next encode or ToString.
			/// </summary>
			List<guildwar.LordWarGuardLog> _logs ;
			string _replay_id ;
			long _country ;
			long _score ;
			public LordwarGuard():base(max_field_count){}
			public LordwarGuard(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			public long uid{
				set{
					has_field.set_field(0,true);
					_uid = value;
				}
				get{
					return _uid;
				}
			}
			public bool HasUid{
				get{
					return has_field.has_field(0);
				}
			}
			/// <summary>
			/// Index 1 / tag 2. Strings are read with read_string and written with write_string,
			/// unlike the integer fields around them.
			/// </summary>
			public string name{
				set{
					has_field.set_field(1,true);
					_name = value;
				}
				get{
					return _name;
				}
			}
			public bool HasName{
				get{
					return has_field.has_field(1);
				}
			}
			public long level{
				set{
					has_field.set_field(2,true);
					_level = value;
				}
				get{
					return _level;
				}
			}
			public bool HasLevel{
				get{
					return has_field.has_field(2);
				}
			}
			public long position{
				set{
					has_field.set_field(3,true);
					_position = value;
				}
				get{
					return _position;
				}
			}
			public bool HasPosition{
				get{
					return has_field.has_field(3);
				}
			}
			public long index_id{
				set{
					has_field.set_field(4,true);
					_index_id = value;
				}
				get{
					return _index_id;
				}
			}
			public bool HasIndex_id{
				get{
					return has_field.has_field(4);
				}
			}
			public long status{
				set{
					has_field.set_field(5,true);
					_status = value;
				}
				get{
					return _status;
				}
			}
			public bool HasStatus{
				get{
					return has_field.has_field(5);
				}
			}
			/// <summary>
			/// Marks index 6, so encode writes the list under tag 7 with write_obj; an empty list
			/// still counts as present.
			/// </summary>
			public List<guildwar.LordWarGuardLog> logs{
				set{
					has_field.set_field(6,true);
					_logs = value;
				}
				get{
					return _logs;
				}
			}
			public bool HasLogs{
				get{
					return has_field.has_field(6);
				}
			}
			public string replay_id{
				set{
					has_field.set_field(7,true);
					_replay_id = value;
				}
				get{
					return _replay_id;
				}
			}
			public bool HasReplay_id{
				get{
					return has_field.has_field(7);
				}
			}
			public long country{
				set{
					has_field.set_field(8,true);
					_country = value;
				}
				get{
					return _country;
				}
			}
			public bool HasCountry{
				get{
					return has_field.has_field(8);
				}
			}
			public long score{
				set{
					has_field.set_field(9,true);
					_score = value;
				}
				get{
					return _score;
				}
			}
			public bool HasScore{
				get{
					return has_field.has_field(9);
				}
			}
			/// <summary>
			/// Each case pairs its tag with the matching reader: read_integer for numbers,
			/// read_string for tags 2 and 8, and read_obj_list for tag 7, which builds
			/// LordWarGuardLog entries. The pairing must mirror encode; a tag read with the wrong
			/// reader would misinterpret its value.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //uid
							this.uid = this.deserialize.read_integer();
							break;
						case 2 : //name
							this.name = this.deserialize.read_string();
							break;
						case 3 : //level
							this.level = this.deserialize.read_integer();
							break;
						case 4 : //position
							this.position = this.deserialize.read_integer();
							break;
						case 5 : //index_id
							this.index_id = this.deserialize.read_integer();
							break;
						case 6 : //status
							this.status = this.deserialize.read_integer();
							break;
						case 7 : //logs
							this.logs = this.deserialize.read_obj_list<guildwar.LordWarGuardLog>();
							break;
						case 8 : //replay_id
							this.replay_id = this.deserialize.read_string();
							break;
						case 9 : //country
							this.country = this.deserialize.read_integer();
							break;
						case 10 : //score
							this.score = this.deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// Emits fields in ascending tag order, from uid at tag 1 to score at tag 10, skipping
			/// every field whose presence bit is clear.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.uid,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_string(this.name,2);
				}
				if (this.has_field.has_field(2)) {
					this.serialize.write_integer(this.level,3);
				}
				if (this.has_field.has_field(3)) {
					this.serialize.write_integer(this.position,4);
				}
				if (this.has_field.has_field(4)) {
					this.serialize.write_integer(this.index_id,5);
				}
				if (this.has_field.has_field(5)) {
					this.serialize.write_integer(this.status,6);
				}
				if (this.has_field.has_field(6)) {
					// The list goes out as objects of type LordWarGuardLog under tag 7, matching
					// the read_obj_list call in decode.
					this.serialize.write_obj<guildwar.LordWarGuardLog>(this.logs,7);
				}
				if (this.has_field.has_field(7)) {
					this.serialize.write_string(this.replay_id,8);
				}
				if (this.has_field.has_field(8)) {
					this.serialize.write_integer(this.country,9);
				}
				if (this.has_field.has_field(9)) {
					this.serialize.write_integer(this.score,10);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Scalar fields print as name:value; entries. The logs list prints differently, as
			/// shown next.
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "uid:" + this.uid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					ret += "name:" + this.name.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					ret += "level:" + this.level.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					ret += "position:" + this.position.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					ret += "index_id:" + this.index_id.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					ret += "status:" + this.status.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					// Log entries are printed without a "logs:" label. Each entry's own braced
					// text is followed by a semicolon, so two logs appear as
					// "{order_id:1;count:2;};{order_id:4;count:1;};".
					foreach (guildwar.LordWarGuardLog _v in this.logs) {
						ret += _v.ToString() + ";";
					}
				}
				if (has_field.has_field(7)) {
					ret += "replay_id:" + this.replay_id.ToString() + ";";
				}
				if (has_field.has_field(8)) {
					ret += "country:" + this.country.ToString() + ";";
				}
				if (has_field.has_field(9)) {
					ret += "score:" + this.score.ToString() + ";";
				}
				ret += "}";
				return ret;
			}		}		public class LordwarGuild : Sproto.SprotoTypeBase{
			/// <summary>
			/// LordwarGuild groups a guild's id, order_id and score with its list of LordwarGuard
			/// entries; guards is index 3 / tag 4.
			/// </summary>
			static int max_field_count = 5;
			long _guildid ;
			long _order_id ;
			long _score ;
			List<guildwar.LordwarGuard> _guards ;
			public LordwarGuild():base(max_field_count){}
			public LordwarGuild(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			public long guildid{
				set{
					has_field.set_field(0,true);
					_guildid = value;
				}
				get{
					return _guildid;
				}
			}
			public bool HasGuildid{
				get{
					return has_field.has_field(0);
				}
			}
			public long order_id{
				set{
					has_field.set_field(1,true);
					_order_id = value;
				}
				get{
					return _order_id;
				}
			}
			public bool HasOrder_id{
				get{
					return has_field.has_field(1);
				}
			}
			public long score{
				set{
					has_field.set_field(2,true);
					_score = value;
				}
				get{
					return _score;
				}
			}
			public bool HasScore{
				get{
					return has_field.has_field(2);
				}
			}
			/// <summary>
			/// Stores the list reference and marks index 3. Setting this field carries two levels
			/// of nesting, since each guard may carry its own logs.
			/// </summary>
			public List<guildwar.LordwarGuard> guards{
				set{
					has_field.set_field(3,true);
					_guards = value;
				}
				get{
					return _guards;
				}
			}
			public bool HasGuards{
				get{
					return has_field.has_field(3);
				}
			}
			/// <summary>
			/// Tag 4 decodes a LordwarGuard list, and each guard in turn decodes its logs list, so
			/// a single buffer holds the whole guild, guard and log tree.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //guildid
							this.guildid = this.deserialize.read_integer();
							break;
						case 2 : //order_id
							this.order_id = this.deserialize.read_integer();
							break;
						case 3 : //score
							this.score = this.deserialize.read_integer();
							break;
						case 4 : //guards
							this.guards = this.deserialize.read_obj_list<guildwar.LordwarGuard>();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// Writes up to three integers and then the guards list; a guard whose own fields are
			/// unset still appears in the list, just with no fields inside.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.guildid,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_integer(this.order_id,2);
				}
				if (this.has_field.has_field(2)) {
					this.serialize.write_integer(this.score,3);
				}
				if (this.has_field.has_field(3)) {
					this.serialize.write_obj<guildwar.LordwarGuard>(this.guards,4);
				}
				return this.serialize.close();
			}
			public override string ToString ()
			{
				// Guards print as bare braced entries after the scalars. For example,
				// "{guildid:5;score:40;{uid:9;};}" shows one guard that has only uid set.
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "guildid:" + this.guildid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					ret += "order_id:" + this.order_id.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					ret += "score:" + this.score.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					foreach (guildwar.LordwarGuard _v in this.guards) {
						ret += _v.ToString() + ";";
					}
				}
				ret += "}";
				return ret;
			}		}		public class LordwarGuildBase : Sproto.SprotoTypeBase{
			/// <summary>
			/// LordwarGuildBase describes a guild with seven optional fields: guildid, name,
			/// banner, order_id, score, country and medal_total, at indices 0 to 6 / tags 1 to 7.
			/// LordwarInfo.guilds is a list of these.
			/// </summary>
			static int max_field_count = 8;
			long _guildid ;
			string _name ;
			string _banner ;
			long _order_id ;
			long _score ;
			long _country ;
			long _medal_total ;
			public LordwarGuildBase():base(max_field_count){}
			public LordwarGuildBase(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			public long guildid{
				set{
					has_field.set_field(0,true);
					_guildid = value;
				}
				get{
					return _guildid;
				}
			}
			public bool HasGuildid{
				get{
					return has_field.has_field(0);
				}
			}
			/// <summary>
			/// name and banner (the next property) are the only strings in this record; every other
			/// field here is an integer.
			/// </summary>
			public string name{
				set{
					has_field.set_field(1,true);
					_name = value;
				}
				get{
					return _name;
				}
			}
			public bool HasName{
				get{
					return has_field.has_field(1);
				}
			}
			public string banner{
				set{
					has_field.set_field(2,true);
					_banner = value;
				}
				get{
					return _banner;
				}
			}
			public bool HasBanner{
				get{
					return has_field.has_field(2);
				}
			}
			public long order_id{
				set{
					has_field.set_field(3,true);
					_order_id = value;
				}
				get{
					return _order_id;
				}
			}
			public bool HasOrder_id{
				get{
					return has_field.has_field(3);
				}
			}
			public long score{
				set{
					has_field.set_field(4,true);
					_score = value;
				}
				get{
					return _score;
				}
			}
			public bool HasScore{
				get{
					return has_field.has_field(4);
				}
			}
			public long country{
				set{
					has_field.set_field(5,true);
					_country = value;
				}
				get{
					return _country;
				}
			}
			public bool HasCountry{
				get{
					return has_field.has_field(5);
				}
			}
			public long medal_total{
				set{
					has_field.set_field(6,true);
					_medal_total = value;
				}
				get{
					return _medal_total;
				}
			}
			public bool HasMedal_total{
				get{
					return has_field.has_field(6);
				}
			}
			/// <summary>
			/// Tags 2 and 3 go through read_string; the other known tags go through read_integer.
			/// Tags above 7 fall through to read_unknow_data and are discarded.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //guildid
							this.guildid = this.deserialize.read_integer();
							break;
						case 2 : //name
							this.name = this.deserialize.read_string();
							break;
						case 3 : //banner
							this.banner = this.deserialize.read_string();
							break;
						case 4 : //order_id
							this.order_id = this.deserialize.read_integer();
							break;
						case 5 : //score
							this.score = this.deserialize.read_integer();
							break;
						case 6 : //country
							this.country = this.deserialize.read_integer();
							break;
						case 7 : //medal_total
							this.medal_total = this.deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// Tag numbers here are the presence index plus one; for example, medal_total at index
			/// 6 is written as tag 7, matching case 7 in decode.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.guildid,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_string(this.name,2);
				}
				if (this.has_field.has_field(2)) {
					this.serialize.write_string(this.banner,3);
				}
				if (this.has_field.has_field(3)) {
					this.serialize.write_integer(this.order_id,4);
				}
				if (this.has_field.has_field(4)) {
					this.serialize.write_integer(this.score,5);
				}
				if (this.has_field.has_field(5)) {
					this.serialize.write_integer(this.country,6);
				}
				if (this.has_field.has_field(6)) {
					this.serialize.write_integer(this.medal_total,7);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Fields appear in tag order, for example "{guildid:2;name:x;medal_total:3;}" when
			/// only those three are set.
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "guildid:" + this.guildid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					ret += "name:" + this.name.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					ret += "banner:" + this.banner.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					ret += "order_id:" + this.order_id.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					ret += "score:" + this.score.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					ret += "country:" + this.country.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					ret += "medal_total:" + this.medal_total.ToString() + ";";
				}
				ret += "}";
				return ret;
			}		}		public class LordwarGuildLog : Sproto.SprotoTypeBase{
			/// <summary>
			/// LordwarGuildLog records a guild's guildid, name, medal_total and score at indices 0
			/// to 3 / tags 1 to 4. It shares field names with LordwarGuildBase but uses different
			/// tag numbers for medal_total and score.
			/// </summary>
			static int max_field_count = 5;
			long _guildid ;
			string _name ;
			long _medal_total ;
			long _score ;
			public LordwarGuildLog():base(max_field_count){}
			public LordwarGuildLog(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			public long guildid{
				set{
					has_field.set_field(0,true);
					_guildid = value;
				}
				get{
					return _guildid;
				}
			}
			public bool HasGuildid{
				get{
					return has_field.has_field(0);
				}
			}
			public string name{
				set{
					has_field.set_field(1,true);
					_name = value;
				}
				get{
					return _name;
				}
			}
			public bool HasName{
				get{
					return has_field.has_field(1);
				}
			}
			/// <summary>
			/// Here medal_total is index 2 / tag 3, whereas LordwarGuildBase uses tag 7. The two
			/// records therefore cannot decode each other's bytes field-for-field.
			/// </summary>
			public long medal_total{
				set{
					has_field.set_field(2,true);
					_medal_total = value;
				}
				get{
					return _medal_total;
				}
			}
			public bool HasMedal_total{
				get{
					return has_field.has_field(2);
				}
			}
			public long score{
				set{
					has_field.set_field(3,true);
					_score = value;
				}
				get{
					return _score;
				}
			}
			public bool HasScore{
				get{
					return has_field.has_field(3);
				}
			}
			/// <summary>
			/// Only tag 2 is a string; tags 1, 3 and 4 are integers. Any other tag is skipped.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //guildid
							this.guildid = this.deserialize.read_integer();
							break;
						case 2 : //name
							this.name = this.deserialize.read_string();
							break;
						case 3 : //medal_total
							this.medal_total = this.deserialize.read_integer();
							break;
						case 4 : //score
							this.score = this.deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// Writes at most four fields. A record with nothing set still produces a valid, empty
			/// encoding.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.guildid,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_string(this.name,2);
				}
				if (this.has_field.has_field(2)) {
					this.serialize.write_integer(this.medal_total,3);
				}
				if (this.has_field.has_field(3)) {
					this.serialize.write_integer(this.score,4);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Prints present fields in tag order, ending with the closing brace.
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "guildid:" + this.guildid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					ret += "name:" + this.name.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					ret += "medal_total:" + this.medal_total.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					ret += "score:" + this.score.ToString() + ";";
				}
				ret += "}";
				return ret;
			}		}		public class LordwarInfo : Sproto.SprotoTypeBase{
			/// <summary>
			/// LordwarInfo holds four integers (lordwar_id, declare_time, start_time, stop_time)
			/// and two nested lists: guilds of LordwarGuildBase at tag 5 and award of WarReward at
			/// tag 6.
			/// </summary>
			static int max_field_count = 7;
			long _lordwar_id ;
			long _declare_time ;
			long _start_time ;
			long _stop_time ;
			/// <summary>
			/// guilds and award are the two list fields, at indices 4 and 5; each setter stores the
			/// given list reference as is.
			/// </summary>
			List<guildwar.LordwarGuildBase> _guilds ;
			List<guildwar.WarReward> _award ;
			public LordwarInfo():base(max_field_count){}
			public LordwarInfo(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			public long lordwar_id{
				set{
					has_field.set_field(0,true);
					_lordwar_id = value;
				}
				get{
					return _lordwar_id;
				}
			}
			public bool HasLordwar_id{
				get{
					return has_field.has_field(0);
				}
			}
			public long declare_time{
				set{
					has_field.set_field(1,true);
					_declare_time = value;
				}
				get{
					return _declare_time;
				}
			}
			public bool HasDeclare_time{
				get{
					return has_field.has_field(1);
				}
			}
			public long start_time{
				set{
					has_field.set_field(2,true);
					_start_time = value;
				}
				get{
					return _start_time;
				}
			}
			public bool HasStart_time{
				get{
					return has_field.has_field(2);
				}
			}
			public long stop_time{
				set{
					has_field.set_field(3,true);
					_stop_time = value;
				}
				get{
					return _stop_time;
				}
			}
			public bool HasStop_time{
				get{
					return has_field.has_field(3);
				}
			}
			public List<guildwar.LordwarGuildBase> guilds{
				set{
					has_field.set_field(4,true);
					_guilds = value;
				}
				get{
					return _guilds;
				}
			}
			public bool HasGuilds{
				get{
					return has_field.has_field(4);
				}
			}
			public List<guildwar.WarReward> award{
				set{
					has_field.set_field(5,true);
					_award = value;
				}
				get{
					return _award;
				}
			}
			public bool HasAward{
				get{
					return has_field.has_field(5);
				}
			}
			/// <summary>
			/// Tags 5 and 6 build typed lists through read_obj_list. Each WarReward in award may
			/// carry its own gifts list from the common namespace, read as part of the same call.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //lordwar_id
							this.lordwar_id = this.deserialize.read_integer();
							break;
						case 2 : //declare_time
							this.declare_time = this.deserialize.read_integer();
							break;
						case 3 : //start_time
							this.start_time = this.deserialize.read_integer();
							break;
						case 4 : //stop_time
							this.stop_time = this.deserialize.read_integer();
							break;
						case 5 : //guilds
							this.guilds = this.deserialize.read_obj_list<guildwar.LordwarGuildBase>();
							break;
						case 6 : //award
							this.award = this.deserialize.read_obj_list<guildwar.WarReward>();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// The four integer fields come first, then the two lists. A list is written only when
			/// its setter has been called, not merely because it is non-empty.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.lordwar_id,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_integer(this.declare_time,2);
				}
				if (this.has_field.has_field(2)) {
					this.serialize.write_integer(this.start_time,3);
				}
				if (this.has_field.has_field(3)) {
					this.serialize.write_integer(this.stop_time,4);
				}
				if (this.has_field.has_field(4)) {
					this.serialize.write_obj<guildwar.LordwarGuildBase>(this.guilds,5);
				}
				if (this.has_field.has_field(5)) {
					this.serialize.write_obj<guildwar.WarReward>(this.award,6);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Both list fields print as unlabeled braced entries after the scalars. In the string,
			/// guild entries and award entries can be told apart only by the field names inside
			/// each entry.
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "lordwar_id:" + this.lordwar_id.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					ret += "declare_time:" + this.declare_time.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					ret += "start_time:" + this.start_time.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					ret += "stop_time:" + this.stop_time.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					foreach (guildwar.LordwarGuildBase _v in this.guilds) {
						ret += _v.ToString() + ";";
					}
				}
				if (has_field.has_field(5)) {
					foreach (guildwar.WarReward _v in this.award) {
						ret += _v.ToString() + ";";
					}
				}
				ret += "}";
				return ret;
			}		}		public class LordwarPlayerLog : Sproto.SprotoTypeBase{
			/// <summary>
			/// LordwarPlayerLog records one player's log entry with seven optional fields at
			/// indices 0 to 6 / tags 1 to 7, including a list of fight.CombatUnit and a replay_id
			/// string.
			/// </summary>
			static int max_field_count = 8;
			long _log_id ;
			long _uid ;
			string _name ;
			long _level ;
			long _country ;
			List<fight.CombatUnit> _combat_units ;
			string _replay_id ;
			public LordwarPlayerLog():base(max_field_count){}
			public LordwarPlayerLog(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			public long log_id{
				set{
					has_field.set_field(0,true);
					_log_id = value;
				}
				get{
					return _log_id;
				}
			}
			public bool HasLog_id{
				get{
					return has_field.has_field(0);
				}
			}
			public long uid{
				set{
					has_field.set_field(1,true);
					_uid = value;
				}
				get{
					return _uid;
				}
			}
			public bool HasUid{
				get{
					return has_field.has_field(1);
				}
			}
			public string name{
				set{
					has_field.set_field(2,true);
					_name = value;
				}
				get{
					return _name;
				}
			}
			public bool HasName{
				get{
					return has_field.has_field(2);
				}
			}
			public long level{
				set{
					has_field.set_field(3,true);
					_level = value;
				}
				get{
					return _level;
				}
			}
			public bool HasLevel{
				get{
					return has_field.has_field(3);
				}
			}
			public long country{
				set{
					has_field.set_field(4,true);
					_country = value;
				}
				get{
					return _country;
				}
			}
			public bool HasCountry{
				get{
					return has_field.has_field(4);
				}
			}
			/// <summary>
			/// Holds records of type fight.CombatUnit, which is defined outside this file; index 5
			/// maps to tag 6.
			/// </summary>
			public List<fight.CombatUnit> combat_units{
				set{
					has_field.set_field(5,true);
					_combat_units = value;
				}
				get{
					return _combat_units;
				}
			}
			public bool HasCombat_units{
				get{
					return has_field.has_field(5);
				}
			}
			public string replay_id{
				set{
					has_field.set_field(6,true);
					_replay_id = value;
				}
				get{
					return _replay_id;
				}
			}
			public bool HasReplay_id{
				get{
					return has_field.has_field(6);
				}
			}
			/// <summary>
			/// Strings are read for name (tag 3) and replay_id (tag 7), and a CombatUnit list for
			/// tag 6; all other known tags are integers.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //log_id
							this.log_id = this.deserialize.read_integer();
							break;
						case 2 : //uid
							this.uid = this.deserialize.read_integer();
							break;
						case 3 : //name
							this.name = this.deserialize.read_string();
							break;
						case 4 : //level
							this.level = this.deserialize.read_integer();
							break;
						case 5 : //country
							this.country = this.deserialize.read_integer();
							break;
						case 6 : //combat_units
							this.combat_units = this.deserialize.read_obj_list<fight.CombatUnit>();
							break;
						case 7 : //replay_id
							this.replay_id = this.deserialize.read_string();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// Each write call uses the presence index plus one as its tag, so combat_units at
			/// index 5 is written under tag 6.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.log_id,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_integer(this.uid,2);
				}
				if (this.has_field.has_field(2)) {
					this.serialize.write_string(this.name,3);
				}
				if (this.has_field.has_field(3)) {
					this.serialize.write_integer(this.level,4);
				}
				if (this.has_field.has_field(4)) {
					this.serialize.write_integer(this.country,5);
				}
				if (this.has_field.has_field(5)) {
					this.serialize.write_obj<fight.CombatUnit>(this.combat_units,6);
				}
				if (this.has_field.has_field(6)) {
					this.serialize.write_string(this.replay_id,7);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Combat units print as the CombatUnit type's own ToString output followed by a
			/// semicolon each, with no field label.
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "log_id:" + this.log_id.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					ret += "uid:" + this.uid.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					ret += "name:" + this.name.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					ret += "level:" + this.level.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					ret += "country:" + this.country.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					foreach (fight.CombatUnit _v in this.combat_units) {
						ret += _v.ToString() + ";";
					}
				}
				if (has_field.has_field(6)) {
					ret += "replay_id:" + this.replay_id.ToString() + ";";
				}
				ret += "}";
				return ret;
			}		}		public class LordwarRankGuild : Sproto.SprotoTypeBase{
			/// <summary>
			/// LordwarRankGuild pairs a guildid with a ranked list of LordwarRankPlayer entries, at
			/// indices 0 and 1 / tags 1 and 2.
			/// </summary>
			static int max_field_count = 3;
			long _guildid ;
			List<guildwar.LordwarRankPlayer> _players ;
			public LordwarRankGuild():base(max_field_count){}
			public LordwarRankGuild(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			public long guildid{
				set{
					has_field.set_field(0,true);
					_guildid = value;
				}
				get{
					return _guildid;
				}
			}
			public bool HasGuildid{
				get{
					return has_field.has_field(0);
				}
			}
			/// <summary>
			/// Setting this marks index 1; the list is written under tag 2 as LordwarRankPlayer
			/// objects.
			/// </summary>
			public List<guildwar.LordwarRankPlayer> players{
				set{
					has_field.set_field(1,true);
					_players = value;
				}
				get{
					return _players;
				}
			}
			public bool HasPlayers{
				get{
					return has_field.has_field(1);
				}
			}
			/// <summary>
			/// Tag 2 builds the players list through read_obj_list; each element is decoded by
			/// LordwarRankPlayer's own decode.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //guildid
							this.guildid = this.deserialize.read_integer();
							break;
						case 2 : //players
							this.players = this.deserialize.read_obj_list<guildwar.LordwarRankPlayer>();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// Writes guildid and then the players list, each only if its setter was called.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.guildid,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_obj<guildwar.LordwarRankPlayer>(this.players,2);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Each player prints as its own braced record followed by a semicolon, after the
			/// optional guildid.
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "guildid:" + this.guildid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					foreach (guildwar.LordwarRankPlayer _v in this.players) {
						ret += _v.ToString() + ";";
					}
				}
				ret += "}";
				return ret;
			}		}
		/// <summary>
		/// LordwarRankPlayer holds one ranking row: position, name, score, king_count,
		/// sentry_count, country and user_level, at indices 0 to 6 / tags 1 to 7.
		/// </summary>
		public class LordwarRankPlayer : Sproto.SprotoTypeBase{
			static int max_field_count = 8;
			long _position ;
			string _name ;
			long _score ;
			long _king_count ;
			long _sentry_count ;
			long _country ;
			long _user_level ;
			public LordwarRankPlayer():base(max_field_count){}
			public LordwarRankPlayer(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			public long position{
				set{
					has_field.set_field(0,true);
					_position = value;
				}
				get{
					return _position;
				}
			}
			public bool HasPosition{
				get{
					return has_field.has_field(0);
				}
			}
			/// <summary>
			/// name is the only string field in this record; it is read with read_string and
			/// written with write_string.
			/// </summary>
			public string name{
				set{
					has_field.set_field(1,true);
					_name = value;
				}
				get{
					return _name;
				}
			}
			public bool HasName{
				get{
					return has_field.has_field(1);
				}
			}
			public long score{
				set{
					has_field.set_field(2,true);
					_score = value;
				}
				get{
					return _score;
				}
			}
			public bool HasScore{
				get{
					return has_field.has_field(2);
				}
			}
			public long king_count{
				set{
					has_field.set_field(3,true);
					_king_count = value;
				}
				get{
					return _king_count;
				}
			}
			public bool HasKing_count{
				get{
					return has_field.has_field(3);
				}
			}
			public long sentry_count{
				set{
					has_field.set_field(4,true);
					_sentry_count = value;
				}
				get{
					return _sentry_count;
				}
			}
			public bool HasSentry_count{
				get{
					return has_field.has_field(4);
				}
			}
			public long country{
				set{
					has_field.set_field(5,true);
					_country = value;
				}
				get{
					return _country;
				}
			}
			public bool HasCountry{
				get{
					return has_field.has_field(5);
				}
			}
			public long user_level{
				set{
					has_field.set_field(6,true);
					_user_level = value;
				}
				get{
					return _user_level;
				}
			}
			public bool HasUser_level{
				get{
					return has_field.has_field(6);
				}
			}
			/// <summary>
			/// Tag 2 is read as a string and tags 1 and 3 to 7 as integers; extra tags from a newer
			/// sender are skipped rather than rejected.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //position
							this.position = this.deserialize.read_integer();
							break;
						case 2 : //name
							this.name = this.deserialize.read_string();
							break;
						case 3 : //score
							this.score = this.deserialize.read_integer();
							break;
						case 4 : //king_count
							this.king_count = this.deserialize.read_integer();
							break;
						case 5 : //sentry_count
							this.sentry_count = this.deserialize.read_integer();
							break;
						case 6 : //country
							this.country = this.deserialize.read_integer();
							break;
						case 7 : //user_level
							this.user_level = this.deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// Writes fields in tag order 1 to 7. For example, user_level at index 6 goes out as
			/// tag 7.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.position,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_string(this.name,2);
				}
				if (this.has_field.has_field(2)) {
					this.serialize.write_integer(this.score,3);
				}
				if (this.has_field.has_field(3)) {
					this.serialize.write_integer(this.king_count,4);
				}
				if (this.has_field.has_field(4)) {
					this.serialize.write_integer(this.sentry_count,5);
				}
				if (this.has_field.has_field(5)) {
					this.serialize.write_integer(this.country,6);
				}
				if (this.has_field.has_field(6)) {
					this.serialize.write_integer(this.user_level,7);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Example: a row with position 1 and score 90 set prints as "{position:1;score:90;}".
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "position:" + this.position.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					ret += "name:" + this.name.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					ret += "score:" + this.score.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					ret += "king_count:" + this.king_count.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					ret += "sentry_count:" + this.sentry_count.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					ret += "country:" + this.country.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					ret += "user_level:" + this.user_level.ToString() + ";";
				}
				ret += "}";
				return ret;
			}		}
		/// <summary>
		/// LordwarScore pairs guildid with score at indices 0 and 1 / tags 1 and 2.
		/// </summary>
		public class LordwarScore : Sproto.SprotoTypeBase{
			static int max_field_count = 3;
			long _guildid ;
			long _score ;
			public LordwarScore():base(max_field_count){}
			public LordwarScore(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			public long guildid{
				set{
					has_field.set_field(0,true);
					_guildid = value;
				}
				get{
					return _guildid;
				}
			}
			public bool HasGuildid{
				get{
					return has_field.has_field(0);
				}
			}
			public long score{
				set{
					has_field.set_field(1,true);
					_score = value;
				}
				get{
					return _score;
				}
			}
			public bool HasScore{
				get{
					return has_field.has_field(1);
				}
			}
			/// <summary>
			/// Both known tags are integers; everything else is skipped.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //guildid
							this.guildid = this.deserialize.read_integer();
							break;
						case 2 : //score
							this.score = this.deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// Writes only the fields that have been assigned, so an instance with just score set
			/// produces a single tag-2 field.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.guildid,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_integer(this.score,2);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Prints "{}" when neither field is set, otherwise the present fields in tag order.
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "guildid:" + this.guildid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					ret += "score:" + this.score.ToString() + ";";
				}
				ret += "}";
				return ret;
			}		}		public class NextWarInfo : Sproto.SprotoTypeBase{
			/// <summary>
			/// NextWarInfo holds war_type_id and start_time at indices 0 and 1 / tags 1 and 2.
			/// </summary>
			static int max_field_count = 3;
			long _war_type_id ;
			long _start_time ;
			public NextWarInfo():base(max_field_count){}
			public NextWarInfo(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			public long war_type_id{
				set{
					has_field.set_field(0,true);
					_war_type_id = value;
				}
				get{
					return _war_type_id;
				}
			}
			public bool HasWar_type_id{
				get{
					return has_field.has_field(0);
				}
			}
			public long start_time{
				set{
					has_field.set_field(1,true);
					_start_time = value;
				}
				get{
					return _start_time;
				}
			}
			public bool HasStart_time{
				get{
					return has_field.has_field(1);
				}
			}
			/// <summary>
			/// Tags 1 and 2 are integers; any other tag is skipped.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //war_type_id
							this.war_type_id = this.deserialize.read_integer();
							break;
						case 2 : //start_time
							this.start_time = this.deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// Omits unset fields, so a receiver sees HasStart_time as false unless start_time was
			/// assigned here.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.war_type_id,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_integer(this.start_time,2);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Prints present fields in tag order.
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "war_type_id:" + this.war_type_id.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					ret += "start_time:" + this.start_time.ToString() + ";";
				}
				ret += "}";
				return ret;
			}		}		public class WarInfo : Sproto.SprotoTypeBase{
			/// <summary>
			/// WarInfo holds six optional integers (war_type_id, start_time, end_time, vaild_time,
			/// declare_time, is_repeat) at indices 0 to 5 / tags 1 to 6.
			/// </summary>
			static int max_field_count = 7;
			long _war_type_id ;
			long _start_time ;
			long _end_time ;
			long _vaild_time ;
			long _declare_time ;
			long _is_repeat ;
			public WarInfo():base(max_field_count){}
			public WarInfo(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			public long war_type_id{
				set{
					has_field.set_field(0,true);
					_war_type_id = value;
				}
				get{
					return _war_type_id;
				}
			}
			public bool HasWar_type_id{
				get{
					return has_field.has_field(0);
				}
			}
			public long start_time{
				set{
					has_field.set_field(1,true);
					_start_time = value;
				}
				get{
					return _start_time;
				}
			}
			public bool HasStart_time{
				get{
					return has_field.has_field(1);
				}
			}
			public long end_time{
				set{
					has_field.set_field(2,true);
					_end_time = value;
				}
				get{
					return _end_time;
				}
			}
			public bool HasEnd_time{
				get{
					return has_field.has_field(2);
				}
			}
			public long vaild_time{
				set{
					has_field.set_field(3,true);
					_vaild_time = value;
				}
				get{
					return _vaild_time;
				}
			}
			public bool HasVaild_time{
				get{
					return has_field.has_field(3);
				}
			}
			public long declare_time{
				set{
					has_field.set_field(4,true);
					_declare_time = value;
				}
				get{
					return _declare_time;
				}
			}
			public bool HasDeclare_time{
				get{
					return has_field.has_field(4);
				}
			}
			/// <summary>
			/// is_repeat is carried as a long like every other field here; no value range is
			/// enforced by this record.
			/// </summary>
			public long is_repeat{
				set{
					has_field.set_field(5,true);
					_is_repeat = value;
				}
				get{
					return _is_repeat;
				}
			}
			public bool HasIs_repeat{
				get{
					return has_field.has_field(5);
				}
			}
			/// <summary>
			/// All six known tags are read with read_integer; unknown tags are skipped.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //war_type_id
							this.war_type_id = this.deserialize.read_integer();
							break;
						case 2 : //start_time
							this.start_time = this.deserialize.read_integer();
							break;
						case 3 : //end_time
							this.end_time = this.deserialize.read_integer();
							break;
						case 4 : //vaild_time
							this.vaild_time = this.deserialize.read_integer();
							break;
						case 5 : //declare_time
							this.declare_time = this.deserialize.read_integer();
							break;
						case 6 : //is_repeat
							this.is_repeat = this.deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// Writes tags 1 to 6 in order, each only when its presence bit is set.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.war_type_id,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_integer(this.start_time,2);
				}
				if (this.has_field.has_field(2)) {
					this.serialize.write_integer(this.end_time,3);
				}
				if (this.has_field.has_field(3)) {
					this.serialize.write_integer(this.vaild_time,4);
				}
				if (this.has_field.has_field(4)) {
					this.serialize.write_integer(this.declare_time,5);
				}
				if (this.has_field.has_field(5)) {
					this.serialize.write_integer(this.is_repeat,6);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Lists present fields under their property names, for example
			/// "{war_type_id:2;is_repeat:1;}".
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "war_type_id:" + this.war_type_id.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					ret += "start_time:" + this.start_time.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					ret += "end_time:" + this.end_time.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					ret += "vaild_time:" + this.vaild_time.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					ret += "declare_time:" + this.declare_time.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					ret += "is_repeat:" + this.is_repeat.ToString() + ";";
				}
				ret += "}";
				return ret;
			}		}		public class WarReward : Sproto.SprotoTypeBase{
			/// <summary>
			/// WarReward pairs a rank with a list of common.GiftReward entries at indices 0 and 1 /
			/// tags 1 and 2; LordwarInfo.award is a list of these.
			/// </summary>
			static int max_field_count = 3;
			long _rank ;
			List<common.GiftReward> _gifts ;
			public WarReward():base(max_field_count){}
			public WarReward(byte[] buffer):base(max_field_count, buffer){
				decode ();
			}
			public long rank{
				set{
					has_field.set_field(0,true);
					_rank = value;
				}
				get{
					return _rank;
				}
			}
			public bool HasRank{
				get{
					return has_field.has_field(0);
				}
			}
			/// <summary>
			/// Holds records of type common.GiftReward; the setter marks index 1 and stores the
			/// list reference.
			/// </summary>
			public List<common.GiftReward> gifts{
				set{
					has_field.set_field(1,true);
					_gifts = value;
				}
				get{
					return _gifts;
				}
			}
			public bool HasGifts{
				get{
					return has_field.has_field(1);
				}
			}
			/// <summary>
			/// Tag 2 builds the gifts list through read_obj_list&lt;common.GiftReward&gt;; tag 1 is
			/// the integer rank.
			/// </summary>
			protected override void decode ()
			{
				int tagnumber;
				while ((tagnumber = deserialize.read_tag()) != -1) {
					switch(tagnumber){
						case 1 : //rank
							this.rank = this.deserialize.read_integer();
							break;
						case 2 : //gifts
							this.gifts = this.deserialize.read_obj_list<common.GiftReward>();
							break;
						default:
							deserialize.read_unknow_data ();
							break;
					}
				}
			}
			/// <summary>
			/// The gifts list is written under tag 2 with write_obj, matching the reader used in
			/// decode.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0)) {
					this.serialize.write_integer(this.rank,1);
				}
				if (this.has_field.has_field(1)) {
					this.serialize.write_obj<common.GiftReward>(this.gifts,2);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Gift entries print as the GiftReward type's own ToString output, each followed by a
			/// semicolon, after the optional rank.
			/// </summary>
			public override string ToString ()
			{
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "rank:" + this.rank.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					foreach (common.GiftReward _v in this.gifts) {
						ret += _v.ToString() + ";";
					}
				}
				ret += "}";
				return ret;
			}		}	}
}
