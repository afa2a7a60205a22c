/*
 * Holds the LordwarRank request and response: the request sends one lordwar_id, and the response
 * returns errcode and a list of guildwar.LordwarRankGuild. Both types use the same scheme. Setters
 * mark has_field bits, encode writes the marked fields with tag = bit + 1, and the byte[]
 * constructor decodes at once by reading tags until -1.
 */
using Sproto;
using System.Collections.Generic;
namespace SprotoType
{
	public class LordwarRank
	{

		public class request : SprotoTypeBase
		{
			static protected int max_field_count = 2;

			public request() : base(max_field_count)
			{

			}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
			   decode();
			}

			#region Field lordwar_id
			private long _lordwar_id;
			public long lordwar_id
			{
				get
				{
					return _lordwar_id;
				}
				set
				{
					// Bit 0 here pairs with wire tag 1 in decode and encode; changing one without
					// the other would misplace the field.
					has_field.set_field(0, true);
					_lordwar_id = value;
				}
			}
			
			public bool HasLordwar_id
			{
				get
				{
					return has_field.has_field(0);
				}
			}
			#endregion
						
			
			
			protected override void decode()
			{
				int _n = -1;
				// A buffer with no tag 1 leaves lordwar_id at 0 and HasLordwar_id false.
				while((_n = deserialize.read_tag()) != -1)
				{
				   switch(_n)
				   {
				      case 1:
						lordwar_id = deserialize.read_integer();
						break;
				      default:
						deserialize.read_unknow_data();
						break;
				   }
				}
			}

			public override int encode(SprotoStream stream)
			{
			   serialize.open(stream);
	        	   if(has_field.has_field(0))
	        	   {
	        	       serialize.write_integer(lordwar_id, 1);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        _str_ += "lordwar_id:" + lordwar_id.ToString() + ";";
				}
				_str_ += "}";
				return _str_;
			}

		};

		public class response : SprotoTypeBase
		{
			/// <summary>
			/// One more than the two response fields, errcode on bit 0 and guilds on bit 1.
			/// </summary>
			static protected int max_field_count = 3;

			public response() : base(max_field_count)
			{

			}
			public response(byte[] buffer) : base(max_field_count, buffer)
			{
			   decode();
			}

			#region Field errcode
			private long _errcode;
			public long errcode
			{
				get
				{
					return _errcode;
				}
				set
				{
					has_field.set_field(0, true);
					_errcode = value;
				}
			}
			
			public bool HasErrcode
			{
				get
				{
					return has_field.has_field(0);
				}
			}
			#endregion
			#region Field guilds
			private List<guildwar.LordwarRankGuild> _guilds;
			public List<guildwar.LordwarRankGuild> guilds
			{
				get
				{
					return _guilds;
				}
				set
				{
					// The setter keeps the caller's list reference as is, so later changes to that
					// list show up in the next encode.
					has_field.set_field(1, true);
					_guilds = value;
				}
			}
			
			public bool HasGuilds
			{
				get
				{
					return has_field.has_field(1);
				}
			}
			#endregion
						
			
			
			protected override void decode()
			{
				int _n = -1;
				while((_n = deserialize.read_tag()) != -1)
				{
				   switch(_n)
				   {
				      case 1:
						errcode = deserialize.read_integer();
						break;
					case 2:
						// read_obj_list builds the full list from the single tag 2 value.
						guilds = deserialize.read_obj_list<guildwar.LordwarRankGuild>();
						break;
				      default:
						deserialize.read_unknow_data();
						break;
				   }
				}
			}

			public override int encode(SprotoStream stream)
			{
			   serialize.open(stream);
	        	   if(has_field.has_field(0))
	        	   {
	        	       serialize.write_integer(errcode, 1);
				}
	        	   if(has_field.has_field(1))
	        	   {
	        	       // The list is written as one tag 2 value; tag 1 for errcode, when set,
	        	       // always comes first.
	        	       serialize.write_obj<guildwar.LordwarRankGuild>(guilds, 2);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        _str_ += "errcode:" + errcode.ToString() + ";";
				}
	        	    if(has_field.has_field(1))
	        	    {
	        	        // Items are appended bare, each with a trailing ';', after any errcode
	        	        // entry. For example, two guilds whose own ToString gives A and B print as
	        	        // {errcode:0;A;B;}.
	        	        foreach(var item in guilds)
	        	        {
	        	            _str_ += item.ToString() + ";";
	        	        }
				}
				_str_ += "}";
				return _str_;
			}

		};
	}

}
