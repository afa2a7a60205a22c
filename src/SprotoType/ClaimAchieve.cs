/*
 * Carries a claim request made of a string, a list of common.GiftReward entries, a nested
 * common.Checksum object and an integer id. Each setter marks a has_field slot. decode fills the
 * fields from wire tags 1 to 4, which are the slots plus one. encode writes only the marked slots,
 * using list and object writers for the two composite fields.
 */
using System.Collections.Generic;
using System;
using Sproto;

namespace SprotoType{
public class ClaimAchieve {

//request claim_achieve 1
public class request : SprotoTypeBase {
	private static int max_field_count = 5;
	public request() : base(max_field_count) { }
	public request(byte[] buffer) : base(max_field_count, buffer) {
		decode();
	}
	private string _achivement;
	public string achivement {
		get {
			return _achivement;
		}
		set {
			base.has_field.set_field(0,  true);
			_achivement = value;
		}
	}
	public bool HasAchivement {
		get {
			return base.has_field.has_field(0);
		}
	}
	private List<common.GiftReward> _gifts;
	public List<common.GiftReward> gifts {
		get {
			return _gifts;
		}
		set {
			// Stores the caller's list reference. Items added to that list later are what encode
			// will send, and adding them does not change has_field.
			base.has_field.set_field(1,  true);
			_gifts = value;
		}
	}
	public bool HasGifts {
		get {
			return base.has_field.has_field(1);
		}
	}
	private common.Checksum _checksum;
	public common.Checksum checksum {
		get {
			return _checksum;
		}
		set {
			base.has_field.set_field(2,  true);
			_checksum = value;
		}
	}
	public bool HasChecksum {
		get {
			return base.has_field.has_field(2);
		}
	}
	private long _ach_id;
	public long ach_id {
		get {
			return _ach_id;
		}
		set {
			base.has_field.set_field(3,  true);
			_ach_id = value;
		}
	}
	public bool HasAch_id {
		get {
			return base.has_field.has_field(3);
		}
	}
	protected override void decode() {
        int tag = -1;
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                case 1 /* String achivement */ :
                    this.achivement = deserialize.read_string();
                    break;
                case 2 /* Object List gifts*/ :
                    // read_obj_list builds the whole list for tag 2 in one call, so a repeated tag
                    // replaces the earlier list instead of extending it.
                    this.gifts = deserialize.read_obj_list<common.GiftReward>();
                    break;
                case 3 /* Object checksum */ :
                    this.checksum = deserialize.read_obj<common.Checksum>();
                    break;
                case 4 /* Integer ach_id */ :
                    this.ach_id = deserialize.read_integer();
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
            serialize.write_string(achivement, 1 /* String achivement */ );
        }
        if (base.has_field.has_field(1)) {
            // The generic write_obj<common.GiftReward> call serializes the entire list under tag
            // 2.
            serialize.write_obj<common.GiftReward>( gifts, 2 /* Object List gifts*/ );
        }
        if (base.has_field.has_field(2)) {
            serialize.write_obj( checksum, 3 /* Object checksum */ );
        }
        if (base.has_field.has_field(3)) {
            serialize.write_integer(ach_id, 4 /* Integer ach_id */ );
        }
        return serialize.close();
    }
	public override string ToString() {
		string ret = "{";
		if (base.has_field.has_field(0)) {
			ret = ret + "achivement:" + achivement + ";";
		}
		if (base.has_field.has_field(1)) {
			// Gift entries carry no gifts: label. Each entry adds its own text followed by a
			// semicolon, so two entries sit between achivement and checksum as two
			// semicolon-terminated items.
			foreach (common.GiftReward r in gifts) {
				ret = ret + r + ";";}
		}
		if (base.has_field.has_field(2)) {
			ret = ret + "checksum:" + checksum + ";";}
		if (base.has_field.has_field(3)) {
			ret = ret + "ach_id:" + ach_id + ";";
		}
		ret+="}";
		return ret;
	}
}
}


} // end of namespace
