/*
 * Converts guild-related records between objects and the Sproto tagged byte encoding, with all
 * record types nested inside one outer type. Each record holds its values in private fields plus a
 * has_field bit set inherited from Sproto.SprotoTypeBase. Every property setter marks its bit, and
 * encode, ToString and the Has properties all read those bits, so only fields that were assigned
 * are written or printed. Building from a byte array runs the base constructor first and then
 * decode, which reads tags until read_tag returns -1, routes each known tag to the matching setter
 * and skips the rest. Guild carries GuildProfile, GuildMember and GuildTech values and passes them
 * to write_obj, read_obj and read_obj_list.
 */
using System.Collections.Generic;

namespace SprotoType {
	/// <summary>
	/// Outer record with no properties of its own. It holds the nested record types, and its own
	/// decode, encode and ToString work on an empty set of fields.
	/// </summary>
	public class guild:Sproto.SprotoTypeBase {
		/// <summary>
		/// Zero is passed to the outer base constructor. Each nested class declares its own private
		/// static max_field_count, which hides this one inside that class's body, so changing this
		/// value affects only the outer type.
		/// </summary>
		private static int max_field_count = 0;
		/// <summary>
		/// Record of six optional values. Bit indexes 0 to 5 in has_field line up with wire tags 1
		/// to 6, always one apart: uid is bit 0 and tag 1, and country is bit 5 and tag 6.
		/// </summary>
		public class Candidate:Sproto.SprotoTypeBase {
			private long _uid;
			private string _name;
			private long _level;
			private long _medal;
			private long _timestamp;
			private long _country;
			/// <summary>
			/// Passed to both base constructors below. It is static, so every Candidate instance
			/// shares the same value.
			/// </summary>
			private static int max_field_count = 7;
			/// <summary>
			/// Creates an empty record. No bit is set yet, so encode writes no fields and ToString
			/// returns "{}" until a property is assigned.
			/// </summary>
			public Candidate() : base(max_field_count) {}
			/// <summary>
			/// The base constructor runs before this body, so decode reads from the buffer the base
			/// was given. Any field whose tag is absent from the buffer keeps its default value and
			/// reports false from its Has property.
			/// </summary>
			public Candidate(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			public long uid {
				// Setting any value, including 0, marks bit 0 as present. That bit, not the value,
				// decides whether uid is encoded, and nothing in this property ever clears it
				// again.
				set {
					has_field.set_field(0, true);
					_uid = value;
				}
				get {
					return _uid;
				}
			}
			/// <summary>
			/// Reports bit 0 only. A Candidate decoded from bytes without tag 1 returns false here,
			/// while uid still reads 0.
			/// </summary>
			public bool HasUid { get { return has_field.has_field(0);} }
			public string name {
				set {
					// A null name still sets bit 1. ToString then prints "name:;", because
					// concatenating a null string adds nothing.
					has_field.set_field(1, true);
					_name = value;
				}
				get {
					return _name;
				}
			}
			public bool HasName { get { return has_field.has_field(1);} }
			public long level {
				set {
					has_field.set_field(2, true);
					_level = value;
				}
				get {
					return _level;
				}
			}
			public bool HasLevel { get { return has_field.has_field(2);} }
			public long medal {
				set {
					has_field.set_field(3, true);
					_medal = value;
				}
				get {
					return _medal;
				}
			}
			public bool HasMedal { get { return has_field.has_field(3);} }
			public long timestamp {
				set {
					has_field.set_field(4, true);
					_timestamp = value;
				}
				get {
					return _timestamp;
				}
			}
			public bool HasTimestamp { get { return has_field.has_field(4);} }
			public long country {
				set {
					has_field.set_field(5, true);
					_country = value;
				}
				get {
					return _country;
				}
			}
			public bool HasCountry { get { return has_field.has_field(5);} }
			/// <summary>
			/// Reads tag after tag until read_tag returns -1. The switch does not depend on the
			/// order of tags, and a tag seen twice keeps the later value, because each case simply
			/// calls the setter again.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
					// Tag 1 feeds uid and, through the setter, also sets bit 0. Each case must
					// call the same reader kind, read_integer or read_string, that encode uses for
					// that tag, or the stream falls out of step.
					case 1 :
						uid = deserialize.read_integer();
						break;
					case 2 :
						name = deserialize.read_string();
						break;
					case 3 :
						level = deserialize.read_integer();
						break;
					case 4 :
						medal = deserialize.read_integer();
						break;
					case 5 :
						timestamp = deserialize.read_integer();
						break;
					case 6 :
						country = deserialize.read_integer();
						break;
					// Tags with no case are consumed by read_unknow_data so that the next read_tag
					// starts at the following field. A buffer that carries extra fields therefore
					// still yields the known ones.
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}
			/// <summary>
			/// open must come before any write and close must come last. The int returned is
			/// whatever close reports for the stream.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream) {
				serialize.open(stream);
				// Each field is written only when its bit is set, in ascending tag order. For
				// example, a Candidate with only uid=7 and level=3 writes tag 1 and tag 3, and
				// nothing for tags 2, 4, 5 or 6.
				if (has_field.has_field(0)) {
					serialize.write_integer(uid,1);
				}
				if (has_field.has_field(1)) {
					serialize.write_string(name,2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(level,3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(medal,4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(timestamp,5);
				}
				if (has_field.has_field(5)) {
					serialize.write_integer(country,6);
				}
				return serialize.close();
			}
			/// <summary>
			/// Builds a debug string of the present fields in bit order, each as name:value;. For
			/// example, uid=7 with name="x" gives "{uid:7;name:x;}", and a fresh record gives "{}".
			/// </summary>
			public override string ToString() {
				string retstr = "{";
				if (has_field.has_field(0)) {
					retstr += "uid:" + uid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					retstr += "name:" + name + ";";
				}
				if (has_field.has_field(2)) {
					retstr += "level:" + level.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					retstr += "medal:" + medal.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					retstr += "timestamp:" + timestamp.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					retstr += "country:" + country.ToString() + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Record of five integer values. They sit on bits 0 to 4 against tags 1 to 5, in the same
		/// one-apart layout as Candidate.
		/// </summary>
		public class ChallengeRank:Sproto.SprotoTypeBase {
			private long _uid;
			private long _score;
			private long _attack_rate;
			private long _defense_rate;
			private long _war_count;
			private static int max_field_count = 6;
			public ChallengeRank() : base(max_field_count) {}
			/// <summary>
			/// Decoding fills only the five properties below. Any tag above 5 falls to the default
			/// case and is skipped.
			/// </summary>
			public ChallengeRank(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			public long uid {
				set {
					has_field.set_field(0, true);
					_uid = value;
				}
				get {
					return _uid;
				}
			}
			public bool HasUid { get { return has_field.has_field(0);} }
			public long score {
				set {
					has_field.set_field(1, true);
					_score = value;
				}
				get {
					return _score;
				}
			}
			public bool HasScore { get { return has_field.has_field(1);} }
			/// <summary>
			/// attack_rate and defense_rate are plain long values. Nothing in this record bounds or
			/// scales them; decode stores whatever read_integer returns.
			/// </summary>
			public long attack_rate {
				set {
					has_field.set_field(2, true);
					_attack_rate = value;
				}
				get {
					return _attack_rate;
				}
			}
			public bool HasAttack_rate { get { return has_field.has_field(2);} }
			public long defense_rate {
				set {
					has_field.set_field(3, true);
					_defense_rate = value;
				}
				get {
					return _defense_rate;
				}
			}
			public bool HasDefense_rate { get { return has_field.has_field(3);} }
			public long war_count {
				set {
					has_field.set_field(4, true);
					_war_count = value;
				}
				get {
					return _war_count;
				}
			}
			public bool HasWar_count { get { return has_field.has_field(4);} }
			/// <summary>
			/// Same loop as the other records: each tag from 1 to 5 goes to its setter, so the
			/// matching Has property becomes true only for tags actually present in the buffer.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
					case 1 :
						uid = deserialize.read_integer();
						break;
					case 2 :
						score = deserialize.read_integer();
						break;
					case 3 :
						attack_rate = deserialize.read_integer();
						break;
					case 4 :
						defense_rate = deserialize.read_integer();
						break;
					case 5 :
						war_count = deserialize.read_integer();
						break;
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}
			/// <summary>
			/// With score=120 and war_count=4 set, only tags 2 and 5 are written. Tags 1, 3 and 4
			/// are left out entirely rather than written as zero.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream) {
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(uid,1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(score,2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(attack_rate,3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(defense_rate,4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(war_count,5);
				}
				return serialize.close();
			}
			/// <summary>
			/// For that same record this returns "{score:120;war_count:4;}". Fields whose bits are
			/// clear are omitted rather than shown as 0.
			/// </summary>
			public override string ToString() {
				string retstr = "{";
				if (has_field.has_field(0)) {
					retstr += "uid:" + uid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					retstr += "score:" + score.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					retstr += "attack_rate:" + attack_rate.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					retstr += "defense_rate:" + defense_rate.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					retstr += "war_count:" + war_count.ToString() + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Smallest record in this group: uid is on bit 0 and tag 1, and count is on bit 1 and tag
		/// 2.
		/// </summary>
		public class DonateRank:Sproto.SprotoTypeBase {
			private long _uid;
			private long _count;
			private static int max_field_count = 3;
			public DonateRank() : base(max_field_count) {}
			public DonateRank(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			public long uid {
				set {
					has_field.set_field(0, true);
					_uid = value;
				}
				get {
					return _uid;
				}
			}
			public bool HasUid { get { return has_field.has_field(0);} }
			/// <summary>
			/// count is a long. decode assigns whatever read_integer returns, with no range check.
			/// </summary>
			public long count {
				set {
					has_field.set_field(1, true);
					_count = value;
				}
				get {
					return _count;
				}
			}
			public bool HasCount { get { return has_field.has_field(1);} }
			/// <summary>
			/// Only tags 1 and 2 have cases; everything else is skipped, so a buffer written by a
			/// record with more fields still yields uid and count.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
					case 1 :
						uid = deserialize.read_integer();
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
			/// Example: uid=3 and count=10 writes tag 1 and then tag 2. Leaving count unset writes
			/// only tag 1, and a record decoded from that buffer reports HasCount false.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream) {
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(uid,1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(count,2);
				}
				return serialize.close();
			}
			/// <summary>
			/// Returns "{uid:3;count:10;}" for the example above, or "{uid:3;}" when count was
			/// never set.
			/// </summary>
			public override string ToString() {
				string retstr = "{";
				if (has_field.has_field(0)) {
					retstr += "uid:" + uid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					retstr += "count:" + count.ToString() + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Composite record made of an id, one nested GuildProfile and two lists of GuildMember and
		/// GuildTech entries. They sit on bits 0 to 3 and tags 1 to 4.
		/// </summary>
		public class Guild:Sproto.SprotoTypeBase {
			private long _guildid;
			private GuildProfile _profile;
			/// <summary>
			/// The setters store the list references as given, with no copy made here. Later Add or
			/// Remove calls on the caller's list therefore change what encode writes.
			/// </summary>
			private List<GuildMember> _members;
			private List<GuildTech> _techs;
			private static int max_field_count = 5;
			public Guild() : base(max_field_count) {}
			public Guild(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			public long guildid {
				set {
					has_field.set_field(0, true);
					_guildid = value;
				}
				get {
					return _guildid;
				}
			}
			public bool HasGuildid { get { return has_field.has_field(0);} }
			public GuildProfile profile {
				set {
					has_field.set_field(1, true);
					_profile = value;
				}
				get {
					return _profile;
				}
			}
			public bool HasProfile { get { return has_field.has_field(1);} }
			/// <summary>
			/// Assigning members marks bit 2 whatever the list holds, including an empty list or
			/// null.
			/// </summary>
			public List<GuildMember> members {
				set {
					has_field.set_field(2, true);
					_members = value;
				}
				get {
					return _members;
				}
			}
			public bool HasMembers { get { return has_field.has_field(2);} }
			public List<GuildTech> techs {
				set {
					has_field.set_field(3, true);
					_techs = value;
				}
				get {
					return _techs;
				}
			}
			public bool HasTechs { get { return has_field.has_field(3);} }
			/// <summary>
			/// Tags 2 to 4 carry nested data. read_obj returns one GuildProfile, and read_obj_list
			/// returns lists whose element type is named by the type argument.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
					case 1 :
						guildid = deserialize.read_integer();
						break;
					case 2 :
						// profile is replaced, not merged. If tag 2 appears twice, only the last
						// profile read is kept.
						profile = deserialize.read_obj<GuildProfile>();
						break;
					case 3 :
						members = deserialize.read_obj_list<GuildMember>();
						break;
					case 4 :
						techs = deserialize.read_obj_list<GuildTech>();
						break;
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}
			/// <summary>
			/// Nested values go through write_obj using the same tag numbers that decode expects:
			/// profile on 2, members on 3 and techs on 4. Changing one side without the other
			/// breaks the round trip.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream) {
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(guildid,1);
				}
				if (has_field.has_field(1)) {
					serialize.write_obj(profile,2);
				}
				if (has_field.has_field(2)) {
					// The generic argument selects the list form, so members and techs reach the
					// stream as lists under tags 3 and 4.
					serialize.write_obj<GuildMember>(members,3);
				}
				if (has_field.has_field(3)) {
					serialize.write_obj<GuildTech>(techs,4);
				}
				return serialize.close();
			}
			/// <summary>
			/// profile is printed through its own ToString, which places a nested brace pair inside
			/// this one, for example "{guildid:1;profile:{name:x;};}".
			/// </summary>
			public override string ToString() {
				string retstr = "{";
				if (has_field.has_field(0)) {
					retstr += "guildid:" + guildid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					retstr += "profile:" + profile.ToString() + ";";
				}
				// List entries are appended without a field label, each followed by ";". With
				// guildid=1 and two members the result looks like
				// "{guildid:1;{uid:1;};{uid:2;};}", and members cannot be told from techs by
				// label.
				if (has_field.has_field(2)) {
					foreach(GuildMember item in members) {
						retstr += item.ToString() + ";";
					}
				}
				if (has_field.has_field(3)) {
					foreach(GuildTech item in techs) {
						retstr += item.ToString() + ";";
					}
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Summary record with sixteen properties on bits 0 to 15. The tags are not contiguous:
		/// bits 0 to 5 use tags 1 to 6, then bits 6 to 15 use tags 9 to 18, so tags 7 and 8 have no
		/// property here.
		/// </summary>
		public class GuildGeneral:Sproto.SprotoTypeBase {
			private long _guildid;
			private string _name;
			private long _ivite_type;
			private string _desc;
			private long _medal_min;
			private string _banner;
			private long _level;
			private long _exp;
			private long _win_count;
			private long _member_cap;
			private long _member_total;
			private long _medal_total;
			private long _rank;
			private string _king_name;
			private long _country;
			private long _league_win;
			/// <summary>
			/// Passed to both base constructors. It is static, so every GuildGeneral instance
			/// shares it.
			/// </summary>
			private static int max_field_count = 18;
			public GuildGeneral() : base(max_field_count) {}
			public GuildGeneral(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			public long guildid {
				set {
					has_field.set_field(0, true);
					_guildid = value;
				}
				get {
					return _guildid;
				}
			}
			public bool HasGuildid { get { return has_field.has_field(0);} }
			public string name {
				set {
					has_field.set_field(1, true);
					_name = value;
				}
				get {
					return _name;
				}
			}
			public bool HasName { get { return has_field.has_field(1);} }
			/// <summary>
			/// ivite_type is an integer code stored as received. Its values are not checked in this
			/// record.
			/// </summary>
			public long ivite_type {
				set {
					has_field.set_field(2, true);
					_ivite_type = value;
				}
				get {
					return _ivite_type;
				}
			}
			public bool HasIvite_type { get { return has_field.has_field(2);} }
			public string desc {
				set {
					has_field.set_field(3, true);
					_desc = value;
				}
				get {
					return _desc;
				}
			}
			public bool HasDesc { get { return has_field.has_field(3);} }
			public long medal_min {
				set {
					has_field.set_field(4, true);
					_medal_min = value;
				}
				get {
					return _medal_min;
				}
			}
			public bool HasMedal_min { get { return has_field.has_field(4);} }
			public string banner {
				set {
					has_field.set_field(5, true);
					_banner = value;
				}
				get {
					return _banner;
				}
			}
			public bool HasBanner { get { return has_field.has_field(5);} }
			/// <summary>
			/// level is bit 6 but tag 9, and from here on every bit index and its tag differ by
			/// three. Adding or moving a property means updating the setter, the Has property, the
			/// decode case, the encode call and ToString together.
			/// </summary>
			public long level {
				set {
					has_field.set_field(6, true);
					_level = value;
				}
				get {
					return _level;
				}
			}
			public bool HasLevel { get { return has_field.has_field(6);} }
			public long exp {
				set {
					has_field.set_field(7, true);
					_exp = value;
				}
				get {
					return _exp;
				}
			}
			public bool HasExp { get { return has_field.has_field(7);} }
			public long win_count {
				set {
					has_field.set_field(8, true);
					_win_count = value;
				}
				get {
					return _win_count;
				}
			}
			public bool HasWin_count { get { return has_field.has_field(8);} }
			public long member_cap {
				set {
					has_field.set_field(9, true);
					_member_cap = value;
				}
				get {
					return _member_cap;
				}
			}
			public bool HasMember_cap { get { return has_field.has_field(9);} }
			public long member_total {
				set {
					has_field.set_field(10, true);
					_member_total = value;
				}
				get {
					return _member_total;
				}
			}
			public bool HasMember_total { get { return has_field.has_field(10);} }
			public long medal_total {
				set {
					has_field.set_field(11, true);
					_medal_total = value;
				}
				get {
					return _medal_total;
				}
			}
			public bool HasMedal_total { get { return has_field.has_field(11);} }
			public long rank {
				set {
					has_field.set_field(12, true);
					_rank = value;
				}
				get {
					return _rank;
				}
			}
			public bool HasRank { get { return has_field.has_field(12);} }
			public string king_name {
				set {
					has_field.set_field(13, true);
					_king_name = value;
				}
				get {
					return _king_name;
				}
			}
			public bool HasKing_name { get { return has_field.has_field(13);} }
			public long country {
				set {
					has_field.set_field(14, true);
					_country = value;
				}
				get {
					return _country;
				}
			}
			public bool HasCountry { get { return has_field.has_field(14);} }
			public long league_win {
				set {
					has_field.set_field(15, true);
					_league_win = value;
				}
				get {
					return _league_win;
				}
			}
			public bool HasLeague_win { get { return has_field.has_field(15);} }
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
					case 1 :
						guildid = deserialize.read_integer();
						break;
					case 2 :
						name = deserialize.read_string();
						break;
					case 3 :
						ivite_type = deserialize.read_integer();
						break;
					case 4 :
						desc = deserialize.read_string();
						break;
					case 5 :
						medal_min = deserialize.read_integer();
						break;
					case 6 :
						banner = deserialize.read_string();
						break;
					// There are no cases for tags 7 and 8. A buffer carrying them reaches the
					// default branch, and those values are skipped and dropped on decode.
					case 9 :
						level = deserialize.read_integer();
						break;
					case 10 :
						exp = deserialize.read_integer();
						break;
					case 11 :
						win_count = deserialize.read_integer();
						break;
					case 12 :
						member_cap = deserialize.read_integer();
						break;
					case 13 :
						member_total = deserialize.read_integer();
						break;
					case 14 :
						medal_total = deserialize.read_integer();
						break;
					case 15 :
						rank = deserialize.read_integer();
						break;
					case 16 :
						king_name = deserialize.read_string();
						break;
					case 17 :
						country = deserialize.read_integer();
						break;
					case 18 :
						league_win = deserialize.read_integer();
						break;
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}
			public override int encode(Sproto.SprotoStream stream) {
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(guildid,1);
				}
				if (has_field.has_field(1)) {
					serialize.write_string(name,2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(ivite_type,3);
				}
				if (has_field.has_field(3)) {
					serialize.write_string(desc,4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(medal_min,5);
				}
				if (has_field.has_field(5)) {
					serialize.write_string(banner,6);
				}
				// level is written under tag 9 from bit 6. For example, a record with only level=5
				// set emits a single field tagged 9.
				if (has_field.has_field(6)) {
					serialize.write_integer(level,9);
				}
				if (has_field.has_field(7)) {
					serialize.write_integer(exp,10);
				}
				if (has_field.has_field(8)) {
					serialize.write_integer(win_count,11);
				}
				if (has_field.has_field(9)) {
					serialize.write_integer(member_cap,12);
				}
				if (has_field.has_field(10)) {
					serialize.write_integer(member_total,13);
				}
				if (has_field.has_field(11)) {
					serialize.write_integer(medal_total,14);
				}
				if (has_field.has_field(12)) {
					serialize.write_integer(rank,15);
				}
				if (has_field.has_field(13)) {
					serialize.write_string(king_name,16);
				}
				if (has_field.has_field(14)) {
					serialize.write_integer(country,17);
				}
				if (has_field.has_field(15)) {
					serialize.write_integer(league_win,18);
				}
				return serialize.close();
			}
			/// <summary>
			/// Output follows bit order, not tag order, though the two agree in sequence here, so
			/// level appears right after banner even though their tags jump from 6 to 9.
			/// </summary>
			public override string ToString() {
				string retstr = "{";
				if (has_field.has_field(0)) {
					retstr += "guildid:" + guildid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					retstr += "name:" + name + ";";
				}
				if (has_field.has_field(2)) {
					retstr += "ivite_type:" + ivite_type.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					retstr += "desc:" + desc + ";";
				}
				if (has_field.has_field(4)) {
					retstr += "medal_min:" + medal_min.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					retstr += "banner:" + banner + ";";
				}
				if (has_field.has_field(6)) {
					retstr += "level:" + level.ToString() + ";";
				}
				if (has_field.has_field(7)) {
					retstr += "exp:" + exp.ToString() + ";";
				}
				if (has_field.has_field(8)) {
					retstr += "win_count:" + win_count.ToString() + ";";
				}
				if (has_field.has_field(9)) {
					retstr += "member_cap:" + member_cap.ToString() + ";";
				}
				if (has_field.has_field(10)) {
					retstr += "member_total:" + member_total.ToString() + ";";
				}
				if (has_field.has_field(11)) {
					retstr += "medal_total:" + medal_total.ToString() + ";";
				}
				if (has_field.has_field(12)) {
					retstr += "rank:" + rank.ToString() + ";";
				}
				if (has_field.has_field(13)) {
					retstr += "king_name:" + king_name + ";";
				}
				if (has_field.has_field(14)) {
					retstr += "country:" + country.ToString() + ";";
				}
				if (has_field.has_field(15)) {
					retstr += "league_win:" + league_win.ToString() + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Eleven properties on bits 0 to 10 with contiguous tags 1 to 11. It shares property names
		/// with GuildGeneral, but the tags differ: banner is tag 3 here and tag 6 there, so a
		/// buffer of one type cannot be read as the other.
		/// </summary>
		public class GuildLeagueGeneral:Sproto.SprotoTypeBase {
			private long _guildid;
			private string _name;
			private string _banner;
			private long _score;
			private long _medal_total;
			private string _desc;
			private long _country;
			private long _level;
			private long _league_win;
			private long _rank;
			private long _lordwar_count;
			private static int max_field_count = 12;
			public GuildLeagueGeneral() : base(max_field_count) {}
			public GuildLeagueGeneral(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			public long guildid {
				set {
					has_field.set_field(0, true);
					_guildid = value;
				}
				get {
					return _guildid;
				}
			}
			public bool HasGuildid { get { return has_field.has_field(0);} }
			public string name {
				set {
					has_field.set_field(1, true);
					_name = value;
				}
				get {
					return _name;
				}
			}
			public bool HasName { get { return has_field.has_field(1);} }
			public string banner {
				set {
					has_field.set_field(2, true);
					_banner = value;
				}
				get {
					return _banner;
				}
			}
			public bool HasBanner { get { return has_field.has_field(2);} }
			/// <summary>
			/// score is a plain long with no bounds applied here. It is tag 4 on the wire.
			/// </summary>
			public long score {
				set {
					has_field.set_field(3, true);
					_score = value;
				}
				get {
					return _score;
				}
			}
			public bool HasScore { get { return has_field.has_field(3);} }
			public long medal_total {
				set {
					has_field.set_field(4, true);
					_medal_total = value;
				}
				get {
					return _medal_total;
				}
			}
			public bool HasMedal_total { get { return has_field.has_field(4);} }
			public string desc {
				set {
					has_field.set_field(5, true);
					_desc = value;
				}
				get {
					return _desc;
				}
			}
			public bool HasDesc { get { return has_field.has_field(5);} }
			public long country {
				set {
					has_field.set_field(6, true);
					_country = value;
				}
				get {
					return _country;
				}
			}
			public bool HasCountry { get { return has_field.has_field(6);} }
			public long level {
				set {
					has_field.set_field(7, true);
					_level = value;
				}
				get {
					return _level;
				}
			}
			public bool HasLevel { get { return has_field.has_field(7);} }
			public long league_win {
				set {
					has_field.set_field(8, true);
					_league_win = value;
				}
				get {
					return _league_win;
				}
			}
			public bool HasLeague_win { get { return has_field.has_field(8);} }
			public long rank {
				set {
					has_field.set_field(9, true);
					_rank = value;
				}
				get {
					return _rank;
				}
			}
			public bool HasRank { get { return has_field.has_field(9);} }
			public long lordwar_count {
				set {
					has_field.set_field(10, true);
					_lordwar_count = value;
				}
				get {
					return _lordwar_count;
				}
			}
			public bool HasLordwar_count { get { return has_field.has_field(10);} }
			/// <summary>
			/// Each case maps tag n to bit n-1 through its setter. For example, tag 11 fills
			/// lordwar_count and sets bit 10.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
					case 1 :
						guildid = deserialize.read_integer();
						break;
					case 2 :
						name = deserialize.read_string();
						break;
					case 3 :
						banner = deserialize.read_string();
						break;
					case 4 :
						score = deserialize.read_integer();
						break;
					case 5 :
						medal_total = deserialize.read_integer();
						break;
					case 6 :
						desc = deserialize.read_string();
						break;
					case 7 :
						country = deserialize.read_integer();
						break;
					case 8 :
						level = deserialize.read_integer();
						break;
					case 9 :
						league_win = deserialize.read_integer();
						break;
					case 10 :
						rank = deserialize.read_integer();
						break;
					case 11 :
						lordwar_count = deserialize.read_integer();
						break;
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}
			/// <summary>
			/// Writes only the flagged fields, in tag order 1 to 11. A record with just guildid and
			/// rank set writes tags 1 and 10.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream) {
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(guildid,1);
				}
				if (has_field.has_field(1)) {
					serialize.write_string(name,2);
				}
				if (has_field.has_field(2)) {
					serialize.write_string(banner,3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(score,4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(medal_total,5);
				}
				if (has_field.has_field(5)) {
					serialize.write_string(desc,6);
				}
				if (has_field.has_field(6)) {
					serialize.write_integer(country,7);
				}
				if (has_field.has_field(7)) {
					serialize.write_integer(level,8);
				}
				if (has_field.has_field(8)) {
					serialize.write_integer(league_win,9);
				}
				if (has_field.has_field(9)) {
					serialize.write_integer(rank,10);
				}
				if (has_field.has_field(10)) {
					serialize.write_integer(lordwar_count,11);
				}
				return serialize.close();
			}
			/// <summary>
			/// Strings such as name, banner and desc are inserted as they are, with no quoting. A
			/// value containing ";" or "}" therefore makes the output ambiguous to read back by
			/// eye.
			/// </summary>
			public override string ToString() {
				string retstr = "{";
				if (has_field.has_field(0)) {
					retstr += "guildid:" + guildid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					retstr += "name:" + name + ";";
				}
				if (has_field.has_field(2)) {
					retstr += "banner:" + banner + ";";
				}
				if (has_field.has_field(3)) {
					retstr += "score:" + score.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					retstr += "medal_total:" + medal_total.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					retstr += "desc:" + desc + ";";
				}
				if (has_field.has_field(6)) {
					retstr += "country:" + country.ToString() + ";";
				}
				if (has_field.has_field(7)) {
					retstr += "level:" + level.ToString() + ";";
				}
				if (has_field.has_field(8)) {
					retstr += "league_win:" + league_win.ToString() + ";";
				}
				if (has_field.has_field(9)) {
					retstr += "rank:" + rank.ToString() + ";";
				}
				if (has_field.has_field(10)) {
					retstr += "lordwar_count:" + lordwar_count.ToString() + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Per-member record on bits 0 to 7 and tags 1 to 8. It is the element type of Guild's
		/// members list.
		/// </summary>
		public class GuildMember:Sproto.SprotoTypeBase {
			private long _uid;
			private string _name;
			private long _level;
			private long _position;
			private long _medal;
			private long _contribute;
			private long _last_login;
			private long _country;
			private static int max_field_count = 9;
			public GuildMember() : base(max_field_count) {}
			public GuildMember(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			public long uid {
				set {
					has_field.set_field(0, true);
					_uid = value;
				}
				get {
					return _uid;
				}
			}
			public bool HasUid { get { return has_field.has_field(0);} }
			public string name {
				set {
					has_field.set_field(1, true);
					_name = value;
				}
				get {
					return _name;
				}
			}
			public bool HasName { get { return has_field.has_field(1);} }
			public long level {
				set {
					has_field.set_field(2, true);
					_level = value;
				}
				get {
					return _level;
				}
			}
			public bool HasLevel { get { return has_field.has_field(2);} }
			/// <summary>
			/// position is an integer code stored as received. This record does not interpret it.
			/// </summary>
			public long position {
				set {
					has_field.set_field(3, true);
					_position = value;
				}
				get {
					return _position;
				}
			}
			public bool HasPosition { get { return has_field.has_field(3);} }
			public long medal {
				set {
					has_field.set_field(4, true);
					_medal = value;
				}
				get {
					return _medal;
				}
			}
			public bool HasMedal { get { return has_field.has_field(4);} }
			public long contribute {
				set {
					has_field.set_field(5, true);
					_contribute = value;
				}
				get {
					return _contribute;
				}
			}
			public bool HasContribute { get { return has_field.has_field(5);} }
			/// <summary>
			/// last_login is kept as a raw long. No time conversion happens here.
			/// </summary>
			public long last_login {
				set {
					has_field.set_field(6, true);
					_last_login = value;
				}
				get {
					return _last_login;
				}
			}
			public bool HasLast_login { get { return has_field.has_field(6);} }
			public long country {
				set {
					has_field.set_field(7, true);
					_country = value;
				}
				get {
					return _country;
				}
			}
			public bool HasCountry { get { return has_field.has_field(7);} }
			/// <summary>
			/// Reads tags 1 to 8 into their properties. A buffer missing tag 4 leaves position at 0
			/// with HasPosition false, which lets callers tell an unset position from an explicit
			/// 0.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
					case 1 :
						uid = deserialize.read_integer();
						break;
					case 2 :
						name = deserialize.read_string();
						break;
					case 3 :
						level = deserialize.read_integer();
						break;
					case 4 :
						position = deserialize.read_integer();
						break;
					case 5 :
						medal = deserialize.read_integer();
						break;
					case 6 :
						contribute = deserialize.read_integer();
						break;
					case 7 :
						last_login = deserialize.read_integer();
						break;
					case 8 :
						country = deserialize.read_integer();
						break;
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}
			/// <summary>
			/// Because each field is guarded by its bit, a member sent with only uid and contribute
			/// set produces a two-field encoding under tags 1 and 6.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream) {
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(uid,1);
				}
				if (has_field.has_field(1)) {
					serialize.write_string(name,2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(level,3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(position,4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(medal,5);
				}
				if (has_field.has_field(5)) {
					serialize.write_integer(contribute,6);
				}
				if (has_field.has_field(6)) {
					serialize.write_integer(last_login,7);
				}
				if (has_field.has_field(7)) {
					serialize.write_integer(country,8);
				}
				return serialize.close();
			}
			/// <summary>
			/// Example: uid=9 with medal=40 gives "{uid:9;medal:40;}".
			/// </summary>
			public override string ToString() {
				string retstr = "{";
				if (has_field.has_field(0)) {
					retstr += "uid:" + uid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					retstr += "name:" + name + ";";
				}
				if (has_field.has_field(2)) {
					retstr += "level:" + level.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					retstr += "position:" + position.ToString() + ";";
				}
				if (has_field.has_field(4)) {
					retstr += "medal:" + medal.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					retstr += "contribute:" + contribute.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					retstr += "last_login:" + last_login.ToString() + ";";
				}
				if (has_field.has_field(7)) {
					retstr += "country:" + country.ToString() + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Two-value record holding uid and score, on bits 0 and 1 and tags 1 and 2.
		/// </summary>
		public class GuildMemberBossInfo:Sproto.SprotoTypeBase {
			private long _uid;
			private long _score;
			private static int max_field_count = 3;
			public GuildMemberBossInfo() : base(max_field_count) {}
			public GuildMemberBossInfo(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			public long uid {
				set {
					has_field.set_field(0, true);
					_uid = value;
				}
				get {
					return _uid;
				}
			}
			public bool HasUid { get { return has_field.has_field(0);} }
			public long score {
				set {
					has_field.set_field(1, true);
					_score = value;
				}
				get {
					return _score;
				}
			}
			public bool HasScore { get { return has_field.has_field(1);} }
			/// <summary>
			/// Tags other than 1 and 2 are skipped. A record decoded from an empty buffer reports
			/// both Has properties false.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
					case 1 :
						uid = deserialize.read_integer();
						break;
					case 2 :
						score = deserialize.read_integer();
						break;
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}
			/// <summary>
			/// Writes zero, one or two fields depending on which bits are set. With nothing set,
			/// only open and close run.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream) {
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(uid,1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(score,2);
				}
				return serialize.close();
			}
			/// <summary>
			/// Returns "{}" when neither field is set, or for example "{uid:2;score:15;}" when both
			/// are.
			/// </summary>
			public override string ToString() {
				string retstr = "{";
				if (has_field.has_field(0)) {
					retstr += "uid:" + uid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					retstr += "score:" + score.ToString() + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Nineteen properties on bits 0 to 18, each with a tag one higher, 1 to 19. Guild carries
		/// one of these records under its tag 2.
		/// </summary>
		public class GuildProfile:Sproto.SprotoTypeBase {
			private long _guildid;
			private string _name;
			private long _ivite_type;
			private string _desc;
			private long _medal_min;
			private string _banner;
			private string _notice;
			private string _contact_way;
			private long _level;
			private long _exp;
			private long _win_count;
			private long _member_cap;
			private long _lord_cap;
			private long _sentine_cap;
			private long _squire_cap;
			private long _country;
			private long _league_cup_id;
			private long _league_cup_endts;
			private long _modify_country_num;
			private static int max_field_count = 20;
			public GuildProfile() : base(max_field_count) {}
			public GuildProfile(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			public long guildid {
				set {
					has_field.set_field(0, true);
					_guildid = value;
				}
				get {
					return _guildid;
				}
			}
			public bool HasGuildid { get { return has_field.has_field(0);} }
			public string name {
				set {
					has_field.set_field(1, true);
					_name = value;
				}
				get {
					return _name;
				}
			}
			public bool HasName { get { return has_field.has_field(1);} }
			public long ivite_type {
				set {
					has_field.set_field(2, true);
					_ivite_type = value;
				}
				get {
					return _ivite_type;
				}
			}
			public bool HasIvite_type { get { return has_field.has_field(2);} }
			public string desc {
				set {
					has_field.set_field(3, true);
					_desc = value;
				}
				get {
					return _desc;
				}
			}
			public bool HasDesc { get { return has_field.has_field(3);} }
			public long medal_min {
				set {
					has_field.set_field(4, true);
					_medal_min = value;
				}
				get {
					return _medal_min;
				}
			}
			public bool HasMedal_min { get { return has_field.has_field(4);} }
			public string banner {
				set {
					has_field.set_field(5, true);
					_banner = value;
				}
				get {
					return _banner;
				}
			}
			public bool HasBanner { get { return has_field.has_field(5);} }
			/// <summary>
			/// notice and contact_way are free strings stored as given. A null assignment still
			/// marks the bit.
			/// </summary>
			public string notice {
				set {
					has_field.set_field(6, true);
					_notice = value;
				}
				get {
					return _notice;
				}
			}
			public bool HasNotice { get { return has_field.has_field(6);} }
			public string contact_way {
				set {
					has_field.set_field(7, true);
					_contact_way = value;
				}
				get {
					return _contact_way;
				}
			}
			public bool HasContact_way { get { return has_field.has_field(7);} }
			public long level {
				set {
					has_field.set_field(8, true);
					_level = value;
				}
				get {
					return _level;
				}
			}
			public bool HasLevel { get { return has_field.has_field(8);} }
			public long exp {
				set {
					has_field.set_field(9, true);
					_exp = value;
				}
				get {
					return _exp;
				}
			}
			public bool HasExp { get { return has_field.has_field(9);} }
			public long win_count {
				set {
					has_field.set_field(10, true);
					_win_count = value;
				}
				get {
					return _win_count;
				}
			}
			public bool HasWin_count { get { return has_field.has_field(10);} }
			public long member_cap {
				set {
					has_field.set_field(11, true);
					_member_cap = value;
				}
				get {
					return _member_cap;
				}
			}
			public bool HasMember_cap { get { return has_field.has_field(11);} }
			/// <summary>
			/// lord_cap, sentine_cap and squire_cap are independent long values on tags 13 to 15.
			/// Nothing here relates them to member_cap or checks their sums.
			/// </summary>
			public long lord_cap {
				set {
					has_field.set_field(12, true);
					_lord_cap = value;
				}
				get {
					return _lord_cap;
				}
			}
			public bool HasLord_cap { get { return has_field.has_field(12);} }
			public long sentine_cap {
				set {
					has_field.set_field(13, true);
					_sentine_cap = value;
				}
				get {
					return _sentine_cap;
				}
			}
			public bool HasSentine_cap { get { return has_field.has_field(13);} }
			public long squire_cap {
				set {
					has_field.set_field(14, true);
					_squire_cap = value;
				}
				get {
					return _squire_cap;
				}
			}
			public bool HasSquire_cap { get { return has_field.has_field(14);} }
			public long country {
				set {
					has_field.set_field(15, true);
					_country = value;
				}
				get {
					return _country;
				}
			}
			public bool HasCountry { get { return has_field.has_field(15);} }
			public long league_cup_id {
				set {
					has_field.set_field(16, true);
					_league_cup_id = value;
				}
				get {
					return _league_cup_id;
				}
			}
			public bool HasLeague_cup_id { get { return has_field.has_field(16);} }
			/// <summary>
			/// league_cup_endts is a raw long on tag 18, stored without any conversion.
			/// </summary>
			public long league_cup_endts {
				set {
					has_field.set_field(17, true);
					_league_cup_endts = value;
				}
				get {
					return _league_cup_endts;
				}
			}
			public bool HasLeague_cup_endts { get { return has_field.has_field(17);} }
			public long modify_country_num {
				set {
					has_field.set_field(18, true);
					_modify_country_num = value;
				}
				get {
					return _modify_country_num;
				}
			}
			public bool HasModify_country_num { get { return has_field.has_field(18);} }
			/// <summary>
			/// Decodes tags 1 to 19 in any order. For example, a buffer holding only tags 2 and 16
			/// yields name and country, with the other seventeen Has properties false.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
					case 1 :
						guildid = deserialize.read_integer();
						break;
					case 2 :
						name = deserialize.read_string();
						break;
					case 3 :
						ivite_type = deserialize.read_integer();
						break;
					case 4 :
						desc = deserialize.read_string();
						break;
					case 5 :
						medal_min = deserialize.read_integer();
						break;
					case 6 :
						banner = deserialize.read_string();
						break;
					case 7 :
						notice = deserialize.read_string();
						break;
					case 8 :
						contact_way = deserialize.read_string();
						break;
					case 9 :
						level = deserialize.read_integer();
						break;
					case 10 :
						exp = deserialize.read_integer();
						break;
					case 11 :
						win_count = deserialize.read_integer();
						break;
					case 12 :
						member_cap = deserialize.read_integer();
						break;
					case 13 :
						lord_cap = deserialize.read_integer();
						break;
					case 14 :
						sentine_cap = deserialize.read_integer();
						break;
					case 15 :
						squire_cap = deserialize.read_integer();
						break;
					case 16 :
						country = deserialize.read_integer();
						break;
					case 17 :
						league_cup_id = deserialize.read_integer();
						break;
					case 18 :
						league_cup_endts = deserialize.read_integer();
						break;
					case 19 :
						modify_country_num = deserialize.read_integer();
						break;
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}
			/// <summary>
			/// Field bits 0 to 18 are written under tags 1 to 19 in ascending order. The tag
			/// numbers here must match the decode cases above.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream) {
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(guildid,1);
				}
				if (has_field.has_field(1)) {
					serialize.write_string(name,2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(ivite_type,3);
				}
				if (has_field.has_field(3)) {
					serialize.write_string(desc,4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(medal_min,5);
				}
				if (has_field.has_field(5)) {
					serialize.write_string(banner,6);
				}
				if (has_field.has_field(6)) {
					serialize.write_string(notice,7);
				}
				if (has_field.has_field(7)) {
					serialize.write_string(contact_way,8);
				}
				if (has_field.has_field(8)) {
					serialize.write_integer(level,9);
				}
				if (has_field.has_field(9)) {
					serialize.write_integer(exp,10);
				}
				if (has_field.has_field(10)) {
					serialize.write_integer(win_count,11);
				}
				if (has_field.has_field(11)) {
					serialize.write_integer(member_cap,12);
				}
				if (has_field.has_field(12)) {
					serialize.write_integer(lord_cap,13);
				}
				if (has_field.has_field(13)) {
					serialize.write_integer(sentine_cap,14);
				}
				if (has_field.has_field(14)) {
					serialize.write_integer(squire_cap,15);
				}
				if (has_field.has_field(15)) {
					serialize.write_integer(country,16);
				}
				if (has_field.has_field(16)) {
					serialize.write_integer(league_cup_id,17);
				}
				if (has_field.has_field(17)) {
					serialize.write_integer(league_cup_endts,18);
				}
				if (has_field.has_field(18)) {
					serialize.write_integer(modify_country_num,19);
				}
				return serialize.close();
			}
			/// <summary>
			/// Output lists present fields in bit order. For a profile with name="x" and level=3 it
			/// returns "{name:x;level:3;}".
			/// </summary>
			public override string ToString() {
				string retstr = "{";
				if (has_field.has_field(0)) {
					retstr += "guildid:" + guildid.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					retstr += "name:" + name + ";";
				}
				if (has_field.has_field(2)) {
					retstr += "ivite_type:" + ivite_type.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					retstr += "desc:" + desc + ";";
				}
				if (has_field.has_field(4)) {
					retstr += "medal_min:" + medal_min.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					retstr += "banner:" + banner + ";";
				}
				if (has_field.has_field(6)) {
					retstr += "notice:" + notice + ";";
				}
				if (has_field.has_field(7)) {
					retstr += "contact_way:" + contact_way + ";";
				}
				if (has_field.has_field(8)) {
					retstr += "level:" + level.ToString() + ";";
				}
				if (has_field.has_field(9)) {
					retstr += "exp:" + exp.ToString() + ";";
				}
				if (has_field.has_field(10)) {
					retstr += "win_count:" + win_count.ToString() + ";";
				}
				if (has_field.has_field(11)) {
					retstr += "member_cap:" + member_cap.ToString() + ";";
				}
				if (has_field.has_field(12)) {
					retstr += "lord_cap:" + lord_cap.ToString() + ";";
				}
				if (has_field.has_field(13)) {
					retstr += "sentine_cap:" + sentine_cap.ToString() + ";";
				}
				if (has_field.has_field(14)) {
					retstr += "squire_cap:" + squire_cap.ToString() + ";";
				}
				if (has_field.has_field(15)) {
					retstr += "country:" + country.ToString() + ";";
				}
				if (has_field.has_field(16)) {
					retstr += "league_cup_id:" + league_cup_id.ToString() + ";";
				}
				if (has_field.has_field(17)) {
					retstr += "league_cup_endts:" + league_cup_endts.ToString() + ";";
				}
				if (has_field.has_field(18)) {
					retstr += "modify_country_num:" + modify_country_num.ToString() + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Four integer values on bits 0 to 3 and tags 1 to 4. It is the element type of Guild's
		/// techs list.
		/// </summary>
		public class GuildTech:Sproto.SprotoTypeBase {
			private long _tech_type;
			private long _level;
			private long _point;
			private long _start_cd;
			private static int max_field_count = 5;
			public GuildTech() : base(max_field_count) {}
			public GuildTech(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			public long tech_type {
				set {
					has_field.set_field(0, true);
					_tech_type = value;
				}
				get {
					return _tech_type;
				}
			}
			public bool HasTech_type { get { return has_field.has_field(0);} }
			public long level {
				set {
					has_field.set_field(1, true);
					_level = value;
				}
				get {
					return _level;
				}
			}
			public bool HasLevel { get { return has_field.has_field(1);} }
			public long point {
				set {
					has_field.set_field(2, true);
					_point = value;
				}
				get {
					return _point;
				}
			}
			public bool HasPoint { get { return has_field.has_field(2);} }
			/// <summary>
			/// start_cd is a raw long stored as received, with no time handling in this record.
			/// </summary>
			public long start_cd {
				set {
					has_field.set_field(3, true);
					_start_cd = value;
				}
				get {
					return _start_cd;
				}
			}
			public bool HasStart_cd { get { return has_field.has_field(3);} }
			/// <summary>
			/// Tags 1 to 4 fill tech_type, level, point and start_cd; other tags are skipped.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
					case 1 :
						tech_type = deserialize.read_integer();
						break;
					case 2 :
						level = deserialize.read_integer();
						break;
					case 3 :
						point = deserialize.read_integer();
						break;
					case 4 :
						start_cd = deserialize.read_integer();
						break;
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}
			/// <summary>
			/// A tech with tech_type=2 and level=1 writes tags 1 and 2 only. point and start_cd are
			/// omitted until they are set.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream) {
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(tech_type,1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(level,2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(point,3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(start_cd,4);
				}
				return serialize.close();
			}
			/// <summary>
			/// For that example this returns "{tech_type:2;level:1;}".
			/// </summary>
			public override string ToString() {
				string retstr = "{";
				if (has_field.has_field(0)) {
					retstr += "tech_type:" + tech_type.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					retstr += "level:" + level.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					retstr += "point:" + point.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					retstr += "start_cd:" + start_cd.ToString() + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// Message record with eleven properties on bits 0 to 10 and tags 1 to 11. It mixes
		/// integers with three strings: name, msg and op_data.
		/// </summary>
		public class MsgData:Sproto.SprotoTypeBase {
			private long _msg_id;
			private long _timestamp;
			private long _uid;
			private string _name;
			private long _guildid;
			private long _type;
			private string _msg;
			private long _op;
			private string _op_data;
			private long _country;
			private long _user_type;
			private static int max_field_count = 12;
			public MsgData() : base(max_field_count) {}
			public MsgData(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			public long msg_id {
				set {
					has_field.set_field(0, true);
					_msg_id = value;
				}
				get {
					return _msg_id;
				}
			}
			public bool HasMsg_id { get { return has_field.has_field(0);} }
			public long timestamp {
				set {
					has_field.set_field(1, true);
					_timestamp = value;
				}
				get {
					return _timestamp;
				}
			}
			public bool HasTimestamp { get { return has_field.has_field(1);} }
			public long uid {
				set {
					has_field.set_field(2, true);
					_uid = value;
				}
				get {
					return _uid;
				}
			}
			public bool HasUid { get { return has_field.has_field(2);} }
			public string name {
				set {
					has_field.set_field(3, true);
					_name = value;
				}
				get {
					return _name;
				}
			}
			public bool HasName { get { return has_field.has_field(3);} }
			public long guildid {
				set {
					has_field.set_field(4, true);
					_guildid = value;
				}
				get {
					return _guildid;
				}
			}
			public bool HasGuildid { get { return has_field.has_field(4);} }
			/// <summary>
			/// type and op are integer codes stored as received. This record does not interpret
			/// them or link op_data to op.
			/// </summary>
			public long type {
				set {
					has_field.set_field(5, true);
					_type = value;
				}
				get {
					return _type;
				}
			}
			public bool HasType { get { return has_field.has_field(5);} }
			public string msg {
				set {
					has_field.set_field(6, true);
					_msg = value;
				}
				get {
					return _msg;
				}
			}
			public bool HasMsg { get { return has_field.has_field(6);} }
			public long op {
				set {
					has_field.set_field(7, true);
					_op = value;
				}
				get {
					return _op;
				}
			}
			public bool HasOp { get { return has_field.has_field(7);} }
			/// <summary>
			/// op_data is carried as a plain string. Any inner structure is left to the code that
			/// reads it.
			/// </summary>
			public string op_data {
				set {
					has_field.set_field(8, true);
					_op_data = value;
				}
				get {
					return _op_data;
				}
			}
			public bool HasOp_data { get { return has_field.has_field(8);} }
			public long country {
				set {
					has_field.set_field(9, true);
					_country = value;
				}
				get {
					return _country;
				}
			}
			public bool HasCountry { get { return has_field.has_field(9);} }
			public long user_type {
				set {
					has_field.set_field(10, true);
					_user_type = value;
				}
				get {
					return _user_type;
				}
			}
			public bool HasUser_type { get { return has_field.has_field(10);} }
			/// <summary>
			/// Tags 4, 7 and 9 use read_string and all the other tags use read_integer. Swapping a
			/// reader for any tag would misread the stream from that field on.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag())) {
					switch(tag) {
					case 1 :
						msg_id = deserialize.read_integer();
						break;
					case 2 :
						timestamp = deserialize.read_integer();
						break;
					case 3 :
						uid = deserialize.read_integer();
						break;
					case 4 :
						name = deserialize.read_string();
						break;
					case 5 :
						guildid = deserialize.read_integer();
						break;
					case 6 :
						type = deserialize.read_integer();
						break;
					case 7 :
						msg = deserialize.read_string();
						break;
					case 8 :
						op = deserialize.read_integer();
						break;
					case 9 :
						op_data = deserialize.read_string();
						break;
					case 10 :
						country = deserialize.read_integer();
						break;
					case 11 :
						user_type = deserialize.read_integer();
						break;
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}
			/// <summary>
			/// Writes flagged fields in tag order. A message with msg_id=1 and msg="hi" emits tags
			/// 1 and 7.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream) {
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_integer(msg_id,1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(timestamp,2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(uid,3);
				}
				if (has_field.has_field(3)) {
					serialize.write_string(name,4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(guildid,5);
				}
				if (has_field.has_field(5)) {
					serialize.write_integer(type,6);
				}
				if (has_field.has_field(6)) {
					serialize.write_string(msg,7);
				}
				if (has_field.has_field(7)) {
					serialize.write_integer(op,8);
				}
				if (has_field.has_field(8)) {
					serialize.write_string(op_data,9);
				}
				if (has_field.has_field(9)) {
					serialize.write_integer(country,10);
				}
				if (has_field.has_field(10)) {
					serialize.write_integer(user_type,11);
				}
				return serialize.close();
			}
			/// <summary>
			/// For that message this returns "{msg_id:1;msg:hi;}".
			/// </summary>
			public override string ToString() {
				string retstr = "{";
				if (has_field.has_field(0)) {
					retstr += "msg_id:" + msg_id.ToString() + ";";
				}
				if (has_field.has_field(1)) {
					retstr += "timestamp:" + timestamp.ToString() + ";";
				}
				if (has_field.has_field(2)) {
					retstr += "uid:" + uid.ToString() + ";";
				}
				if (has_field.has_field(3)) {
					retstr += "name:" + name + ";";
				}
				if (has_field.has_field(4)) {
					retstr += "guildid:" + guildid.ToString() + ";";
				}
				if (has_field.has_field(5)) {
					retstr += "type:" + type.ToString() + ";";
				}
				if (has_field.has_field(6)) {
					retstr += "msg:" + msg + ";";
				}
				if (has_field.has_field(7)) {
					retstr += "op:" + op.ToString() + ";";
				}
				if (has_field.has_field(8)) {
					retstr += "op_data:" + op_data + ";";
				}
				if (has_field.has_field(9)) {
					retstr += "country:" + country.ToString() + ";";
				}
				if (has_field.has_field(10)) {
					retstr += "user_type:" + user_type.ToString() + ";";
				}
				retstr += "}";
				return retstr;
			}
		}
		/// <summary>
		/// The outer type has no fields, so building it from bytes only walks the buffer.
		/// </summary>
		public guild() : base(max_field_count) {}
		public guild(byte[] buffer) : base(max_field_count, buffer) {
			decode();
		}
		/// <summary>
		/// With no cases, every tag goes straight to read_unknow_data. Any buffer is therefore
		/// consumed without setting anything.
		/// </summary>
		protected override void decode() {
			int tag = -1;
			while(-1 != (tag = deserialize.read_tag())) {
				deserialize.read_unknow_data();
			}
		}
		/// <summary>
		/// Writes no fields; open and close still run, and the result is whatever close reports for
		/// an empty record.
		/// </summary>
		public override int encode(Sproto.SprotoStream stream) {
			serialize.open(stream);
			return serialize.close();
		}
		/// <summary>
		/// Always returns "{}".
		/// </summary>
		public override string ToString() {
			string retstr = "{";
			retstr += "}";
			return retstr;
		}
	}
}
