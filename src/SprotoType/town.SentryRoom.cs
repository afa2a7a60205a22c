/*
 * Builds the text form of town.Personal and the full wire mapping for town.SentryRoom and
 * town.ServerData, which are message types built on Sproto.SprotoTypeBase. Each property setter
 * marks its slot in the shared has_field bitset, and that bitset alone decides what encode writes
 * and what ToString prints. Decoding runs from the byte[] constructors: decode reads tags until
 * read_tag returns -1 and assigns through the setters, so every decoded field becomes present, and
 * it skips tags it does not know. Slot numbers (has_field indices) and wire tags are separate
 * numbers, so for each field the tag used in encode must match its case in decode.
 */
using System.Collections.Generic;

namespace SprotoType {
	public partial class town : Sproto.SprotoTypeBase {
		public partial class Personal : Sproto.SprotoTypeBase {
			/// <summary>
			/// Slot count declared for Personal; the ToString below checks slots 0 through 50 of
			/// it.
			/// </summary>
			static int max_field_count = 56;

			/// <summary>
			/// Builds a brace-wrapped string by appending "name:value;" for each slot whose
			/// has_field bit is set, in slot order 0 to 50. For example, with only like=3 and
			/// praise=1 set the result is "{like:3;praise:1;}", and with nothing set it is "{}".
			/// Each append makes a new string, so cost grows with the number of present fields.
			/// </summary>
			public override string ToString()
			{
				string _str = "{";
				if (this.has_field.has_field(0)) {
					_str = _str + "like:" + this.like.ToString() + ";";
				}
				if (this.has_field.has_field(1)) {
					_str = _str + "praise:" + this.praise.ToString() + ";";
				}
				if (this.has_field.has_field(2)) {
					_str = _str + "share:" + this.share.ToString() + ";";
				}
				if (this.has_field.has_field(3)) {
					_str = _str + "world_chat_off:" + this.world_chat_off.ToString() + ";";
				}
				if (this.has_field.has_field(4)) {
					_str = _str + "signed_index:" + this.signed_index.ToString() + ";";
				}
				if (this.has_field.has_field(5)) {
					_str = _str + "signed_time:" + this.signed_time.ToString() + ";";
				}
				if (this.has_field.has_field(6)) {
					_str = _str + "pvp_share:" + this.pvp_share.ToString() + ";";
				}
				if (this.has_field.has_field(7)) {
					_str = _str + "mail_confirm:" + this.mail_confirm.ToString() + ";";
				}
				if (this.has_field.has_field(8)) {
					_str = _str + "devour_green:" + this.devour_green.ToString() + ";";
				}
				if (this.has_field.has_field(9)) {
					_str = _str + "devour_blue:" + this.devour_blue.ToString() + ";";
				}
				if (this.has_field.has_field(10)) {
					_str = _str + "devour_purple:" + this.devour_purple.ToString() + ";";
				}
				if (this.has_field.has_field(11)) {
					_str = _str + "devour_count:" + this.devour_count.ToString() + ";";
				}
				if (this.has_field.has_field(12)) {
					_str = _str + "daily_invite:" + this.daily_invite.ToString() + ";";
				}
				if (this.has_field.has_field(13)) {
					_str = _str + "daily_present:" + this.daily_present.ToString() + ";";
				}
				if (this.has_field.has_field(14)) {
					// Slot 14 is a list, and each element is appended as bare "value;" with no
					// field name. So like=3 plus invite_tasks [7, 9] prints "{like:3;7;9;}". If
					// the bit is set while the list is null, foreach throws
					// NullReferenceException.
					foreach (long item_value in this.invite_tasks) {
						_str = _str + item_value.ToString() + ";";
					}
				}
				if (this.has_field.has_field(15)) {
					_str = _str + "daily_frd_atk:" + this.daily_frd_atk.ToString() + ";";
				}
				if (this.has_field.has_field(16)) {
					_str = _str + "total_invite:" + this.total_invite.ToString() + ";";
				}
				if (this.has_field.has_field(17)) {
					_str = _str + "summon_energy:" + this.summon_energy.ToString() + ";";
				}
				if (this.has_field.has_field(18)) {
					_str = _str + "summon_green:" + this.summon_green.ToString() + ";";
				}
				if (this.has_field.has_field(19)) {
					_str = _str + "summon_blue:" + this.summon_blue.ToString() + ";";
				}
				if (this.has_field.has_field(20)) {
					_str = _str + "summon_purple:" + this.summon_purple.ToString() + ";";
				}
				if (this.has_field.has_field(21)) {
					_str = _str + "pve:" + this.pve.ToString() + ";";
				}
				if (this.has_field.has_field(22)) {
					// Map slots print each entry as "key,value;" using the value's own ToString,
					// also without the field name. Entries come out in the Dictionary's
					// enumeration order.
					foreach(System.Collections.Generic.KeyValuePair<long, Item> _tmp in this.bought_products) {
						_str = _str + _tmp.Key.ToString() + "," + _tmp.Value.ToString() + ";";
					}
				}
				if (this.has_field.has_field(23)) {
					_str = _str + "achivement:" + this.achivement.ToString() + ";";
				}
				if (this.has_field.has_field(24)) {
					_str = _str + "task:" + this.task.ToString() + ";";
				}
				if (this.has_field.has_field(25)) {
					foreach(System.Collections.Generic.KeyValuePair<long, ExchangeItem> _tmp in this.res_exchanges) {
						_str = _str + _tmp.Key.ToString() + "," + _tmp.Value.ToString() + ";";
					}
				}
				if (this.has_field.has_field(26)) {
					_str = _str + "daily_medal:" + this.daily_medal.ToString() + ";";
				}
				if (this.has_field.has_field(27)) {
					_str = _str + "daily_quests:" + this.daily_quests.ToString() + ";";
				}
				if (this.has_field.has_field(28)) {
					_str = _str + "black_market:" + this.black_market.ToString() + ";";
				}
				if (this.has_field.has_field(29)) {
					// The video_ads values are stat.VideoAds and print through their own ToString,
					// nested inside this string.
					foreach(System.Collections.Generic.KeyValuePair<long, stat.VideoAds> _tmp in this.video_ads) {
						_str = _str + _tmp.Key.ToString() + "," + _tmp.Value.ToString() + ";";
					}
				}
				if (this.has_field.has_field(30)) {
					_str = _str + "continue_sign:" + this.continue_sign.ToString() + ";";
				}
				if (this.has_field.has_field(31)) {
					_str = _str + "refuse_rmd:" + this.refuse_rmd.ToString() + ";";
				}
				if (this.has_field.has_field(32)) {
					_str = _str + "guild_recommend:" + this.guild_recommend.ToString() + ";";
				}
				if (this.has_field.has_field(33)) {
					_str = _str + "pay_usl:" + this.pay_usl.ToString() + ";";
				}
				if (this.has_field.has_field(34)) {
					_str = _str + "pay_upc:" + this.pay_upc.ToString() + ";";
				}
				if (this.has_field.has_field(35)) {
					_str = _str + "pay_vp_id:" + this.pay_vp_id.ToString() + ";";
				}
				if (this.has_field.has_field(36)) {
					_str = _str + "pay_vp_start:" + this.pay_vp_start.ToString() + ";";
				}
				if (this.has_field.has_field(37)) {
					_str = _str + "pay_vp_end:" + this.pay_vp_end.ToString() + ";";
				}
				if (this.has_field.has_field(38)) {
					_str = _str + "last_login_ts:" + this.last_login_ts.ToString() + ";";
				}
				if (this.has_field.has_field(39)) {
					_str = _str + "last_login_num:" + this.last_login_num.ToString() + ";";
				}
				if (this.has_field.has_field(40)) {
					_str = _str + "modify_country_num:" + this.modify_country_num.ToString() + ";";
				}
				if (this.has_field.has_field(41)) {
					_str = _str + "change_name_num:" + this.change_name_num.ToString() + ";";
				}
				if (this.has_field.has_field(42)) {
					_str = _str + "pay_vp_status:" + this.pay_vp_status.ToString() + ";";
				}
				if (this.has_field.has_field(43)) {
					_str = _str + "pay_vp_vaild:" + this.pay_vp_vaild.ToString() + ";";
				}
				if (this.has_field.has_field(44)) {
					_str = _str + "vip_update_point:" + this.vip_update_point.ToString() + ";";
				}
				if (this.has_field.has_field(45)) {
					_str = _str + "vip_update_time:" + this.vip_update_time.ToString() + ";";
				}
				if (this.has_field.has_field(46)) {
					_str = _str + "pay_vp_level_id:" + this.pay_vp_level_id.ToString() + ";";
				}
				if (this.has_field.has_field(47)) {
					_str = _str + "pay_vp_level_start:" + this.pay_vp_level_start.ToString() + ";";
				}
				if (this.has_field.has_field(48)) {
					_str = _str + "pay_vp_level_end:" + this.pay_vp_level_end.ToString() + ";";
				}
				if (this.has_field.has_field(49)) {
					_str = _str + "pay_vp_level_vaild:" + this.pay_vp_level_vaild.ToString() + ";";
				}
				if (this.has_field.has_field(50)) {
					// Slot 50 is the last slot checked. The closing brace is added whether or not
					// any slot was present.
					foreach(System.Collections.Generic.KeyValuePair<long, MonthCard> _tmp in this.month_cards) {
						_str = _str + _tmp.Key.ToString() + "," + _tmp.Value.ToString() + ";";
					}
				}
				_str = _str + "}";
				return _str;
			}
		}
	}

