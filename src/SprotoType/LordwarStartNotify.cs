/*
 * Defines the one-way LordwarStartNotify message, which has only a request carrying one
 * guildwar.LordwarInfo object under tag 1. Setting lordwar marks presence bit 0, and encode writes
 * the object only when that bit is set. The byte[] constructor reads it back through read_obj.
 */
using Sproto;
namespace SprotoType
{
	public class LordwarStartNotify
	{

		public class request : SprotoTypeBase
		{
			/// <summary>
			/// One more than the single object field declared below.
			/// </summary>
			static protected int max_field_count = 2;

			public request() : base(max_field_count)
			{

			}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
			   decode();
			}

			#region Field lordwar
			private guildwar.LordwarInfo _lordwar;
			public guildwar.LordwarInfo lordwar
			{
				get
				{
					return _lordwar;
				}
				set
				{
					has_field.set_field(0, true);
					_lordwar = value;
				}
			}
			
			public bool HasLordwar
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
				while((_n = deserialize.read_tag()) != -1)
				{
				   switch(_n)
				   {
				      case 1:
						lordwar = deserialize.read_obj<guildwar.LordwarInfo>();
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
	        	       // A single object, unlike a list, goes through the non-generic write_obj
	        	       // overload.
	        	       serialize.write_obj(lordwar, 1);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        // Embeds the nested object's own ToString after the lordwar: label.
	        	        _str_ += "lordwar:" + lordwar.ToString() + ";";
				}
				_str_ += "}";
				return _str_;
			}

		};
	}

}
