/*
 * Defines a request of two fields, an integer ubid at flag 0 (tag 1) and a nested common.Checksum
 * at flag 1 (tag 2). Setters raise the flags, decode assigns through the setters, and encode and
 * ToString include only the flagged fields.
 */
using UnityEngine;
using SprotoType;

namespace SprotoType {
	public class CancelUpgrade {
		public CancelUpgrade() {
		}
		public class request: Sproto.SprotoTypeBase {
			/// <summary>
			/// One more than the highest flag index used, 1.
			/// </summary>
			private static int max_field_count = 3;
	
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
				
			private common.Checksum _checksum;
			public common.Checksum checksum {
				get { return _checksum; }
				set { base.has_field.set_field (1, true); _checksum = value; }
			}
				
			public bool HasChecksum {
			        get { return base.has_field.has_field(1);}
			} 
				
				
			protected override void decode ()
			{
				int tag = -1;
				// Tag 1 is read as an integer and tag 2 as a Checksum object; other tags are
				// skipped.
				while (-1 != (tag = deserialize.read_tag())) {
				switch (tag) {
            			case 1:
            				this.ubid = this.deserialize.read_integer ();
    					break;
					case 2:
						this.checksum = this.deserialize.read_obj<common.Checksum> ();
    						break;
					default:
						this.deserialize.read_unknow_data ();
						break;
				}}
			}
			
			public override int encode (Sproto.SprotoStream stream)
			{
				// A request with only ubid set writes just tag 1; the checksum follows as tag 2
				// once it is assigned.
				this.serialize.open (stream);
				if (this.has_field.has_field (0)) {
					this.serialize.write_integer (this.ubid, 1);
				}
				if (this.has_field.has_field (1)) {
					this.serialize.write_obj (this.checksum, 2);
				}
				return this.serialize.close ();
			}

			public override string ToString ()
			{
				// ubid = 8 alone prints {ubid:8;}.
				string ret = "{";
				if (this.has_field.has_field (0)) {
				ret += "ubid:" + this.ubid.ToString () + ";";
				}
		
				if (this.has_field.has_field (1)) {
				ret += "checksum:" + this.checksum.ToString () + ";";
				}
		
				ret += "}";
				return ret;
			}
		}
			
	}
}
