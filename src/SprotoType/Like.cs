/*
 * Holds the Like request, which bundles an optional list of common.GiftReward entries (tag 1) and
 * an optional common.Checksum object (tag 2). Assigning either property sets its presence flag in
 * the inherited has_field. encode writes only flagged fields, in ascending tag order. The
 * byte-array constructor runs decode, which refills the fields through the same setters.
 */
using System.Collections.Generic;
using Sproto;
 
// in request {
//   1 : *GiftReward gifts
//   2 : Checksum checksum
// }




namespace SprotoType {
public class Like {
    
    public Like() {
    }

    // (request)
    public class request : Sproto.SprotoTypeBase {
        #region add_field_api
        List<common.GiftReward> _gifts;
        common.Checksum _checksum;
         
        public request() : base(max_field_count) {
        }

        public request(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public List<common.GiftReward> gifts {
            get {
                return _gifts;
            }
            set {
                // The list is stored by reference, not copied, so later changes to the caller's
                // list show up in encode and ToString.
                has_field.set_field(0, true);
                _gifts = value;
            }
        }

        public bool HasGifts {
            get {
                return has_field.has_field(0);
            }
        }

        public common.Checksum checksum {
            get {
                return _checksum;
            }
            set {
                has_field.set_field(1, true);
                _checksum = value;
            }
        }

        public bool HasChecksum {
            get {
                return has_field.has_field(1);
            }
        }

        #endregion
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {
                switch (tag) {
                        // Tags arrive as schema numbers, one above the has_field slot they set:
                        // tag 1 goes through the gifts setter into slot 0, and tag 2 through the
                        // checksum setter into slot 1.
                        case 1/*gifts*/: {
                            gifts = deserialize.read_obj_list<common.GiftReward>();
                            break;
                        }
                        case 2/*checksum*/: {
                            checksum = deserialize.read_obj<common.Checksum>();
                            break;
                        }
                    default:
                        deserialize.read_unknow_data();
                        break;
                }
            }
        }

        public override int encode(Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field(0)) {
                serialize.write_obj<common.GiftReward>(gifts, 1/*gifts*/);
            }
            if (has_field.has_field(1)) {
                serialize.write_obj(checksum, 2/*checksum*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            if (has_field.has_field(0)) {
                // List items are joined with ';' and get no field label, so the gifts output has
                // no 'gifts:' prefix, unlike checksum.
                foreach(common.GiftReward item in gifts) {
                    ret += "" + item.ToString() + ";";
                }
            }
            if (has_field.has_field(1)) {
                ret += "checksum:" + checksum.ToString() + ";";
            }
            ret += "}";
            return ret;
        }
        /// <summary>
        /// Highest tag 2 plus one.
        /// </summary>
        private static int max_field_count = 3;

    }
}

} // end namespace SprotoType
