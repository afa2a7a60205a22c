/*
 * Defines the SaveLayout request: an integer layout_id under tag 1 and, under tag 2, a dictionary
 * of town.BuildingProfile values keyed by bid. Decoding rebuilds the dictionary with layoutKey.
 * Encoding writes each field only when its presence slot has been set, and ToString prints the
 * layout as bare key,value pairs.
 */
namespace SprotoType
{
	using System;
	using System.Collections.Generic;
	using Sproto;

	public class SaveLayout {
		public SaveLayout() {}
		public class request : Sproto.SprotoTypeBase {
			private static int max_field_count = 3;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			/// <summary>
			/// On decode, each BuildingProfile is filed under its own bid, so a decoded profile
			/// with bid 12 is found at layout[12].
			/// </summary>
			private static SprotoTypeDeserialize.gen_key_func<System.Int64, town.BuildingProfile> layoutKey = (town.BuildingProfile v) => { return v.bid; };
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
					case 1 :
					{
						this.layout_id = deserialize.read_integer();
						break;
					}
					case 2 :
					{
						this.layout = deserialize.read_map<System.Int64, town.BuildingProfile>(layoutKey);
						break;
					}
					default:
						deserialize.read_unknow_data();
						break;
					}
				}
			}
			public override int encode (Sproto.SprotoStream stream)
			{
				this.serialize.open(stream);
				 if (has_field.has_field(0))
				
				{
					this.serialize.write_integer (this.layout_id, 1);
				}
				 if (has_field.has_field(1))
				
				{
					// The dictionary is handed whole to write_obj under tag 2; a layout that was
					// never assigned is omitted.
					this.serialize.write_obj<System.Int64, town.BuildingProfile> (this.layout, 2);
				}
				return this.serialize.close ();
			}
			private long _layout_id;
			public long layout_id
			{
				get 
				{
					return this._layout_id;
				}
				set 
				{
					has_field.set_field(0, true);
					this._layout_id= value;
				}
			}
			public bool HasLayout_id
			{
				get 
				{
					return has_field.has_field(0);
				}
			}
			private Dictionary<long, town.BuildingProfile> _layout;
			public Dictionary<long, town.BuildingProfile> layout
			{
				get 
				{
					return this._layout;
				}
				set 
				{
					has_field.set_field(1, true);
					this._layout= value;
				}
			}
			public bool HasLayout
			{
				get 
				{
					return has_field.has_field(1);
				}
			}
			public override string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "layout_id:" + this.layout_id.ToString()+ ";";
				}
				if (has_field.has_field(1))
				{
					foreach(var item in layout)
					{
						ret += item.Key.ToString() + "," + item.Value.ToString() + ";";
					}
				}
				ret += "}";
				return ret;
			}
		}
	}
}
