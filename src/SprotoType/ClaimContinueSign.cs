/*
 * Wraps a single common.Checksum object as a one-field Sproto message. The object moves under wire
 * tag 1, and presence is tracked by has_field slot 0.
 */
using System;
using Sproto;

namespace SprotoType{
public class ClaimContinueSign {

//request claim_continue_sign 1
public class request : SprotoTypeBase {
	private static int max_field_count = 2;
	public request() : base(max_field_count) { }
	public request(byte[] buffer) : base(max_field_count, buffer) {
		decode();
	}
	private common.Checksum _checksum;
	public common.Checksum checksum {
		get {
			return _checksum;
		}
		set {
			base.has_field.set_field(0,  true);
			_checksum = value;
		}
	}
	public bool HasChecksum {
		get {
			return base.has_field.has_field(0);
		}
	}
	protected override void decode() {
        int tag = -1;
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                case 1 /* Object checksum */ :
                    // The decoded checksum is assigned through the setter, so HasChecksum turns
                    // true only when tag 1 was present.
                    this.checksum = deserialize.read_obj<common.Checksum>();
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
        if (base.has_field.has_field(0)) {
            // write_obj serializes the nested checksum only when slot 0 is marked. Otherwise the
            // message ends up with no fields.
            serialize.write_obj( checksum, 1 /* Object checksum */ );
        }
        return serialize.close();
    }
	public override string ToString() {
		string ret = "{";
		if (base.has_field.has_field(0)) {
			ret = ret + "checksum:" + checksum + ";";
		}
		ret+="}";
		return ret;
	}
}
}


} // end of namespace
