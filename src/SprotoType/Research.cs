/*
 * Defines the wire message for Research: a request with three optional integers, ubid, main_type
 * and sub_type, under tags 1 to 3. Building it from a byte array decodes at once. Each decoded
 * value goes through its property setter, which sets that field's presence bit. encode then writes
 * only the fields whose bit is set, and ToString lists the same set in the same order.
 */
namespace SprotoType
{
	using Sproto;

	public class Research {
		public Research() {}
		public class request : Sproto.SprotoTypeBase {
			private static int max_field_count = 4;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			protected override void decode()
			{
				// Reads tags until read_tag returns -1. Any tag other than 1 to 3 is skipped with
				// read_unknow_data, so the rest of the buffer still decodes.
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
					case 1 :
					{
						this.ubid = deserialize.read_integer();
						break;
					}
					case 2 :
					{
						this.main_type = deserialize.read_integer();
						break;
					}
					case 3 :
					{
						this.sub_type = deserialize.read_integer();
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
				 // Presence slots start at 0 and wire tags start at 1, so slot 0 goes out as tag
				 // 1. An unassigned ubid is left off the wire rather than sent as 0.
				 if (has_field.has_field(0))
				
				{
					this.serialize.write_integer (this.ubid, 1);
				}
				 if (has_field.has_field(1))
				
				{
					this.serialize.write_integer (this.main_type, 2);
				}
				 if (has_field.has_field(2))
				
				{
					this.serialize.write_integer (this.sub_type, 3);
				}
				return this.serialize.close ();
			}
			private long _ubid;
			public long ubid
			{
				get 
				{
					return this._ubid;
				}
				set 
				{
					has_field.set_field(0, true);
					this._ubid= value;
				}
			}
			public bool HasUbid
			{
				get 
				{
					return has_field.has_field(0);
				}
			}
			private long _main_type;
			public long main_type
			{
				get 
				{
					return this._main_type;
				}
				set 
				{
					has_field.set_field(1, true);
					this._main_type= value;
				}
			}
			public bool HasMain_type
			{
				get 
				{
					return has_field.has_field(1);
				}
			}
			private long _sub_type;
			public long sub_type
			{
				get 
				{
					return this._sub_type;
				}
				set 
				{
					has_field.set_field(2, true);
					this._sub_type= value;
				}
			}
			public bool HasSub_type
			{
				get 
				{
					return has_field.has_field(2);
				}
			}
			public override string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "ubid:" + this.ubid.ToString()+ ";";
				}
				if (has_field.has_field(1))
				{
					ret += "main_type:" + this.main_type.ToString()+ ";";
				}
				if (has_field.has_field(2))
				{
					ret += "sub_type:" + this.sub_type.ToString()+ ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
}
