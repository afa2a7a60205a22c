/*
 * Defines a one-field request whose only member is an integer item_id at flag 0, sent as wire tag
 * 1. Any other tag found while decoding is skipped, and encode writes nothing unless item_id was
 * assigned.
 */
using UnityEngine;
using SprotoType;

namespace SprotoType {
	public class BuyCastleTheme {
		public BuyCastleTheme() {
		}
		public class request: Sproto.SprotoTypeBase {
			/// <summary>
			/// One more than the only flag index used, 0.
			/// </summary>
			private static int max_field_count = 2;
	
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
				
				
			protected override void decode ()
			{
				int tag = -1;
				// Loops until read_tag returns -1; only tag 1 is kept.
				while (-1 != (tag = deserialize.read_tag())) {
				switch (tag) {
            			case 1:
            				this.item_id = this.deserialize.read_integer ();
    					break;
				default:
					this.deserialize.read_unknow_data ();
					break;
				}}
			}
			
			public override int encode (Sproto.SprotoStream stream)
			{
				// Writes tag 1 only when item_id has been set; otherwise close is reached with no
				// field written.
				this.serialize.open (stream);
				if (this.has_field.has_field (0)) {
					this.serialize.write_integer (this.item_id, 1);
				}
				return this.serialize.close ();
			}

			public override string ToString ()
			{
				// Produces {} when item_id is unset, and {item_id:5;} after item_id = 5.
				string ret = "{";
				if (this.has_field.has_field (0)) {
				ret += "item_id:" + this.item_id.ToString () + ";";
				}
		
				ret += "}";
				return ret;
			}
		}
			
	}
}
