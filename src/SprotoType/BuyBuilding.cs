/*
 * Defines a request with an integer ubid, x and y coordinates, a level and a nested
 * common.Checksum. Flags 0 to 4 record which fields were assigned and map to wire tags 1 to 5.
 * decode fills fields through the setters, so encode and ToString see decoded and hand-set values
 * alike. Unknown tags are skipped during decode.
 */
using UnityEngine;
using SprotoType;

namespace SprotoType {
	public class BuyBuilding {
		public BuyBuilding() {
		}
		public class request: Sproto.SprotoTypeBase {
			/// <summary>
			/// One more than the highest flag index used, 4.
			/// </summary>
			private static int max_field_count = 6;
	
			public request() : base(max_field_count) {
			}
				
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}				
			private long _ubid;
			public long ubid {
				get { return _ubid; }
				set { base.has_field.set_field (0, true); _ubid = value; }
			}
				
			public bool HasUbid {
			        get { return base.has_field.has_field(0);}
			} 
				
			private long _x;
			public long x {
				get { return _x; }
				set { base.has_field.set_field (1, true); _x = value; }
			}
				
			public bool HasX {
			        get { return base.has_field.has_field(1);}
			} 
				
			private long _y;
			public long y {
				get { return _y; }
				set { base.has_field.set_field (2, true); _y = value; }
			}
				
			public bool HasY {
			        get { return base.has_field.has_field(2);}
			} 
				
			private long _level;
			public long level {
				get { return _level; }
				// level sits at flag 3 and tag 4, between the coordinates and the checksum; encode
				// and decode must keep that pairing.
				set { base.has_field.set_field (3, true); _level = value; }
			}
				
			public bool HasLevel {
			        get { return base.has_field.has_field(3);}
			} 
				
			private common.Checksum _checksum;
			public common.Checksum checksum {
				get { return _checksum; }
				set { base.has_field.set_field (4, true); _checksum = value; }
			}
				
			public bool HasChecksum {
			        get { return base.has_field.has_field(4);}
			} 
				
				
			protected override void decode ()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
				// Tags 1 to 4 are read as integers; tag 5 is read as a nested Checksum.
				switch (tag) {
            			case 1:
            				this.ubid = this.deserialize.read_integer ();
    					break;
            			case 2:
            				this.x = this.deserialize.read_integer ();
    					break;
            			case 3:
            				this.y = this.deserialize.read_integer ();
    					break;
            			case 4:
            				this.level = this.deserialize.read_integer ();
    					break;
					case 5:
						this.checksum = this.deserialize.read_obj<common.Checksum> ();
    						break;
					default:
						this.deserialize.read_unknow_data ();
						break;
				}}
			}
			
			/// <summary>
			/// Emits each flagged field as tag index + 1, so setting only ubid and level produces
			/// tags 1 and 4.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open (stream);
				if (this.has_field.has_field (0)) {
					this.serialize.write_integer (this.ubid, 1);
				}
				if (this.has_field.has_field (1)) {
					this.serialize.write_integer (this.x, 2);
				}
				if (this.has_field.has_field (2)) {
					this.serialize.write_integer (this.y, 3);
				}
				if (this.has_field.has_field (3)) {
					this.serialize.write_integer (this.level, 4);
				}
				if (this.has_field.has_field (4)) {
					this.serialize.write_obj (this.checksum, 5);
				}
				return this.serialize.close ();
			}

			public override string ToString ()
			{
				// Builds the text from flagged fields only; ubid = 12 with level = 2 prints
				// {ubid:12;level:2;}.
				string ret = "{";
				if (this.has_field.has_field (0)) {
				ret += "ubid:" + this.ubid.ToString () + ";";
				}
		
				if (this.has_field.has_field (1)) {
				ret += "x:" + this.x.ToString () + ";";
				}
		
				if (this.has_field.has_field (2)) {
				ret += "y:" + this.y.ToString () + ";";
				}
		
				if (this.has_field.has_field (3)) {
				ret += "level:" + this.level.ToString () + ";";
				}
		
				if (this.has_field.has_field (4)) {
				ret += "checksum:" + this.checksum.ToString () + ";";
				}
		
				ret += "}";
				return ret;
			}
		}
			
	}
}
