/*
 * Defines a request of two fields, an integer item_id under tag 1 and a nested common.Checksum
 * under tag 2. The setters raise flags 0 and 1, encode writes only the flagged fields, and
 * ToString lists only those. The byte[] constructor decodes immediately.
 */
using UnityEngine;
using SprotoType;

namespace SprotoType {
	public class BuyBlackMarket {
		public BuyBlackMarket() {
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
			private long _item_id;
			public long item_id {
				get { return _item_id; }
				set { base.has_field.set_field (0, true); _item_id = value; }
			}
				
			public bool HasItem_id {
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
				// Ends when read_tag returns -1; tag 1 is read as an integer, tag 2 as a Checksum
				// object, and anything else is skipped.
				while (-1 != (tag = deserialize.read_tag())) {
				switch (tag) {
            			case 1:
            				this.item_id = this.deserialize.read_integer ();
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
				// With only item_id set, only tag 1 is written; the checksum is sent only if it
				// was assigned.
				this.serialize.open (stream);
				if (this.has_field.has_field (0)) {
					this.serialize.write_integer (this.item_id, 1);
				}
				if (this.has_field.has_field (1)) {
					this.serialize.write_obj (this.checksum, 2);
				}
				return this.serialize.close ();
			}

			public override string ToString ()
			{
				string ret = "{";
				if (this.has_field.has_field (0)) {
				ret += "item_id:" + this.item_id.ToString () + ";";
				}
		
				if (this.has_field.has_field (1)) {
				// The checksum prints through its own ToString.
				ret += "checksum:" + this.checksum.ToString () + ";";
				}
		
				ret += "}";
				return ret;
			}
		}
			
	}
}
