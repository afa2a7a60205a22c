/*
 * Defines the request body of the RefeshVp message: two integers, pay_tid at tag 1 and pay_vp_type
 * at tag 2, with presence bits 0 and 1. Setting either through its property marks it for encoding
 * and printing, so each field can be sent alone. The byte-array constructor decodes at once.
 */
using Sproto;
			
namespace SprotoType
{
    public class RefeshVp
    {
        public RefeshVp() {}
        public class request : Sproto.SprotoTypeBase {
            /// <summary>
            /// Two fields plus one, matching bits 0 and 1.
            /// </summary>
            private static int max_field_count= 3;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private long _pay_tid;
            public long pay_tid{
                set { 
                    has_field.set_field(0 , true);
                    _pay_tid = value; 
                }
                get {
                    return _pay_tid;
                }
            }
            public bool HasPay_tid {
                get { return has_field.has_field (0); }
            }
			
            private long _pay_vp_type;
            public long pay_vp_type{
                set { 
                    // Bit 1 pairs with tag 2; zero still counts as set once assigned.
                    has_field.set_field(1 , true);
                    _pay_vp_type = value; 
                }
                get {
                    return _pay_vp_type;
                }
            }
            public bool HasPay_vp_type {
                get { return has_field.has_field (1); }
            }
			
            protected override void decode() {
                int tag = -1;
                // Each case assigns independently, so a body with only tag 2 decodes with
                // HasPay_tid false and pay_tid left at 0.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            pay_tid = deserialize.read_integer();
                            break;
                        case 2:
                            pay_vp_type = deserialize.read_integer();
                            break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream){
                serialize.open (stream);
    
                // Fields are written in tag order, each only when its bit is set.
                if (has_field.has_field (0)) {
                    serialize.write_integer (pay_tid, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_integer (pay_vp_type, 2);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                // Example: with only pay_vp_type = 3 set, ToString gives {pay_vp_type:3;} and
                // encode writes only tag 2.
                if (has_field.has_field (0)) {
                    str += "pay_tid:" + pay_tid.ToString () + ";";
                }
                if (has_field.has_field (1)) {
                    str += "pay_vp_type:" + pay_vp_type.ToString () + ";";
                }
                str += "}";
                return str;
            }
        }
    }
}
