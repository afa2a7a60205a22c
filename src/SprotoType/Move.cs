/*
 * Defines the Move request: ubid, x and y as integers under tags 1 to 3. Each setter marks its own
 * presence bit, 0 to 2, so any subset can be sent. encode writes only the set fields in tag order,
 * and the byte[] constructor decodes the buffer immediately.
 */
using Sproto;
namespace SprotoType
{
	public class Move
	{

		public class request : SprotoTypeBase
		{
			/// <summary>
			/// One more than the three fields below.
			/// </summary>
			static protected int max_field_count = 4;

			public request() : base(max_field_count)
			{

			}
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
			   decode();
			}

			#region Field ubid
			private long _ubid;
			public long ubid
			{
				get
				{
					return _ubid;
				}
				set
				{
					has_field.set_field(0, true);
					_ubid = value;
				}
			}
			
			public bool HasUbid
			{
				get
				{
					return has_field.has_field(0);
				}
			}
			#endregion
			#region Field x
			private long _x;
			public long x
			{
				get
				{
					return _x;
				}
				set
				{
					// x and y have separate presence bits, so a move can carry just one
					// coordinate, and the receiver then sees the other as absent.
					has_field.set_field(1, true);
					_x = value;
				}
			}
			
			public bool HasX
			{
				get
				{
					return has_field.has_field(1);
				}
			}
			#endregion
			#region Field y
			private long _y;
			public long y
			{
				get
				{
					return _y;
				}
				set
				{
					has_field.set_field(2, true);
					_y = value;
				}
			}
			
			public bool HasY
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
						ubid = deserialize.read_integer();
						break;
					case 2:
						// Tag 2 goes to x and tag 3 to y; swapping them here without doing the
						// same in encode would swap the axes.
						x = deserialize.read_integer();
						break;
					case 3:
						y = deserialize.read_integer();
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
	        	       serialize.write_integer(ubid, 1);
				}
	        	   if(has_field.has_field(1))
	        	   {
	        	       // x is written under tag 2 only when bit 1 is set.
	        	       serialize.write_integer(x, 2);
				}
	        	   if(has_field.has_field(2))
	        	   {
	        	       serialize.write_integer(y, 3);
				}
				return serialize.close();
			}

			public override string ToString()
			{
			    string _str_ = "{";
	        	    if(has_field.has_field(0))
	        	    {
	        	        _str_ += "ubid:" + ubid.ToString() + ";";
				}
	        	    if(has_field.has_field(1))
	        	    {
	        	        // A request with all three set prints as, for example, {ubid:7;x:3;y:4;}.
	        	        _str_ += "x:" + x.ToString() + ";";
				}
	        	    if(has_field.has_field(2))
	        	    {
	        	        _str_ += "y:" + y.ToString() + ";";
				}
				_str_ += "}";
				return _str_;
			}

		};
	}

}
