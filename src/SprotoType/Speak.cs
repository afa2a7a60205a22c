/*
 * Defines the Speak request: integer type (tag 1), string msg (tag 2), integer op (tag 3) and
 * string op_data (tag 4). The two kinds alternate, so decode reads integers for odd tags and
 * strings for even ones, and encode uses the matching write call for each tag. Every field is
 * optional: assigning it sets its presence slot, which encode and ToString check.
 */
namespace SprotoType
{
	using Sproto;

	public class Speak {
		public Speak() {}
		public class request : Sproto.SprotoTypeBase {
			private static int max_field_count = 5;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			protected override void decode()
			{
				// read_tag returns -1 at the end of the buffer. Unknown tags go to
				// read_unknow_data, so they are skipped instead of ending the decode.
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
					case 1 :
					{
						this.type = deserialize.read_integer();
						break;
					}
					case 2 :
					{
						this.msg = deserialize.read_string();
						break;
					}
					case 3 :
					{
						this.op = deserialize.read_integer();
						break;
					}
					case 4 :
					{
						this.op_data = deserialize.read_string();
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
					this.serialize.write_integer (this.type, 1);
				}
				 if (has_field.has_field(1))
				
				{
					this.serialize.write_string (this.msg, 2);
				}
				 if (has_field.has_field(2))
				
				{
					this.serialize.write_integer (this.op, 3);
				}
				 // Slot 3 maps to tag 4. Changing either the slot or the tag here alone would
				 // break round-tripping with decode, which reads tag 4 as a string.
				 if (has_field.has_field(3))
				
				{
					this.serialize.write_string (this.op_data, 4);
				}
				return this.serialize.close ();
			}
			private long _type;
			public long type
			{
				get 
				{
					return this._type;
				}
				set 
				{
					has_field.set_field(0, true);
					this._type= value;
				}
			}
			public bool HasType
			{
				get 
				{
					return has_field.has_field(0);
				}
			}
			private string _msg;
			public string msg
			{
				get 
				{
					return this._msg;
				}
				set 
				{
					has_field.set_field(1, true);
					this._msg= value;
				}
			}
			public bool HasMsg
			{
				get 
				{
					return has_field.has_field(1);
				}
			}
			private long _op;
			public long op
			{
				get 
				{
					return this._op;
				}
				set 
				{
					has_field.set_field(2, true);
					this._op= value;
				}
			}
			public bool HasOp
			{
				get 
				{
					return has_field.has_field(2);
				}
			}
			private string _op_data;
			public string op_data
			{
				get 
				{
					return this._op_data;
				}
				set 
				{
					has_field.set_field(3, true);
					this._op_data= value;
				}
			}
			public bool HasOp_data
			{
				get 
				{
					return has_field.has_field(3);
				}
			}
			public override string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "type:" + this.type.ToString()+ ";";
				}
				if (has_field.has_field(1))
				{
					ret += "msg:" + this.msg.ToString()+ ";";
				}
				if (has_field.has_field(2))
				{
					ret += "op:" + this.op.ToString()+ ";";
				}
				// msg and op_data are dereferenced in this method, so both must be non-null
				// whenever their slots are set.
				if (has_field.has_field(3))
				{
					ret += "op_data:" + this.op_data.ToString()+ ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
}
