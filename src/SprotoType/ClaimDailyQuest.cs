/*
 * Carries a claim request made of a string status, a common.GiftReward list, a common.Checksum
 * object and an integer count. Each setter marks has_field slots 0 to 3, which travel as wire tags
 * 1 to 4. decode assigns through the setters, so the Has properties reflect what arrived. encode
 * and ToString include only the marked slots.
 */
using System.Collections.Generic;
using System;
using Sproto;

namespace SprotoType{
public class ClaimDailyQuest {

//request claim_daily_quest 1
public class request : SprotoTypeBase {
	private static int max_field_count = 5;
	public request() : base(max_field_count) { }
	public request(byte[] buffer) : base(max_field_count, buffer) {
		decode();
	}
	/// <summary>
	/// Here status is a string, unlike the integer status in other messages, and it uses
	/// read_string and write_string.
	/// </summary>
	private string _status;
	public string status {
		get {
			return _status;
		}
		set {
			base.has_field.set_field(0,  true);
			_status = value;
		}
	}
	public bool HasStatus {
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
	private long _task_num;
	public long task_num {
		get {
			return _task_num;
		}
		set {
			// Marking slot 3 lets a task_num of 0 be sent, while an unset task_num is omitted.
			base.has_field.set_field(3,  true);
			_task_num = value;
		}
	}
	public bool HasTask_num {
		get {
			return base.has_field.has_field(3);
		}
	}
	protected override void decode() {
        int tag = -1;
        // Reads tags until -1. Tags 1 to 4 are kept, and any other tag is skipped by
        // read_unknow_data. A tag that appears twice leaves the later value.
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                case 1 /* String status */ :
                    this.status = deserialize.read_string();
                    break;
                case 2 /* Object List gifts*/ :
                    this.gifts = deserialize.read_obj_list<common.GiftReward>();
                    break;
                case 3 /* Object checksum */ :
                    this.checksum = deserialize.read_obj<common.Checksum>();
                    break;
                case 4 /* Integer task_num */ :
                    this.task_num = deserialize.read_integer();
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
            serialize.write_string(status, 1 /* String status */ );
        }
        if (base.has_field.has_field(1)) {
            // The whole gifts list is written under tag 2 by the generic object writer.
            serialize.write_obj<common.GiftReward>( gifts, 2 /* Object List gifts*/ );
        }
        if (base.has_field.has_field(2)) {
            serialize.write_obj( checksum, 3 /* Object checksum */ );
        }
        if (base.has_field.has_field(3)) {
            serialize.write_integer(task_num, 4 /* Integer task_num */ );
        }
        return serialize.close();
    }
	public override string ToString() {
		string ret = "{";
		if (base.has_field.has_field(0)) {
			ret = ret + "status:" + status + ";";
		}
		if (base.has_field.has_field(1)) {
			// Gift entries add bare text with semicolons and no label, so they sit between status
			// and checksum in the output.
			foreach (common.GiftReward r in gifts) {
				ret = ret + r + ";";}
		}
		if (base.has_field.has_field(2)) {
			ret = ret + "checksum:" + checksum + ";";}
		if (base.has_field.has_field(3)) {
			ret = ret + "task_num:" + task_num + ";";
		}
		ret+="}";
		return ret;
	}
}
}


} // end of namespace
