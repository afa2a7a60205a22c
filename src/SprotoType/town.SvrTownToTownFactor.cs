/*
 * Sproto message types for a town record: SvrTown and Town share wire tags, with SvrTown also
 * carrying tags 8, 10 and 11; TownFactor holds eleven integer values; TownLayoutProfile pairs a
 * layout id with a building map; ServerData gains a ToString. Each setter flips a presence bit in
 * the inherited has_field, and encode writes only fields whose bit is set, each under a fixed wire
 * tag. The decode methods here run from the buffer constructors, read tags until read_tag returns
 * -1 and assign through the same setters, so decoded fields come back marked present. ToString
 * follows the same presence order and prints only present fields.
 */
namespace SprotoType
{
	using System.Collections.Generic;
	using Sproto;

	public partial class town : Sproto.SprotoTypeBase
	{
		public partial class ServerData : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Field count for ServerData; the ToString below reads presence indices 0 through 41,
			/// all below this value.
			/// </summary>
			private static int max_field_count = 45;

			/// <summary>
			/// Builds debug text by appending "name:value;" for each present field between braces,
			/// in presence-index order. Absent fields leave no trace, so an object with no bits set
			/// yields "{}". Values are joined by string concatenation, so a null string or object
			/// field whose bit is set prints as an empty value, for example "open_id:;".
			/// </summary>
			public override string ToString() {
				string text1 = "{";
				if (this.has_field.has_field(0)) {
					text1 = text1 + "pay_version:" + this.pay_version + ";";
				}
				if (this.has_field.has_field(1)) {
					text1 = text1 + "challenge_version:" + this.challenge_version + ";";
				}
				if (this.has_field.has_field(2)) {
					text1 = text1 + "challenge_stage:" + this.challenge_stage + ";";
				}
				if (this.has_field.has_field(3)) {
					text1 = text1 + "challenge_star:" + this.challenge_star + ";";
				}
				if (this.has_field.has_field(4)) {
					text1 = text1 + "daily_version:" + this.daily_version + ";";
				}
				if (this.has_field.has_field(5)) {
					text1 = text1 + "event_rid:" + this.event_rid + ";";
				}
				if (this.has_field.has_field(6)) {
					text1 = text1 + "total_save:" + this.total_save + ";";
				}
				if (this.has_field.has_field(7)) {
					text1 = text1 + "total_gen:" + this.total_gen + ";";
				}
				if (this.has_field.has_field(8)) {
					text1 = text1 + "jim_version:" + this.jim_version + ";";
				}
				if (this.has_field.has_field(9)) {
					text1 = text1 + "jim_stage:" + this.jim_stage + ";";
				}
				if (this.has_field.has_field(10)) {
					text1 = text1 + "jim_star:" + this.jim_star + ";";
				}
				if (this.has_field.has_field(11)) {
					text1 = text1 + "cot_offline_ts:" + this.cot_offline_ts + ";";
				}
				if (this.has_field.has_field(12)) {
					text1 = text1 + "hero_sam_version:" + this.hero_sam_version + ";";
				}
				if (this.has_field.has_field(13)) {
					text1 = text1 + "hero_sam_stage:" + this.hero_sam_stage + ";";
				}
				if (this.has_field.has_field(14)) {
					text1 = text1 + "hero_sam_star:" + this.hero_sam_star + ";";
				}
				if (this.has_field.has_field(15)) {
					text1 = text1 + "guild_level:" + this.guild_level + ";";
				}
				if (this.has_field.has_field(16)) {
					text1 = text1 + "guild_country:" + this.guild_country + ";";
				}
				if (this.has_field.has_field(17)) {
					text1 = text1 + "lastlogin_device:" + this.lastlogin_device + ";";
				}
				if (this.has_field.has_field(18)) {
					text1 = text1 + "lastlogin_ip:" + this.lastlogin_ip + ";";
				}
				if (this.has_field.has_field(19)) {
					text1 = text1 + "open_id:" + this.open_id + ";";
				}
				if (this.has_field.has_field(20)) {
					text1 = text1 + "lastlogin_channel:" + this.lastlogin_channel + ";";
				}
				if (this.has_field.has_field(21)) {
					text1 = text1 + "lastlogin_platid:" + this.lastlogin_platid + ";";
				}
				if (this.has_field.has_field(22)) {
					text1 = text1 + "platform_push:" + this.platform_push + ";";
				}
				if (this.has_field.has_field(23)) {
					text1 = text1 + "fb_id:" + this.fb_id + ";";
				}
				if (this.has_field.has_field(24)) {
					text1 = text1 + "summon_blue_luck:" + this.summon_blue_luck + ";";
				}
				if (this.has_field.has_field(25)) {
					text1 = text1 + "summon_green_luck:" + this.summon_green_luck + ";";
				}
				if (this.has_field.has_field(26)) {
					text1 = text1 + "summon_purple_luck:" + this.summon_purple_luck + ";";
				}
				if (this.has_field.has_field(27)) {
					text1 = text1 + "summon_act_luck:" + this.summon_act_luck + ";";
				}
				if (this.has_field.has_field(28)) {
					text1 = text1 + "ban_speak_ts:" + this.ban_speak_ts + ";";
				}
				// The three list fields (indices 29, 30 and 40) append each element followed by
				// ";" with no field name. For example, with pay_version 2 and task_ids {3, 7}
				// present, the result is "{pay_version:2;3;7;}". The list must be non-null while
				// its bit is set, or the foreach throws a NullReferenceException.
				if (this.has_field.has_field(29)) {
					foreach (long task_id in this.task_ids) {
						text1 = text1 + task_id + ";";
					}
				}
				if (this.has_field.has_field(30)) {
					foreach (long ach_id in this.ach_ids) {
						text1 = text1 + ach_id + ";";
					}
				}
				if (this.has_field.has_field(31)) {
					text1 = text1 + "battleid:" + this.battleid + ";";
				}
				if (this.has_field.has_field(32)) {
					text1 = text1 + "unuse_ban_speak:" + this.unuse_ban_speak + ";";
				}
				if (this.has_field.has_field(33)) {
					text1 = text1 + "control_rid:" + this.control_rid + ";";
				}
				if (this.has_field.has_field(34)) {
					text1 = text1 + "ban_speak_reason:" + this.ban_speak_reason + ";";
				}
				if (this.has_field.has_field(35)) {
					text1 = text1 + "activity_theme_ver:" + this.activity_theme_ver + ";";
				}
				if (this.has_field.has_field(36)) {
					text1 = text1 + "client_type:" + this.client_type + ";";
				}
				if (this.has_field.has_field(37)) {
					text1 = text1 + "fix_mail_flg:" + this.fix_mail_flg + ";";
				}
				if (this.has_field.has_field(38)) {
					text1 = text1 + "boss_version:" + this.boss_version + ";";
				}
				if (this.has_field.has_field(39)) {
					text1 = text1 + "boss_user:" + this.boss_user + ";";
				}
				if (this.has_field.has_field(40)) {
					// Prints the same bare elements as task_ids and ach_ids, each read as a long.
					foreach (long friend_id in this.attack_friends) {
						text1 = text1 + friend_id + ";";
					}
				}
				if (this.has_field.has_field(41)) {
					text1 = text1 + "deactivate_ts:" + this.deactivate_ts + ";";
				}
				// The closing brace is added even when no field was present.
				text1 = text1 + "}";
				return text1;
			}
		}

