/*
 * Carries a claim request made of a string, a common.GiftReward list, a common.Checksum object and
 * an integer task id. The fields use has_field slots 0 to 3, which travel as wire tags 1 to 4. The
 * setters, decode, encode and ToString all rely on those slots to decide which fields are present.
 */
using System.Collections.Generic;
using System;
using Sproto;

namespace SprotoType{
public class ClaimTask {

//request claim_task 1
public class request : SprotoTypeBase {
	private static int max_field_count = 5;
	public request() : base(max_field_count) { }
	public request(byte[] buffer) : base(max_field_count, buffer) {
		decode();
	}
	private string _task;
	public string task {
		get {
			return _task;
		}
		set {
			// Assigning null still marks slot 0, so encode includes tag 1 for any assignment.
			base.has_field.set_field(0,  true);
			_task = value;
		}
	}
	public bool HasTask {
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
			// Only the reference is stored. Adding items to the list later changes what encode
			// sends, but it does not touch has_field.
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
	private long _task_id;
	public long task_id {
		get {
			return _task_id;
		}
		set {
			base.has_field.set_field(3,  true);
			_task_id = value;
		}
	}
	public bool HasTask_id {
		get {
			return base.has_field.has_field(3);
		}
	}
	protected override void decode() {
        int tag = -1;
        // Reads tags until read_tag returns -1. Tags 1 to 4 map to slots 0 to 3, and any other tag
        // is skipped by read_unknow_data. A tag that appears twice leaves the later value.
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                case 1 /* String task */ :
                    this.task = deserialize.read_string();
                    break;
                case 2 /* Object List gifts*/ :
                    this.gifts = deserialize.read_obj_list<common.GiftReward>();
                    break;
                case 3 /* Object checksum */ :
                    this.checksum = deserialize.read_obj<common.Checksum>();
                    break;
                case 4 /* Integer task_id */ :
                    this.task_id = deserialize.read_integer();
                    break;
                default:
                    deserialize.read_unknow_data();
                    break;
            }
        }
    }
    // $encode function name is encode . fix name warning
    public override int encode(SprotoStream stream) {
        // Writes the marked fields in ascending tag order. The list and checksum go through the
        // object writers, and the others through the string and integer writers.
        serialize.open(stream);
        if (base.has_field.has_field(0)) {
            serialize.write_string(task, 1 /* String task */ );
        }
        if (base.has_field.has_field(1)) {
            serialize.write_obj<common.GiftReward>( gifts, 2 /* Object List gifts*/ );
        }
        if (base.has_field.has_field(2)) {
            serialize.write_obj( checksum, 3 /* Object checksum */ );
        }
        if (base.has_field.has_field(3)) {
            serialize.write_integer(task_id, 4 /* Integer task_id */ );
        }
        return serialize.close();
    }
	public override string ToString() {
		string ret = "{";
		if (base.has_field.has_field(0)) {
			ret = ret + "task:" + task + ";";
		}
		if (base.has_field.has_field(1)) {
			// Gift entries appear as bare semicolon-terminated text with no label. A task "t" with
			// no other fields gives {task:t;}.
			foreach (common.GiftReward r in gifts) {
				ret = ret + r + ";";}
		}
		if (base.has_field.has_field(2)) {
			ret = ret + "checksum:" + checksum + ";";}
		if (base.has_field.has_field(3)) {
			ret = ret + "task_id:" + task_id + ";";
		}
		ret+="}";
		return ret;
	}
}
}


} // end of namespace
