/*
 * Defines only a response for a guild war declaration, holding a single error code at wire tag 1
 * and presence bit 0; it decodes itself when built from a buffer and encodes the code only if it
 * was assigned.
 */
using Sproto;

namespace SprotoType
{
	public class GuildwarDeclare
	{
		public GuildwarDeclare()
		{
		}
		
		public class response : SprotoTypeBase
		{
			static private int max_field_count  = 2;
			
			public response() : base(max_field_count)
			{
			}
			
			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			
			private long _errcode ;
			
			public long errcode {
			get{
        		return _errcode;
        		}
			set
			{
				base.has_field.set_field(0, true);
				this._errcode = value;
				}
			}
			
			public bool HasErrcode{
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
							//errcode
                				errcode = this.deserialize.read_integer();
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
			
			/// <summary>
			/// An unassigned errcode produces a message with no fields rather than a zero, since
			/// nothing is written while bit 0 is clear.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);
				if(base.has_field.has_field(0))
				{
					//write errcode
					this.serialize.write_integer (this.errcode, 1);
				}
				return this.serialize.close ();
			}
			
			public override string ToString ()
			{
				string content = "{";

        		if (base.has_field.has_field(0))
				{
					content += "errcode:" + errcode.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}
	}
}
