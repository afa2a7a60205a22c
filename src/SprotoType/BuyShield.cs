/*
 * Defines a request of an integer tid, an integer crystal and a nested common.Checksum. They sit
 * at flags 0 to 2 and travel as wire tags 1 to 3. Assigning a property raises its flag; encode and
 * ToString read the flags to decide what to include, and the byte[] constructor decodes at once.
 */
using UnityEngine;
using SprotoType;

namespace SprotoType {
	public class BuyShield {
		public BuyShield() {
		}
		public class request: Sproto.SprotoTypeBase {
			/// <summary>
			/// One more than the highest flag index used, 2.
			/// </summary>
			private static int max_field_count = 4;
	
			public request() : base(max_field_count) {
			}
				
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}				
			private long _tid;
			public long tid {
				get { return _tid; }
				set { base.has_field.set_field (0, true); _tid = value; }
			}
				
			public bool HasTid {
			        get { return base.has_field.has_field(0);}
			} 
				
			private long _crystal;
			public long crystal {
				get { return _crystal; }
				set { base.has_field.set_field (1, true); _crystal = value; }
			}
				
			public bool HasCrystal {
			        get { return base.has_field.has_field(1);}
			} 
				
			private common.Checksum _checksum;
			public common.Checksum checksum {
				get { return _checksum; }
				set { base.has_field.set_field (2, true); _checksum = value; }
			}
				
			public bool HasChecksum {
			        get { return base.has_field.has_field(2);}
			} 
				
				
			protected override void decode ()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
				// Tags 1 and 2 are integers and tag 3 is the nested checksum; the loop ends when
				// read_tag returns -1.
				switch (tag) {
            			case 1:
            				this.tid = this.deserialize.read_integer ();
    					break;
            			case 2:
            				this.crystal = this.deserialize.read_integer ();
    					break;
					case 3:
						this.checksum = this.deserialize.read_obj<common.Checksum> ();
    						break;
					default:
						this.deserialize.read_unknow_data ();
						break;
				}}
			}
			
			public override int encode (Sproto.SprotoStream stream)
			{
				// Writes tags 1 to 3 for flagged fields only and returns the result of close.
				this.serialize.open (stream);
				if (this.has_field.has_field (0)) {
					this.serialize.write_integer (this.tid, 1);
				}
				if (this.has_field.has_field (1)) {
					this.serialize.write_integer (this.crystal, 2);
				}
				if (this.has_field.has_field (2)) {
					this.serialize.write_obj (this.checksum, 3);
				}
				return this.serialize.close ();
			}

			public override string ToString ()
			{
				// tid = 2 with crystal = 50 prints {tid:2;crystal:50;}.
				string ret = "{";
				if (this.has_field.has_field (0)) {
				ret += "tid:" + this.tid.ToString () + ";";
				}
		
				if (this.has_field.has_field (1)) {
				ret += "crystal:" + this.crystal.ToString () + ";";
				}
		
				if (this.has_field.has_field (2)) {
				ret += "checksum:" + this.checksum.ToString () + ";";
				}
		
				ret += "}";
				return ret;
			}
		}
			
	}
}
