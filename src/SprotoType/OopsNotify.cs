/*
 * Defines the OopsNotify request, which carries a string code under tag 1 and an integer otype
 * under tag 2. Setters mark presence bits 0 and 1, encode writes only the marked fields, and the
 * byte[] constructor decodes the buffer immediately.
 */
using Sproto;
namespace SprotoType
{
	public class OopsNotify
	{

		public class request : SprotoTypeBase
		{
			static protected int max_field_count = 3;

			public request() : base(max_field_count)
			{

			}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
			   decode();
			}

			#region Field code
			/// <summary>
			/// Here code is a string, not a long, so decode reads it with read_string and encode
			/// writes it with write_string.
			/// </summary>
			private string _code;
			public string code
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
			#region Field otype
			private long _otype;
			public long otype
			{
				get
				{
					return _otype;
				}
				set
				{
					has_field.set_field(1, true);
					_otype = value;
				}
			}
			
			public bool HasOtype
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
						// Tag 1 must be read as a string; reading it as an integer would break the
						// pairing with write_string in encode.
						code = deserialize.read_string();
						break;
					case 2:
						otype = deserialize.read_integer();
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
	        	       serialize.write_string(code, 1);
				}
	        	   if(has_field.has_field(1))
	        	   {
	        	       // otype goes out under tag 2 after code.
	        	       serialize.write_integer(otype, 2);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        // A request with both fields set prints as, for example,
	        	        // {code:abc;otype:2;}.
	        	        _str_ += "code:" + code.ToString() + ";";
				}
	        	    if(has_field.has_field(1))
	        	    {
	        	        _str_ += "otype:" + otype.ToString() + ";";
				}
				_str_ += "}";
				return _str_;
			}

		};
	}

}
