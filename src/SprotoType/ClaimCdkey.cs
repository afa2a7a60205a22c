/*
 * Defines a request that carries one string and a response that carries one integer status, each
 * as a one-field Sproto message. In both, the setter marks slot 0, decode reads tag 1 into it, and
 * encode writes tag 1 only when slot 0 is marked.
 */
using System;
using Sproto;

namespace SprotoType{
public class ClaimCdkey {

//request claim_cdkey 1
public class request : SprotoTypeBase {
	private static int max_field_count = 2;
	public request() : base(max_field_count) { }
	public request(byte[] buffer) : base(max_field_count, buffer) {
		decode();
	}
	private string _cdkey;
	public string cdkey {
		get {
			return _cdkey;
		}
		set {
			// Assigning any string, including null, marks slot 0 and makes encode include tag 1.
			base.has_field.set_field(0,  true);
			_cdkey = value;
		}
	}
	public bool HasCdkey {
		get {
			return base.has_field.has_field(0);
		}
	}
	protected override void decode() {
        int tag = -1;
        // Only tag 1 is kept. Other tags are consumed by read_unknow_data so that decoding can
        // continue past them.
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                case 1 /* String cdkey */ :
                    this.cdkey = deserialize.read_string();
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
            serialize.write_string(cdkey, 1 /* String cdkey */ );
        }
        return serialize.close();
    }
	public override string ToString() {
		string ret = "{";
		if (base.has_field.has_field(0)) {
			// Produces {cdkey:…;} when the slot is marked and {} when it is not.
			ret = ret + "cdkey:" + cdkey + ";";
		}
		ret+="}";
		return ret;
	}
}
//response 
public class response : SprotoTypeBase {
	/// <summary>
	/// Passed to the base class. Only slot 0 is used below.
	/// </summary>
	private static int max_field_count = 2;
	public response() : base(max_field_count) { }
	public response(byte[] buffer) : base(max_field_count, buffer) {
		decode();
	}
	private long _status;
	public long status {
		get {
			return _status;
		}
		set {
			// Marking the slot means a status of 0 is still encoded, whereas an unset status is
			// left out entirely.
			base.has_field.set_field(0,  true);
			_status = value;
		}
	}
	public bool HasStatus {
		get {
			return base.has_field.has_field(0);
		}
	}
	protected override void decode() {
        int tag = -1;
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                case 1 /* Integer status */ :
                    this.status = deserialize.read_integer();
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
        // An unset status writes no field, so the receiver gets an empty message rather than a 0.
        if (base.has_field.has_field(0)) {
            serialize.write_integer(status, 1 /* Integer status */ );
        }
        return serialize.close();
    }
	public override string ToString() {
		string ret = "{";
		if (base.has_field.has_field(0)) {
			ret = ret + "status:" + status + ";";
		}
		ret+="}";
		return ret;
	}
}
}


} // end of namespace
