/*
 * Carries a list of integer ids as a one-field Sproto message, using slot 0 and wire tag 1. The
 * list is read and written whole, and ToString lists its numbers.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType{
public class ClaimMail {

//request claim_mail 1
public class request : SprotoTypeBase {
	private static int max_field_count = 2;
	public request() : base(max_field_count) { }
	public request(byte[] buffer) : base(max_field_count, buffer) {
		decode();
	}
	private List<long> _mail_ids;
	public List<long> mail_ids {
		get {
			return _mail_ids;
		}
		set {
			base.has_field.set_field(0,  true);
			_mail_ids = value;
		}
	}
	public bool HasMail_ids {
		get {
			return base.has_field.has_field(0);
		}
	}
	protected override void decode() {
        int tag = -1;
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                case 1 /* List mail_ids*/ :
                    // read_integer_list returns the full list for tag 1, so a repeated tag
                    // replaces the earlier list.
                    this.mail_ids = deserialize.read_integer_list();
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
            // The write_integer call here takes the whole List<long> and sends it under tag 1.
            serialize.write_integer(mail_ids, 1 /* List mail_ids*/ );
        }
        return serialize.close();
    }
	public override string ToString() {
		string ret = "{";
		if (base.has_field.has_field(0)) {
			// Each id is written followed by a semicolon, with no label. For example, ids 7 and 9
			// give {7;9;}.
			foreach (long r in mail_ids) {
				ret = ret + r + ";";}
		}
		ret+="}";
		return ret;
	}
}
}


} // end of namespace
