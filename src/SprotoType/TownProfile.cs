/*
 * Moves a town's profile record between Sproto bytes and typed properties. Each property setter
 * sets a presence slot in the shared has_field set, and decode assigns through those setters, so a
 * decoded object reports only the fields its buffer carried. encode and ToString walk the same
 * slots in order and emit only the set ones. Up to tag 23, the wire tag is the slot plus one. Tags
 * 24 and 25 have no field, so from tag 26 onward the tag is the slot plus three.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType {
	public partial class town : Sproto.SprotoTypeBase {
		/// <summary>
		/// Nested inside town, so outside code reaches it through that enclosing class; because it
		/// is not partial, the whole record is defined in this one body.
		/// </summary>
		public class TownProfile : Sproto.SprotoTypeBase {
			/// <summary>
			/// Passed to the base constructor on both construction paths; it equals the highest tag
			/// decode accepts, 46, while the setters use presence slots 0 through 43.
			/// </summary>
			private static int max_field_count = 46;
			/// <summary>
			/// Creates a profile with nothing assigned; a field shows up in encode and ToString
			/// output only after its setter has run.
			/// </summary>
			public TownProfile() : base(max_field_count) {
			}

			/// <summary>
			/// Decodes the given bytes immediately, so the returned object already has every
			/// recognised field assigned and its presence slot set; unrecognised tags are consumed
			/// and dropped.
			/// </summary>
			public TownProfile(byte[] buffer) : base(max_field_count, buffer) {
				this.decode();
			}

			/// <summary>
			/// Backing fields hold only values; presence is tracked separately in has_field, so a
			/// default such as 0 or null is different from an absent field.
			/// </summary>
			private string _name;
			public string name {
				get { return _name; }
				// Assigning any value, including null or an empty string, marks slot 0 as present;
				// nothing in this class clears a slot once it is set.
				set {
					has_field.set_field(0, true);
					_name = value;
				}
			}
			/// <summary>
			/// The HasX properties are how to tell an explicit zero or null apart from a field that
			/// was never assigned or decoded.
			/// </summary>
			public bool HasName {
				get { return has_field.has_field(0); }
			}
			/// <summary>
			/// From here through user_type, each field sits in presence slot N and travels under
			/// wire tag N plus one; crystal, for example, is slot 1 and tag 2.
			/// </summary>
			private long _crystal;
			public long crystal {
				get { return _crystal; }
				set {
					has_field.set_field(1, true);
					_crystal = value;
				}
			}
			public bool HasCrystal {
				get { return has_field.has_field(1); }
			}
			private long _gold;
			public long gold {
				get { return _gold; }
				set {
					has_field.set_field(2, true);
					_gold = value;
				}
			}
			public bool HasGold {
				get { return has_field.has_field(2); }
			}
			private long _meat;
			public long meat {
				get { return _meat; }
				set {
					has_field.set_field(3, true);
					_meat = value;
				}
			}
			public bool HasMeat {
				get { return has_field.has_field(3); }
			}
			/// <summary>
			/// blood1 through blood4 occupy slots 4 to 7 and tags 5 to 8; each is a separate long
			/// with its own presence flag.
			/// </summary>
			private long _blood1;
			public long blood1 {
				get { return _blood1; }
				set {
					has_field.set_field(4, true);
					_blood1 = value;
				}
			}
			public bool HasBlood1 {
				get { return has_field.has_field(4); }
			}
			private long _blood2;
			public long blood2 {
				get { return _blood2; }
				set {
					has_field.set_field(5, true);
					_blood2 = value;
				}
			}
			public bool HasBlood2 {
				get { return has_field.has_field(5); }
			}
			private long _blood3;
			public long blood3 {
				get { return _blood3; }
				set {
					has_field.set_field(6, true);
					_blood3 = value;
				}
			}
			public bool HasBlood3 {
				get { return has_field.has_field(6); }
			}
			private long _blood4;
			public long blood4 {
				get { return _blood4; }
				set {
					has_field.set_field(7, true);
					_blood4 = value;
				}
			}
			public bool HasBlood4 {
				get { return has_field.has_field(7); }
			}
			private long _spirit;
			public long spirit {
				get { return _spirit; }
				set {
					has_field.set_field(8, true);
					_spirit = value;
				}
			}
			public bool HasSpirit {
				get { return has_field.has_field(8); }
			}
			private long _hero_piece;
			public long hero_piece {
				get { return _hero_piece; }
				set {
					has_field.set_field(9, true);
					_hero_piece = value;
				}
			}
			public bool HasHero_piece {
				get { return has_field.has_field(9); }
			}
			private long _heart;
			public long heart {
				get { return _heart; }
				set {
					has_field.set_field(10, true);
					_heart = value;
				}
			}
			public bool HasHeart {
				get { return has_field.has_field(10); }
			}
			private long _heart_starttime;
			public long heart_starttime {
				get { return _heart_starttime; }
				set {
					has_field.set_field(11, true);
					_heart_starttime = value;
				}
			}
			public bool HasHeart_starttime {
				get { return has_field.has_field(11); }
			}
			private long _experience;
			public long experience {
				get { return _experience; }
				set {
					has_field.set_field(12, true);
					_experience = value;
				}
			}
			public bool HasExperience {
				get { return has_field.has_field(12); }
			}
			private long _level;
			public long level {
				get { return _level; }
				set {
					has_field.set_field(13, true);
					_level = value;
				}
			}
			public bool HasLevel {
				get { return has_field.has_field(13); }
			}
			private long _medal;
			public long medal {
				get { return _medal; }
				set {
					has_field.set_field(14, true);
					_medal = value;
				}
			}
			public bool HasMedal {
				get { return has_field.has_field(14); }
			}
			private long _protect_starttime;
			public long protect_starttime {
				get { return _protect_starttime; }
				set {
					has_field.set_field(15, true);
					_protect_starttime = value;
				}
			}
			public bool HasProtect_starttime {
				get { return has_field.has_field(15); }
			}
			private long _protect_time;
			public long protect_time {
				get { return _protect_time; }
				set {
					has_field.set_field(16, true);
					_protect_time = value;
				}
			}
			public bool HasProtect_time {
				get { return has_field.has_field(16); }
			}
			private long _system_time;
			public long system_time {
				get { return _system_time; }
				set {
					has_field.set_field(17, true);
					_system_time = value;
				}
			}
			public bool HasSystem_time {
				get { return has_field.has_field(17); }
			}
			/// <summary>
			/// The second string field; decode reads it from tag 19 with read_string, and encode
			/// writes it back under the same tag.
			/// </summary>
			private string _castle_style;
			public string castle_style {
				get { return _castle_style; }
				set {
					has_field.set_field(18, true);
					_castle_style = value;
				}
			}
			public bool HasCastle_style {
				get { return has_field.has_field(18); }
			}
			/// <summary>
			/// guild_id (slot 19, tag 20) and guild_name (slot 20, tag 21) are independent, so
			/// setting one does not mark the other present.
			/// </summary>
			private long _guild_id;
			public long guild_id {
				get { return _guild_id; }
				set {
					has_field.set_field(19, true);
					_guild_id = value;
				}
			}
			public bool HasGuild_id {
				get { return has_field.has_field(19); }
			}
			private string _guild_name;
			public string guild_name {
				get { return _guild_name; }
				set {
					has_field.set_field(20, true);
					_guild_name = value;
				}
			}
			public bool HasGuild_name {
				get { return has_field.has_field(20); }
			}
			private long _castle_level;
			public long castle_level {
				get { return _castle_level; }
				set {
					has_field.set_field(21, true);
					_castle_level = value;
				}
			}
			public bool HasCastle_level {
				get { return has_field.has_field(21); }
			}
			private long _user_type;
			public long user_type {
				get { return _user_type; }
				set {
					has_field.set_field(22, true);
					_user_type = value;
				}
			}
			public bool HasUser_type {
				get { return has_field.has_field(22); }
			}
			/// <summary>
			/// The first map field, and the point where slots and tags diverge: this is slot 23 but
			/// wire tag 26, because tags 24 and 25 have no field. A change to either numbering must
			/// be matched in the setter, decode, encode and ToString.
			/// </summary>
			private Dictionary<long, TroopLevel> _troop_levels;
			public Dictionary<long, TroopLevel> troop_levels {
				get { return _troop_levels; }
				// Stores the caller's dictionary reference directly, so later changes to that
				// dictionary appear in what encode writes.
				set {
					has_field.set_field(23, true);
					_troop_levels = value;
				}
			}
			public bool HasTroop_levels {
				get { return has_field.has_field(23); }
			}
			/// <summary>
			/// Slot 24, tag 27; decode keys each MagicLevel by its magic_type.
			/// </summary>
			private Dictionary<long, MagicLevel> _magic_levels;
			public Dictionary<long, MagicLevel> magic_levels {
				get { return _magic_levels; }
				set {
					has_field.set_field(24, true);
					_magic_levels = value;
				}
			}
			public bool HasMagic_levels {
				get { return has_field.has_field(24); }
			}
			/// <summary>
			/// Slot 25, tag 28; decode keys each Hero by its hero_type.
			/// </summary>
			private Dictionary<long, Hero> _heroes;
			public Dictionary<long, Hero> heroes {
				get { return _heroes; }
				set {
					has_field.set_field(25, true);
					_heroes = value;
				}
			}
			public bool HasHeroes {
				get { return has_field.has_field(25); }
			}
			/// <summary>
			/// Holds common.Troop entries, a different type from the TroopLevel entries of
			/// troop_levels, though decode keys both maps by troop_type.
			/// </summary>
			private Dictionary<long, common.Troop> _troops;
			public Dictionary<long, common.Troop> troops {
				get { return _troops; }
				set {
					has_field.set_field(26, true);
					_troops = value;
				}
			}
			public bool HasTroops {
				get { return has_field.has_field(26); }
			}
			/// <summary>
			/// Slots 27 to 34 hold integer fields sent under tags 30 to 37, keeping the offset of
			/// three; vip_extlevel, for example, is slot 27 and tag 30.
			/// </summary>
			private long _vip_extlevel;
			public long vip_extlevel {
				get { return _vip_extlevel; }
				set {
					has_field.set_field(27, true);
					_vip_extlevel = value;
				}
			}
			public bool HasVip_extlevel {
				get { return has_field.has_field(27); }
			}
			private long _vip_starttime;
			public long vip_starttime {
				get { return _vip_starttime; }
				set {
					has_field.set_field(28, true);
					_vip_starttime = value;
				}
			}
			public bool HasVip_starttime {
				get { return has_field.has_field(28); }
			}
			private long _vip_endtime;
			public long vip_endtime {
				get { return _vip_endtime; }
				set {
					has_field.set_field(29, true);
					_vip_endtime = value;
				}
			}
			public bool HasVip_endtime {
				get { return has_field.has_field(29); }
			}
			/// <summary>
			/// The three speeder_building values are separate longs in slots 30 to 32, sent under
			/// tags 33 to 35.
			/// </summary>
			private long _speeder_building1;
			public long speeder_building1 {
				get { return _speeder_building1; }
				set {
					has_field.set_field(30, true);
					_speeder_building1 = value;
				}
			}
			public bool HasSpeeder_building1 {
				get { return has_field.has_field(30); }
			}
			private long _speeder_building2;
			public long speeder_building2 {
				get { return _speeder_building2; }
				set {
					has_field.set_field(31, true);
					_speeder_building2 = value;
				}
			}
			public bool HasSpeeder_building2 {
				get { return has_field.has_field(31); }
			}
			private long _speeder_building3;
			public long speeder_building3 {
				get { return _speeder_building3; }
				set {
					has_field.set_field(32, true);
					_speeder_building3 = value;
				}
			}
			public bool HasSpeeder_building3 {
				get { return has_field.has_field(32); }
			}
			private long _vip_point;
			public long vip_point {
				get { return _vip_point; }
				set {
					has_field.set_field(33, true);
					_vip_point = value;
				}
			}
			public bool HasVip_point {
				get { return has_field.has_field(33); }
			}
			private long _vip_end_ts;
			public long vip_end_ts {
				get { return _vip_end_ts; }
				set {
					has_field.set_field(34, true);
					_vip_end_ts = value;
				}
			}
			public bool HasVip_end_ts {
				get { return has_field.has_field(34); }
			}
			/// <summary>
			/// Slot 35, tag 38; decode keys each common.Item by its id field.
			/// </summary>
			private Dictionary<long, common.Item> _items;
			public Dictionary<long, common.Item> items {
				get { return _items; }
				set {
					has_field.set_field(35, true);
					_items = value;
				}
			}
			public bool HasItems {
				get { return has_field.has_field(35); }
			}
			/// <summary>
			/// The integer fields in slots 36 to 41 map to tags 39 to 44.
			/// </summary>
			private long _activity_point;
			public long activity_point {
				get { return _activity_point; }
				set {
					has_field.set_field(36, true);
					_activity_point = value;
				}
			}
			public bool HasActivity_point {
				get { return has_field.has_field(36); }
			}
			private long _lang;
			public long lang {
				get { return _lang; }
				set {
					has_field.set_field(37, true);
					_lang = value;
				}
			}
			public bool HasLang {
				get { return has_field.has_field(37); }
			}
			private long _country;
			public long country {
				get { return _country; }
				set {
					has_field.set_field(38, true);
					_country = value;
				}
			}
			public bool HasCountry {
				get { return has_field.has_field(38); }
			}
			/// <summary>
			/// activity_point (slot 36) and activity_point_ver (slot 39) are stored separately, and
			/// nothing here links one to the other.
			/// </summary>
			private long _activity_point_ver;
			public long activity_point_ver {
				get { return _activity_point_ver; }
				set {
					has_field.set_field(39, true);
					_activity_point_ver = value;
				}
			}
			public bool HasActivity_point_ver {
				get { return has_field.has_field(39); }
			}
			private long _league_cup_id;
			public long league_cup_id {
				get { return _league_cup_id; }
				set {
					has_field.set_field(40, true);
					_league_cup_id = value;
				}
			}
			public bool HasLeague_cup_id {
				get { return has_field.has_field(40); }
			}
			private long _league_cup_endts;
			public long league_cup_endts {
				get { return _league_cup_endts; }
				set {
					has_field.set_field(41, true);
					_league_cup_endts = value;
				}
			}
			public bool HasLeague_cup_endts {
				get { return has_field.has_field(41); }
			}
			/// <summary>
			/// A single nested record rather than a map: decode reads it with read_obj and encode
			/// writes it with write_obj, both under tag 45, slot 42.
			/// </summary>
			private TownTheme _castle_theme;
			public TownTheme castle_theme {
				get { return _castle_theme; }
				set {
					has_field.set_field(42, true);
					_castle_theme = value;
				}
			}
			public bool HasCastle_theme {
				get { return has_field.has_field(42); }
			}
			/// <summary>
			/// The only list field; decode keeps the element order it reads from tag 46, and encode
			/// writes the list from slot 43.
			/// </summary>
			private List<stat.MagicBeanTask> _magic_bean_tasks;
			public List<stat.MagicBeanTask> magic_bean_tasks {
				get { return _magic_bean_tasks; }
				set {
					has_field.set_field(43, true);
					_magic_bean_tasks = value;
				}
			}
			public bool HasMagic_bean_tasks {
				get { return has_field.has_field(43); }
			}
			/// <summary>
			/// Reads one tag after another until read_tag returns -1, assigning through the public
			/// setters so that each present field also gets its presence slot set. Tags with no
			/// case, including 24, 25 and anything above 46, are skipped with read_unknow_data, so
			/// a buffer that carries extra tags still decodes.
			/// </summary>
			protected override void decode() {
				int tag = -1;
				// A field whose tag is missing from the buffer is left untouched, so it keeps its
				// default value and its slot stays unset.
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
					case 1:
						// Tags 1, 19 and 21 are read with read_string; every other scalar tag goes
						// through read_integer into a long property.
						name = deserialize.read_string();
						break;
					case 2:
						crystal = deserialize.read_integer();
						break;
					case 3:
						gold = deserialize.read_integer();
						break;
					case 4:
						meat = deserialize.read_integer();
						break;
					case 5:
						blood1 = deserialize.read_integer();
						break;
					case 6:
						blood2 = deserialize.read_integer();
						break;
					case 7:
						blood3 = deserialize.read_integer();
						break;
					case 8:
						blood4 = deserialize.read_integer();
						break;
					case 9:
						spirit = deserialize.read_integer();
						break;
					case 10:
						hero_piece = deserialize.read_integer();
						break;
					case 11:
						heart = deserialize.read_integer();
						break;
					case 12:
						heart_starttime = deserialize.read_integer();
						break;
					case 13:
						experience = deserialize.read_integer();
						break;
					case 14:
						level = deserialize.read_integer();
						break;
					case 15:
						medal = deserialize.read_integer();
						break;
					case 16:
						protect_starttime = deserialize.read_integer();
						break;
					case 17:
						protect_time = deserialize.read_integer();
						break;
					case 18:
						system_time = deserialize.read_integer();
						break;
					case 19:
						castle_style = deserialize.read_string();
						break;
					case 20:
						guild_id = deserialize.read_integer();
						break;
					case 21:
						guild_name = deserialize.read_string();
						break;
					case 22:
						castle_level = deserialize.read_integer();
						break;
					case 23:
						user_type = deserialize.read_integer();
						break;
					// Map decode: the lambda picks the dictionary key from each decoded element,
					// here its troop_type.
					case 26:
						troop_levels = deserialize.read_map<long, TroopLevel>(v => v.troop_type);
						break;
					case 27:
						magic_levels = deserialize.read_map<long, MagicLevel>(v => v.magic_type);
						break;
					case 28:
						heroes = deserialize.read_map<long, Hero>(v => v.hero_type);
						break;
					case 29:
						troops = deserialize.read_map<long, common.Troop>(v => v.troop_type);
						break;
					case 30:
						vip_extlevel = deserialize.read_integer();
						break;
					case 31:
						vip_starttime = deserialize.read_integer();
						break;
					case 32:
						vip_endtime = deserialize.read_integer();
						break;
					case 33:
						speeder_building1 = deserialize.read_integer();
						break;
					case 34:
						speeder_building2 = deserialize.read_integer();
						break;
					case 35:
						speeder_building3 = deserialize.read_integer();
						break;
					case 36:
						vip_point = deserialize.read_integer();
						break;
					case 37:
						vip_end_ts = deserialize.read_integer();
						break;
					case 38:
						items = deserialize.read_map<long, common.Item>(v => v.id);
						break;
					case 39:
						activity_point = deserialize.read_integer();
						break;
					case 40:
						lang = deserialize.read_integer();
						break;
					case 41:
						country = deserialize.read_integer();
						break;
					case 42:
						activity_point_ver = deserialize.read_integer();
						break;
					case 43:
						league_cup_id = deserialize.read_integer();
						break;
					case 44:
						league_cup_endts = deserialize.read_integer();
						break;
					case 45:
						castle_theme = deserialize.read_obj<TownTheme>();
						break;
					case 46:
						// Tag 46 is a list of nested records, read in one call with read_obj_list.
						magic_bean_tasks = deserialize.read_obj_list<stat.MagicBeanTask>();
						break;
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}

		/// <summary>
		/// Writes each present field in ascending slot order under its wire tag, then returns
		/// whatever serialize.close() reports. Fields whose slots are unset are left out entirely,
		/// so an untouched profile writes only what open and close produce.
		/// </summary>
		public override int encode(Sproto.SprotoStream stream) {
				// open must come before any write call and close must end the sequence; the writes
				// in between go to the given stream.
				serialize.open(stream);
				if (has_field.has_field(0)) {
					// Up to tag 23, the tag argument is the slot number plus one.
					serialize.write_string(name, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_integer(crystal, 2);
				}
				if (has_field.has_field(2)) {
					serialize.write_integer(gold, 3);
				}
				if (has_field.has_field(3)) {
					serialize.write_integer(meat, 4);
				}
				if (has_field.has_field(4)) {
					serialize.write_integer(blood1, 5);
				}
				if (has_field.has_field(5)) {
					serialize.write_integer(blood2, 6);
				}
				if (has_field.has_field(6)) {
					serialize.write_integer(blood3, 7);
				}
				if (has_field.has_field(7)) {
					serialize.write_integer(blood4, 8);
				}
				if (has_field.has_field(8)) {
					serialize.write_integer(spirit, 9);
				}
				if (has_field.has_field(9)) {
					serialize.write_integer(hero_piece, 10);
				}
				if (has_field.has_field(10)) {
					serialize.write_integer(heart, 11);
				}
				if (has_field.has_field(11)) {
					serialize.write_integer(heart_starttime, 12);
				}
				if (has_field.has_field(12)) {
					serialize.write_integer(experience, 13);
				}
				if (has_field.has_field(13)) {
					serialize.write_integer(level, 14);
				}
				if (has_field.has_field(14)) {
					serialize.write_integer(medal, 15);
				}
				if (has_field.has_field(15)) {
					serialize.write_integer(protect_starttime, 16);
				}
				if (has_field.has_field(16)) {
					serialize.write_integer(protect_time, 17);
				}
				if (has_field.has_field(17)) {
					serialize.write_integer(system_time, 18);
				}
				if (has_field.has_field(18)) {
					serialize.write_string(castle_style, 19);
				}
				if (has_field.has_field(19)) {
					serialize.write_integer(guild_id, 20);
				}
				if (has_field.has_field(20)) {
					serialize.write_string(guild_name, 21);
				}
				if (has_field.has_field(21)) {
					serialize.write_integer(castle_level, 22);
				}
				if (has_field.has_field(22)) {
					serialize.write_integer(user_type, 23);
				}
				// Slot 23 is written under tag 26; from here down, the tag argument is three more
				// than the slot being checked.
				if (has_field.has_field(23)) {
					serialize.write_obj(troop_levels, 26);
				}
				if (has_field.has_field(24)) {
					serialize.write_obj(magic_levels, 27);
				}
				if (has_field.has_field(25)) {
					serialize.write_obj(heroes, 28);
				}
				if (has_field.has_field(26)) {
					serialize.write_obj(troops, 29);
				}
				if (has_field.has_field(27)) {
					serialize.write_integer(vip_extlevel, 30);
				}
				if (has_field.has_field(28)) {
					serialize.write_integer(vip_starttime, 31);
				}
				if (has_field.has_field(29)) {
					serialize.write_integer(vip_endtime, 32);
				}
				if (has_field.has_field(30)) {
					serialize.write_integer(speeder_building1, 33);
				}
				if (has_field.has_field(31)) {
					serialize.write_integer(speeder_building2, 34);
				}
				if (has_field.has_field(32)) {
					serialize.write_integer(speeder_building3, 35);
				}
				if (has_field.has_field(33)) {
					serialize.write_integer(vip_point, 36);
				}
				if (has_field.has_field(34)) {
					serialize.write_integer(vip_end_ts, 37);
				}
				if (has_field.has_field(35)) {
					// Map and object fields go through write_obj, the same call that castle_theme
					// and the task list use.
					serialize.write_obj(items, 38);
				}
				if (has_field.has_field(36)) {
					serialize.write_integer(activity_point, 39);
				}
				if (has_field.has_field(37)) {
					serialize.write_integer(lang, 40);
				}
				if (has_field.has_field(38)) {
					serialize.write_integer(country, 41);
				}
				if (has_field.has_field(39)) {
					serialize.write_integer(activity_point_ver, 42);
				}
				if (has_field.has_field(40)) {
					serialize.write_integer(league_cup_id, 43);
				}
				if (has_field.has_field(41)) {
					serialize.write_integer(league_cup_endts, 44);
				}
				if (has_field.has_field(42)) {
					serialize.write_obj(castle_theme, 45);
				}
				if (has_field.has_field(43)) {
					// The last write: tag 46 carries the task list from slot 43, the highest slot
					// in use.
					serialize.write_obj(magic_bean_tasks, 46);
				}
				return serialize.close();
			}
			/// <summary>
			/// Builds debug text by string concatenation, appending "label:value;" for each present
			/// scalar field in slot order and wrapping the result in braces; with only name "A" and
			/// gold 5 set, for example, the result is "{name:A;gold:5;}".
			/// </summary>
			public override string ToString()
			{
				string ret = "{";
				if(has_field.has_field(0)){
                    // A null name with its slot set concatenates as an empty string, giving
                    // "name:;".
                    ret += "name:" + this.name + ";";
				}
				if(has_field.has_field(1)){
                    ret += "crystal:" + this.crystal + ";";
				}
				if(has_field.has_field(2)){
                    ret += "gold:" + this.gold + ";";
				}
				if(has_field.has_field(3)){
                    ret += "meat:" + this.meat + ";";
				}
				if(has_field.has_field(4)){
                    ret += "blood1:" + this.blood1 + ";";
				}
				if(has_field.has_field(5)){
                    ret += "blood2:" + this.blood2 + ";";
				}
				if(has_field.has_field(6)){
                    ret += "blood3:" + this.blood3 + ";";
				}
				if(has_field.has_field(7)){
                    ret += "blood4:" + this.blood4 + ";";
				}
				if(has_field.has_field(8)){
                    ret += "spirit:" + this.spirit + ";";
				}
				if(has_field.has_field(9)){
                    ret += "hero_piece:" + this.hero_piece + ";";
				}
				if(has_field.has_field(10)){
                    ret += "heart:" + this.heart + ";";
				}
				if(has_field.has_field(11)){
                    ret += "heart_starttime:" + this.heart_starttime + ";";
				}
				if(has_field.has_field(12)){
                    ret += "experience:" + this.experience + ";";
				}
				if(has_field.has_field(13)){
                    ret += "level:" + this.level + ";";
				}
				if(has_field.has_field(14)){
                    ret += "medal:" + this.medal + ";";
				}
				if(has_field.has_field(15)){
                    ret += "protect_starttime:" + this.protect_starttime + ";";
				}
				if(has_field.has_field(16)){
                    ret += "protect_time:" + this.protect_time + ";";
				}
				if(has_field.has_field(17)){
                    ret += "system_time:" + this.system_time + ";";
				}
				if(has_field.has_field(18)){
                    ret += "castle_style:" + this.castle_style + ";";
				}
				if(has_field.has_field(19)){
                    ret += "guild_id:" + this.guild_id + ";";
				}
				if(has_field.has_field(20)){
                    ret += "guild_name:" + this.guild_name + ";";
				}
				if(has_field.has_field(21)){
                    ret += "castle_level:" + this.castle_level + ";";
				}
				if(has_field.has_field(22)){
                    ret += "user_type:" + this.user_type + ";";
				}
				if(has_field.has_field(23)){
					// Map fields carry no label: each entry appears as "key,value;", so a
					// troop_levels map with keys 1 and 2 adds two such pieces and nothing names
					// the map.
					foreach(KeyValuePair<long, TroopLevel> pair in troop_levels){
						ret += pair.Key + "," + pair.Value +";";
					}
				}
				if(has_field.has_field(24)){
					foreach(KeyValuePair<long, MagicLevel> pair in magic_levels){
						ret += pair.Key + "," + pair.Value +";";
					}
				}
				if(has_field.has_field(25)){
					foreach(KeyValuePair<long, Hero> pair in heroes){
						ret += pair.Key + "," + pair.Value +";";
					}
				}
				if(has_field.has_field(26)){
					foreach(KeyValuePair<long, common.Troop> pair in troops){
						ret += pair.Key + "," + pair.Value +";";
					}
				}
				if(has_field.has_field(27)){
                    ret += "vip_extlevel:" + this.vip_extlevel + ";";
				}
				if(has_field.has_field(28)){
                    ret += "vip_starttime:" + this.vip_starttime + ";";
				}
				if(has_field.has_field(29)){
                    ret += "vip_endtime:" + this.vip_endtime + ";";
				}
				if(has_field.has_field(30)){
                    ret += "speeder_building1:" + this.speeder_building1 + ";";
				}
				if(has_field.has_field(31)){
                    ret += "speeder_building2:" + this.speeder_building2 + ";";
				}
				if(has_field.has_field(32)){
                    ret += "speeder_building3:" + this.speeder_building3 + ";";
				}
				if(has_field.has_field(33)){
                    ret += "vip_point:" + this.vip_point + ";";
				}
				if(has_field.has_field(34)){
                    ret += "vip_end_ts:" + this.vip_end_ts + ";";
				}
				if(has_field.has_field(35)){
					foreach(KeyValuePair<long, common.Item> pair in items){
						ret += pair.Key + "," + pair.Value +";";
					}
				}
				if(has_field.has_field(36)){
                    ret += "activity_point:" + this.activity_point + ";";
				}
				if(has_field.has_field(37)){
                    ret += "lang:" + this.lang + ";";
				}
				if(has_field.has_field(38)){
                    ret += "country:" + this.country + ";";
				}
				if(has_field.has_field(39)){
                    ret += "activity_point_ver:" + this.activity_point_ver + ";";
				}
				if(has_field.has_field(40)){
                    ret += "league_cup_id:" + this.league_cup_id + ";";
				}
				if(has_field.has_field(41)){
                    ret += "league_cup_endts:" + this.league_cup_endts + ";";
				}
				if(has_field.has_field(42)){
                    // The theme appears through its own ToString; a null theme whose slot is set
                    // shows as "castle_theme:;".
                    ret += "castle_theme:" + this.castle_theme + ";";
				}
				if(has_field.has_field(43)){
					// Appends one unlabelled piece per task, each followed by ";"; an empty list
					// adds nothing.
					foreach(stat.MagicBeanTask v in magic_bean_tasks){
						ret += v + ";";
					}
				}
				ret += "}";
				// Returns at least "{}", even when no field is present.
				return ret;

			}
		};
	}
}
