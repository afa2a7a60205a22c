/*
 * Defines the wire messages for a guild profile lookup: a request carrying one guild id and a
 * response carrying an error code plus a list of guild.GuildProfile objects. Each nested class
 * keeps its values in private fields and records which ones were assigned in the base class's
 * has_field bits, with bit n paired to wire tag n+1. Decoding goes through the property setters,
 * so fields read from a buffer are flagged the same way as fields set by hand. encode and ToString
 * both emit only flagged fields.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	public class GuildViewProfile
	{
		public GuildViewProfile()
		{
		}
		
		public class request : SprotoTypeBase
		{
			/// <summary>
			/// Passed to the base constructor; here it is one more than the number of fields the
			/// class declares.
			/// </summary>
			static private int max_field_count  = 2;
			
			public request() : base(max_field_count)
			{
			}
			
			/// <summary>
			/// Decodes straight from the buffer during construction, so the object is populated
			/// when the constructor returns; a tag absent from the buffer leaves its field at 0 and
			/// its Has flag false.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			
			private long _guildid ;
			
			public long guildid {
			get{
        		return _guildid;
        		}
			set
			{
				// Any assignment, including 0, marks bit 0 as present so encode will write it;
				// nothing in this property ever clears the flag.
				base.has_field.set_field(0, true);
				this._guildid = value;
				}
			}
			
			public bool HasGuildid{
        	get{
        		return base.has_field.has_field(0);
        		}
			}
			
			protected override void decode()
			{
				int tag = -1;
				// Reads tags until read_tag returns -1; wire tag 1 maps to presence bit 0, and any
				// other tag is handed to read_unknow_data before the next read.
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag) {
					case 1:
						{          
							//guildid
                				guildid = this.deserialize.read_integer();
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
					//write guildid
					this.serialize.write_integer (this.guildid, 1);
				}
				return this.serialize.close ();
			}
			
			public override string ToString ()
			{
				string content = "{";

        		if (base.has_field.has_field(0))
				{
					content += "guildid:" + guildid.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}
		
		public class response : SprotoTypeBase
		{
			static private int max_field_count  = 3;
			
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
			
			private List<guild.GuildProfile> _profile ;
			
			public List<guild.GuildProfile> profile {
			get{
        		return _profile;
        		}
			set
			{
				base.has_field.set_field(1, true);
				this._profile = value;
				}
			}
			
			public bool HasProfile{
        	get{
        		return base.has_field.has_field(1);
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
					case 2:
						{          
							//profile
                				profile = this.deserialize.read_obj_list<guild.GuildProfile>();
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
					//write profile
					this.serialize.write_obj<guild.GuildProfile> (this.profile, 2);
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
					// Elements are listed without a "profile:" label, e.g. errcode 3 with profiles
					// A and B gives "{errcode:3;A;B;}"; profile must be non-null whenever bit 1 is
					// set, since foreach over null throws NullReferenceException.
					foreach(var one in profile)
					{
						content += one.ToString() + ";";
					}
				}
				content += "}";
				return content;
			}
		}
	}
}
