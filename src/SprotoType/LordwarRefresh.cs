/*
 * Describes the LordwarRefresh exchange: a request naming one lordwar_id, and a response with
 * errcode, can_battle, remain_times and a list of guildwar.LordwarGuild. Setters record presence
 * in has_field, and encode emits only recorded fields, mapping bit n to tag n + 1. The byte[]
 * constructors run decode straight away, which reads tags until -1 and skips any it does not know.
 */
using Sproto;
using System.Collections.Generic;
namespace SprotoType
{
	public class LordwarRefresh
	{

		public class request : SprotoTypeBase
		{
			/// <summary>
			/// One more than the single field this request declares.
			/// </summary>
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
					// Marks bit 0 on every assignment, so a request built with lordwar_id = 0
					// still sends tag 1.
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
				// A tag other than 1 is consumed by read_unknow_data and leaves lordwar_id
				// unchanged.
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
			/// Sized one above the four response fields, whose bits 0 to 3 match tags 1 to 4.
			/// </summary>
			static protected int max_field_count = 5;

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
			#region Field can_battle
			private long _can_battle;
			public long can_battle
			{
				get
				{
					return _can_battle;
				}
				set
				{
					// can_battle is carried as a long like the other scalars; any assigned value,
					// 0 included, marks it present.
					has_field.set_field(1, true);
					_can_battle = value;
				}
			}
			
			public bool HasCan_battle
			{
				get
				{
					return has_field.has_field(1);
				}
			}
			#endregion
			#region Field remain_times
			private long _remain_times;
			public long remain_times
			{
				get
				{
					return _remain_times;
				}
				set
				{
					has_field.set_field(2, true);
					_remain_times = value;
				}
			}
			
			public bool HasRemain_times
			{
				get
				{
					return has_field.has_field(2);
				}
			}
			#endregion
			#region Field guilds
			private List<guildwar.LordwarGuild> _guilds;
			public List<guildwar.LordwarGuild> guilds
			{
				get
				{
					return _guilds;
				}
				set
				{
					has_field.set_field(3, true);
					_guilds = value;
				}
			}
			
			public bool HasGuilds
			{
				get
				{
					return has_field.has_field(3);
				}
			}
			#endregion
						
			
			
			protected override void decode()
			{
				int _n = -1;
				// Fields are decoded in whatever order their tags appear, but encode below always
				// emits tags 1, 2, 3, 4 in that order.
				while((_n = deserialize.read_tag()) != -1)
				{
				   switch(_n)
				   {
				      case 1:
						errcode = deserialize.read_integer();
						break;
					case 2:
						can_battle = deserialize.read_integer();
						break;
					case 3:
						remain_times = deserialize.read_integer();
						break;
					case 4:
						// A single tag 4 value yields the full guilds list, replacing any earlier
						// one.
						guilds = deserialize.read_obj_list<guildwar.LordwarGuild>();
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
	        	   // Setter call order does not matter: each field is checked against its own bit,
	        	   // in fixed tag order.
	        	   if(has_field.has_field(0))
	        	   {
	        	       serialize.write_integer(errcode, 1);
				}
	        	   if(has_field.has_field(1))
	        	   {
	        	       serialize.write_integer(can_battle, 2);
				}
	        	   if(has_field.has_field(2))
	        	   {
	        	       serialize.write_integer(remain_times, 3);
				}
	        	   if(has_field.has_field(3))
	        	   {
	        	       serialize.write_obj<guildwar.LordwarGuild>(guilds, 4);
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
	        	        _str_ += "can_battle:" + can_battle.ToString() + ";";
				}
	        	    if(has_field.has_field(2))
	        	    {
	        	        _str_ += "remain_times:" + remain_times.ToString() + ";";
				}
	        	    if(has_field.has_field(3))
	        	    {
	        	        // Guild entries print without a label, each followed by ';', after the
	        	        // scalar fields.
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