		/// <summary>
		/// SvrTown is the fuller town record. Its fifteen presence indices, 0 to 14, are each sent
		/// under wire tag index + 1, from uid on tag 1 to layout_ext on tag 15. Town below keeps
		/// these same tag numbers for the fields the two types share.
		/// </summary>
		public class SvrTown : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// The backing fields hold values only. Whether a field counts as set lives in
			/// has_field, so writing a backing field directly would leave it out of encode and
			/// ToString.
			/// </summary>
			private long _uid;
			private town.TownProfile _profile;
			private Dictionary<long, town.BuildingProfile> _layout;
			private town.Building _buildings;
			private long _logout;
			private town.Personal _personal;

			private long _create_ts;
			private town.ServerData _svr_data;
			private long _version;

			private town.ExtData _ext_data;
			private stat.TxActivtyUser _tx_act;

			/// <summary>
			/// Creates a record with no presence bits set; calling encode on it writes no fields.
			/// </summary>
			public SvrTown() : base(max_field_count)
			{
			}

			/// <summary>
			/// The base constructor receives the buffer before this body runs, so decode can read
			/// through this.deserialize straight away.
			/// </summary>
			public SvrTown(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode();
			}

			public long uid
			{
				get
				{
					return this._uid;
				}
				set
				{
					// Presence is marked for any assigned value, including 0. An explicitly
					// assigned zero uid is still encoded under tag 1, while one that was never
					// assigned is not.
					this.has_field.set_field(0, true);
					this._uid = value;
				}
			}
			/// <summary>
			/// Reports presence, not a non-default value: HasUid stays false until the setter runs,
			/// even though uid reads as 0 before then.
			/// </summary>
			public bool HasUid
			{
				get
				{
					return this.has_field.has_field(0);
				}
			}

			public town.TownProfile profile
			{
				get
				{
					return this._profile;
				}
				set
				{
					this.has_field.set_field(1, true);
					this._profile = value;
				}
			}
			public bool HasProfile
			{
				get
				{
					return this.has_field.has_field(1);
				}
			}

			/// <summary>
			/// Building map that decode keys by each entry's bid. The setter stores the caller's
			/// Dictionary instance, so later changes to that instance show up in encode and
			/// ToString.
			/// </summary>
			public Dictionary<long, town.BuildingProfile> layout
			{
				get
				{
					return this._layout;
				}
				set
				{
					this.has_field.set_field(2, true);
					this._layout = value;
				}
			}
			public bool HasLayout
			{
				get
				{
					return this.has_field.has_field(2);
				}
			}

			public town.Building buildings
			{
				get
				{
					return this._buildings;
				}
				set
				{
					this.has_field.set_field(3, true);
					this._buildings = value;
				}
			}
			public bool HasBuildings
			{
				get
				{
					return this.has_field.has_field(3);
				}
			}

