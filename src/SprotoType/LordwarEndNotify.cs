/*
 * Carries the LordwarEndNotify request, one optional guildwar.WarReward object on tag 1, with no
 * response type. Setting war_reward flags has_field slot 0, which encode and ToString check before
 * touching the object. The byte-array constructor decodes the object back through the same setter.
 */
using Sproto;
 
// in request {
//   1 : WarReward war_reward
// }




namespace SprotoType {
public class LordwarEndNotify {
    
    public LordwarEndNotify() {
    }

    // (request,nil,)
    public class request : Sproto.SprotoTypeBase {
        #region add_field_api
        /// <summary>
        /// Null until assigned or decoded; HasWar_reward reports whether tag 1 was present.
        /// </summary>
        private guildwar.WarReward _war_reward;
         
        public request() : base(max_field_count) {
        }

        public request(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public guildwar.WarReward war_reward {
            get {
                return _war_reward;
            }
            set {
                // Stores the reference as given, with no copy.
                has_field.set_field(0, true);
                _war_reward = value;
            }
        }

        public bool HasWar_reward {
            get {
                return has_field.has_field(0);
            }
        }


        #endregion
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {
                switch (tag) {
                        // The reward is read as a whole nested object, and other tags are skipped.
                        case 1/*war_reward*/: {
                            war_reward = deserialize.read_obj<guildwar.WarReward>();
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
                serialize.write_obj(war_reward, 1/*war_reward*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            if (has_field.has_field(0)) {
                // The nested text comes from WarReward's own ToString.
                ret += "war_reward:" + war_reward.ToString() + ";";
            }
            ret += "}";
            return ret;
        }
        /// <summary>
        /// Highest tag 1 plus one.
        /// </summary>
        private static int max_field_count = 2;

    }
}

} // end namespace SprotoType
