/*
 * Defines the SpeakSetMode request, which carries one integer mode under tag 1. The property
 * setter sets presence slot 0, and encode and ToString include mode only when that slot is set.
 */
namespace SprotoType
{
	using Sproto;

	public class SpeakSetMode {
		public SpeakSetMode() {}
		public class request : Sproto.SprotoTypeBase {
			private static int max_field_count = 2;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			protected override void decode()
			{
				// Tags other than 1 are skipped with read_unknow_data. The loop ends when read_tag
				// returns -1.
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
					case 1 :
					{
						this.mode = deserialize.read_integer();
						break;
					}
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				 if (has_field.has_field(0))
				
				{
					this.serialize.write_integer (this.mode, 1);
				}
				return this.serialize.close ();
			}
			private long _mode;
			public long mode
			{
				get 
				{
					return this._mode;
				}
				set 
				{
					// Setting mode, even to 0, marks it present.
					has_field.set_field(0, true);
					this._mode= value;
				}
			}
			public bool HasMode
			{
				get 
				{
					return has_field.has_field(0);
				}
			}
			public override string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "mode:" + this.mode.ToString()+ ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
}
