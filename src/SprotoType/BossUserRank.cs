/*
 * Holds a per-user ranking reply: a list of stat.BossUserRankItem entries, the caller's own entry,
 * bossid and end_ts. The layout mirrors the guild ranking reply, with flag indexes 0 to 3 carried
 * as wire tags 1 to 4, and only the item type differs. Setters raise presence flags; decode fills
 * fields through them, and encode and ToString emit only flagged fields. An object built from
 * bytes is decoded in its constructor.
 */
using System.Collections.Generic;
using UnityEngine;
using SprotoType;


namespace SprotoType {
	public class BossUserRank {
		public BossUserRank() {
		}
		public class response: Sproto.SprotoTypeBase {
			/// <summary>
			/// One more than the highest flag index used, 3.
			/// </summary>
			private static int max_field_count = 5;
	
			public response() : base(max_field_count) {
			}
				
			public response(byte[] buffer) : base(max_field_count, buffer) {
				decode ();
			}				
			private System.Collections.Generic.List<stat.BossUserRankItem> _ranks;
			public System.Collections.Generic.List<stat.BossUserRankItem> ranks {
				get { return _ranks; }
				// Replacing the list raises flag 0, and no shown member lowers it again.
				set { base.has_field.set_field (0, true); _ranks = value; }
			}
				
			public bool HasRanks {
			        get { return base.has_field.has_field(0);}
			} 
				
			private stat.BossUserRankItem _own_rank;
			public stat.BossUserRankItem own_rank {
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
						// read_obj_list builds a fresh list of BossUserRankItem from the tag 1
						// payload.
						this.ranks = this.deserialize.read_obj_list<stat.BossUserRankItem> ();
    						break;
					case 2:
						// own_rank is a single nested item under tag 2, separate from the list.
						this.own_rank = this.deserialize.read_obj<stat.BossUserRankItem> ();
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
			
			/// <summary>
			/// Fields go out in tag order 1 to 4, and each is written only if its flag is set, so a
			/// reply with only bossid and end_ts assigned carries just tags 3 and 4.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open (stream);
				if (this.has_field.has_field (0)) {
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
				// Items are printed one after another with no ranks: prefix, each ending in a
				// semicolon.
				foreach (stat.BossUserRankItem item in ranks) {
					ret += item.ToString() + ";";
				}
				}
		
				if (this.has_field.has_field (1)) {
				ret += "own_rank:" + this.own_rank.ToString () + ";";
				}
		
				if (this.has_field.has_field (2)) {
				ret += "bossid:" + this.bossid.ToString () + ";";
				}
		
				if (this.has_field.has_field (3)) {
				// end_ts prints as its raw integer value, with no conversion applied.
				ret += "end_ts:" + this.end_ts.ToString () + ";";
				}
		
				ret += "}";
				return ret;
			}
		}
			
	}
}
