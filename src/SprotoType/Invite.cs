/*
 * Wraps one request field, a string id at wire tag 1 and presence bit 0, read with read_string and
 * written with write_string only when the bit is set.
 */
using Sproto;

namespace SprotoType
{
	public class Invite
	{
		public Invite()
		{
		}
		
		public class request : SprotoTypeBase
		{
			static private int max_field_count  = 2;
			
			public request() : base(max_field_count)
			{
			}
			
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				// Decodes at once; a buffer lacking tag 1 leaves id null and HasId false.
				decode ();
			}
			
			private string _id ;
			
			public string id {
			get{
        		return _id;
        		}
			set
			{
				// Assigning null still sets bit 0, after which ToString's id.ToString() throws
				// NullReferenceException.
				base.has_field.set_field(0, true);
				this._id = value;
				}
			}
			
			public bool HasId{
        	get{
        		return base.has_field.has_field(0);
        		}
			}
			
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag) {
					case 1:
						{          
							//id
                				id = this.deserialize.read_string();
							break;
						}
					default:
						{
							deserialize.read_unknow_data ();
							break;
						}
					}
				}
			}
			
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);
				if(base.has_field.has_field(0))
				{
					//write id
					this.serialize.write_string (this.id, 1);
				}
				return this.serialize.close ();
			}
			
			public override string ToString ()
			{
				string content = "{";

        		if (base.has_field.has_field(0))
				{
					content += "id:" + id.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}
	}
}
