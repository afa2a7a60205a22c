/*
 * Encodes a spirit-hero request holding one integer and a checksum object. Setters mark a presence
 * slot, and decode, encode and ToString only touch marked slots. Slot 0 maps to wire tag 1 and
 * slot 1 to tag 2.
 */
using Sproto;

namespace SprotoType
{
	public class SpiritHero
	{
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Three slots are allocated; only slots 0 and 1 are used.
			/// </summary>
			private static int max_field_count = 3;
			public request() : base(max_field_count) {}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			private long _hero_type;
			public long hero_type
			{
				get {
					return _hero_type;
				}
				set {
					base.has_field.set_field(0, true);
					_hero_type = value;
				}
			}
			public bool HasHero_type
			{
				get {
					return base.has_field.has_field(0);
				}
			}
			private common.Checksum _checksum;
			public common.Checksum checksum
			{
				get {
					return _checksum;
				}
				set {
					base.has_field.set_field(1, true);
					// Assigning null still sets the bit, so HasChecksum reports true and encode
					// and ToString both go on to use the null reference.
					_checksum = value;
				}
			}
			public bool HasChecksum
			{
				get {
					return base.has_field.has_field(1);
				}
			}
			protected override void decode()
			{
				int tag = -1;
				while ((tag = base.deserialize.read_tag()) != -1) {
					switch (tag) {
					case 1:
						hero_type = base.deserialize.read_integer ();
						break;
					case 2:
						checksum = base.deserialize.read_obj<common.Checksum> ();
						break;
					default:
						base.deserialize.read_unknow_data ();
						break;
					}
				}
			}
			/// <summary>
			/// Writes hero_type as tag 1, then checksum as tag 2, each only if marked; with nothing
			/// set, no field is written before close.
			/// </summary>
			public override int encode(SprotoStream stream) {
				base.serialize.open (stream);
				if (base.has_field.has_field (0)) {
					base.serialize.write_integer (hero_type, 1);
				}
				if (base.has_field.has_field (1)) {
					base.serialize.write_obj (checksum, 2);
				}
				return base.serialize.close ();
			}
			public override string ToString ()
			{
				string result = "{";
				if (base.has_field.has_field (0)) {
					result += "hero_type" + ":" + hero_type.ToString () + ";";
				}
				if (base.has_field.has_field (1)) {
					result += "checksum" + ":" + checksum.ToString () + ";";
				}
				result += "}";
				return result;
			}
		}
	}
}
