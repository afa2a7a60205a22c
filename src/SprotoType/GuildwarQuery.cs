/*
 * Models a guild war status query: the request sends one guild id, and the response returns an
 * error code, a status number and four nested guildwar objects for the current war, the next war,
 * the guild's war info and the lord war. Each response value has its own presence bit, 0 through
 * 5, matched one to one to wire tags 1 through 6 in decode, encode and ToString. Nested objects
 * are read with read_obj, written with write_obj and printed through their own ToString, so each
 * must be non-null whenever its bit is set before ToString runs.
 */
using Sproto;

namespace SprotoType
{
	public class GuildwarQuery
	{
		public GuildwarQuery()
		{
		}
		
		public class request : SprotoTypeBase
		{
			static private int max_field_count  = 2;
			
			public request() : base(max_field_count)
			{
			}
			
			/// <summary>
			/// Constructing from a buffer decodes immediately; a buffer without tag 1 yields
			/// guildid 0 with HasGuildid false.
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
			/// Seven slots for six fields, the same one-more pattern as the request's 2 for 1.
			/// </summary>
			static private int max_field_count  = 7;
			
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
			
			private long _status ;
			
			public long status {
			get{
        		return _status;
        		}
			set
			{
				// status is carried as a raw long at tag 2 and bit 1; this class attaches no
				// meaning to its value beyond tracking presence.
				base.has_field.set_field(1, true);
				this._status = value;
				}
			}
			
			public bool HasStatus{
        	get{
        		return base.has_field.has_field(1);
        		}
			}
			
			private guildwar.WarInfo _current_war ;
			
			public guildwar.WarInfo current_war {
			get{
        		return _current_war;
        		}
			set
			{
				base.has_field.set_field(2, true);
				this._current_war = value;
				}
			}
			
			public bool HasCurrent_war{
        	get{
        		return base.has_field.has_field(2);
        		}
			}
			
			private guildwar.NextWarInfo _next_war ;
			
			public guildwar.NextWarInfo next_war {
			get{
        		return _next_war;
        		}
			set
			{
				base.has_field.set_field(3, true);
				this._next_war = value;
				}
			}
			
			public bool HasNext_war{
        	get{
        		return base.has_field.has_field(3);
        		}
			}
			
			private guildwar.GuildWarinfo _guild ;
			
			public guildwar.GuildWarinfo guild {
			get{
        		return _guild;
        		}
			set
			{
				base.has_field.set_field(4, true);
				this._guild = value;
				}
			}
			
			public bool HasGuild{
        	get{
        		return base.has_field.has_field(4);
        		}
			}
			
			private guildwar.LordwarInfo _lord_war ;
			
			public guildwar.LordwarInfo lord_war {
			get{
        		return _lord_war;
        		}
			set
			{
				base.has_field.set_field(5, true);
				this._lord_war = value;
				}
			}
			
			public bool HasLord_war{
        	get{
        		return base.has_field.has_field(5);
        		}
			}
			
			protected override void decode()
			{
				int tag = -1;
				// Each recognised tag is routed to a setter, so a buffer holding tags 1, 3 and 9
				// sets bits 0 and 2, leaves status and the other objects unset, and skips tag 9
				// through read_unknow_data.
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
							//current_war
                				current_war = this.deserialize.read_obj<guildwar.WarInfo>();
							break;
						}
					case 4:
						{          
							//next_war
                				next_war = this.deserialize.read_obj<guildwar.NextWarInfo>();
							break;
						}
					case 5:
						{          
							//guild
                				guild = this.deserialize.read_obj<guildwar.GuildWarinfo>();
							break;
						}
					case 6:
						{          
							//lord_war
                				lord_war = this.deserialize.read_obj<guildwar.LordwarInfo>();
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
				// Nested objects are written under the same tags decode reads them from; changing
				// a tag here without changing the matching case would leave the reading side
				// sending that object to read_unknow_data.
				if(base.has_field.has_field(2))
				{
					//write current_war
					this.serialize.write_obj (this.current_war, 3);
				}
				if(base.has_field.has_field(3))
				{
					//write next_war
					this.serialize.write_obj (this.next_war, 4);
				}
				if(base.has_field.has_field(4))
				{
					//write guild
					this.serialize.write_obj (this.guild, 5);
				}
				if(base.has_field.has_field(5))
				{
					//write lord_war
					this.serialize.write_obj (this.lord_war, 6);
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
					// Nested values are printed with a label through their own ToString; a null
					// current_war with bit 2 set throws NullReferenceException here, and the same
					// holds for the three objects below.
					content += "current_war:" + current_war.ToString() + ";";
				}
        		if (base.has_field.has_field(3))
				{
					content += "next_war:" + next_war.ToString() + ";";
				}
        		if (base.has_field.has_field(4))
				{
					content += "guild:" + guild.ToString() + ";";
				}
        		if (base.has_field.has_field(5))
				{
					content += "lord_war:" + lord_war.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}
	}
}
