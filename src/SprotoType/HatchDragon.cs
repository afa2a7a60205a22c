/*
 * Holds one request with two long identifiers, ubid at tag 1 and dragon_bid at tag 2, each flagged
 * in has_field bits 0 and 1 when set. Construction from a buffer decodes both through the setters,
 * and encode writes only the flagged ones.
 */
using Sproto;

namespace SprotoType
{
	public class HatchDragon
	{
		public HatchDragon()
		{
		}
		
		public class request : SprotoTypeBase
		{
			static private int max_field_count  = 3;
			
			public request() : base(max_field_count)
			{
			}
			
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			
			private long _ubid ;
			
			public long ubid {
			get{
        		return _ubid;
        		}
			set
			{
				base.has_field.set_field(0, true);
				this._ubid = value;
				}
			}
			
			public bool HasUbid{
        	get{
        		return base.has_field.has_field(0);
        		}
			}
			
			private long _dragon_bid ;
			
			public long dragon_bid {
			get{
        		return _dragon_bid;
        		}
			set
			{
				// dragon_bid uses bit 1, which encode pairs with tag 2.
				base.has_field.set_field(1, true);
				this._dragon_bid = value;
				}
			}
			
			public bool HasDragon_bid{
        	get{
        		return base.has_field.has_field(1);
        		}
			}
			
			protected override void decode()
			{
				int tag = -1;
				// A buffer carrying only tag 2 sets dragon_bid and bit 1 while ubid stays 0 with
				// HasUbid false; other tags are skipped.
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag) {
					case 1:
						{          
							//ubid
                				ubid = this.deserialize.read_integer();
							break;
						}
					case 2:
						{          
							//dragon_bid
                				dragon_bid = this.deserialize.read_integer();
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
					//write ubid
					this.serialize.write_integer (this.ubid, 1);
				}
				if(base.has_field.has_field(1))
				{
					//write dragon_bid
					this.serialize.write_integer (this.dragon_bid, 2);
				}
				return this.serialize.close ();
			}
			
			public override string ToString ()
			{
				string content = "{";

        		if (base.has_field.has_field(0))
				{
					content += "ubid:" + ubid.ToString() + ";";
				}
        		if (base.has_field.has_field(1))
				{
					// Setting only dragon_bid to 5 prints "{dragon_bid:5;}", since each entry
					// depends solely on its own bit.
					content += "dragon_bid:" + dragon_bid.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}
	}
}