	public partial class town : Sproto.SprotoTypeBase {
		/// <summary>
		/// Message with two optional fields, bid (slot 0, wire tag 1) and troops (slot 1, wire tag
		/// 2). Because presence is tracked per slot in has_field, an unset field is distinct from
		/// one set to 0 or null.
		/// </summary>
		public class SentryRoom : Sproto.SprotoTypeBase {
			/// <summary>
			/// Empty instance with no slot marked: encode writes no fields and ToString returns
			/// "{}".
			/// </summary>
			public SentryRoom() : base(max_field_count) {}
			/// <summary>
			/// Decodes during construction: the base receives the buffer, and decode reads it
			/// through deserialize. The object is fully populated when the constructor returns.
			/// </summary>
			public SentryRoom(byte[] buffer) : base(max_field_count, buffer) { this.decode(); }
			private long _bid;
			public long bid {
				set {
					// Any assignment, including 0, marks slot 0 present, and that is what later
					// makes encode write tag 1.
					has_field.set_field(0, true);
					this._bid = value;
				}
				get {
					return this._bid;
				}
			}
			public bool HasBid {
				get {
					return has_field.has_field(0);
				}
			}
			/// <summary>
			/// Keyed by each troop's troop_type after decoding; see decode.
			/// </summary>
			private Dictionary<long, common.Troop> _troops;
			public Dictionary<long, common.Troop> troops {
				set {
					// The setter stores the dictionary reference itself, so later changes to that
					// dictionary show up in encode and ToString. Assigning null still marks slot 1
					// present.
					has_field.set_field(1, true);
					this._troops = value;
				}
				get {
					return this._troops;
				}
			}
			public bool HasTroops {
				get {
					return has_field.has_field(1);
				}
			}

