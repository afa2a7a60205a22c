/*
 * Defines only a response for Match. It carries an integer ok under tag 1 and a nested town.Town
 * object under tag 2. Setters mark presence bits 0 and 1, encode writes only those fields that are
 * marked, and the byte[] constructor decodes the buffer immediately.
 */
using Sproto;
namespace SprotoType
{
	public class Match
	{

		public class response : SprotoTypeBase
		{
			/// <summary>
			/// One more than the two fields below.
			/// </summary>
			static protected int max_field_count = 3;

			public response() : base(max_field_count)
			{

			}
			public response(byte[] buffer) : base(max_field_count, buffer)
			{
			   decode();
			}

			#region Field ok
			private long _ok;
			public long ok
			{
				get
				{
					return _ok;
				}
				set
				{
					// Bit 0 records that ok was assigned; a decoded response lacking tag 1 leaves
					// ok at 0 with HasOk false.
					has_field.set_field(0, true);
					_ok = value;
				}
			}
			
			public bool HasOk
			{
				get
				{
					return has_field.has_field(0);
				}
			}
			#endregion
			#region Field town
			private town.Town _town;
			public town.Town town
			{
				get
				{
					return _town;
				}
				set
				{
					has_field.set_field(1, true);
					_town = value;
				}
			}
			
			public bool HasTown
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
						ok = deserialize.read_integer();
						break;
					case 2:
						// Tag 2 is decoded as one nested town.Town object, not a list.
						town = deserialize.read_obj<town.Town>();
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
	        	       serialize.write_integer(ok, 1);
				}
	        	   if(has_field.has_field(1))
	        	   {
	        	       // The object is written through the non-generic write_obj under tag 2.
	        	       serialize.write_obj(town, 2);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        _str_ += "ok:" + ok.ToString() + ";";
				}
	        	    if(has_field.has_field(1))
	        	    {
	        	        // The nested object's own ToString follows the town: label.
	        	        _str_ += "town:" + town.ToString() + ";";
				}
				_str_ += "}";
				return _str_;
			}

		};
	}

}
