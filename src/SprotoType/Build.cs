/*
 * Defines a single request carrying two integer identifiers, x and y coordinates, and a nested
 * common.Checksum. Setters raise presence flags 0 to 4, which become wire tags 1 to 5. decode
 * reads the first four tags as integers and tag 5 as a nested object. encode writes back only the
 * flagged fields, in the same tag order.
 */
using UnityEngine;
using SprotoType;

namespace SprotoType {
	public class Build {
		public Build() {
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
			private long _bid;
			public long bid {
				get { return _bid; }
				set { base.has_field.set_field (0, true); _bid = value; }
			}
				
			public bool HasBid {
			        get { return base.has_field.has_field(0);}
			} 
				
			private long _worker_id;
			public long worker_id {
				get { return _worker_id; }
				set { base.has_field.set_field (1, true); _worker_id = value; }
			}
				
			public bool HasWorker_id {
			        get { return base.has_field.has_field(1);}
			} 
				
			private long _x;
			public long x {
				get { return _x; }
				// x and y are independent fields with their own flags, so a request may carry one
				// coordinate without the other.
				set { base.has_field.set_field (2, true); _x = value; }
			}
				
			public bool HasX {
			        get { return base.has_field.has_field(2);}
			} 
				
			private long _y;
			public long y {
				get { return _y; }
				set { base.has_field.set_field (3, true); _y = value; }
			}
				
			public bool HasY {
			        get { return base.has_field.has_field(3);}
			} 
				
			private common.Checksum _checksum;
			public common.Checksum checksum {
				get { return _checksum; }
				// The checksum object is stored by reference and serialized through write_obj only
				// when encode runs.
				set { base.has_field.set_field (4, true); _checksum = value; }
			}
				
			public bool HasChecksum {
			        get { return base.has_field.has_field(4);}
			} 
				
				
			protected override void decode ()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
				// Tags 1 to 4 are integers and tag 5 is a nested object; any other tag falls to
				// read_unknow_data.
				switch (tag) {
            			case 1:
            				this.bid = this.deserialize.read_integer ();
    					break;
            			case 2:
            				this.worker_id = this.deserialize.read_integer ();
    					break;
            			case 3:
            				this.x = this.deserialize.read_integer ();
    					break;
            			case 4:
            				this.y = this.deserialize.read_integer ();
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
			/// Writes flags 0 to 4 as tags 1 to 5, skipping unset ones, and returns the result of
			/// close.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open (stream);
				if (this.has_field.has_field (0)) {
					this.serialize.write_integer (this.bid, 1);
				}
				if (this.has_field.has_field (1)) {
					this.serialize.write_integer (this.worker_id, 2);
				}
				if (this.has_field.has_field (2)) {
					this.serialize.write_integer (this.x, 3);
				}
				if (this.has_field.has_field (3)) {
					this.serialize.write_integer (this.y, 4);
				}
				if (this.has_field.has_field (4)) {
					this.serialize.write_obj (this.checksum, 5);
				}
				return this.serialize.close ();
			}

			public override string ToString ()
			{
				// Only assigned fields appear, so bid = 3, x = 10 and y = 4 print as
				// {bid:3;x:10;y:4;}.
				string ret = "{";
				if (this.has_field.has_field (0)) {
				ret += "bid:" + this.bid.ToString () + ";";
				}
		
				if (this.has_field.has_field (1)) {
				ret += "worker_id:" + this.worker_id.ToString () + ";";
				}
		
				if (this.has_field.has_field (2)) {
				ret += "x:" + this.x.ToString () + ";";
				}
		
				if (this.has_field.has_field (3)) {
				ret += "y:" + this.y.ToString () + ";";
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
