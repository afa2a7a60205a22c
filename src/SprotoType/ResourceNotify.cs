/*
 * Models the ResourceNotify request, which has six optional fields under tags 1 to 6: maps of
 * GiftReward, Hero, Troop and Item values, one MagicRoom object and the integer activity_point.
 * Decoding fills each field through its setter, which sets the matching presence slot (tag minus
 * one). encode and ToString then visit only the slots that are set, in tag order. The map fields
 * rely on the static key functions declared above decode to rebuild dictionary keys from the
 * decoded elements.
 */
namespace SprotoType
{
	using System;
	using System.Collections.Generic;
	using Sproto;

	public class ResourceNotify {
		public ResourceNotify() {}
		public class request : Sproto.SprotoTypeBase {
			private static int max_field_count = 7;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			/// <summary>
			/// Key extractors handed to read_map. Each decoded element is stored under one of its
			/// own fields, so a GiftReward whose type is 3 ends up at resource[3], and a Hero is
			/// keyed by its hero_type. They are static, so every instance shares them.
			/// </summary>
			private static SprotoTypeDeserialize.gen_key_func<System.Int64, common.GiftReward> resourceKey = (common.GiftReward v) => { return v.type; };
			private static SprotoTypeDeserialize.gen_key_func<System.Int64, town.Hero> heroKey = (town.Hero v) => { return v.hero_type; };
			private static SprotoTypeDeserialize.gen_key_func<System.Int64, common.Troop> troopKey = (common.Troop v) => { return v.troop_type; };
			private static SprotoTypeDeserialize.gen_key_func<System.Int64, common.Item> itemKey = (common.Item v) => { return v.id; };
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
					case 1 :
					{
						this.resource = deserialize.read_map<System.Int64, common.GiftReward>(resourceKey);
						break;
					}
					case 2 :
					{
						this.magics = deserialize.read_obj<town.MagicRoom>();
						break;
					}
					case 3 :
					{
						this.heroes = deserialize.read_map<System.Int64, town.Hero>(heroKey);
						break;
					}
					case 4 :
					{
						this.troops = deserialize.read_map<System.Int64, common.Troop>(troopKey);
						break;
					}
					case 5 :
					{
						this.items = deserialize.read_map<System.Int64, common.Item>(itemKey);
						break;
					}
					case 6 :
					{
						this.activity_point = deserialize.read_integer();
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
				 // Each map is passed whole to write_obj with its key and value types. Only slots
				 // set by a setter or by decoding are written, so a map that was never assigned is
				 // left off entirely.
				 if (has_field.has_field(0))
				
				{
					this.serialize.write_obj<System.Int64, common.GiftReward> (this.resource, 1);
				}
				 if (has_field.has_field(1))
				
				{
					this.serialize.write_obj (this.magics, 2);
				}
				 if (has_field.has_field(2))
				
				{
					this.serialize.write_obj<System.Int64, town.Hero> (this.heroes, 3);
				}
				 if (has_field.has_field(3))
				
				{
					this.serialize.write_obj<System.Int64, common.Troop> (this.troops, 4);
				}
				 if (has_field.has_field(4))
				
				{
					this.serialize.write_obj<System.Int64, common.Item> (this.items, 5);
				}
				 if (has_field.has_field(5))
				
				{
					this.serialize.write_integer (this.activity_point, 6);
				}
				return this.serialize.close ();
			}
			private Dictionary<long, common.GiftReward> _resource;
			public Dictionary<long, common.GiftReward> resource
			{
				get 
				{
					return this._resource;
				}
				set 
				{
					// Any assignment, even of a null or empty dictionary, marks slot 0 present.
					// Nothing in this class clears the slot, so an assigned map is included in
					// every later encode.
					has_field.set_field(0, true);
					this._resource= value;
				}
			}
			public bool HasResource
			{
				get 
				{
					return has_field.has_field(0);
				}
			}
			private town.MagicRoom _magics;
			public town.MagicRoom magics
			{
				get 
				{
					return this._magics;
				}
				set 
				{
					has_field.set_field(1, true);
					this._magics= value;
				}
			}
			public bool HasMagics
			{
				get 
				{
					return has_field.has_field(1);
				}
			}
			private Dictionary<long, town.Hero> _heroes;
			public Dictionary<long, town.Hero> heroes
			{
				get 
				{
					return this._heroes;
				}
				set 
				{
					has_field.set_field(2, true);
					this._heroes= value;
				}
			}
			public bool HasHeroes
			{
				get 
				{
					return has_field.has_field(2);
				}
			}
			private Dictionary<long, common.Troop> _troops;
			public Dictionary<long, common.Troop> troops
			{
				get 
				{
					return this._troops;
				}
				set 
				{
					has_field.set_field(3, true);
					this._troops= value;
				}
			}
			public bool HasTroops
			{
				get 
				{
					return has_field.has_field(3);
				}
			}
			private Dictionary<long, common.Item> _items;
			public Dictionary<long, common.Item> items
			{
				get 
				{
					return this._items;
				}
				set 
				{
					has_field.set_field(4, true);
					this._items= value;
				}
			}
			public bool HasItems
			{
				get 
				{
					return has_field.has_field(4);
				}
			}
			private long _activity_point;
			public long activity_point
			{
				get 
				{
					return this._activity_point;
				}
				set 
				{
					has_field.set_field(5, true);
					this._activity_point= value;
				}
			}
			public bool HasActivity_point
			{
				get 
				{
					return has_field.has_field(5);
				}
			}
			/// <summary>
			/// Map entries are printed as bare key,value pairs with no field label, so entries from
			/// resource, heroes, troops and items run together. magics and activity_point do carry
			/// labels. magics is expected to be non-null whenever its slot is set, since its
			/// ToString is called directly.
			/// </summary>
			public override string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					foreach(var item in resource)
					{
						ret += item.Key.ToString() + "," + item.Value.ToString() + ";";
					}
				}
				if (has_field.has_field(1))
				{
					ret += "magics:" + this.magics.ToString()+ ";";
				}
				if (has_field.has_field(2))
				{
					foreach(var item in heroes)
					{
						ret += item.Key.ToString() + "," + item.Value.ToString() + ";";
					}
				}
				if (has_field.has_field(3))
				{
					foreach(var item in troops)
					{
						ret += item.Key.ToString() + "," + item.Value.ToString() + ";";
					}
				}
				if (has_field.has_field(4))
				{
					foreach(var item in items)
					{
						ret += item.Key.ToString() + "," + item.Value.ToString() + ";";
					}
				}
				if (has_field.has_field(5))
				{
					ret += "activity_point:" + this.activity_point.ToString()+ ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
}