			protected override void decode()
			{
				int _tag = -1;
				// read_tag yields the next field's wire tag, or -1 at the end of input. Each case
				// assigns through the property setter, so the matching has_field bit is set as a
				// side effect.
				while (-1 != (_tag = this.deserialize.read_tag())) {
					switch (_tag) {
					case 1:
						this.bid = this.deserialize.read_integer();
						break;
					case 2:
						// The key selector takes each map key from the value's troop_type field,
						// so a Troop whose troop_type is 4 is stored under key 4. There is no
						// separate key on the wire.
						this.troops = this.deserialize.read_map<long, common.Troop>((common.Troop v) => {return v.troop_type;});
						break;
					default:
						// Tags with no case are consumed and dropped, which keeps the reader
						// aligned on the next field. This lets input carrying extra fields still
						// decode.
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(Sproto.SprotoStream stream) {
				// open must run before any write, and close after the last one. Only slots whose
				// bit is set are written, in ascending tag order, and the writes read the backing
				// fields directly.
				this.serialize.open(stream);
				if (this.has_field.has_field(0))  {
					this.serialize.write_integer(this._bid, 1);
				}
				if (this.has_field.has_field(1))  {
					// Decode rebuilds the keys from each Troop's troop_type. For a round trip to
					// give back the same map, each key should equal its value's troop_type.
					this.serialize.write_obj(this._troops, 2);
				}
				return this.serialize.close();
			}
			/// <summary>
			/// Slot count handed to the base constructor for SentryRoom's has_field; bid and troops
			/// use slots 0 and 1.
			/// </summary>
			static int max_field_count = 3;

			/// <summary>
			/// For example, bid=5 and one troop under key 2 yields "{bid:5;2,&lt;troop text&gt;;}",
			/// where the troop text is that Troop's own ToString. The troops entries carry no
			/// label. A null dictionary with slot 1 set throws in the foreach.
			/// </summary>
			public override string ToString()
			{
				string _str = "{";
				if (this.has_field.has_field(0)) {
					_str = _str + "bid:" + this.bid.ToString() + ";";
				}
				if (this.has_field.has_field(1)) {
					foreach(System.Collections.Generic.KeyValuePair<long, common.Troop> _tmp in this.troops) {
						_str = _str + _tmp.Key.ToString() + "," + _tmp.Value.ToString() + ";";
					}
				}
				_str = _str + "}";
				return _str;
			}
		}
	}
	public partial class town : Sproto.SprotoTypeBase {
		public partial class ServerData : Sproto.SprotoTypeBase {
			public ServerData() : base(max_field_count) {}

			/// <summary>
			/// As with SentryRoom, the buffer is decoded at once, and fields the buffer omits keep
			/// their bits clear.
			/// </summary>
			public ServerData(byte[] buffer) : base(max_field_count, buffer) { this.decode(); }
			/// <summary>
			/// Every ServerData field follows one pattern: a private backing field, a setter that
			/// marks its has_field slot before storing the value, and a HasX getter that reads the
			/// slot. Slots run from 0 to 41 in declaration order.
			/// </summary>
			private long _pay_version;
			public long pay_version {
				set {
					has_field.set_field(0, true);
					this._pay_version = value;
				}
				get {
					return this._pay_version;
				}
			}
			/// <summary>
			/// Check this rather than comparing pay_version to 0. A decoded 0 and an absent field
			/// both read as 0 from the getter.
			/// </summary>
			public bool HasPay_version {
				get {
					return has_field.has_field(0);
				}
			}
			private long _challenge_version;
			public long challenge_version {
				set {
					has_field.set_field(1, true);
					this._challenge_version = value;
				}
				get {
					return this._challenge_version;
				}
			}
			public bool HasChallenge_version {
				get {
					return has_field.has_field(1);
				}
			}
			private long _challenge_stage;
			public long challenge_stage {
				set {
					has_field.set_field(2, true);
					this._challenge_stage = value;
				}
				get {
					return this._challenge_stage;
				}
			}
			public bool HasChallenge_stage {
				get {
					return has_field.has_field(2);
				}
			}
			private long _challenge_star;
			public long challenge_star {
				set {
					has_field.set_field(3, true);
					this._challenge_star = value;
				}
				get {
					return this._challenge_star;
				}
			}
			public bool HasChallenge_star {
				get {
					return has_field.has_field(3);
				}
			}
			private long _daily_version;
			public long daily_version {
				set {
					has_field.set_field(4, true);
					this._daily_version = value;
				}
				get {
					return this._daily_version;
				}
			}
			public bool HasDaily_version {
				get {
					return has_field.has_field(4);
				}
			}
			/// <summary>
			/// event_rid is slot 5 but wire tag 7. From here through guild_country the tag is slot
			/// + 2, because tag 6 is not used by this type.
			/// </summary>
			private long _event_rid;
			public long event_rid {
				set {
					has_field.set_field(5, true);
					this._event_rid = value;
				}
				get {
					return this._event_rid;
				}
			}
			public bool HasEvent_rid {
				get {
					return has_field.has_field(5);
				}
			}
			private long _total_save;
			public long total_save {
				set {
					has_field.set_field(6, true);
					this._total_save = value;
				}
				get {
					return this._total_save;
				}
			}
			public bool HasTotal_save {
				get {
					return has_field.has_field(6);
				}
			}
			private long _total_gen;
			public long total_gen {
				set {
					has_field.set_field(7, true);
					this._total_gen = value;
				}
				get {
					return this._total_gen;
				}
			}
			public bool HasTotal_gen {
				get {
					return has_field.has_field(7);
				}
			}
			private long _jim_version;
			public long jim_version {
				set {
					has_field.set_field(8, true);
					this._jim_version = value;
				}
				get {
					return this._jim_version;
				}
			}
			public bool HasJim_version {
				get {
					return has_field.has_field(8);
				}
			}
			private long _jim_stage;
			public long jim_stage {
				set {
					has_field.set_field(9, true);
					this._jim_stage = value;
				}
				get {
					return this._jim_stage;
				}
			}
			public bool HasJim_stage {
				get {
					return has_field.has_field(9);
				}
			}
			private long _jim_star;
			public long jim_star {
				set {
					has_field.set_field(10, true);
					this._jim_star = value;
				}
				get {
					return this._jim_star;
				}
			}
			public bool HasJim_star {
				get {
					return has_field.has_field(10);
				}
			}
			private long _cot_offline_ts;
			public long cot_offline_ts {
				set {
					has_field.set_field(11, true);
					this._cot_offline_ts = value;
				}
				get {
					return this._cot_offline_ts;
				}
			}
			public bool HasCot_offline_ts {
				get {
					return has_field.has_field(11);
				}
			}
			private long _hero_sam_version;
			public long hero_sam_version {
				set {
					has_field.set_field(12, true);
					this._hero_sam_version = value;
				}
				get {
					return this._hero_sam_version;
				}
			}
			public bool HasHero_sam_version {
				get {
					return has_field.has_field(12);
				}
			}
			private long _hero_sam_stage;
			public long hero_sam_stage {
				set {
					has_field.set_field(13, true);
					this._hero_sam_stage = value;
				}
				get {
					return this._hero_sam_stage;
				}
			}
			public bool HasHero_sam_stage {
				get {
					return has_field.has_field(13);
				}
			}
			private long _hero_sam_star;
			public long hero_sam_star {
				set {
					has_field.set_field(14, true);
					this._hero_sam_star = value;
				}
				get {
					return this._hero_sam_star;
				}
			}
			public bool HasHero_sam_star {
				get {
					return has_field.has_field(14);
				}
			}
			private long _guild_level;
			public long guild_level {
				set {
					has_field.set_field(15, true);
					this._guild_level = value;
				}
				get {
					return this._guild_level;
				}
			}
			public bool HasGuild_level {
				get {
					return has_field.has_field(15);
				}
			}
			private long _guild_country;
			public long guild_country {
				set {
					has_field.set_field(16, true);
					this._guild_country = value;
				}
				get {
					return this._guild_country;
				}
			}
			public bool HasGuild_country {
				get {
					return has_field.has_field(16);
				}
			}
			/// <summary>
			/// From lastlogin_device (slot 17, tag 20) through deactivate_ts (slot 41, tag 44) the
			/// tag is slot + 3, because tag 19 is also unused.
			/// </summary>
			private string _lastlogin_device;
			public string lastlogin_device {
				set {
					has_field.set_field(17, true);
					this._lastlogin_device = value;
				}
				get {
					return this._lastlogin_device;
				}
			}
			public bool HasLastlogin_device {
				get {
					return has_field.has_field(17);
				}
			}
			/// <summary>
			/// String fields are stored as given; setting null still marks the slot present, so
			/// encode will pass null to write_string.
			/// </summary>
			private string _lastlogin_ip;
			public string lastlogin_ip {
				set {
					has_field.set_field(18, true);
					this._lastlogin_ip = value;
				}
				get {
					return this._lastlogin_ip;
				}
			}
			public bool HasLastlogin_ip {
				get {
					return has_field.has_field(18);
				}
			}
			private string _open_id;
			public string open_id {
				set {
					has_field.set_field(19, true);
					this._open_id = value;
				}
				get {
					return this._open_id;
				}
			}
			public bool HasOpen_id {
				get {
					return has_field.has_field(19);
				}
			}
			private long _lastlogin_channel;
			public long lastlogin_channel {
				set {
					has_field.set_field(20, true);
					this._lastlogin_channel = value;
				}
				get {
					return this._lastlogin_channel;
				}
			}
			public bool HasLastlogin_channel {
				get {
					return has_field.has_field(20);
				}
			}
			private long _lastlogin_platid;
			public long lastlogin_platid {
				set {
					has_field.set_field(21, true);
					this._lastlogin_platid = value;
				}
				get {
					return this._lastlogin_platid;
				}
			}
			public bool HasLastlogin_platid {
				get {
					return has_field.has_field(21);
				}
			}
			private string _platform_push;
			public string platform_push {
				set {
					has_field.set_field(22, true);
					this._platform_push = value;
				}
				get {
					return this._platform_push;
				}
			}
			public bool HasPlatform_push {
				get {
					return has_field.has_field(22);
				}
			}
			private string _fb_id;
			public string fb_id {
				set {
					has_field.set_field(23, true);
					this._fb_id = value;
				}
				get {
					return this._fb_id;
				}
			}
			public bool HasFb_id {
				get {
					return has_field.has_field(23);
				}
			}
			private long _summon_blue_luck;
			public long summon_blue_luck {
				set {
					has_field.set_field(24, true);
					this._summon_blue_luck = value;
				}
				get {
					return this._summon_blue_luck;
				}
			}
			public bool HasSummon_blue_luck {
				get {
					return has_field.has_field(24);
				}
			}
			private long _summon_green_luck;
			public long summon_green_luck {
				set {
					has_field.set_field(25, true);
					this._summon_green_luck = value;
				}
				get {
					return this._summon_green_luck;
				}
			}
			public bool HasSummon_green_luck {
				get {
					return has_field.has_field(25);
				}
			}
			private long _summon_purple_luck;
			public long summon_purple_luck {
				set {
					has_field.set_field(26, true);
					this._summon_purple_luck = value;
				}
				get {
					return this._summon_purple_luck;
				}
			}
			public bool HasSummon_purple_luck {
				get {
					return has_field.has_field(26);
				}
			}
			private long _summon_act_luck;
			public long summon_act_luck {
				set {
					has_field.set_field(27, true);
					this._summon_act_luck = value;
				}
				get {
					return this._summon_act_luck;
				}
			}
			public bool HasSummon_act_luck {
				get {
					return has_field.has_field(27);
				}
			}
			private long _ban_speak_ts;
			public long ban_speak_ts {
				set {
					has_field.set_field(28, true);
					this._ban_speak_ts = value;
				}
				get {
					return this._ban_speak_ts;
				}
			}
			public bool HasBan_speak_ts {
				get {
					return has_field.has_field(28);
				}
			}
			/// <summary>
			/// task_ids holds the caller's List reference. Decode assigns whatever
			/// read_integer_list returns, replacing any list held before rather than adding to it.
			/// </summary>
			private System.Collections.Generic.List<long> _task_ids;
			public System.Collections.Generic.List<long> task_ids {
				set {
					has_field.set_field(29, true);
					this._task_ids = value;
				}
				get {
					return this._task_ids;
				}
			}
			public bool HasTask_ids {
				get {
					return has_field.has_field(29);
				}
			}
			private System.Collections.Generic.List<long> _ach_ids;
			public System.Collections.Generic.List<long> ach_ids {
				set {
					has_field.set_field(30, true);
					this._ach_ids = value;
				}
				get {
					return this._ach_ids;
				}
			}
			public bool HasAch_ids {
				get {
					return has_field.has_field(30);
				}
			}
			/// <summary>
			/// battleid is slot 31, wire tag 34.
			/// </summary>
			private long _battleid;
			public long battleid {
				set {
					has_field.set_field(31, true);
					this._battleid = value;
				}
				get {
					return this._battleid;
				}
			}
			public bool HasBattleid {
				get {
					return has_field.has_field(31);
				}
			}
			private long _unuse_ban_speak;
			public long unuse_ban_speak {
				set {
					has_field.set_field(32, true);
					this._unuse_ban_speak = value;
				}
				get {
					return this._unuse_ban_speak;
				}
			}
			public bool HasUnuse_ban_speak {
				get {
					return has_field.has_field(32);
				}
			}
			private long _control_rid;
			public long control_rid {
				set {
					has_field.set_field(33, true);
					this._control_rid = value;
				}
				get {
					return this._control_rid;
				}
			}
			public bool HasControl_rid {
				get {
					return has_field.has_field(33);
				}
			}
			private string _ban_speak_reason;
			public string ban_speak_reason {
				set {
					has_field.set_field(34, true);
					this._ban_speak_reason = value;
				}
				get {
					return this._ban_speak_reason;
				}
			}
			public bool HasBan_speak_reason {
				get {
					return has_field.has_field(34);
				}
			}
			private long _activity_theme_ver;
			public long activity_theme_ver {
				set {
					has_field.set_field(35, true);
					this._activity_theme_ver = value;
				}
				get {
					return this._activity_theme_ver;
				}
			}
			public bool HasActivity_theme_ver {
				get {
					return has_field.has_field(35);
				}
			}
			private long _client_type;
			public long client_type {
				set {
					has_field.set_field(36, true);
					this._client_type = value;
				}
				get {
					return this._client_type;
				}
			}
			public bool HasClient_type {
				get {
					return has_field.has_field(36);
				}
			}
			private long _fix_mail_flg;
			public long fix_mail_flg {
				set {
					has_field.set_field(37, true);
					this._fix_mail_flg = value;
				}
				get {
					return this._fix_mail_flg;
				}
			}
			public bool HasFix_mail_flg {
				get {
					return has_field.has_field(37);
				}
			}
			private long _boss_version;
			public long boss_version {
				set {
					has_field.set_field(38, true);
					this._boss_version = value;
				}
				get {
					return this._boss_version;
				}
			}
			public bool HasBoss_version {
				get {
					return has_field.has_field(38);
				}
			}
			/// <summary>
			/// Nested message, encoded with write_obj under tag 42 and decoded with
			/// read_obj&lt;stat.BossUserContext&gt;. Its inner layout is set by that type's own
			/// encode and decode.
			/// </summary>
			private stat.BossUserContext _boss_user;
			public stat.BossUserContext boss_user {
				set {
					has_field.set_field(39, true);
					this._boss_user = value;
				}
				get {
					return this._boss_user;
				}
			}
			public bool HasBoss_user {
				get {
					return has_field.has_field(39);
				}
			}
			/// <summary>
			/// attack_friends is slot 40, wire tag 43, and is handled like task_ids and ach_ids.
			/// </summary>
			private System.Collections.Generic.List<long> _attack_friends;
			public System.Collections.Generic.List<long> attack_friends {
				set {
					has_field.set_field(40, true);
					this._attack_friends = value;
				}
				get {
					return this._attack_friends;
				}
			}
			public bool HasAttack_friends {
				get {
					return has_field.has_field(40);
				}
			}
			/// <summary>
			/// Last field: slot 41, wire tag 44. A new field needs a new slot, a setter marking it,
			/// a decode case and a matching encode write, all using the same tag.
			/// </summary>
			private long _deactivate_ts;
			public long deactivate_ts {
				set {
					has_field.set_field(41, true);
					this._deactivate_ts = value;
				}
				get {
					return this._deactivate_ts;
				}
			}
			public bool HasDeactivate_ts {
				get {
					return has_field.has_field(41);
				}
			}
			/// <summary>
			/// Same tag loop as SentryRoom.decode. Tags 6 and 19, and any tag above 44, have no
			/// case and fall to default. Their data is skipped rather than stored.
			/// </summary>
			protected override void decode()
			{
				int _tag = -1;
				while (-1 != (_tag = this.deserialize.read_tag())) {
					switch (_tag) {
					case 1:
						this.pay_version = this.deserialize.read_integer();
						break;
					case 2:
						this.challenge_version = this.deserialize.read_integer();
						break;
					case 3:
						this.challenge_stage = this.deserialize.read_integer();
						break;
					case 4:
						this.challenge_star = this.deserialize.read_integer();
						break;
					case 5:
						this.daily_version = this.deserialize.read_integer();
						break;
					// Tag 7 comes straight after tag 5 and fills slot 5.
					case 7:
						this.event_rid = this.deserialize.read_integer();
						break;
					case 8:
						this.total_save = this.deserialize.read_integer();
						break;
					case 9:
						this.total_gen = this.deserialize.read_integer();
						break;
					case 10:
						this.jim_version = this.deserialize.read_integer();
						break;
					case 11:
						this.jim_stage = this.deserialize.read_integer();
						break;
					case 12:
						this.jim_star = this.deserialize.read_integer();
						break;
					case 13:
						this.cot_offline_ts = this.deserialize.read_integer();
						break;
					case 14:
						this.hero_sam_version = this.deserialize.read_integer();
						break;
					case 15:
						this.hero_sam_stage = this.deserialize.read_integer();
						break;
					case 16:
						this.hero_sam_star = this.deserialize.read_integer();
						break;
					case 17:
						this.guild_level = this.deserialize.read_integer();
						break;
					case 18:
						this.guild_country = this.deserialize.read_integer();
						break;
					// Tag 20 comes straight after tag 18 and fills slot 17, lastlogin_device.
					case 20:
						this.lastlogin_device = this.deserialize.read_string();
						break;
					case 21:
						this.lastlogin_ip = this.deserialize.read_string();
						break;
					case 22:
						this.open_id = this.deserialize.read_string();
						break;
					case 23:
						this.lastlogin_channel = this.deserialize.read_integer();
						break;
					case 24:
						this.lastlogin_platid = this.deserialize.read_integer();
						break;
					case 25:
						this.platform_push = this.deserialize.read_string();
						break;
					case 26:
						this.fb_id = this.deserialize.read_string();
						break;
					case 27:
						this.summon_blue_luck = this.deserialize.read_integer();
						break;
					case 28:
						this.summon_green_luck = this.deserialize.read_integer();
						break;
					case 29:
						this.summon_purple_luck = this.deserialize.read_integer();
						break;
					case 30:
						this.summon_act_luck = this.deserialize.read_integer();
						break;
					case 31:
						this.ban_speak_ts = this.deserialize.read_integer();
						break;
					case 32:
						// One read_integer_list call returns the whole list carried under tag 32.
						this.task_ids = this.deserialize.read_integer_list();
						break;
					case 33:
						this.ach_ids = this.deserialize.read_integer_list();
						break;
					case 34:
						this.battleid = this.deserialize.read_integer();
						break;
					case 35:
						this.unuse_ban_speak = this.deserialize.read_integer();
						break;
					case 36:
						this.control_rid = this.deserialize.read_integer();
						break;
					case 37:
						this.ban_speak_reason = this.deserialize.read_string();
						break;
					case 38:
						this.activity_theme_ver = this.deserialize.read_integer();
						break;
					case 39:
						this.client_type = this.deserialize.read_integer();
						break;
					case 40:
						this.fix_mail_flg = this.deserialize.read_integer();
						break;
					case 41:
						this.boss_version = this.deserialize.read_integer();
						break;
					case 42:
						// read_obj decodes the embedded bytes as a stat.BossUserContext, and the
						// setter then marks slot 39.
						this.boss_user = this.deserialize.read_obj<stat.BossUserContext>();
						break;
					case 43:
						this.attack_friends = this.deserialize.read_integer_list();
						break;
					case 44:
						this.deactivate_ts = this.deserialize.read_integer();
						break;
					// Skipping unknown tags keeps later tags readable even when the input holds
					// fields this type does not declare.
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Mirrors decode: each present slot is written under the tag that decode maps back to
			/// it, for example slot 5 under 7 and slot 17 under 20. Writes go in ascending tag
			/// order, and absent slots emit nothing.
			/// </summary>
			public override int encode(Sproto.SprotoStream stream) {
				this.serialize.open(stream);
				if (this.has_field.has_field(0))  {
					this.serialize.write_integer(this._pay_version, 1);
				}
				if (this.has_field.has_field(1))  {
					this.serialize.write_integer(this._challenge_version, 2);
				}
				if (this.has_field.has_field(2))  {
					this.serialize.write_integer(this._challenge_stage, 3);
				}
				if (this.has_field.has_field(3))  {
					this.serialize.write_integer(this._challenge_star, 4);
				}
				if (this.has_field.has_field(4))  {
					this.serialize.write_integer(this._daily_version, 5);
				}
				if (this.has_field.has_field(5))  {
					// Slot 5 goes out under tag 7, matching case 7 in decode.
					this.serialize.write_integer(this._event_rid, 7);
				}
				if (this.has_field.has_field(6))  {
					this.serialize.write_integer(this._total_save, 8);
				}
				if (this.has_field.has_field(7))  {
					this.serialize.write_integer(this._total_gen, 9);
				}
				if (this.has_field.has_field(8))  {
					this.serialize.write_integer(this._jim_version, 10);
				}
				if (this.has_field.has_field(9))  {
					this.serialize.write_integer(this._jim_stage, 11);
				}
				if (this.has_field.has_field(10))  {
					this.serialize.write_integer(this._jim_star, 12);
				}
				if (this.has_field.has_field(11))  {
					this.serialize.write_integer(this._cot_offline_ts, 13);
				}
				if (this.has_field.has_field(12))  {
					this.serialize.write_integer(this._hero_sam_version, 14);
				}
				if (this.has_field.has_field(13))  {
					this.serialize.write_integer(this._hero_sam_stage, 15);
				}
				if (this.has_field.has_field(14))  {
					this.serialize.write_integer(this._hero_sam_star, 16);
				}
				if (this.has_field.has_field(15))  {
					this.serialize.write_integer(this._guild_level, 17);
				}
				if (this.has_field.has_field(16))  {
					this.serialize.write_integer(this._guild_country, 18);
				}
				if (this.has_field.has_field(17))  {
					// Slot 17 goes out under tag 20, matching case 20 in decode.
					this.serialize.write_string(this._lastlogin_device, 20);
				}
				if (this.has_field.has_field(18))  {
					this.serialize.write_string(this._lastlogin_ip, 21);
				}
				if (this.has_field.has_field(19))  {
					this.serialize.write_string(this._open_id, 22);
				}
				if (this.has_field.has_field(20))  {
					this.serialize.write_integer(this._lastlogin_channel, 23);
				}
				if (this.has_field.has_field(21))  {
					this.serialize.write_integer(this._lastlogin_platid, 24);
				}
				if (this.has_field.has_field(22))  {
					this.serialize.write_string(this._platform_push, 25);
				}
				if (this.has_field.has_field(23))  {
					this.serialize.write_string(this._fb_id, 26);
				}
				if (this.has_field.has_field(24))  {
					this.serialize.write_integer(this._summon_blue_luck, 27);
				}
				if (this.has_field.has_field(25))  {
					this.serialize.write_integer(this._summon_green_luck, 28);
				}
				if (this.has_field.has_field(26))  {
					this.serialize.write_integer(this._summon_purple_luck, 29);
				}
				if (this.has_field.has_field(27))  {
					this.serialize.write_integer(this._summon_act_luck, 30);
				}
				if (this.has_field.has_field(28))  {
					this.serialize.write_integer(this._ban_speak_ts, 31);
				}
				if (this.has_field.has_field(29))  {
					// task_ids, ach_ids and attack_friends are List<long>, so these calls resolve
					// to the write_integer overload that takes a list. That overload pairs with
					// read_integer_list in decode.
					this.serialize.write_integer(this._task_ids, 32);
				}
				if (this.has_field.has_field(30))  {
					this.serialize.write_integer(this._ach_ids, 33);
				}
				if (this.has_field.has_field(31))  {
					this.serialize.write_integer(this._battleid, 34);
				}
				if (this.has_field.has_field(32))  {
					this.serialize.write_integer(this._unuse_ban_speak, 35);
				}
				if (this.has_field.has_field(33))  {
					this.serialize.write_integer(this._control_rid, 36);
				}
				if (this.has_field.has_field(34))  {
					this.serialize.write_string(this._ban_speak_reason, 37);
				}
				if (this.has_field.has_field(35))  {
					this.serialize.write_integer(this._activity_theme_ver, 38);
				}
				if (this.has_field.has_field(36))  {
					this.serialize.write_integer(this._client_type, 39);
				}
				if (this.has_field.has_field(37))  {
					this.serialize.write_integer(this._fix_mail_flg, 40);
				}
				if (this.has_field.has_field(38))  {
					this.serialize.write_integer(this._boss_version, 41);
				}
				if (this.has_field.has_field(39))  {
					// The nested object is written through write_obj, so its own encode decides
					// which of its fields are included.
					this.serialize.write_obj(this._boss_user, 42);
				}
				if (this.has_field.has_field(40))  {
					this.serialize.write_integer(this._attack_friends, 43);
				}
				if (this.has_field.has_field(41))  {
					// Slot 41 goes out under tag 44, the highest tag handled in decode.
					this.serialize.write_integer(this._deactivate_ts, 44);
				}
				// close finishes the encoding started by open, and its result is what encode
				// returns to the caller.
				return this.serialize.close();
			}
		}
	}
}
