/*
 * Carries a four-field integer notification and converts it to and from the Sproto binary form.
 * Each property setter marks its slot in the inherited has_field bits. decode fills the properties
 * from a received buffer through those same setters. encode and ToString then emit only the marked
 * slots, so whether a field was assigned, not its value, decides what is sent.
 */
using Sproto;

namespace SprotoType{
public class ChallengeNotify {

//request challenge_notify 1
public class request : SprotoTypeBase {
	private static int max_field_count = 5;
	public request() : base(max_field_count) { }
	/// <summary>
	/// decode runs after the base constructor has taken the buffer, so a message built this way
	/// already reports its received fields through the Has properties.
	/// </summary>
	public request(byte[] buffer) : base(max_field_count, buffer) {
		decode();
	}
	private long _end_time;
	public long end_time {
		get {
			return _end_time;
		}
		set {
			// Marking slot 0 is what lets encode tell an explicit 0 from a value that was never
			// assigned, since the getter returns 0 for both.
			base.has_field.set_field(0,  true);
			_end_time = value;
		}
	}
	public bool HasEnd_time {
		get {
			return base.has_field.has_field(0);
		}
	}
	private long _max_level;
	public long max_level {
		get {
			return _max_level;
		}
		set {
			base.has_field.set_field(1,  true);
			_max_level = value;
		}
	}
	public bool HasMax_level {
		get {
			return base.has_field.has_field(1);
		}
	}
	private long _level;
	public long level {
		get {
			return _level;
		}
		set {
			base.has_field.set_field(2,  true);
			_level = value;
		}
	}
	public bool HasLevel {
		get {
			return base.has_field.has_field(2);
		}
	}
	private long _star;
	public long star {
		get {
			return _star;
		}
		set {
			base.has_field.set_field(3,  true);
			_star = value;
		}
	}
	public bool HasStar {
		get {
			return base.has_field.has_field(3);
		}
	}
	protected override void decode() {
        int tag = -1;
        // Reads tags until read_tag returns -1. Here the wire tag is the slot number plus two, so
        // slot 0 travels as tag 2. Tag 1 and any other unlisted tag are passed to
        // read_unknow_data. A tag that appears twice leaves the later value.
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                case 2 /* Integer end_time */ :
                    this.end_time = deserialize.read_integer();
                    break;
                case 3 /* Integer max_level */ :
                    this.max_level = deserialize.read_integer();
                    break;
                case 4 /* Integer level */ :
                    this.level = deserialize.read_integer();
                    break;
                case 5 /* Integer star */ :
                    this.star = deserialize.read_integer();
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
        // Writes in slot order, which gives ascending tags 2 to 5. Unmarked fields are left out
        // rather than written as 0.
        if (base.has_field.has_field(0)) {
            serialize.write_integer(end_time, 2 /* Integer end_time */ );
        }
        if (base.has_field.has_field(1)) {
            serialize.write_integer(max_level, 3 /* Integer max_level */ );
        }
        if (base.has_field.has_field(2)) {
            serialize.write_integer(level, 4 /* Integer level */ );
        }
        if (base.has_field.has_field(3)) {
            serialize.write_integer(star, 5 /* Integer star */ );
        }
        return serialize.close();
    }
	/// <summary>
	/// Lists only the marked fields. For example, end_time 100 and star 3 give
	/// {end_time:100;star:3;}.
	/// </summary>
	public override string ToString() {
		string ret = "{";
		if (base.has_field.has_field(0)) {
			ret = ret + "end_time:" + end_time + ";";
		}
		if (base.has_field.has_field(1)) {
			ret = ret + "max_level:" + max_level + ";";
		}
		if (base.has_field.has_field(2)) {
			ret = ret + "level:" + level + ";";
		}
		if (base.has_field.has_field(3)) {
			ret = ret + "star:" + star + ";";
		}
		ret+="}";
		return ret;
	}
}
}


} // end of namespace
