/*
 * Defines the request to start a war: a level id, a nested fight.Troops object, a replay_id string
 * and a nested audit.SecRound object. Setters set presence bits, decode fills fields through the
 * setters, and encode and ToString act only on marked fields, with slot n sent as tag n+1.
 * replay_id goes through the string codec rather than the integer one.
 */
using Sproto;

namespace SprotoType
{
	public class StartWar
	{
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Five slots are allocated; slots 0 to 3 are used.
			/// </summary>
			private static int max_field_count = 5;
			public request() : base(max_field_count) {}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			private long _lid;
			public long lid
			{
				get {
					return _lid;
				}
				set {
					base.has_field.set_field(0, true);
					_lid = value;
				}
			}
			public bool HasLid
			{
				get {
					return base.has_field.has_field(0);
				}
			}
			private fight.Troops _troops;
			public fight.Troops troops
			{
				get {
					return _troops;
				}
				set
				{
					base.has_field.set_field(1, true);
					_troops = value;
				}
			}
			public bool HasTroops
			{
				get {
					return base.has_field.has_field(1);
				}
			}
			private string _replay_id;
			public string replay_id
			{
				get {
					return _replay_id;
				}
				set {
					// Assigning null or an empty string still marks replay_id present.
					base.has_field.set_field(2, true);
					_replay_id = value;
				}
			}
			public bool HasReplay_id
			{
				get {
					return base.has_field.has_field(2);
				}
			}
			private audit.SecRound _sec_round;
			public audit.SecRound sec_round
			{
				get {
					return _sec_round;
				}
				set
				{
					base.has_field.set_field(3, true);
					_sec_round = value;
				}
			}
			public bool HasSec_round
			{
				get {
					return base.has_field.has_field(3);
				}
			}
			protected override void decode()
			{
				int tag = -1;
				// Tags 2 and 4 are nested objects and tag 3 is a string. Unknown tags are skipped
				// until -1 ends the loop.
				while ((tag = base.deserialize.read_tag()) != -1) {
					switch (tag) {
					case 1:
						lid = base.deserialize.read_integer ();
						break;
					case 2:
						troops = base.deserialize.read_obj<fight.Troops> ();
						break;
					case 3:
						replay_id = base.deserialize.read_string ();
						break;
					case 4:
						sec_round = base.deserialize.read_obj<audit.SecRound> ();
						break;
					default:
						base.deserialize.read_unknow_data ();
						break;
					}
				}
			}
			/// <summary>
			/// With only lid and troops set, tags 1 and 2 are written, and replay_id and sec_round
			/// are omitted.
			/// </summary>
			public override int encode(SprotoStream stream) {
				base.serialize.open (stream);
				if (base.has_field.has_field (0)) {
					base.serialize.write_integer (lid, 1);
				}
				if (base.has_field.has_field (1)) {
					base.serialize.write_obj (troops, 2);
				}
				if (base.has_field.has_field (2)) {
					base.serialize.write_string (replay_id, 3);
				}
				if (base.has_field.has_field (3)) {
					base.serialize.write_obj (sec_round, 4);
				}
				return base.serialize.close ();
			}
			public override string ToString ()
			{
				// For lid 5 and replay_id r1 the string is {lid:5;replay_id:r1;}.
				string result = "{";
				if (base.has_field.has_field (0)) {
					result += "lid" + ":" + lid.ToString () + ";";
				}
				if (base.has_field.has_field (1)) {
					result += "troops" + ":" + troops.ToString () + ";";
				}
				if (base.has_field.has_field (2)) {
				result += "replay_id" + ":" + replay_id.ToString() + ";";
			}
				if (base.has_field.has_field (3)) {
					result += "sec_round" + ":" + sec_round.ToString () + ";";
				}
				result += "}";
				return result;
			}
		}
	}
}
