/*
 * Carries a guild war status push that exists only as a request: an error code, a status value and
 * cd_ts, each a long at wire tags 1 to 3 with presence bits 0 to 2. Values assigned through the
 * properties, or read by decode from a buffer, are the only ones encode writes and ToString
 * prints.
 */
using Sproto;

namespace SprotoType
{
	public class GuildwarStatusNotify
	{
		public GuildwarStatusNotify()
		{
		}
		
		public class request : SprotoTypeBase
		{
			/// <summary>
			/// Four slots for three fields, handed to the base constructor by both constructors.
			/// </summary>
			static private int max_field_count  = 4;
			
			public request() : base(max_field_count)
			{
			}
			
			public request(byte[] buffer) : base(max_field_count, buffer)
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
			
			private long _status ;
			
			public long status {
			get{
        		return _status;
        		}
			set
			{
				base.has_field.set_field(1, true);
				this._status = value;
				}
			}
			
			public bool HasStatus{
        	get{
        		return base.has_field.has_field(1);
        		}
			}
			
			private long _cd_ts ;
			
			public long cd_ts {
			get{
        		return _cd_ts;
        		}
			set
			{
				// cd_ts sits at bit 2 and tag 3; like the other setters it flags the field even
				// when assigned 0.
				base.has_field.set_field(2, true);
				this._cd_ts = value;
				}
			}
			
			public bool HasCd_ts{
        	get{
        		return base.has_field.has_field(2);
        		}
			}
			
			protected override void decode()
			{
				int tag = -1;
				// Tags 1 to 3 each go through their setter; a message holding only tag 3 sets
				// cd_ts and bit 2 and leaves errcode and status unflagged.
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag) {
					case 1:
						{          
							//errcode
                				errcode = this.deserialize.read_integer();
							break;
						}
					case 2:
						{          
							//status
                				status = this.deserialize.read_integer();
							break;
						}
					case 3:
						{          
							//cd_ts
                				cd_ts = this.deserialize.read_integer();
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
					//write errcode
					this.serialize.write_integer (this.errcode, 1);
				}
				if(base.has_field.has_field(1))
				{
					//write status
					this.serialize.write_integer (this.status, 2);
				}
				// Writes stay in ascending tag order 1, 2, 3, the same order decode's cases list
				// them.
				if(base.has_field.has_field(2))
				{
					//write cd_ts
					this.serialize.write_integer (this.cd_ts, 3);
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
        		if (base.has_field.has_field(1))
				{
					content += "status:" + status.ToString() + ";";
				}
        		if (base.has_field.has_field(2))
				{
					// With all three set, e.g. errcode 0, status 2 and cd_ts 100, the result is
					// "{errcode:0;status:2;cd_ts:100;}".
					content += "cd_ts:" + cd_ts.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}
	}
}
