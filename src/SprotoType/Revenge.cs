/*
 * Defines the Revenge exchange. The request has integer lid (tag 1) and uid (tag 2); the response
 * has integer ok, a town.Town object and lid under tags 1 to 3. Both nested classes follow one
 * scheme: the byte-array constructor decodes immediately, and each decoded value passes through
 * its setter so its presence slot (tag minus one) is set. encode then writes only present slots,
 * in tag order. lid uses tag 1 in the request but tag 3 in the response.
 */
namespace SprotoType
{
	using Sproto;

	public class Revenge {
		public Revenge() {}
		public class request : Sproto.SprotoTypeBase {
			private static int max_field_count = 3;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			/// <summary>
			/// Tags other than 1 and 2 are skipped with read_unknow_data, so extra fields in the
			/// buffer do not stop decoding. The loop ends when read_tag returns -1.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
					case 1 :
					{
						this.lid = deserialize.read_integer();
						break;
					}
					case 2 :
					{
						this.uid = deserialize.read_integer();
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
					this.serialize.write_integer (this.lid, 1);
				}
				 if (has_field.has_field(1))
				
				{
					this.serialize.write_integer (this.uid, 2);
				}
				return this.serialize.close ();
			}
			private long _lid;
			public long lid
			{
				get 
				{
					return this._lid;
				}
				set 
				{
					has_field.set_field(0, true);
					this._lid= value;
				}
			}
			public bool HasLid
			{
				get 
				{
					return has_field.has_field(0);
				}
			}
			private long _uid;
			public long uid
			{
				get 
				{
					return this._uid;
				}
				set 
				{
					has_field.set_field(1, true);
					this._uid= value;
				}
			}
			public bool HasUid
			{
				get 
				{
					return has_field.has_field(1);
				}
			}
			public override string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "lid:" + this.lid.ToString()+ ";";
				}
				if (has_field.has_field(1))
				{
					ret += "uid:" + this.uid.ToString()+ ";";
				}
				ret += "}";
				return ret;
			}
		}
		public class response : Sproto.SprotoTypeBase {
			private static int max_field_count = 4;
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
						this.ok = deserialize.read_integer();
						break;
					}
					case 2 :
					{
						// read_obj builds a town.Town from the nested encoding stored under tag 2.
						this.town = deserialize.read_obj<town.Town>();
						break;
					}
					case 3 :
					{
						this.lid = deserialize.read_integer();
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
					this.serialize.write_integer (this.ok, 1);
				}
				 if (has_field.has_field(1))
				
				{
					// The Town is written as a nested message under tag 2. The response's lid goes
					// out under tag 3, not the request's tag 1.
					this.serialize.write_obj (this.town, 2);
				}
				 if (has_field.has_field(2))
				
				{
					this.serialize.write_integer (this.lid, 3);
				}
				return this.serialize.close ();
			}
			private long _ok;
			public long ok
			{
				get 
				{
					return this._ok;
				}
				set 
				{
					has_field.set_field(0, true);
					this._ok= value;
				}
			}
			public bool HasOk
			{
				get 
				{
					return has_field.has_field(0);
				}
			}
			private town.Town _town;
			public town.Town town
			{
				get 
				{
					return this._town;
				}
				set 
				{
					// Assigning null still marks slot 1 present.
					has_field.set_field(1, true);
					this._town= value;
				}
			}
			public bool HasTown
			{
				get 
				{
					return has_field.has_field(1);
				}
			}
			private long _lid;
			public long lid
			{
				get 
				{
					return this._lid;
				}
				set 
				{
					has_field.set_field(2, true);
					this._lid= value;
				}
			}
			public bool HasLid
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
					ret += "ok:" + this.ok.ToString()+ ";";
				}
				if (has_field.has_field(1))
				{
					// Expects town to be non-null whenever slot 1 is set, because its ToString is
					// called without a check.
					ret += "town:" + this.town.ToString() + ";";
				}
				if (has_field.has_field(2))
				{
					ret += "lid:" + this.lid.ToString()+ ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
}
