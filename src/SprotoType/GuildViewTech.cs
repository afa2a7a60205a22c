/*
 * Carries a guild technology lookup: the request holds one guild id and the response holds an
 * error code and a list of guild.GuildTech entries. Every property setter sets a has_field bit in
 * the base class, and encode and ToString both key off those bits, so only values that were
 * assigned or decoded travel on the wire. Bit index n corresponds to wire tag n+1 in both classes.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	public class GuildViewTech
	{
		public GuildViewTech()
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
				// decode runs after the base constructor has taken the buffer, so callers get a
				// populated request with no further call.
				decode ();
			}
			
			private long _guildid ;
			
			public long guildid {
			get{
        		return _guildid;
        		}
			set
			{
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
				// Tag 1 becomes guildid through its setter, which also sets bit 0; unrecognised
				// tags are skipped via read_unknow_data and the loop continues until read_tag
				// yields -1.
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
			/// <summary>
			/// Three slots for two fields, the same one-more-than-field-count pattern as the
			/// request's 2 for 1.
			/// </summary>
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
			
			private List<guild.GuildTech> _techs ;
			
			public List<guild.GuildTech> techs {
			get{
        		return _techs;
        		}
			set
			{
				// Assigning null still sets bit 1, which makes encode and ToString treat the list
				// as present.
				base.has_field.set_field(1, true);
				this._techs = value;
				}
			}
			
			public bool HasTechs{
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
							//techs
                				techs = this.deserialize.read_obj_list<guild.GuildTech>();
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
					//write techs
					this.serialize.write_obj<guild.GuildTech> (this.techs, 2);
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
					// Elements are appended with no field label and each ends in ';', so errcode 0
					// with techs T1 and T2 prints "{errcode:0;T1;T2;}"; techs must be non-null
					// when bit 1 is set, since foreach over null throws NullReferenceException.
					foreach(var one in techs)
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
