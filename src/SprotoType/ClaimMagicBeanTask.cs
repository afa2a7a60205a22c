/*
 * Carries a single integer id as a one-field Sproto message, using slot 0 and wire tag 1. Presence
 * comes from has_field, not from the value, so an id of 0 is still sent once it has been assigned.
 */
using Sproto;

namespace SprotoType{
public class ClaimMagicBeanTask {

//request claim_magic_bean_task 1
public class request : SprotoTypeBase {
	private static int max_field_count = 2;
	public request() : base(max_field_count) { }
	public request(byte[] buffer) : base(max_field_count, buffer) {
		decode();
	}
	private long _ubid;
	public long ubid {
		get {
			return _ubid;
		}
		set {
			base.has_field.set_field(0,  true);
			// Assignment, including from decode, is what marks slot 0 and makes HasUbid true.
			_ubid = value;
		}
	}
	public bool HasUbid {
		get {
			return base.has_field.has_field(0);
		}
	}
	protected override void decode() {
        int tag = -1;
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                case 1 /* Integer ubid */ :
                    this.ubid = deserialize.read_integer();
                    break;
                default:
                    deserialize.read_unknow_data();
                    break;
            }
        }
    }
    // $encode function name is encode . fix name warning
    public override int encode(SprotoStream stream) {
        serialize.open(stream);
        // Writes tag 1 only when slot 0 is marked. Otherwise close is called on an empty field
        // set.
        if (base.has_field.has_field(0)) {
            serialize.write_integer(ubid, 1 /* Integer ubid */ );
        }
        return serialize.close();
    }
	public override string ToString() {
		string ret = "{";
		if (base.has_field.has_field(0)) {
			ret = ret + "ubid:" + ubid + ";";
		}
		ret+="}";
		return ret;
	}
}
}


} // end of namespace
