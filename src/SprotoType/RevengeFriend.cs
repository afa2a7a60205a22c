/*
 * Defines the RevengeFriend exchange. The request sends one integer uid under tag 1, and the
 * response returns ok, a town.Town object and a list of GiftReward values under tags 1 to 3.
 * Decoding assigns through the setters, so each field read also sets its presence slot. encode and
 * ToString emit only the slots that are set.
 */
namespace SprotoType
{
	using System.Collections.Generic;
	using Sproto;

	public class RevengeFriend {
		public RevengeFriend() {}
		public class request : Sproto.SprotoTypeBase {
			private static int max_field_count = 2;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			protected override void decode()
			{
				// Only tag 1 is known; any other tag is skipped by read_unknow_data. The loop
				// stops when read_tag yields -1.
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
					case 1 :
					{
						this.uid = deserialize.read_integer();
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
					this.serialize.write_integer (this.uid, 1);
				}
				return this.serialize.close ();
			}
			private long _uid;
			public long uid
			{
				get 
				{
					return this._uid;
				}
				set 
				{
					has_field.set_field(0, true);
					this._uid= value;
				}
			}
			public bool HasUid
			{
				get 
				{
					return has_field.has_field(0);
				}
			}
			public override string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "uid:" + this.uid.ToString()+ ";";
				}
				ret += "}";
				return ret;
			}
		}
		public class response : Sproto.SprotoTypeBase {
			private static int max_field_count = 4;
			public response() : base(max_field_count) {
			}
			public response(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
					case 1 :
					{
						this.ok = deserialize.read_integer();
						break;
					}
					case 2 :
					{
						this.town = deserialize.read_obj<town.Town>();
						break;
					}
					case 3 :
					{
						// read_obj_list decodes tag 3 as a sequence of GiftReward messages, and
						// the resulting List is assigned through the setter.
						this.gifts = deserialize.read_obj_list<common.GiftReward>();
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
					this.serialize.write_integer (this.ok, 1);
				}
				 if (has_field.has_field(1))
				
				{
					this.serialize.write_obj (this.town, 2);
				}
				 if (has_field.has_field(2))
				
				{
					// The whole list is written under tag 3, with its element type given
					// explicitly. An assigned empty list still counts as present, so it reaches
					// write_obj; an unassigned list is left out.
					this.serialize.write_obj<common.GiftReward> (this.gifts, 3);
				}
				return this.serialize.close ();
			}
			private long _ok;
			public long ok
			{
				get 
				{
					return this._ok;
				}
				set 
				{
					has_field.set_field(0, true);
					this._ok= value;
				}
			}
			public bool HasOk
			{
				get 
				{
					return has_field.has_field(0);
				}
			}
			private town.Town _town;
			public town.Town town
			{
				get 
				{
					return this._town;
				}
				set 
				{
					has_field.set_field(1, true);
					this._town= value;
				}
			}
			public bool HasTown
			{
				get 
				{
					return has_field.has_field(1);
				}
			}
			private List<common.GiftReward> _gifts;
			public List<common.GiftReward> gifts
			{
				get 
				{
					return this._gifts;
				}
				set 
				{
					has_field.set_field(2, true);
					this._gifts= value;
				}
			}
			public bool HasGifts
			{
				get 
				{
					return has_field.has_field(2);
				}
			}
			public override string ToString()
			{
				string ret = "{";
				if (has_field.has_field(0))
				{
					ret += "ok:" + this.ok.ToString()+ ";";
				}
				if (has_field.has_field(1))
				{
					ret += "town:" + this.town.ToString() + ";";
				}
				if (has_field.has_field(2))
				{
					// Gifts are printed one after another with no label, each followed by ';'.
					// gifts must be non-null once slot 2 is set, or the loop cannot run.
					foreach(var item in gifts)
					{
						ret += item.ToString() + ";";
					}
				}
				ret += "}";
				return ret;
			}
		}
	}
}
