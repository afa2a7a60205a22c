/*
 * Encodes a request to start a video ad carrying a single integer, vtype, in slot 0 and wire tag
 * 1; its setter records a presence bit that decode, encode and ToString check.
 */
using Sproto;

namespace SprotoType
{
	public class StartVideoAds
	{
		public class request : Sproto.SprotoTypeBase
		{
			/// <summary>
			/// Two slots are allocated; one is used.
			/// </summary>
			private static int max_field_count = 2;
			public request() : base(max_field_count) {}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			private long _vtype;
			public long vtype
			{
				get {
					return _vtype;
				}
				set {
					base.has_field.set_field(0, true);
					_vtype = value;
				}
			}
			public bool HasVtype
			{
				get {
					return base.has_field.has_field(0);
				}
			}
			protected override void decode()
			{
				int tag = -1;
				// Any tag other than 1 is skipped, and the loop ends when read_tag returns -1.
				while ((tag = base.deserialize.read_tag()) != -1) {
					switch (tag) {
					case 1:
						vtype = base.deserialize.read_integer ();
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
					base.serialize.write_integer (vtype, 1);
				}
				return base.serialize.close ();
			}
			public override string ToString ()
			{
				// With vtype 2 this returns {vtype:2;}; unset, it returns {}.
				string result = "{";
				if (base.has_field.has_field (0)) {
					result += "vtype" + ":" + vtype.ToString () + ";";
				}
				result += "}";
				return result;
			}
		}
	}
}
