/*
 * Carries one request made of two nested objects, a stat.BossContext under tag 1 and a
 * stat.BossUserContext under tag 2. Each setter raises its presence flag at index 0 or 1, and
 * encode and ToString include only flagged members. The byte[] constructor decodes at once,
 * skipping tags other than 1 and 2 with read_unknow_data.
 */
using UnityEngine;
using SprotoType;


namespace SprotoType {
	public class BossNotify {
		public BossNotify() {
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
			private stat.BossContext _boss;
			public stat.BossContext boss {
				get { return _boss; }
				// Setting boss raises flag 0 and stores the reference; the nested object is
				// serialized only later, when encode runs.
				set { base.has_field.set_field (0, true); _boss = value; }
			}
				
			public bool HasBoss {
			        get { return base.has_field.has_field(0);}
			} 
				
			private stat.BossUserContext _user;
			public stat.BossUserContext user {
				get { return _user; }
				set { base.has_field.set_field (1, true); _user = value; }
			}
				
			public bool HasUser {
			        get { return base.has_field.has_field(1);}
			} 
				
				
			protected override void decode ()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
				switch (tag) {
					case 1:
						// Each tag holds a whole nested object, read with read_obj and typed by
						// the generic argument.
						this.boss = this.deserialize.read_obj<stat.BossContext> ();
    						break;
					case 2:
						this.user = this.deserialize.read_obj<stat.BossUserContext> ();
    						break;
					default:
						this.deserialize.read_unknow_data ();
						break;
				}}
			}
			
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open (stream);
				if (this.has_field.has_field (0)) {
					this.serialize.write_obj (this.boss, 1);
				}
				if (this.has_field.has_field (1)) {
					this.serialize.write_obj (this.user, 2);
				}
				return this.serialize.close ();
			}

			public override string ToString ()
			{
				string ret = "{";
				if (this.has_field.has_field (0)) {
				// Nested contexts print through their own ToString, wrapped as boss:...; and
				// user:...;.
				ret += "boss:" + this.boss.ToString () + ";";
				}
		
				if (this.has_field.has_field (1)) {
				ret += "user:" + this.user.ToString () + ";";
				}
		
				ret += "}";
				return ret;
			}
		}
			
	}
}