			public long logout
			{
				get
				{
					return this._logout;
				}
				set
				{
					this.has_field.set_field(4, true);
					this._logout = value;
				}
			}
			public bool HasLogout
			{
				get
				{
					return this.has_field.has_field(4);
				}
			}

			public town.Personal personal
			{
				get
				{
					return this._personal;
				}
				set
				{
					this.has_field.set_field(5, true);
					this._personal = value;
				}
			}
			public bool HasPersonal
			{
				get
				{
					return this.has_field.has_field(5);
				}
			}

			public long create_ts
			{
				get
				{
					return this._create_ts;
				}
				set
				{
					this.has_field.set_field(6, true);
					this._create_ts = value;
				}
			}
			public bool HasCreate_ts
			{
				get
				{
					return this.has_field.has_field(6);
				}
			}

			/// <summary>
			/// Exists only in SvrTown (tag 8); Town has no property for this tag.
			/// </summary>
			public town.ServerData svr_data
			{
				get
				{
					return this._svr_data;
				}
				set
				{
					this.has_field.set_field(7, true);
					this._svr_data = value;
				}
			}
			public bool HasSvr_data
			{
				get
				{
					return this.has_field.has_field(7);
				}
			}

			public long version
			{
				get
				{
					return this._version;
				}
				set
				{
					this.has_field.set_field(8, true);
					this._version = value;
				}
			}
			public bool HasVersion
			{
				get
				{
					return this.has_field.has_field(8);
				}
			}

			public town.ExtData ext_data
			{
				get
				{
					return this._ext_data;
				}
				set
				{
					this.has_field.set_field(9, true);
					this._ext_data = value;
				}
			}
			public bool HasExt_data
			{
				get
				{
					return this.has_field.has_field(9);
				}
			}

			/// <summary>
			/// Sent under tag 11 and, like svr_data and ext_data, absent from Town.
			/// </summary>
			public stat.TxActivtyUser tx_act
			{
				get
				{
					return this._tx_act;
				}
				set
				{
					this.has_field.set_field(10, true);
					this._tx_act = value;
				}
			}

			public bool HasTx_act
			{
				get
				{
					return this.has_field.has_field(10);
				}
			}

			/// <summary>
			/// Declared among the accessors rather than with the other fields. Its position has no
			/// effect: open_id still uses presence index 11 and wire tag 12.
			/// </summary>
			private string _open_id;

			public string open_id
			{
				get
				{
					return this._open_id;
				}
				set
				{
					this.has_field.set_field(11, true);
					this._open_id = value;
				}
			}
			public bool HasOpen_id
			{
				get
				{
					return this.has_field.has_field(11);
				}
			}
			/// <summary>
			/// These three use presence indices 12, 13 and 14 and wire tags 13, 14 and 15.
			/// </summary>
			private stat.DailyTask _daily_task;
			private town.TownProfileExt _profile_ext;
			private town.LayoutExt _layout_ext;

			/// <summary>
			/// Because the field is static, it is initialised before any instance constructor reads
			/// it through base(max_field_count), even though it is declared late. The value 16
			/// exceeds the highest presence index used here, 14.
			/// </summary>
			private static int max_field_count = 16;

			public stat.DailyTask daily_task
			{
				get
				{
					return this._daily_task;
				}
				set
				{
					this.has_field.set_field(12, true);
					this._daily_task = value;
				}
			}
			public bool HasDaily_task
			{
				get
				{
					return this.has_field.has_field(12);
				}
			}

			public town.TownProfileExt profile_ext
			{
				get
				{
					return this._profile_ext;
				}
				set
				{
					this.has_field.set_field(13, true);
					this._profile_ext = value;
				}
			}
			public bool HasProfile_ext
			{
				get
				{
					return this.has_field.has_field(13);
				}
			}

			public town.LayoutExt layout_ext
			{
				get
				{
					return this._layout_ext;
				}
				set
				{
					this.has_field.set_field(14, true);
					this._layout_ext = value;
				}
			}
			public bool HasLayout_ext
			{
				get
				{
					return this.has_field.has_field(14);
				}
			}

