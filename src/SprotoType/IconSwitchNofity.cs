/*
 * A single request carries an icon id at tag 1 and a status at tag 2, each a long flagged in
 * has_field bits 0 and 1. It decodes itself when built from a buffer, and encode and ToString
 * handle only the values whose bits are set.
 */
using Sproto;

namespace SprotoType
{
	public class IconSwitchNofity
	{
		public IconSwitchNofity()
		{
		}
		
		public class request : SprotoTypeBase
		{
			static private int max_field_count  = 3;
			
			public request() : base(max_field_count)
			{
			}
			
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			
			private long _icon_id ;
			
			public long icon_id {
			get{
        		return _icon_id;
        		}
			set
			{
				// Setting icon_id flags bit 0 even for 0, so an explicit zero is still sent.
				base.has_field.set_field(0, true);
				this._icon_id = value;
				}
			}
			
			public bool HasIcon_id{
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
			
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					// Tags 1 and 2 map to icon_id and status through their setters; other tags are
					// skipped and reading stops when read_tag returns -1.
					switch (tag) {
					case 1:
						{          
							//icon_id
                				icon_id = this.deserialize.read_integer();
							break;
						}
					case 2:
						{          
							//status
                				status = this.deserialize.read_integer();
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
					//write icon_id
					this.serialize.write_integer (this.icon_id, 1);
				}
				// status is written under tag 2 only when bit 1 is set, so a request with just
				// icon_id assigned carries a single field.
				if(base.has_field.has_field(1))
				{
					//write status
					this.serialize.write_integer (this.status, 2);
				}
				return this.serialize.close ();
			}
			
			public override string ToString ()
			{
				string content = "{";

        		if (base.has_field.has_field(0))
				{
					content += "icon_id:" + icon_id.ToString() + ";";
				}
        		if (base.has_field.has_field(1))
				{
					// icon_id 4 with status 1 prints "{icon_id:4;status:1;}".
					content += "status:" + status.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}
	}
}
