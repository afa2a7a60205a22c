/*
 * Carries a list of common.GiftReward entries and a common.Checksum object as a two-field Sproto
 * message. The list uses slot 0 and wire tag 1, and the checksum uses slot 1 and tag 2. decode and
 * the setters keep has_field in step with what arrived, and encode emits only the marked fields.
 */
using System.Collections.Generic;
using System;
using Sproto;

namespace SprotoType{
public class ClaimDailyMedal {

//request claim_daily_medal 1
public class request : SprotoTypeBase {
	private static int max_field_count = 3;
	public request() : base(max_field_count) { }
	public request(byte[] buffer) : base(max_field_count, buffer) {
		decode();
	}
	private List<common.GiftReward> _gifts;
	public List<common.GiftReward> gifts {
		get {
			return _gifts;
		}
		set {
			base.has_field.set_field(0,  true);
			_gifts = value;
		}
	}
	public bool HasGifts {
		get {
			return base.has_field.has_field(0);
		}
	}
	private common.Checksum _checksum;
	public common.Checksum checksum {
		get {
			return _checksum;
		}
		set {
			base.has_field.set_field(1,  true);
			_checksum = value;
		}
	}
	public bool HasChecksum {
		get {
			return base.has_field.has_field(1);
		}
	}
	protected override void decode() {
        int tag = -1;
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                case 1 /* Object List gifts*/ :
                    // The full list is read in one call. A repeated tag 1 replaces the earlier
                    // list.
                    this.gifts = deserialize.read_obj_list<common.GiftReward>();
                    break;
                case 2 /* Object checksum */ :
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
            // The list is sent as a whole under tag 1 through the generic object-list writer.
            serialize.write_obj<common.GiftReward>( gifts, 1 /* Object List gifts*/ );
        }
        if (base.has_field.has_field(1)) {
            serialize.write_obj( checksum, 2 /* Object checksum */ );
        }
        return serialize.close();
    }
	public override string ToString() {
		string ret = "{";
		if (base.has_field.has_field(0)) {
			// Entries are appended as bare text, each ending in a semicolon, with no gifts: label.
			// Two entries followed by a checksum give {x;y;checksum:…;}, where x and y are the
			// entries' own text.
			foreach (common.GiftReward r in gifts) {
				ret = ret + r + ";";}
		}
		if (base.has_field.has_field(1)) {
			ret = ret + "checksum:" + checksum + ";";
		}
		ret+="}";
		return ret;
	}
}
}


} // end of namespace