			/// <summary>
			/// Reads tag/value pairs until read_tag returns -1 and dispatches on the wire tag,
			/// which is one above the presence index the setter marks. If a tag appears twice, the
			/// later value replaces the earlier one.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while ((tag = this.deserialize.read_tag()) != -1)
				{
					switch (tag)
					{
					case 1:
						this.uid = this.deserialize.read_integer();
						break;
					case 2:
						this.profile = this.deserialize.read_obj<town.TownProfile>();
						break;
					case 3:
						// The lambda takes each decoded BuildingProfile's bid as its dictionary
						// key, so the keys in layout come from the values themselves.
						this.layout = this.deserialize.read_map<long, town.BuildingProfile>(v => v.bid);
						break;
					case 4:
						this.buildings = this.deserialize.read_obj<town.Building>();
						break;
					case 5:
						this.logout = this.deserialize.read_integer();
						break;
					case 6:
						this.personal = this.deserialize.read_obj<town.Personal>();
						break;
					case 7:
						this.create_ts = this.deserialize.read_integer();
						break;
					case 8:
						this.svr_data = this.deserialize.read_obj<town.ServerData>();
						break;
					case 9:
						this.version = this.deserialize.read_integer();
						break;
					case 10:
						this.ext_data = this.deserialize.read_obj<town.ExtData>();
						break;
					case 11:
						this.tx_act = this.deserialize.read_obj<stat.TxActivtyUser>();
						break;
					case 12:
						this.open_id = this.deserialize.read_string();
						break;
					case 13:
						this.daily_task = this.deserialize.read_obj<stat.DailyTask>();
						break;
					case 14:
						this.profile_ext = this.deserialize.read_obj<town.TownProfileExt>();
						break;
					case 15:
						this.layout_ext = this.deserialize.read_obj<town.LayoutExt>();
						break;
					// Unknown tags are consumed by read_unknow_data, so decoding carries on past
					// tags this type does not define, such as 0 or 16.
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Opens the serializer on the given stream and writes each present field under its
			/// wire tag, in ascending tag order. It returns the int from serialize.close(). Fields
			/// whose bit is clear are left out entirely, so a receiver that decodes the buffer sees
			/// them as absent.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				// Every write sits between this open and the close at the end.
				this.serialize.open(stream);
				if (this.has_field.has_field(0))
				{
					this.serialize.write_integer(this.uid, 1);
				}
				if (this.has_field.has_field(1))
				{
					this.serialize.write_obj(this.profile, 2);
				}
				if (this.has_field.has_field(2))
				{
					// The map is written with the two-type-argument write_obj overload. decode
					// reads it back with read_map, which rebuilds the keys from each value's bid.
					this.serialize.write_obj<long, town.BuildingProfile>(this.layout, 3);
				}
				if (this.has_field.has_field(3))
				{
					this.serialize.write_obj(this.buildings, 4);
				}
				if (this.has_field.has_field(4))
				{
					this.serialize.write_integer(this.logout, 5);
				}
				if (this.has_field.has_field(5))
				{
					this.serialize.write_obj(this.personal, 6);
				}
				if (this.has_field.has_field(6))
				{
					this.serialize.write_integer(this.create_ts, 7);
				}
				if (this.has_field.has_field(7))
				{
					this.serialize.write_obj(this.svr_data, 8);
				}
				if (this.has_field.has_field(8))
				{
					this.serialize.write_integer(this.version, 9);
				}
				if (this.has_field.has_field(9))
				{
					this.serialize.write_obj(this.ext_data, 10);
				}
				if (this.has_field.has_field(10))
				{
					this.serialize.write_obj(this.tx_act, 11);
				}
				if (this.has_field.has_field(11))
				{
					this.serialize.write_string(this.open_id, 12);
				}
				if (this.has_field.has_field(12))
				{
					this.serialize.write_obj(this.daily_task, 13);
				}
				if (this.has_field.has_field(13))
				{
					this.serialize.write_obj(this.profile_ext, 14);
				}
				if (this.has_field.has_field(14))
				{
					this.serialize.write_obj(this.layout_ext, 15);
				}
				// The value returned by close is passed straight back as encode's result.
				return this.serialize.close();
			}

			/// <summary>
			/// Walks the presence bits in the same order as encode, giving text such as
			/// "{uid:1;version:3;}". Nested objects print through their own ToString, as ServerData
			/// does for svr_data.
			/// </summary>
			public override string ToString()
			{
				string text1 = "{";
				if (this.has_field.has_field(0))
				{
					text1 = text1 + "uid:" + this.uid + ";";
				}
				if (this.has_field.has_field(1))
				{
					text1 = text1 + "profile:" + this.profile + ";";
				}
				if (this.has_field.has_field(2))
				{
					// Layout entries print as "key,value;" with no "layout:" label. For example, a
					// map {5 -> p} adds "5,", then p's text, then ";". A null layout whose bit is
					// set makes this foreach throw.
					foreach (KeyValuePair<long, town.BuildingProfile> pair in this.layout)
					{
						text1 = text1 + pair.Key + "," + pair.Value + ";";
					}
				}
				if (this.has_field.has_field(3))
				{
					text1 = text1 + "buildings:" + this.buildings + ";";
				}
				if (this.has_field.has_field(4))
				{
					text1 = text1 + "logout:" + this.logout + ";";
				}
				if (this.has_field.has_field(5))
				{
					text1 = text1 + "personal:" + this.personal + ";";
				}
				if (this.has_field.has_field(6))
				{
					text1 = text1 + "create_ts:" + this.create_ts + ";";
				}
				if (this.has_field.has_field(7))
				{
					text1 = text1 + "svr_data:" + this.svr_data + ";";
				}
				if (this.has_field.has_field(8))
				{
					text1 = text1 + "version:" + this.version + ";";
				}
				if (this.has_field.has_field(9))
				{
					text1 = text1 + "ext_data:" + this.ext_data + ";";
				}
				if (this.has_field.has_field(10))
				{
					text1 = text1 + "tx_act:" + this.tx_act + ";";
				}
				if (this.has_field.has_field(11))
				{
					text1 = text1 + "open_id:" + this.open_id + ";";
				}
				if (this.has_field.has_field(12))
				{
					text1 = text1 + "daily_task:" + this.daily_task + ";";
				}
				if (this.has_field.has_field(13))
				{
					text1 = text1 + "profile_ext:" + this.profile_ext + ";";
				}
				if (this.has_field.has_field(14))
				{
					text1 = text1 + "layout_ext:" + this.layout_ext + ";";
				}
				text1 = text1 + "}";
				return text1;
			}
		}

