/*
 * Converts a town layout record to and from Sproto bytes and builds a debug string. decode reads
 * tag 1 as an integer id and tag 2 as a map of building entries, and skips any other tag. encode
 * and ToString emit only the fields whose presence slot, 0 or 1, is set.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType {
	public partial class town : Sproto.SprotoTypeBase {
		public partial class TownLayoutProfile : Sproto.SprotoTypeBase {
			private static int max_field_count = 3;
			protected override void decode() {
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag())) {
					switch (tag) {
					case 1:
						layout_id = deserialize.read_integer();
						break;
					case 2:
						// The key selector uses each decoded element's own bid as its dictionary
						// key.
						layout = deserialize.read_map<long, BuildingProfile>(bid => bid.bid);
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
					serialize.write_integer(layout_id, 1);
				}
				if (has_field.has_field(1)) {
					serialize.write_obj(layout, 2);
				}
				return serialize.close();
			}

			public override string ToString() {
				string ret = "{";
				if (has_field.has_field(0)) {
					ret += "layout_id:" + this.layout_id + ";";
				}
				if (has_field.has_field(1)) {
					foreach (KeyValuePair<long, BuildingProfile> pair in layout) {
						ret += pair.Key + "," + pair.Value + ";";
					}
				}
				ret += "}";
				return ret;

			}
		};
	}
}
