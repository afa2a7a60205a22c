/*
 * Defines the request and response messages for starting a boss, each a Sproto struct whose
 * setters record presence bits that decode, encode and ToString consult. The request names a town
 * and a rule by integer ids. The response carries an ok value, the same two ids, the full town and
 * boss-rule objects and a boss_hp value. In both classes property slot n is sent as wire tag n+1.
 * A caller fills a request and encodes it, and a response is rebuilt from received bytes through
 * its buffer constructor.
 */
using Sproto;

namespace SprotoType
{
	public class StartBoss
	{
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Three slots are allocated and two are used: town_id in slot 0 and rule_id in slot 1.
			/// </summary>
			private static int max_field_count = 3;
			public request() : base(max_field_count) {}
			/// <summary>
			/// Decoding runs inside the constructor, so a request built from bytes comes back with
			/// its presence bits already set.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			private long _town_id;
			public long town_id
			{
				get {
					return _town_id;
				}
				set {
					base.has_field.set_field(0, true);
					_town_id = value;
				}
			}
			public bool HasTown_id
			{
				get {
					return base.has_field.has_field(0);
				}
			}
			private long _rule_id;
			public long rule_id
			{
				get {
					return _rule_id;
				}
				set {
					base.has_field.set_field(1, true);
					_rule_id = value;
				}
			}
			public bool HasRule_id
			{
				get {
					return base.has_field.has_field(1);
				}
			}
			protected override void decode()
			{
				int tag = -1;
				// A tag of -1 ends the loop. Tags other than 1 and 2 are skipped with
				// read_unknow_data, so extra fields in the bytes do not stop decoding.
				while ((tag = base.deserialize.read_tag()) != -1) {
					switch (tag) {
					case 1:
						town_id = base.deserialize.read_integer ();
						break;
					case 2:
						rule_id = base.deserialize.read_integer ();
						break;
					default:
						base.deserialize.read_unknow_data ();
						break;
					}
				}
			}
			/// <summary>
			/// Writes town_id, then rule_id, each only if its bit is set, and returns what close
			/// reports.
			/// </summary>
			public override int encode(SprotoStream stream) {
				base.serialize.open (stream);
				if (base.has_field.has_field (0)) {
					base.serialize.write_integer (town_id, 1);
				}
				if (base.has_field.has_field (1)) {
					base.serialize.write_integer (rule_id, 2);
				}
				return base.serialize.close ();
			}
			public override string ToString ()
			{
				string result = "{";
				if (base.has_field.has_field (0)) {
					result += "town_id" + ":" + town_id.ToString () + ";";
				}
				if (base.has_field.has_field (1)) {
				result += "rule_id" + ":" + rule_id.ToString() + ";";
			}
				result += "}";
				return result;
			}
		}
		public class response : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Seven slots are allocated; slots 0 to 5 are used.
			/// </summary>
			private static int max_field_count = 7;
			public response() : base(max_field_count) {}
			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			private long _ok;
			public long ok
			{
				get {
					return _ok;
				}
				// Setting ok, even to 0, marks it present; HasOk is the only way to tell a zero
				// that was sent from a field that was absent.
				set {
					base.has_field.set_field(0, true);
					_ok = value;
				}
			}
			public bool HasOk
			{
				get {
					return base.has_field.has_field(0);
				}
			}
			private long _town_id;
			public long town_id
			{
				get {
					return _town_id;
				}
				set {
					base.has_field.set_field(1, true);
					_town_id = value;
				}
			}
			public bool HasTown_id
			{
				get {
					return base.has_field.has_field(1);
				}
			}
			private long _rule_id;
			public long rule_id
			{
				get {
					return _rule_id;
				}
				set
				{
					base.has_field.set_field(2, true);
					_rule_id = value;
				}
			}
			public bool HasRule_id
			{
				get {
					return base.has_field.has_field(2);
				}
			}
			/// <summary>
			/// Reference-typed fields keep whatever object is assigned, null included, and the
			/// presence bit is set either way.
			/// </summary>
			private town.Town _town;
			public town.Town town
			{
				get {
					return _town;
				}
				set
				{
					base.has_field.set_field(3, true);
					_town = value;
				}
			}
			public bool HasTown
			{
				get {
					return base.has_field.has_field(3);
				}
			}
			private fight.BossRule _rule;
			public fight.BossRule rule
			{
				get {
					return _rule;
				}
				set
				{
					base.has_field.set_field(4, true);
					_rule = value;
				}
			}
			public bool HasRule
			{
				get {
					return base.has_field.has_field(4);
				}
			}
			private long _boss_hp;
			public long boss_hp
			{
				get {
					return _boss_hp;
				}
				set {
					base.has_field.set_field(5, true);
					_boss_hp = value;
				}
			}
			public bool HasBoss_hp
			{
				get {
					return base.has_field.has_field(5);
				}
			}
			protected override void decode()
			{
				int tag = -1;
				// Tags 4 and 5 are read as nested town.Town and fight.BossRule objects, and tag 6
				// is boss_hp. A later duplicate of any tag replaces the earlier value.
				while ((tag = base.deserialize.read_tag()) != -1) {
					switch (tag) {
					case 1:
						ok = base.deserialize.read_integer ();
						break;
					case 2:
						town_id = base.deserialize.read_integer ();
						break;
					case 3:
						rule_id = base.deserialize.read_integer ();
						break;
					case 4:
						town = base.deserialize.read_obj<town.Town> ();
						break;
					case 5:
						rule = base.deserialize.read_obj<fight.BossRule> ();
						break;
					case 6:
						boss_hp = base.deserialize.read_integer ();
						break;
					default:
						base.deserialize.read_unknow_data ();
						break;
					}
				}
			}
			/// <summary>
			/// Fields go out in tag order 1 to 6, skipping any whose bit is clear; with only ok and
			/// boss_hp set, just tags 1 and 6 are written.
			/// </summary>
			public override int encode(SprotoStream stream) {
				base.serialize.open (stream);
				if (base.has_field.has_field (0)) {
					base.serialize.write_integer (ok, 1);
				}
				if (base.has_field.has_field (1)) {
					base.serialize.write_integer (town_id, 2);
				}
				if (base.has_field.has_field (2)) {
					base.serialize.write_integer (rule_id, 3);
				}
				if (base.has_field.has_field (3)) {
					base.serialize.write_obj (town, 4);
				}
				if (base.has_field.has_field (4)) {
					base.serialize.write_obj (rule, 5);
				}
				if (base.has_field.has_field (5)) {
					base.serialize.write_integer (boss_hp, 6);
				}
				return base.serialize.close ();
			}
			public override string ToString ()
			{
				// For ok 1 and boss_hp 500 the string is {ok:1;boss_hp:500;}. Nested town and rule
				// objects print through their own ToString.
				string result = "{";
				if (base.has_field.has_field (0)) {
					result += "ok" + ":" + ok.ToString () + ";";
				}
				if (base.has_field.has_field (1)) {
					result += "town_id" + ":" + town_id.ToString () + ";";
				}
				if (base.has_field.has_field (2)) {
					result += "rule_id" + ":" + rule_id.ToString () + ";";
				}
				if (base.has_field.has_field (3)) {
					result += "town" + ":" + town.ToString () + ";";
				}
				if (base.has_field.has_field (4)) {
					result += "rule" + ":" + rule.ToString () + ";";
				}
				if (base.has_field.has_field (5)) {
					result += "boss_hp" + ":" + boss_hp.ToString () + ";";
				}
				result += "}";
				return result;
			}
		}
	}
}