		/// <summary>
		/// Town carries SvrTown's fields except svr_data, ext_data and tx_act, on twelve presence
		/// indices, 0 to 11. Its wire tags keep SvrTown's numbers, so tags 8, 10 and 11 are
		/// skipped, and from version onward the tag no longer equals index + 1. For example,
		/// version is index 7 on tag 9, open_id is index 8 on tag 12, and layout_ext is index 11 on
		/// tag 15.
		/// </summary>
		public class Town : Sproto.SprotoTypeBase
		{
			private long _uid;
			private town.TownProfile _profile;
			private Dictionary<long, town.BuildingProfile> _layout;
			private town.Building _buildings;
			private long _logout;
			private town.Personal _personal;

			private long _create_ts;
			private long _version;

			private string _open_id;
			private stat.DailyTask _daily_task;
			private town.TownProfileExt _profile_ext;
			private town.LayoutExt _layout_ext;

			/// <summary>
			/// 15 exceeds the highest presence index used here, 11.
			/// </summary>
			private static int max_field_count = 15;

			public Town() : base(max_field_count)
			{
			}

			public Town(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode();
			}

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

			public town.TownProfile profile
			{
				get
				{
					return this._profile;
				}
				set
				{
					this.has_field.set_field(1, true);
					this._profile = value;
				}
			}
			public bool HasProfile
			{
				get
				{
					return this.has_field.has_field(1);
				}
			}

			public Dictionary<long, town.BuildingProfile> layout
			{
				get
				{
					return this._layout;
				}
				set
				{
					this.has_field.set_field(2, true);
					this._layout = value;
				}
			}
			public bool HasLayout
			{
				get
				{
					return this.has_field.has_field(2);
				}
			}

			public town.Building buildings
			{
				get
				{
					return this._buildings;
				}
				set
				{
					this.has_field.set_field(3, true);
					this._buildings = value;
				}
			}
			public bool HasBuildings
			{
				get
				{
					return this.has_field.has_field(3);
				}
			}

			public long logout
			{
				get
				{
					return this._logout;
				}
				set
				{
					this.has_field.set_field(4, true);
					this._logout = value;
				}
			}
			public bool HasLogout
			{
				get
				{
					return this.has_field.has_field(4);
				}
			}

			public town.Personal personal
			{
				get
				{
					return this._personal;
				}
				set
				{
					this.has_field.set_field(5, true);
					this._personal = value;
				}
			}
			public bool HasPersonal
			{
				get
				{
					return this.has_field.has_field(5);
				}
			}

			public long create_ts
			{
				get
				{
					return this._create_ts;
				}
				set
				{
					this.has_field.set_field(6, true);
					this._create_ts = value;
				}
			}
			public bool HasCreate_ts
			{
				get
				{
					return this.has_field.has_field(6);
				}
			}

			/// <summary>
			/// Presence index 7 but wire tag 9. The index must match across the setter, HasVersion,
			/// encode and ToString, and the tag must match between encode and decode.
			/// </summary>
			public long version
			{
				get
				{
					return this._version;
				}
				set
				{
					this.has_field.set_field(7, true);
					this._version = value;
				}
			}
			public bool HasVersion
			{
				get
				{
					return this.has_field.has_field(7);
				}
			}

			/// <summary>
			/// Index 8 travels on tag 12 because tags 10 and 11 carry ext_data and tx_act in
			/// SvrTown, and Town has no property for them.
			/// </summary>
			public string open_id
			{
				get
				{
					return this._open_id;
				}
				set
				{
					this.has_field.set_field(8, true);
					this._open_id = value;
				}
			}
			public bool HasOpen_id
			{
				get
				{
					return this.has_field.has_field(8);
				}
			}

			public stat.DailyTask daily_task
			{
				get
				{
					return this._daily_task;
				}
				set
				{
					this.has_field.set_field(9, true);
					this._daily_task = value;
				}
			}
			public bool HasDaily_task
			{
				get
				{
					return this.has_field.has_field(9);
				}
			}

			public town.TownProfileExt profile_ext
			{
				get
				{
					return this._profile_ext;
				}
				set
				{
					this.has_field.set_field(10, true);
					this._profile_ext = value;
				}
			}
			public bool HasProfile_ext
			{
				get
				{
					return this.has_field.has_field(10);
				}
			}

