/*
 * Defines the LeaveCastle request, which carries one optional 64-bit integer uid under wire tag 1.
 * The outer class only groups the nested request type. request inherits Sproto.SprotoTypeBase,
 * whose has_field member keeps presence flags. encode writes uid only after its setter has run,
 * and decode fills uid back through that same setter.
 */
using System;
using Sproto;
 
// in request {
//   1 : integer uid
// }




namespace SprotoType {
public class LeaveCastle {
    
    public LeaveCastle() {
    }

    // (request)
    public class request : Sproto.SprotoTypeBase {
        #region add_field_api
        private System.Int64 _uid;
         
        public request() : base(max_field_count) {
        }

        public request(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public System.Int64 uid {
            get {
                return _uid;
            }
            set {
                // Any assignment, even 0, marks slot 0 present, and no member here clears the flag
                // again.
                has_field.set_field(0, true);
                _uid = value;
            }
        }

        public bool HasUid {
            get {
                return has_field.has_field(0);
            }
        }


        #endregion
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {
                switch (tag) {
                    case 1/*uid*/:
                        uid = deserialize.read_integer();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                }
            }
        }
        public override int encode(Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field(0)) {
                serialize.write_integer(uid, 1/*uid*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            if (has_field.has_field(0)) {
                ret += "uid:" + uid.ToString() + ";";
            }
            ret += "}";
            return ret;
        }
        /// <summary>
        /// One more than the highest tag, which is 1.
        /// </summary>
        private static int max_field_count = 2;

    }
}

} // end namespace SprotoType
