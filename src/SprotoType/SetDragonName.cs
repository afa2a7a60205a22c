/*
 * Defines the SetDragonName request, which pairs an integer dragon_bid (tag 1) with a string name
 * (tag 2). Constructing it from bytes decodes at once, and each decoded value sets its presence
 * slot through the setter. encode sends only the fields whose slot is set.
 */
namespace SprotoType
{
	using Sproto;

	public class SetDragonName {
		public SetDragonName() {}
		public class request : Sproto.SprotoTypeBase {
			private static int max_field_count = 3;
			public request() : base(max_field_count) {
			}
			public request(byte[] buffer) : base(max_field_count, buffer) {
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
						this.dragon_bid = deserialize.read_integer();
						break;
					}
					case 2 :
					{
						// read_string supplies the name. A buffer without tag 2 leaves name at its
						// default null and HasName false.
						this.name = deserialize.read_string();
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
					this.serialize.write_integer (this.dragon_bid, 1);
				}
				 if (has_field.has_field(1))
				
				{
					this.serialize.write_string (this.name, 2);
				}
				return this.serialize.close ();
			}
			private long _dragon_bid;
			public long dragon_bid
			{
				get 
				{
					return this._dragon_bid;
				}
				set 
				{
					has_field.set_field(0, true);
					this._dragon_bid= value;
				}
			}
			public bool HasDragon_bid
			{
				get 
				{
					return has_field.has_field(0);
				}
			}
			private string _name;
			public string name
			{
				get 
				{
					return this._name;
				}
				set 
				{
					has_field.set_field(1, true);
					this._name= value;
				}
			}
			public bool HasName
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
					ret += "dragon_bid:" + this.dragon_bid.ToString()+ ";";
				}
				if (has_field.has_field(1))
				{
					// Calls name.ToString() directly, so name must be non-null whenever slot 1 is
					// set.
					ret += "name:" + this.name.ToString()+ ";";
				}
				ret += "}";
				return ret;
			}
		}
	}
}
