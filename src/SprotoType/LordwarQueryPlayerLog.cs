/*
 * Defines the wire shapes for LordwarQueryPlayerLog: a request carrying last_log_id and guildid,
 * and a response carrying code, guildid, total_count and a list of guildwar.LordwarPlayerLog
 * entries. Each property setter stores the value and marks a presence bit in the inherited
 * has_field. encode then writes only the marked fields, using the bit index plus one as the wire
 * tag. Decoding runs the other way: the byte[] constructor calls decode, which reads tags until -1
 * and assigns through the same setters, so the presence bits match what arrived.
 */
using Sproto;
using System.Collections.Generic;
namespace SprotoType
{
	public class LordwarQueryPlayerLog
	{

		public class request : SprotoTypeBase
		{
			/// <summary>
			/// Passed to the base constructor, alone or with the buffer. It is one more than the
			/// two fields declared here, which use presence bits 0 and 1.
			/// </summary>
			static protected int max_field_count = 3;

			public request() : base(max_field_count)
			{

			}
			/// <summary>
			/// Decodes the whole buffer inside the constructor, so fields and presence bits are
			/// already filled when construction returns.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
			   decode();
			}

			#region Field last_log_id
			private long _last_log_id;
			public long last_log_id
			{
				get
				{
					return _last_log_id;
				}
				set
				{
					// Any assignment sets bit 0, including 0, so last_log_id = 0 is still written
					// as tag 1 by encode.
					has_field.set_field(0, true);
					_last_log_id = value;
				}
			}
			
			/// <summary>
			/// Tells an absent field from one set to 0, because the getter returns 0 in both cases.
			/// </summary>
			public bool HasLast_log_id
			{
				get
				{
					return has_field.has_field(0);
				}
			}
			#endregion
			#region Field guildid
			private long _guildid;
			public long guildid
			{
				get
				{
					return _guildid;
				}
				set
				{
					has_field.set_field(1, true);
					_guildid = value;
				}
			}
			
			public bool HasGuildid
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
				// read_tag yields tags until it returns -1. Tags may arrive in any order, and a
				// repeated tag overwrites the earlier value because each case only assigns.
				while((_n = deserialize.read_tag()) != -1)
				{
				   switch(_n)
				   {
				      case 1:
						// Assigning through the property rather than the backing field is what
						// records the presence bit; wire tag 1 maps to bit 0.
						last_log_id = deserialize.read_integer();
						break;
					case 2:
						guildid = deserialize.read_integer();
						break;
				      default:
						// Tags with no case here are skipped, so a message carrying extra fields
						// still decodes.
						deserialize.read_unknow_data();
						break;
				   }
				}
			}

			/// <summary>
			/// Writes set fields only, always in ascending tag order, between serialize.open and
			/// serialize.close, and returns the value that close gives back.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
			   serialize.open(stream);
	        	   if(has_field.has_field(0))
	        	   {
	        	       serialize.write_integer(last_log_id, 1);
				}
	        	   if(has_field.has_field(1))
	        	   {
	        	       serialize.write_integer(guildid, 2);
				}
				return serialize.close();
			}

			/// <summary>
			/// Lists set fields only, for example {last_log_id:5;guildid:9;}; a request with
			/// nothing set prints {}.
			/// </summary>
			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        _str_ += "last_log_id:" + last_log_id.ToString() + ";";
				}
	        	    if(has_field.has_field(1))
	        	    {
	        	        _str_ += "guildid:" + guildid.ToString() + ";";
				}
				_str_ += "}";
				return _str_;
			}

		};

		public class response : SprotoTypeBase
		{
			/// <summary>
			/// One more than the four fields below, which use presence bits 0 to 3 and wire tags 1
			/// to 4.
			/// </summary>
			static protected int max_field_count = 5;

			public response() : base(max_field_count)
			{

			}
			public response(byte[] buffer) : base(max_field_count, buffer)
			{
			   decode();
			}

			#region Field code
			private long _code;
			public long code
			{
				get
				{
					return _code;
				}
				set
				{
					has_field.set_field(0, true);
					_code = value;
				}
			}
			
			public bool HasCode
			{
				get
				{
					return has_field.has_field(0);
				}
			}
			#endregion
			#region Field guildid
			private long _guildid;
			public long guildid
			{
				get
				{
					return _guildid;
				}
				set
				{
					has_field.set_field(1, true);
					_guildid = value;
				}
			}
			
			public bool HasGuildid
			{
				get
				{
					return has_field.has_field(1);
				}
			}
			#endregion
			#region Field total_count
			private long _total_count;
			public long total_count
			{
				get
				{
					return _total_count;
				}
				set
				{
					has_field.set_field(2, true);
					_total_count = value;
				}
			}
			
			public bool HasTotal_count
			{
				get
				{
					return has_field.has_field(2);
				}
			}
			#endregion
			#region Field logs
			private List<guildwar.LordwarPlayerLog> _logs;
			public List<guildwar.LordwarPlayerLog> logs
			{
				get
				{
					return _logs;
				}
				set
				{
					has_field.set_field(3, true);
					_logs = value;
				}
			}
			
			public bool HasLogs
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
				while((_n = deserialize.read_tag()) != -1)
				{
				   switch(_n)
				   {
				      case 1:
						code = deserialize.read_integer();
						break;
					case 2:
						guildid = deserialize.read_integer();
						break;
					case 3:
						total_count = deserialize.read_integer();
						break;
					case 4:
						// The whole list arrives as one tag 4 value and replaces any list assigned
						// before.
						logs = deserialize.read_obj_list<guildwar.LordwarPlayerLog>();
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
	        	       serialize.write_integer(code, 1);
				}
	        	   if(has_field.has_field(1))
	        	   {
	        	       serialize.write_integer(guildid, 2);
				}
	        	   if(has_field.has_field(2))
	        	   {
	        	       serialize.write_integer(total_count, 3);
				}
	        	   if(has_field.has_field(3))
	        	   {
	        	       // The list goes out as a single tag 4 value through the generic write_obj.
	        	       serialize.write_obj<guildwar.LordwarPlayerLog>(logs, 4);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        _str_ += "code:" + code.ToString() + ";";
				}
	        	    if(has_field.has_field(1))
	        	    {
	        	        _str_ += "guildid:" + guildid.ToString() + ";";
				}
	        	    if(has_field.has_field(2))
	        	    {
	        	        _str_ += "total_count:" + total_count.ToString() + ";";
				}
	        	    if(has_field.has_field(3))
	        	    {
	        	        // Log entries are appended one after another, each followed by ';' and
	        	        // with no logs: label in front.
	        	        foreach(var item in logs)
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
