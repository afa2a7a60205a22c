/*
 * Defines a request with three integers (resource, amount, crystal) and a nested common.Checksum.
 * Setters raise flags 0 to 3, which become wire tags 1 to 4. decode and encode use that same
 * mapping in both directions, and ToString shows only the assigned fields.
 */
using UnityEngine;
using SprotoType;

namespace SprotoType {
	public class BuyResource {
		public BuyResource() {
		}
		public class request: Sproto.SprotoTypeBase {
			/// <summary>
			/// One more than the highest flag index used, 3.
			/// </summary>
			private static int max_field_count = 5;
	
			public request() : base(max_field_count) {
			}
				
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}				
			private long _resource;
			public long resource {
				get { return _resource; }
				set { base.has_field.set_field (0, true); _resource = value; }
			}
				
			public bool HasResource {
			        get { return base.has_field.has_field(0);}
			} 
				
			private long _amount;
			public long amount {
				get { return _amount; }
				// amount is flagged independently of resource, so either may be sent alone.
				set { base.has_field.set_field (1, true); _amount = value; }
			}
				
			public bool HasAmount {
			        get { return base.has_field.has_field(1);}
			} 
				
			private long _crystal;
			public long crystal {
				get { return _crystal; }
				set { base.has_field.set_field (2, true); _crystal = value; }
			}
				
			public bool HasCrystal {
			        get { return base.has_field.has_field(2);}
			} 
				
			private common.Checksum _checksum;
			public common.Checksum checksum {
				get { return _checksum; }
				set { base.has_field.set_field (3, true); _checksum = value; }
			}
				
			public bool HasChecksum {
			        get { return base.has_field.has_field(3);}
			} 
				
				
			protected override void decode ()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
				// Tags 1 to 3 are integers and tag 4 is the nested checksum; other tags are
				// consumed and ignored.
				switch (tag) {
            			case 1:
            				this.resource = this.deserialize.read_integer ();
    					break;
            			case 2:
            				this.amount = this.deserialize.read_integer ();
    					break;
            			case 3:
            				this.crystal = this.deserialize.read_integer ();
    					break;
					case 4:
						this.checksum = this.deserialize.read_obj<common.Checksum> ();
    						break;
					default:
						this.deserialize.read_unknow_data ();
						break;
				}}
			}
			
			public override int encode (Sproto.SprotoStream stream)
			{
				// Writes flagged fields in tag order; with resource = 1 and amount = 500 set, only
				// tags 1 and 2 are written.
				this.serialize.open (stream);
				if (this.has_field.has_field (0)) {
					this.serialize.write_integer (this.resource, 1);
				}
				if (this.has_field.has_field (1)) {
					this.serialize.write_integer (this.amount, 2);
				}
				if (this.has_field.has_field (2)) {
					this.serialize.write_integer (this.crystal, 3);
				}
				if (this.has_field.has_field (3)) {
					this.serialize.write_obj (this.checksum, 4);
				}
				return this.serialize.close ();
			}

			public override string ToString ()
			{
				// resource = 1 with amount = 500 prints {resource:1;amount:500;}.
				string ret = "{";
				if (this.has_field.has_field (0)) {
				ret += "resource:" + this.resource.ToString () + ";";
				}
		
				if (this.has_field.has_field (1)) {
				ret += "amount:" + this.amount.ToString () + ";";
				}
		
				if (this.has_field.has_field (2)) {
				ret += "crystal:" + this.crystal.ToString () + ";";
				}
		
				if (this.has_field.has_field (3)) {
				ret += "checksum:" + this.checksum.ToString () + ";";
				}
		
				ret += "}";
				return ret;
			}
		}
			
	}
}
