/*
 * Holds two technology maps for a town and converts them to and from Sproto bytes. Setting either
 * property marks its presence slot, and decode fills both maps from tags 1 and 2 through those
 * setters. encode writes back only the marked maps in tag order, so a map that was never assigned
 * or decoded is left out.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType {
	public partial class town : Sproto.SprotoTypeBase {
		public partial class TownProfileExt : Sproto.SprotoTypeBase {
			public TownProfileExt() : base(max_field_count) {
			}

			public TownProfileExt(byte[] buffer) : base(max_field_count, buffer) {
				this.decode();
			}

			private Dictionary<long, BuildingTech> _building_techs;
			public Dictionary<long, BuildingTech> building_techs {
				get { return _building_techs; }
				set {
					has_field.set_field(0, true);
					_building_techs = value;
				}
			}
			public bool HasBuilding_techs {
				get { return has_field.has_field(0); }
			}
			private Dictionary<long, TroopTech> _troop_techs;
			public Dictionary<long, TroopTech> troop_techs {
				get { return _troop_techs; }
				set {
					has_field.set_field(1, true);
					_troop_techs = value;
				}
			}
			public bool HasTroop_techs {
				get { return has_field.has_field(1); }
			}
			protected override void decode() {
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
					case 1:
						// Each dictionary key comes from a field of the decoded element itself:
						// bid here, and troop_type for tag 2.
						building_techs = deserialize.read_map<long, BuildingTech>(v => v.bid);
						break;
					case 2:
						troop_techs = deserialize.read_map<long, TroopTech>(v => v.troop_type);
						break;
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode(Sproto.SprotoStream stream) {
				serialize.open(stream);
				if (has_field.has_field(0)) {
					serialize.write_obj(building_techs, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_obj(troop_techs, 2);
				}
				return serialize.close();
			}
		};
	}
}
