/*
 * Defines the Login exchange, with tags 1 to 3 on each side. The request sends an optional uid and
 * lang as 64-bit integers plus a token string, and the response returns optional errcode,
 * timestamp and war_time integers. Both nested types inherit Sproto.SprotoTypeBase: their setters
 * flag has_field slots 0 to 2, encode writes only the flagged fields in tag order, and the
 * byte-array constructors decode right away. Request and response share tag numbers but keep
 * separate presence flags.
 */
using System;
using Sproto;
 
// in response {
//   1 : integer errcode
//   2 : integer timestamp
//   3 : integer war_time
// }

// in request {
//   1 : integer uid
//   2 : integer lang
//   3 : string token
// }




namespace SprotoType {
/// <summary>
/// Carries no state of its own and only groups the nested message types.
/// </summary>
public class Login {
    
    public Login() {
    }

    // (request, response, nil)
    public class request : Sproto.SprotoTypeBase {
        #region add_field_api
        private System.Int64 _uid;
        private System.Int64 _lang;
        /// <summary>
        /// The only reference-typed field in the request; it reads as null until set or decoded.
        /// </summary>
        private string _token;
         
        public request() : base(max_field_count) {
        }

        /// <summary>
        /// Decoding a buffer that holds tags 1 and 3 sets uid and token, leaving lang at 0 with
        /// HasLang false.
        /// </summary>
        public request(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public System.Int64 uid {
            get {
                return _uid;
            }
            set {
                has_field.set_field(0, true);
                _uid = value;
            }
        }

        public bool HasUid {
            get {
                return has_field.has_field(0);
            }
        }

        public System.Int64 lang {
            get {
                return _lang;
            }
            set {
                has_field.set_field(1, true);
                _lang = value;
            }
        }

        public bool HasLang {
            get {
                return has_field.has_field(1);
            }
        }

        public string token {
            get {
                return _token;
            }
            set {
                // Any string assignment flags slot 2, and encode then passes the value to
                // write_string under tag 3.
                has_field.set_field(2, true);
                _token = value;
            }
        }

        public bool HasToken {
            get {
                return has_field.has_field(2);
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
                    case 2/*lang*/:
                        lang = deserialize.read_integer();
                        break;
                    // Tag 3 is the only one read as a string; tags 1 and 2 use read_integer.
                    case 3/*token*/:
                        token = deserialize.read_string();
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
            if (has_field.has_field(1)) {
                serialize.write_integer(lang, 2/*lang*/);
            }
            if (has_field.has_field(2)) {
                serialize.write_string(token, 3/*token*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            if (has_field.has_field(0)) {
                ret += "uid:" + uid.ToString() + ";";
            }
            if (has_field.has_field(1)) {
                ret += "lang:" + lang.ToString() + ";";
            }
            if (has_field.has_field(2)) {
                // Example: with uid 7 and token 'abc' set, the result is '{uid:7;token:abc;}'.
                ret += "token:" + token.ToString() + ";";
            }
            ret += "}";
            return ret;
        }
        /// <summary>
        /// Highest tag 3 plus one.
        /// </summary>
        private static int max_field_count = 4;

    }
    // (response)
    public class response : Sproto.SprotoTypeBase {
        #region add_field_api
        /// <summary>
        /// Backing values for tags 1 to 3. Each reads 0 until set, so HasErrcode is how to tell a
        /// sent 0 from a missing errcode.
        /// </summary>
        private System.Int64 _errcode;
        private System.Int64 _timestamp;
        private System.Int64 _war_time;
         
        public response() : base(max_field_count) {
        }

        /// <summary>
        /// Takes raw bytes, hands them to the base constructor, and then decode fills whichever
        /// fields are present.
        /// </summary>
        public response(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public System.Int64 errcode {
            get {
                return _errcode;
            }
            set {
                // Flagging happens before the value is stored. Both run on every set, so a repeat
                // assignment just overwrites the value.
                has_field.set_field(0, true);
                _errcode = value;
            }
        }

        public bool HasErrcode {
            get {
                return has_field.has_field(0);
            }
        }

        public System.Int64 timestamp {
            get {
                return _timestamp;
            }
            set {
                has_field.set_field(1, true);
                _timestamp = value;
            }
        }

        public bool HasTimestamp {
            get {
                return has_field.has_field(1);
            }
        }

        public System.Int64 war_time {
            get {
                return _war_time;
            }
            set {
                has_field.set_field(2, true);
                _war_time = value;
            }
        }

        public bool HasWar_time {
            get {
                return has_field.has_field(2);
            }
        }


        #endregion
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {
                // Any subset of fields may arrive. A message with only tag 2 sets timestamp alone,
                // and unlisted tags are skipped.
                switch (tag) {
                    case 1/*errcode*/:
                        errcode = deserialize.read_integer();
                        break;
                    case 2/*timestamp*/:
                        timestamp = deserialize.read_integer();
                        break;
                    case 3/*war_time*/:
                        war_time = deserialize.read_integer();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                }
            }
        }
        public override int encode(Sproto.SprotoStream stream) {
            serialize.open(stream);
            // Slot n guards tag n+1: errcode uses slot 0 for tag 1, and war_time uses slot 2 for
            // tag 3.
            if (has_field.has_field(0)) {
                serialize.write_integer(errcode, 1/*errcode*/);
            }
            if (has_field.has_field(1)) {
                serialize.write_integer(timestamp, 2/*timestamp*/);
            }
            if (has_field.has_field(2)) {
                serialize.write_integer(war_time, 3/*war_time*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            // Only flagged fields print. With all three flagged as 0, 100 and 200, the result is
            // '{errcode:0;timestamp:100;war_time:200;}'.
            if (has_field.has_field(0)) {
                ret += "errcode:" + errcode.ToString() + ";";
            }
            if (has_field.has_field(1)) {
                ret += "timestamp:" + timestamp.ToString() + ";";
            }
            if (has_field.has_field(2)) {
                ret += "war_time:" + war_time.ToString() + ";";
            }
            ret += "}";
            return ret;
        }
        /// <summary>
        /// Same count as the request, since both end at tag 3.
        /// </summary>
        private static int max_field_count = 4;

    }
}

} // end namespace SprotoType
