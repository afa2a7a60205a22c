/*
 * Carries a speed-upgrade request as a Sproto struct holding three integers and a nested checksum
 * object. Each setter stores its value and sets a presence bit in the base class. Decode, encode
 * and ToString all go by those bits, so a field that was never assigned is neither sent nor
 * printed. Property slot n travels on the wire as tag n+1, so slot 0 (ubid) is tag 1 and slot 3
 * (checksum) is tag 4.
 */
using Sproto;

namespace SprotoType
{
	public class SpeedUpgrade
	{
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// The base gets five presence slots; slots 0 to 3 are used below.
			/// </summary>
			private static int max_field_count = 5;
			public request() : base(max_field_count) {}
			/// <summary>
			/// The base must take the buffer before decode runs, because decode reads through
			/// base.deserialize.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			private long _ubid;
			public long ubid
			{
				get {
					return _ubid;
				}
				set {
					// Any assignment, even 0, marks the field present, and no code here clears the
					// bit again; an unassigned ubid reads as 0 with HasUbid false.
					base.has_field.set_field(0, true);
					_ubid = value;
				}
			}
			public bool HasUbid
			{
				get {
					return base.has_field.has_field(0);
				}
			}
			private long _speeder_type;
			public long speeder_type
			{
				get {
					return _speeder_type;
				}
				set {
					base.has_field.set_field(1, true);
					_speeder_type = value;
				}
			}
			public bool HasSpeeder_type
			{
				get {
					return base.has_field.has_field(1);
				}
			}
			private long _speeder_num;
			public long speeder_num
			{
				get {
					return _speeder_num;
				}
				set {
					base.has_field.set_field(2, true);
					_speeder_num = value;
				}
			}
			public bool HasSpeeder_num
			{
				get {
					return base.has_field.has_field(2);
				}
			}
			private common.Checksum _checksum;
			public common.Checksum checksum
			{
				get {
					return _checksum;
				}
				set {
					base.has_field.set_field(3, true);
					_checksum = value;
				}
			}
			public bool HasChecksum
			{
				get {
					return base.has_field.has_field(3);
				}
			}
			protected override void decode()
			{
				int tag = -1;
				// Loops until read_tag returns -1 and assigns through the setters so the presence
				// bits get set. A repeated tag overwrites the earlier value, and unknown tags are
				// consumed and skipped.
				while ((tag = base.deserialize.read_tag()) != -1) {
					switch (tag) {
					case 1:
						ubid = base.deserialize.read_integer ();
						break;
					case 2:
						speeder_type = base.deserialize.read_integer ();
						break;
					case 3:
						speeder_num = base.deserialize.read_integer ();
						break;
					case 4:
						checksum = base.deserialize.read_obj<common.Checksum> ();
						break;
					default:
						base.deserialize.read_unknow_data ();
						break;
					}
				}
			}
			public override int encode(SprotoStream stream) {
				base.serialize.open (stream);
				if (base.has_field.has_field (0)) {
					base.serialize.write_integer (ubid, 1);
				}
				if (base.has_field.has_field (1)) {
					base.serialize.write_integer (speeder_type, 2);
				}
				if (base.has_field.has_field (2)) {
					base.serialize.write_integer (speeder_num, 3);
				}
				if (base.has_field.has_field (3)) {
					base.serialize.write_obj (checksum, 4);
				}
				return base.serialize.close ();
			}
			public override string ToString ()
			{
				// With ubid 7 and speeder_num 3 set, the result is {ubid:7;speeder_num:3;}.
				string result = "{";
				if (base.has_field.has_field (0)) {
					result += "ubid" + ":" + ubid.ToString () + ";";
				}
				if (base.has_field.has_field (1)) {
					result += "speeder_type" + ":" + speeder_type.ToString () + ";";
				}
				if (base.has_field.has_field (2)) {
					result += "speeder_num" + ":" + speeder_num.ToString () + ";";
				}
				if (base.has_field.has_field (3)) {
					result += "checksum" + ":" + checksum.ToString () + ";";
				}
				result += "}";
				return result;
			}
		}
	}
}
