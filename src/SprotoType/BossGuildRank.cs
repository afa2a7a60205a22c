/*
 * Holds a ranking reply as a Sproto message: a list of stat.BossGuildRankItem entries, the
 * caller's own entry, and two integers. The setters flag presence at indexes 0 to 3, and decode
 * fills fields through those setters, so a decoded object and one built by hand behave the same in
 * encode and ToString. The list and the single entry are nested objects read with read_obj_list
 * and read_obj and written with write_obj. bossid and end_ts are plain integers under tags 3 and
 * 4.
 */
using System.Collections.Generic;
using UnityEngine;
using SprotoType;


namespace SprotoType {
	public class BossGuildRank {
		public BossGuildRank() {
		}
		public class response: Sproto.SprotoTypeBase {
			private static int max_field_count = 5;
	
			public response() : base(max_field_count) {
			}
				
			public response(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}				
			private System.Collections.Generic.List<stat.BossGuildRankItem> _ranks;
			public System.Collections.Generic.List<stat.BossGuildRankItem> ranks {
				get { return _ranks; }
				// Assigning replaces the whole list reference and sets flag 0, even when the list
				// assigned is empty.
				set { base.has_field.set_field (0, true); _ranks = value; }
			}
				
			public bool HasRanks {
			        get { return base.has_field.has_field(0);}
			} 
				
			private stat.BossGuildRankItem _own_rank;
			public stat.BossGuildRankItem own_rank {
				get { return _own_rank; }
				set { base.has_field.set_field (1, true); _own_rank = value; }
			}
				
			public bool HasOwn_rank {
			        get { return base.has_field.has_field(1);}
			} 
				
			private long _bossid;
			public long bossid {
				get { return _bossid; }
				set { base.has_field.set_field (2, true); _bossid = value; }
			}
				
			public bool HasBossid {
			        get { return base.has_field.has_field(2);}
			} 
				
			private long _end_ts;
			public long end_ts {
				get { return _end_ts; }
				set { base.has_field.set_field (3, true); _end_ts = value; }
			}
				
			public bool HasEnd_ts {
			        get { return base.has_field.has_field(3);}
			} 
				
				
			protected override void decode ()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
				switch (tag) {
					case 1:
						// Tag 1 yields a list built by read_obj_list, and assigning it replaces
						// any earlier value of ranks.
						this.ranks = this.deserialize.read_obj_list<stat.BossGuildRankItem> ();
    						break;
					case 2:
						// Tag 2 is one nested item read with read_obj, unlike tag 1, which holds
						// many items.
						this.own_rank = this.deserialize.read_obj<stat.BossGuildRankItem> ();
    						break;
                			case 3:
                				this.bossid = this.deserialize.read_integer ();
    						break;
                			case 4:
                				this.end_ts = this.deserialize.read_integer ();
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
					// write_obj receives the list as well as single objects; the tag number
					// written here must match case 1 in decode or the list would land in another
					// field when read back.
					this.serialize.write_obj (this.ranks, 1);
				}
				if (this.has_field.has_field (1)) {
					this.serialize.write_obj (this.own_rank, 2);
				}
				if (this.has_field.has_field (2)) {
					this.serialize.write_integer (this.bossid, 3);
				}
				if (this.has_field.has_field (3)) {
					this.serialize.write_integer (this.end_ts, 4);
				}
				return this.serialize.close ();
			}

			public override string ToString ()
			{
				string ret = "{";
				if (this.has_field.has_field (0)) {
				// List entries are appended with no ranks: label, each followed by a semicolon, so
				// two entries and a bossid print as {first;second;bossid:9;}.
				foreach (stat.BossGuildRankItem item in ranks) {
					ret += item.ToString() + ";";
				}
				}
		
				if (this.has_field.has_field (1)) {
				// Delegates to the nested item's own ToString.
				ret += "own_rank:" + this.own_rank.ToString () + ";";
				}
		
				if (this.has_field.has_field (2)) {
				ret += "bossid:" + this.bossid.ToString () + ";";
				}
		
				if (this.has_field.has_field (3)) {
				ret += "end_ts:" + this.end_ts.ToString () + ";";
				}
		
				ret += "}";
				return ret;
			}
		}
			
	}
}
