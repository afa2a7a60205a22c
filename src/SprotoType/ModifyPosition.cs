/*
 * Defines the ModifyPosition exchange. The request carries uid and position; the response repeats
 * them after an errcode. In each type the setters mark has_field bits, encode writes only marked
 * fields with tag = bit + 1, and the byte[] constructor decodes at once. The same names sit on
 * different tags in the two types, so each buffer must be decoded with the matching class.
 */
using Sproto;
namespace SprotoType
{
	public class ModifyPosition
	{

		public class request : SprotoTypeBase
		{
			/// <summary>
			/// One more than the two request fields, uid on bit 0 and position on bit 1.
			/// </summary>
			static protected int max_field_count = 3;

			public request() : base(max_field_count)
			{

			}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
			   decode();
			}

			#region Field uid
			private long _uid;
			public long uid
			{
				get
				{
					return _uid;
				}
				set
				{
					// Any assignment marks bit 0, so uid = 0 is still sent as tag 1.
					has_field.set_field(0, true);
					_uid = value;
				}
			}
			
			public bool HasUid
			{
				get
				{
					return has_field.has_field(0);
				}
			}
			#endregion
			#region Field position
			private long _position;
			public long position
			{
				get
				{
					return _position;
				}
				set
				{
					has_field.set_field(1, true);
					_position = value;
				}
			}
			
			public bool HasPosition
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
				// A repeated tag overwrites the earlier value, and unknown tags are skipped.
				while((_n = deserialize.read_tag()) != -1)
				{
				   switch(_n)
				   {
				      case 1:
						uid = deserialize.read_integer();
						break;
					case 2:
						position = deserialize.read_integer();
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
	        	       serialize.write_integer(uid, 1);
				}
	        	   if(has_field.has_field(1))
	        	   {
	        	       serialize.write_integer(position, 2);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        _str_ += "uid:" + uid.ToString() + ";";
				}
	        	    if(has_field.has_field(1))
	        	    {
	        	        _str_ += "position:" + position.ToString() + ";";
				}
				_str_ += "}";
				return _str_;
			}

		};

		public class response : SprotoTypeBase
		{
			/// <summary>
			/// One more than the three response fields, on bits 0 to 2.
			/// </summary>
			static protected int max_field_count = 4;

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
			#region Field uid
			private long _uid;
			public long uid
			{
				get
				{
					return _uid;
				}
				set
				{
					// Here uid sits on bit 1 and tag 2 because errcode takes bit 0 and tag 1; in
					// the request uid is bit 0 and tag 1.
					has_field.set_field(1, true);
					_uid = value;
				}
			}
			
			public bool HasUid
			{
				get
				{
					return has_field.has_field(1);
				}
			}
			#endregion
			#region Field position
			private long _position;
			public long position
			{
				get
				{
					return _position;
				}
				set
				{
					has_field.set_field(2, true);
					_position = value;
				}
			}
			
			public bool HasPosition
			{
				get
				{
					return has_field.has_field(2);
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
						uid = deserialize.read_integer();
						break;
					case 3:
						// position is tag 3 in the response but tag 2 in the request.
						position = deserialize.read_integer();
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
	        	       serialize.write_integer(uid, 2);
				}
	        	   if(has_field.has_field(2))
	        	   {
	        	       // Fields are written in the fixed order errcode, uid, position, each only
	        	       // if set.
	        	       serialize.write_integer(position, 3);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        // A full response prints as, for example, {errcode:0;uid:12;position:3;}.
	        	        _str_ += "errcode:" + errcode.ToString() + ";";
				}
	        	    if(has_field.has_field(1))
	        	    {
	        	        _str_ += "uid:" + uid.ToString() + ";";
				}
	        	    if(has_field.has_field(2))
	        	    {
	        	        _str_ += "position:" + position.ToString() + ";";
				}
				_str_ += "}";
				return _str_;
			}

		};
	}

}
