/*
 * Carries a single nested town.Factors object as a one-field Sproto message. Setting the property,
 * or decoding tag 1, marks slot 0. encode writes the object only when that slot is marked.
 */
using System;
using Sproto;

namespace SprotoType{
public class CityFactorChangeNotify {

//request city_factor_change_notify 1
public class request : SprotoTypeBase {
	private static int max_field_count = 2;
	public request() : base(max_field_count) { }
	public request(byte[] buffer) : base(max_field_count, buffer) {
		decode();
	}
	private town.Factors _factors;
	public town.Factors factors {
		get {
			return _factors;
		}
		set {
			base.has_field.set_field(0,  true);
			_factors = value;
		}
	}
	public bool HasFactors {
		get {
			return base.has_field.has_field(0);
		}
	}
	protected override void decode() {
        int tag = -1;
        while (-1 != (tag = deserialize.read_tag())) {
            switch (tag) {
                case 1 /* Object factors */ :
                    // Tag 1 is the only tag this message reads. Any other tag is skipped by
                    // read_unknow_data.
                    this.factors = deserialize.read_obj<town.Factors>();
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
            serialize.write_obj( factors, 1 /* Object factors */ );
        }
        return serialize.close();
    }
	public override string ToString() {
		string ret = "{";
		if (base.has_field.has_field(0)) {
			// The factors object shows up through its own ToString, so the result is {factors:…;}
			// when set and {} otherwise.
			ret = ret + "factors:" + factors + ";";
		}
		ret+="}";
		return ret;
	}
}
}


} // end of namespace
