/*
 * Describes a notification request holding four longs, end_time, max_level, level and star, laid
 * out the same way as in HeroSamNotify. Presence bits 0 to 3 pair with wire tags 2 to 5, so each
 * bit index is two less than its tag. decode routes tags 2 to 5 through the setters, and tag 1,
 * like any other unknown tag, goes to read_unknow_data.
 */
using Sproto;

namespace SprotoType
{
	public class JimNotify
	{
		public JimNotify()
		{
		}
		
		public class request : SprotoTypeBase
		{
			static private int max_field_count  = 5;
			
			public request() : base(max_field_count)
			{
			}
			
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			
			private long _end_time ;
			
			public long end_time {
			get{
        		return _end_time;
        		}
			set
			{
				// Bit 0 here stands for tag 2, not tag 1; encode relies on that pairing.
				base.has_field.set_field(0, true);
				this._end_time = value;
				}
			}
			
			public bool HasEnd_time{
        	get{
        		return base.has_field.has_field(0);
        		}
			}
			
			private long _max_level ;
			
			public long max_level {
			get{
        		return _max_level;
        		}
			set
			{
				base.has_field.set_field(1, true);
				this._max_level = value;
				}
			}
			
			public bool HasMax_level{
        	get{
        		return base.has_field.has_field(1);
        		}
			}
			
			private long _level ;
			
			public long level {
			get{
        		return _level;
        		}
			set
			{
				base.has_field.set_field(2, true);
				this._level = value;
				}
			}
			
			public bool HasLevel{
        	get{
        		return base.has_field.has_field(2);
        		}
			}
			
			private long _star ;
			
			public long star {
			get{
        		return _star;
        		}
			set
			{
				base.has_field.set_field(3, true);
				this._star = value;
				}
			}
			
			public bool HasStar{
        	get{
        		return base.has_field.has_field(3);
        		}
			}
			
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					// A buffer with tags 2 and 5 sets end_time and star, leaving bits 1 and 2
					// clear, so max_level and level stay 0 and are neither encoded nor printed.
					switch (tag) {
					case 2:
						{          
							//end_time
                				end_time = this.deserialize.read_integer();
							break;
						}
					case 3:
						{          
							//max_level
                				max_level = this.deserialize.read_integer();
							break;
						}
					case 4:
						{          
							//level
                				level = this.deserialize.read_integer();
							break;
						}
					case 5:
						{          
							//star
                				star = this.deserialize.read_integer();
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
					//write end_time
					this.serialize.write_integer (this.end_time, 2);
				}
				if(base.has_field.has_field(1))
				{
					//write max_level
					this.serialize.write_integer (this.max_level, 3);
				}
				if(base.has_field.has_field(2))
				{
					//write level
					this.serialize.write_integer (this.level, 4);
				}
				if(base.has_field.has_field(3))
				{
					//write star
					this.serialize.write_integer (this.star, 5);
				}
				return this.serialize.close ();
			}
			
			public override string ToString ()
			{
				string content = "{";

        		if (base.has_field.has_field(0))
				{
					content += "end_time:" + end_time.ToString() + ";";
				}
        		if (base.has_field.has_field(1))
				{
					content += "max_level:" + max_level.ToString() + ";";
				}
        		if (base.has_field.has_field(2))
				{
					content += "level:" + level.ToString() + ";";
				}
        		if (base.has_field.has_field(3))
				{
					// With end_time 600 and star 2 set, the output is "{end_time:600;star:2;}".
					content += "star:" + star.ToString() + ";";
				}
				content += "}";
				return content;
			}
		}
	}
}