			public town.LayoutExt layout_ext
			{
				get
				{
					return this._layout_ext;
				}
				set
				{
					this.has_field.set_field(11, true);
					this._layout_ext = value;
				}
			}
			public bool HasLayout_ext
			{
				get
				{
					return this.has_field.has_field(11);
				}
			}

			/// <summary>
			/// Same loop as SvrTown.decode, except that tag 9 maps to index 7 and tags 12 to 15 map
			/// to indices 8 to 11.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while ((tag = this.deserialize.read_tag()) != -1)
				{
					switch (tag)
					{
					case 1:
						this.uid = this.deserialize.read_integer();
						break;
					case 2:
						this.profile = this.deserialize.read_obj<town.TownProfile>();
						break;
					case 3:
						this.layout = this.deserialize.read_map<long, town.BuildingProfile>(v => v.bid);
						break;
					case 4:
						this.buildings = this.deserialize.read_obj<town.Building>();
						break;
					case 5:
						this.logout = this.deserialize.read_integer();
						break;
					case 6:
						this.personal = this.deserialize.read_obj<town.Personal>();
						break;
					case 7:
						this.create_ts = this.deserialize.read_integer();
						break;
					// There is no case 8: tag 8, which is svr_data in SvrTown, falls through to
					// default.
					case 9:
						this.version = this.deserialize.read_integer();
						break;
					case 12:
						this.open_id = this.deserialize.read_string();
						break;
					case 13:
						this.daily_task = this.deserialize.read_obj<stat.DailyTask>();
						break;
					case 14:
						this.profile_ext = this.deserialize.read_obj<town.TownProfileExt>();
						break;
					case 15:
						this.layout_ext = this.deserialize.read_obj<town.LayoutExt>();
						break;
					// Tags 8, 10 and 11 land here along with any other unknown tag and are
					// skipped. A buffer produced by SvrTown.encode therefore decodes into a Town
					// that has only the shared fields set.
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Writes present fields with the same tags SvrTown uses for them, so the presence
			/// index and the wire tag differ from index 7 onward.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0))
				{
					this.serialize.write_integer(this.uid, 1);
				}
				if (this.has_field.has_field(1))
				{
					this.serialize.write_obj(this.profile, 2);
				}
				if (this.has_field.has_field(2))
				{
					this.serialize.write_obj<long, town.BuildingProfile>(this.layout, 3);
				}
				if (this.has_field.has_field(3))
				{
					this.serialize.write_obj(this.buildings, 4);
				}
				if (this.has_field.has_field(4))
				{
					this.serialize.write_integer(this.logout, 5);
				}
				if (this.has_field.has_field(5))
				{
					this.serialize.write_obj(this.personal, 6);
				}
				if (this.has_field.has_field(6))
				{
					this.serialize.write_integer(this.create_ts, 7);
				}
				// Index 7 is written under tag 9, matching case 9 in decode and SvrTown's tag for
				// version.
				if (this.has_field.has_field(7))
				{
					this.serialize.write_integer(this.version, 9);
				}
				if (this.has_field.has_field(8))
				{
					this.serialize.write_string(this.open_id, 12);
				}
				if (this.has_field.has_field(9))
				{
					this.serialize.write_obj(this.daily_task, 13);
				}
				if (this.has_field.has_field(10))
				{
					this.serialize.write_obj(this.profile_ext, 14);
				}
				if (this.has_field.has_field(11))
				{
					this.serialize.write_obj(this.layout_ext, 15);
				}
				return this.serialize.close();
			}

			/// <summary>
			/// Prints by presence index, so the field order matches encode; labels are the property
			/// names, not the tags.
			/// </summary>
			public override string ToString()
			{
				string text1 = "{";
				if (this.has_field.has_field(0))
				{
					text1 = text1 + "uid:" + this.uid + ";";
				}
				if (this.has_field.has_field(1))
				{
					text1 = text1 + "profile:" + this.profile + ";";
				}
				if (this.has_field.has_field(2))
				{
					foreach (KeyValuePair<long, town.BuildingProfile> pair in this.layout)
					{
						text1 = text1 + pair.Key + "," + pair.Value + ";";
					}
				}
				if (this.has_field.has_field(3))
				{
					text1 = text1 + "buildings:" + this.buildings + ";";
				}
				if (this.has_field.has_field(4))
				{
					text1 = text1 + "logout:" + this.logout + ";";
				}
				if (this.has_field.has_field(5))
				{
					text1 = text1 + "personal:" + this.personal + ";";
				}
				if (this.has_field.has_field(6))
				{
					text1 = text1 + "create_ts:" + this.create_ts + ";";
				}
				if (this.has_field.has_field(7))
				{
					text1 = text1 + "version:" + this.version + ";";
				}
				if (this.has_field.has_field(8))
				{
					text1 = text1 + "open_id:" + this.open_id + ";";
				}
				if (this.has_field.has_field(9))
				{
					text1 = text1 + "daily_task:" + this.daily_task + ";";
				}
				if (this.has_field.has_field(10))
				{
					text1 = text1 + "profile_ext:" + this.profile_ext + ";";
				}
				if (this.has_field.has_field(11))
				{
					text1 = text1 + "layout_ext:" + this.layout_ext + ";";
				}
				text1 = text1 + "}";
				return text1;
			}
		}

