/*
 * Describes a guild view exchange: the request is keyed by a guild id, and the response holds an
 * error code, a guild id, one guild.GuildProfile and a list of guild.GuildMember. The response
 * tracks presence in has_field bits 0 to 3, which map to wire tags 1 to 4. decode fills values
 * through the setters, so presence bits reflect whichever tags the buffer held, and encode writes
 * only flagged values in ascending tag order. ToString walks the same bits, labelling the scalars
 * and the profile but listing members bare.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	public class GuildVistView
	{
		public GuildVistView()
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
				// A buffer lacking tag 1 leaves guildid at 0 with HasGuildid false.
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
			/// Five slots for the four response fields, handed to the base constructor on both
			/// construction paths.
			/// </summary>
			static private int max_field_count  = 5;
			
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
			
			private long _guildid ;
			
			public long guildid {
			get{
        		return _guildid;
        		}
			set
			{
				// Uses bit 1, not 0: the response's guildid is a separate field from the request's
				// and travels under tag 2.
				base.has_field.set_field(1, true);
				this._guildid = value;
				}
			}
			
			public bool HasGuildid{
        	get{
        		return base.has_field.has_field(1);
        		}
			}
			
			private guild.GuildProfile _guild ;
			
			public guild.GuildProfile guild {
			get{
        		return _guild;
        		}
			set
			{
				// Bit 2 marks the nested profile present; the setter stores the reference it is
				// given rather than a copy.
				base.has_field.set_field(2, true);
				this._guild = value;
				}
			}
			
			public bool HasGuild{
        	get{
        		return base.has_field.has_field(2);
        		}
			}
			
			private List<guild.GuildMember> _members ;
			
			public List<guild.GuildMember> members {
			get{
        		return _members;
        		}
			set
			{
				base.has_field.set_field(3, true);
				this._members = value;
				}
			}
			
			public bool HasMembers{
        	get{
        		return base.has_field.has_field(3);
        		}
			}
			
			protected override void decode()
			{
				int tag = -1;
				// Cases 1 to 4 mirror the writes in encode; case 3 reads one nested object and
				// case 4 a list, and any other tag is skipped by read_unknow_data.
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
							//guildid
                				guildid = this.deserialize.read_integer();
							break;
						}
					case 3:
						{          
							//guild
                				guild = this.deserialize.read_obj<guild.GuildProfile>();
							break;
						}
					case 4:
						{          
							//members
                				members = this.deserialize.read_obj_list<guild.GuildMember>();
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
					//write guildid
					this.serialize.write_integer (this.guildid, 2);
				}
				if(base.has_field.has_field(2))
				{
					//write guild
					this.serialize.write_obj (this.guild, 3);
				}
				if(base.has_field.has_field(3))
				{
					//write members
					this.serialize.write_obj<guild.GuildMember> (this.members, 4);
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
					content += "guildid:" + guildid.ToString() + ";";
				}
        		if (base.has_field.has_field(2))
				{
					// guild.ToString() is called directly, so a null guild with bit 2 set throws
					// NullReferenceException.
					content += "guild:" + guild.ToString() + ";";
				}
        		if (base.has_field.has_field(3))
				{
					// Members print without a label, e.g. errcode 0, guildid 7, profile P and
					// members M1, M2 give "{errcode:0;guildid:7;guild:P;M1;M2;}".
					foreach(var one in members)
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
