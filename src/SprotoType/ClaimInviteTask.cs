/*
 * Carries one integer task id as a one-field Sproto message, using slot 0 and wire tag 1. The
 * value is encoded only after it has been assigned, whether directly or by decode.
 */
using Sproto;

namespace SprotoType{
public class ClaimInviteTask {

//request claim_invite_task 1
public class request : SprotoTypeBase {
	private static int max_field_count = 2;
	public request() : base(max_field_count) { }
	public request(byte[] buffer) : base(max_field_count, buffer) {
		decode();
	}
	private long _task_id;
	public long task_id {
		get {
			return _task_id;
		}
		set {
			// Marking slot 0 lets an id of 0 be sent. A request that never had an id assigned
			// encodes no fields.
			base.has_field.set_field(0,  true);
			_task_id = value;
		}
	}
	public bool HasTask_id {
		get {
			return base.has_field.has_field(0);
		}
	}
	protected override void decode() {
        int tag = -1;
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                // Only tag 1 is read. Anything else is consumed by read_unknow_data.
                case 1 /* Integer task_id */ :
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
        serialize.open(stream);
        if (base.has_field.has_field(0)) {
            serialize.write_integer(task_id, 1 /* Integer task_id */ );
        }
        return serialize.close();
    }
	public override string ToString() {
		string ret = "{";
		if (base.has_field.has_field(0)) {
			ret = ret + "task_id:" + task_id + ";";
		}
		ret+="}";
		return ret;
	}
}
}


} // end of namespace