		/// <summary>
		/// TownFactor holds eleven long values on presence indices 0 to 10, each sent under wire
		/// tag index + 1. Every field is read with read_integer and written with write_integer.
		/// </summary>
		public class TownFactor : Sproto.SprotoTypeBase
		{
			private long _res_addition;
			private long _time_cost_discount;
			private long _devour_addition;
			private long _monster_addition;
			private long _hero_exp_addition;
			private long _devour_exp_addition;
			private long _crystal_package;
			private long _portal_energy_addition;
			private long _summon_switch;
			private long _activity_theme;
			private long _activity_point_switch;

			/// <summary>
			/// 12 exceeds the highest presence index used here, 10.
			/// </summary>
			private static int max_field_count = 12;

			public TownFactor() : base(max_field_count)
			{
			}

			public TownFactor(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode();
			}

			public long res_addition
			{
				get
				{
					return this._res_addition;
				}
				set
				{
					// As in the other types, the setter marks the bit for any value, so assigning
					// 0 still sends tag 1 with value 0.
					this.has_field.set_field(0, true);
					this._res_addition = value;
				}
			}
			public bool HasRes_addition
			{
				get
				{
					return this.has_field.has_field(0);
				}
			}

			public long time_cost_discount
			{
				get
				{
					return this._time_cost_discount;
				}
				set
				{
					this.has_field.set_field(1, true);
					this._time_cost_discount = value;
				}
			}
			public bool HasTime_cost_discount
			{
				get
				{
					return this.has_field.has_field(1);
				}
			}

			public long devour_addition
			{
				get
				{
					return this._devour_addition;
				}
				set
				{
					this.has_field.set_field(2, true);
					this._devour_addition = value;
				}
			}
			public bool HasDevour_addition
			{
				get
				{
					return this.has_field.has_field(2);
				}
			}

			public long monster_addition
			{
				get
				{
					return this._monster_addition;
				}
				set
				{
					this.has_field.set_field(3, true);
					this._monster_addition = value;
				}
			}
			public bool HasMonster_addition
			{
				get
				{
					return this.has_field.has_field(3);
				}
			}

			public long hero_exp_addition
			{
				get
				{
					return this._hero_exp_addition;
				}
				set
				{
					this.has_field.set_field(4, true);
					this._hero_exp_addition = value;
				}
			}
			public bool HasHero_exp_addition
			{
				get
				{
					return this.has_field.has_field(4);
				}
			}

			public long devour_exp_addition
			{
				get
				{
					return this._devour_exp_addition;
				}
				set
				{
					this.has_field.set_field(5, true);
					this._devour_exp_addition = value;
				}
			}
			public bool HasDevour_exp_addition
			{
				get
				{
					return this.has_field.has_field(5);
				}
			}

			public long crystal_package
			{
				get
				{
					return this._crystal_package;
				}
				set
				{
					this.has_field.set_field(6, true);
					this._crystal_package = value;
				}
			}
			public bool HasCrystal_package
			{
				get
				{
					return this.has_field.has_field(6);
				}
			}

			public long portal_energy_addition
			{
				get
				{
					return this._portal_energy_addition;
				}
				set
				{
					this.has_field.set_field(7, true);
					this._portal_energy_addition = value;
				}
			}
			public bool HasPortal_energy_addition
			{
				get
				{
					return this.has_field.has_field(7);
				}
			}

			public long summon_switch
			{
				get
				{
					return this._summon_switch;
				}
				set
				{
					this.has_field.set_field(8, true);
					this._summon_switch = value;
				}
			}
			public bool HasSummon_switch
			{
				get
				{
					return this.has_field.has_field(8);
				}
			}

			public long activity_theme
			{
				get
				{
					return this._activity_theme;
				}
				set
				{
					this.has_field.set_field(9, true);
					this._activity_theme = value;
				}
			}
			public bool HasActivity_theme
			{
				get
				{
					return this.has_field.has_field(9);
				}
			}

			public long activity_point_switch
			{
				get
				{
					return this._activity_point_switch;
				}
				set
				{
					this.has_field.set_field(10, true);
					this._activity_point_switch = value;
				}
			}
			public bool HasActivity_point_switch
			{
				get
				{
					return this.has_field.has_field(10);
				}
			}

