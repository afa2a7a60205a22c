/*
 * Describes the LoadTown exchange: a request holding an optional uid (tag 1) and a response with
 * up to five optional fields on tags 1 to 5. Those fields are a town.Town object, an integer
 * timestamp, a town.Factors object, an integer op_id and a town.ContorlFlag object. Each nested
 * type inherits Sproto.SprotoTypeBase: setters set has_field flags, encode serializes the flagged
 * fields in tag order, and decode, run by the byte-array constructor, sends each tag to the
 * matching reader. Integer fields use read_integer and write_integer, while object fields use
 * read_obj and write_obj with the type that belongs to that tag.
 */
using System;
using Sproto;
 
// in response {
//   1 : Town town
//   2 : integer timestamp
//   3 : Factors factors
//   4 : integer op_id
//   5 : ContorlFlag control
// }

// in request {
//   1 : integer uid
// }




namespace SprotoType {
/// <summary>
/// The outer class only groups request and response, and its constructor does no work.
/// </summary>
public class LoadTown {
    
    public LoadTown() {
    }

    // (request, response, nil)
    public class request : Sproto.SprotoTypeBase {
        #region add_field_api
        /// <summary>
        /// Stays 0 until assigned; check HasUid to learn whether a uid was actually sent.
        /// </summary>
        private System.Int64 _uid;
         
        public request() : base(max_field_count) {
        }

        /// <summary>
        /// The base constructor receives the buffer first, so decode can read tags from it right
        /// away.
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
        /// The request tops out at tag 1, so the count is 2.
        /// </summary>
        private static int max_field_count = 2;

    }
    // (response)
    public class response : Sproto.SprotoTypeBase {
        #region add_field_api
        /// <summary>
        /// Backing fields for tags 1 to 5. has_field slot n covers tag n+1; for example, _op_id
        /// uses slot 3 for tag 4.
        /// </summary>
        private town.Town _town;
        private System.Int64 _timestamp;
        private town.Factors _factors;
        private System.Int64 _op_id;
        private town.ContorlFlag _control;
         
        public response() : base(max_field_count) {
        }

        public response(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public town.Town town {
            get {
                return _town;
            }
            set {
                // Assigning the object marks slot 0 and keeps a reference to it, so later changes
                // to that Town object reach encode.
                has_field.set_field(0, true);
                _town = value;
            }
        }

        public bool HasTown {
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

        public town.Factors factors {
            get {
                return _factors;
            }
            set {
                has_field.set_field(2, true);
                _factors = value;
            }
        }

        public bool HasFactors {
            get {
                return has_field.has_field(2);
            }
        }

        public System.Int64 op_id {
            get {
                return _op_id;
            }
            set {
                // op_id lives in slot 3 and is written under tag 4.
                has_field.set_field(3, true);
                _op_id = value;
            }
        }

        public bool HasOp_id {
            get {
                return has_field.has_field(3);
            }
        }

        public town.ContorlFlag control {
            get {
                return _control;
            }
            set {
                has_field.set_field(4, true);
                _control = value;
            }
        }

        public bool HasControl {
            get {
                return has_field.has_field(4);
            }
        }


        #endregion
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {
                // Tags 1, 3 and 5 hold nested objects, each read with read_obj as the type for
                // that tag; tags 2 and 4 are plain integers. A message carrying only tags 2 and 4
                // leaves town, factors and control null, with their Has flags false.
                switch (tag) {
                        case 1/*town*/: {
                            town = deserialize.read_obj<town.Town>();
                            break;
                        }
                    case 2/*timestamp*/:
                        timestamp = deserialize.read_integer();
                        break;
                        case 3/*factors*/: {
                            factors = deserialize.read_obj<town.Factors>();
                            break;
                        }
                    case 4/*op_id*/:
                        op_id = deserialize.read_integer();
                        break;
                        case 5/*control*/: {
                            control = deserialize.read_obj<town.ContorlFlag>();
                            break;
                        }
                    // Unknown tags, such as a sixth field, are skipped, so fields missing from the
                    // switch do not stop decoding.
                    default:
                        deserialize.read_unknow_data();
                        break;
                }
            }
        }
        public override int encode(Sproto.SprotoStream stream) {
            serialize.open(stream);
            // Each guard maps a slot to its tag: slot 0 writes tag 1 and slot 4 writes tag 5.
            // Unset fields add nothing to the output.
            if (has_field.has_field(0)) {
                serialize.write_obj(town, 1/*town*/);
            }
            if (has_field.has_field(1)) {
                serialize.write_integer(timestamp, 2/*timestamp*/);
            }
            if (has_field.has_field(2)) {
                serialize.write_obj(factors, 3/*factors*/);
            }
            if (has_field.has_field(3)) {
                serialize.write_integer(op_id, 4/*op_id*/);
            }
            if (has_field.has_field(4)) {
                serialize.write_obj(control, 5/*control*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            // Object fields print through their own ToString. A response with only timestamp set
            // to 5 gives '{timestamp:5;}'.
            if (has_field.has_field(0)) {
                ret += "town:" + town.ToString() + ";";
            }
            if (has_field.has_field(1)) {
                ret += "timestamp:" + timestamp.ToString() + ";";
            }
            if (has_field.has_field(2)) {
                ret += "factors:" + factors.ToString() + ";";
            }
            if (has_field.has_field(3)) {
                ret += "op_id:" + op_id.ToString() + ";";
            }
            if (has_field.has_field(4)) {
                ret += "control:" + control.ToString() + ";";
            }
            ret += "}";
            return ret;
        }
        /// <summary>
        /// Highest tag 5 plus one.
        /// </summary>
        private static int max_field_count = 6;

    }
}

} // end namespace SprotoType
