/*
 * Defines the SetTownName exchange: the request carries one string name under tag 1, and the
 * response one integer code under tag 1. Each class keeps a single presence slot, set whenever its
 * property is assigned, whether by caller code or by decode. encode writes the field only when
 * that slot is set, so a freshly constructed response encodes with no fields.
 */
namespace SprotoType
{
	using Sproto;

	public class SetTownName {
		public SetTownName() {}
		public class request : Sproto.SprotoTypeBase {
			private static int max_field_count = 2;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			protected override void decode()
			{
				// Any tag other than 1 is skipped by read_unknow_data, and read_tag returning -1
				// ends the loop.
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
					case 1 :
					{
						this.name = deserialize.read_string();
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
					this.serialize.write_string (this.name, 1);
				}
				return this.serialize.close ();
			}
			private string _name;
			public string name
			{
				get 
				{
					return this._name;
				}
				set 
				{
					has_field.set_field(0, true);
					this._name= value;
				}
			}
			public bool HasName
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
					// name must be non-null once its slot is set, because ToString is called on
					// it.
					ret += "name:" + this.name.ToString()+ ";";
				}
				ret += "}";
				return ret;
			}
		}
		public class response : Sproto.SprotoTypeBase {
			private static int max_field_count = 2;
			public response() : base(max_field_count) {
			}
			public response(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
					case 1 :
					{
						this.code = deserialize.read_integer();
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
				 // A code of 0 that was explicitly assigned is still written, because presence is
				 // tracked apart from the value.
				 if (has_field.has_field(0))
				
				{
					this.serialize.write_integer (this.code, 1);
				}
				return this.serialize.close ();
			}
			private long _code;
			public long code
			{
				get 
				{
					return this._code;
				}
				set 
				{
					has_field.set_field(0, true);
					this._code= value;
				}
			}
			public bool HasCode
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
					ret += "code:" + this.code.ToString()+ ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
}
