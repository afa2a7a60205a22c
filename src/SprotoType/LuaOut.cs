/*
 * Defines the LuaOut request: an integer otype under tag 1 and a string out_str under tag 2.
 * Setters mark presence bits 0 and 1, encode writes only the marked fields, and the byte[]
 * constructor decodes the buffer immediately.
 */
using Sproto;
namespace SprotoType
{
	public class LuaOut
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
					has_field.set_field(0, true);
					_otype = value;
				}
			}
			
			public bool HasOtype
			{
				get
				{
					return has_field.has_field(0);
				}
			}
			#endregion
			#region Field out_str
			/// <summary>
			/// Any assigned value marks bit 1, so encode writes tag 2 whenever out_str has been
			/// set.
			/// </summary>
			private string _out_str;
			public string out_str
			{
				get
				{
					return _out_str;
				}
				set
				{
					has_field.set_field(1, true);
					_out_str = value;
				}
			}
			
			public bool HasOut_str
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
						otype = deserialize.read_integer();
						break;
					case 2:
						// Tag 2 is read as a string while tag 1 is read as an integer; each tag's
						// reader must match its type on the sending side.
						out_str = deserialize.read_string();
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
	        	       serialize.write_integer(otype, 1);
				}
	        	   if(has_field.has_field(1))
	        	   {
	        	       // Writes the string under tag 2 after otype, matching the string read in
	        	       // decode.
	        	       serialize.write_string(out_str, 2);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        _str_ += "otype:" + otype.ToString() + ";";
				}
	        	    if(has_field.has_field(1))
	        	    {
	        	        // With both fields set this yields, for example, {otype:1;out_str:abc;}.
	        	        _str_ += "out_str:" + out_str.ToString() + ";";
				}
				_str_ += "}";
				return _str_;
			}

		};
	}

}
