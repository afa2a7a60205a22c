/*
 * Defines the Share request with four optional fields: a list of GiftReward values (tag 1), a
 * common.Checksum object (tag 2), and the integers share_type and op_id (tags 3 and 4). Decoding
 * uses read_obj_list, read_obj or read_integer depending on the tag, and sets presence through the
 * setters. encode writes the present fields in tag order, and ToString prints them in that same
 * order.
 */
namespace SprotoType
{
	using System.Collections.Generic;
	using Sproto;

	public class Share {
		public Share() {}
		public class request : Sproto.SprotoTypeBase {
			private static int max_field_count = 5;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
				decode();
			}
			protected override void decode()
			{
				// Tags outside 1 to 4 are passed to read_unknow_data and skipped. The loop ends
				// when read_tag returns -1.
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
					case 1 :
					{
						this.gifts = deserialize.read_obj_list<common.GiftReward>();
						break;
					}
					case 2 :
					{
						this.checksum = deserialize.read_obj<common.Checksum>();
						break;
					}
					case 3 :
					{
						this.share_type = deserialize.read_integer();
						break;
					}
					case 4 :
					{
						this.op_id = deserialize.read_integer();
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
					this.serialize.write_obj<common.GiftReward> (this.gifts, 1);
				}
				 // The checksum is written as a nested message under tag 2 only when its slot is
				 // set. Assigning it, even null, sets that slot.
				 if (has_field.has_field(1))
				
				{
					this.serialize.write_obj (this.checksum, 2);
				}
				 if (has_field.has_field(2))
				
				{
					this.serialize.write_integer (this.share_type, 3);
				}
				 if (has_field.has_field(3))
				
				{
					this.serialize.write_integer (this.op_id, 4);
				}
				return this.serialize.close ();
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
					has_field.set_field(0, true);
					this._gifts= value;
				}
			}
			public bool HasGifts
			{
				get 
				{
					return has_field.has_field(0);
				}
			}
			private common.Checksum _checksum;
			public common.Checksum checksum
			{
				get 
				{
					return this._checksum;
				}
				set 
				{
					has_field.set_field(1, true);
					this._checksum= value;
				}
			}
			public bool HasChecksum
			{
				get 
				{
					return has_field.has_field(1);
				}
			}
			private long _share_type;
			public long share_type
			{
				get 
				{
					return this._share_type;
				}
				set 
				{
					has_field.set_field(2, true);
					this._share_type= value;
				}
			}
			public bool HasShare_type
			{
				get 
				{
					return has_field.has_field(2);
				}
			}
			private long _op_id;
			public long op_id
			{
				get 
				{
					return this._op_id;
				}
				set 
				{
					has_field.set_field(3, true);
					this._op_id= value;
				}
			}
			public bool HasOp_id
			{
				get 
				{
					return has_field.has_field(3);
				}
			}
			public override string ToString()
			{
				string ret = "{";
				// Gift entries are printed without a label, each ending in ';', while checksum,
				// share_type and op_id carry labels. gifts and checksum must be non-null once
				// their slots are set.
				if (has_field.has_field(0))
				{
					foreach(var item in gifts)
					{
						ret += item.ToString() + ";";
					}
				}
				if (has_field.has_field(1))
				{
					ret += "checksum:" + this.checksum.ToString()+ ";";
				}
				if (has_field.has_field(2))
				{
					ret += "share_type:" + this.share_type.ToString()+ ";";
				}
				if (has_field.has_field(3))
				{
					ret += "op_id:" + this.op_id.ToString()+ ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
}
