/*
 * Defines the request to start a PvE level: two integers, pve_level and mode, plus a nested
 * audit.SecRound object. Each setter stores its value and marks a presence bit. Decode fills
 * fields through those setters, and encode and ToString emit only marked fields, with slot n sent
 * as tag n+1.
 */
using Sproto;

namespace SprotoType
{
	public class StartPve
	{
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Four slots are allocated; slots 0 to 2 are used.
			/// </summary>
			private static int max_field_count = 4;
			public request() : base(max_field_count) {}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			private long _pve_level;
			public long pve_level
			{
				get {
					return _pve_level;
				}
				set {
					// Setting any value marks the level present; left unset, it reads 0 and
					// HasPve_level is false.
					base.has_field.set_field(0, true);
					_pve_level = value;
				}
			}
			public bool HasPve_level
			{
				get {
					return base.has_field.has_field(0);
				}
			}
			private long _mode;
			public long mode
			{
				get {
					return _mode;
				}
				set {
					base.has_field.set_field(1, true);
					_mode = value;
				}
			}
			public bool HasMode
			{
				get {
					return base.has_field.has_field(1);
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
					base.has_field.set_field(2, true);
					_sec_round = value;
				}
			}
			public bool HasSec_round
			{
				get {
					return base.has_field.has_field(2);
				}
			}
			protected override void decode()
			{
				int tag = -1;
				// Tags 1 and 2 are integers and tag 3 is a nested SecRound object. Other tags are
				// skipped until read_tag returns -1.
				while ((tag = base.deserialize.read_tag()) != -1) {
					switch (tag) {
					case 1:
						pve_level = base.deserialize.read_integer ();
						break;
					case 2:
						mode = base.deserialize.read_integer ();
						break;
					case 3:
						sec_round = base.deserialize.read_obj<audit.SecRound> ();
						break;
					default:
						base.deserialize.read_unknow_data ();
						break;
					}
				}
			}
			/// <summary>
			/// If only pve_level and sec_round are set, tags 1 and 3 are written and mode is left
			/// out rather than sent as 0.
			/// </summary>
			public override int encode(SprotoStream stream) {
				base.serialize.open (stream);
				if (base.has_field.has_field (0)) {
					base.serialize.write_integer (pve_level, 1);
				}
				if (base.has_field.has_field (1)) {
					base.serialize.write_integer (mode, 2);
				}
				if (base.has_field.has_field (2)) {
					base.serialize.write_obj (sec_round, 3);
				}
				return base.serialize.close ();
			}
			public override string ToString ()
			{
				string result = "{";
				if (base.has_field.has_field (0)) {
					result += "pve_level" + ":" + pve_level.ToString () + ";";
				}
				if (base.has_field.has_field (1)) {
					result += "mode" + ":" + mode.ToString () + ";";
				}
				if (base.has_field.has_field (2)) {
					result += "sec_round" + ":" + sec_round.ToString () + ";";
				}
				result += "}";
				return result;
			}
		}
	}
}