			/// <summary>
			/// Tags 1 to 11 map through the setters to presence indices 0 to 10. Any other tag is
			/// skipped, and a repeated tag keeps its last value.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while ((tag = this.deserialize.read_tag()) != -1)
				{
					switch (tag)
					{
					case 1:
						this.res_addition = this.deserialize.read_integer();
						break;
					case 2:
						this.time_cost_discount = this.deserialize.read_integer();
						break;
					case 3:
						this.devour_addition = this.deserialize.read_integer();
						break;
					case 4:
						this.monster_addition = this.deserialize.read_integer();
						break;
					case 5:
						this.hero_exp_addition = this.deserialize.read_integer();
						break;
					case 6:
						this.devour_exp_addition = this.deserialize.read_integer();
						break;
					case 7:
						this.crystal_package = this.deserialize.read_integer();
						break;
					case 8:
						this.portal_energy_addition = this.deserialize.read_integer();
						break;
					case 9:
						this.summon_switch = this.deserialize.read_integer();
						break;
					case 10:
						this.activity_theme = this.deserialize.read_integer();
						break;
					case 11:
						this.activity_point_switch = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Writes each present integer under tag index + 1. For example, if only summon_switch
			/// is set, to 1, then only tag 9 is written, carrying 1.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open(stream);
				if (this.has_field.has_field(0))
				{
					this.serialize.write_integer(this.res_addition, 1);
				}
				if (this.has_field.has_field(1))
				{
					this.serialize.write_integer(this.time_cost_discount, 2);
				}
				if (this.has_field.has_field(2))
				{
					this.serialize.write_integer(this.devour_addition, 3);
				}
				if (this.has_field.has_field(3))
				{
					this.serialize.write_integer(this.monster_addition, 4);
				}
				if (this.has_field.has_field(4))
				{
					this.serialize.write_integer(this.hero_exp_addition, 5);
				}
				if (this.has_field.has_field(5))
				{
					this.serialize.write_integer(this.devour_exp_addition, 6);
				}
				if (this.has_field.has_field(6))
				{
					this.serialize.write_integer(this.crystal_package, 7);
				}
				if (this.has_field.has_field(7))
				{
					this.serialize.write_integer(this.portal_energy_addition, 8);
				}
				if (this.has_field.has_field(8))
				{
					this.serialize.write_integer(this.summon_switch, 9);
				}
				if (this.has_field.has_field(9))
				{
					this.serialize.write_integer(this.activity_theme, 10);
				}
				if (this.has_field.has_field(10))
				{
					this.serialize.write_integer(this.activity_point_switch, 11);
				}
				return this.serialize.close();
			}

			/// <summary>
			/// Example: with res_addition 5 and activity_theme 2 set, the result is
			/// "{res_addition:5;activity_theme:2;}".
			/// </summary>
			public override string ToString()
			{
				string text1 = "{";
				if (this.has_field.has_field(0))
				{
					text1 = text1 + "res_addition:" + this.res_addition + ";";
				}
				if (this.has_field.has_field(1))
				{
					text1 = text1 + "time_cost_discount:" + this.time_cost_discount + ";";
				}
				if (this.has_field.has_field(2))
				{
					text1 = text1 + "devour_addition:" + this.devour_addition + ";";
				}
				if (this.has_field.has_field(3))
				{
					text1 = text1 + "monster_addition:" + this.monster_addition + ";";
				}
				if (this.has_field.has_field(4))
				{
					text1 = text1 + "hero_exp_addition:" + this.hero_exp_addition + ";";
				}
				if (this.has_field.has_field(5))
				{
					text1 = text1 + "devour_exp_addition:" + this.devour_exp_addition + ";";
				}
				if (this.has_field.has_field(6))
				{
					text1 = text1 + "crystal_package:" + this.crystal_package + ";";
				}
				if (this.has_field.has_field(7))
				{
					text1 = text1 + "portal_energy_addition:" + this.portal_energy_addition + ";";
				}
				if (this.has_field.has_field(8))
				{
					text1 = text1 + "summon_switch:" + this.summon_switch + ";";
				}
				if (this.has_field.has_field(9))
				{
					text1 = text1 + "activity_theme:" + this.activity_theme + ";";
				}
				if (this.has_field.has_field(10))
				{
					text1 = text1 + "activity_point_switch:" + this.activity_point_switch + ";";
				}
				text1 = text1 + "}";
				return text1;
			}
		}

		public partial class TownLayoutProfile : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Pairs a layout id (presence index 0) with a building map (index 1) of the same type
			/// as SvrTown.layout.
			/// </summary>
			private long _layout_id;
			private Dictionary<long, town.BuildingProfile> _layout;

			/// <summary>
			/// Passes the class's max_field_count to the base constructor, as the other types do.
			/// </summary>
			public TownLayoutProfile() : base(max_field_count)
			{
			}

			/// <summary>
			/// The buffer goes to the base constructor before decode runs.
			/// </summary>
			public TownLayoutProfile(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode();
			}

			public long layout_id
			{
				get
				{
					return this._layout_id;
				}
				set
				{
					// Marks index 0 for any assigned id, including 0.
					this.has_field.set_field(0, true);
					this._layout_id = value;
				}
			}
			public bool HasLayout_id
			{
				get
				{
					return this.has_field.has_field(0);
				}
			}

			/// <summary>
			/// Setting the map marks index 1 whatever is assigned, including null, and keeps the
			/// caller's Dictionary instance rather than a copy.
			/// </summary>
			public Dictionary<long, town.BuildingProfile> layout
			{
				get
				{
					return this._layout;
				}
				set
				{
					this.has_field.set_field(1, true);
					this._layout = value;
				}
			}
			public bool HasLayout
			{
				get
				{
					return this.has_field.has_field(1);
				}
			}
		}
	}
}
