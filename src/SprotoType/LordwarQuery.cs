/*
 * Defines the LordwarQuery exchange. The request sends an optional lordwar_id (tag 1). The
 * response returns optional errcode, can_battle and remain_times integers (tags 1 to 3), a list of
 * guildwar.LordwarGuild objects (tag 4) and a can_battle_cd integer (tag 5). Both nested types
 * inherit Sproto.SprotoTypeBase: setters flag has_field slots, encode writes only flagged fields
 * in tag order, and byte-array constructors decode at once. The list field sits between integer
 * fields, so its slot 3 and tag 4 must stay matched across the setter, decode and encode.
 */
using System;
using System.Collections.Generic;
using Sproto;
 
// in response {
//   1 : integer errcode
//   2 : integer can_battle
//   3 : integer remain_times
//   4 : *LordwarGuild guilds
//   5 : integer can_battle_cd
// }

// in request {
//   1 : integer lordwar_id
// }




namespace SprotoType {

/// <summary>
/// The outer class holds no state and only groups the request and response.
/// </summary>
public class LordwarQuery {
    
    public LordwarQuery() {
    }

    // (request, response, nil)
    public class request : Sproto.SprotoTypeBase {
        #region add_field_api
        private System.Int64 _lordwar_id;
         
        public request() : base(max_field_count) {
        }

        public request(byte[] buffer) : base(max_field_count, buffer) {
            decode();
        }

        public System.Int64 lordwar_id {
            get {
                return _lordwar_id;
            }
            set {
                has_field.set_field(0, true);
                _lordwar_id = value;
            }
        }

        public bool HasLordwar_id {
            get {
                return has_field.has_field(0);
            }
        }


        #endregion
        /// <summary>
        /// Reads tag 1 into lordwar_id and skips every other tag.
        /// </summary>
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {
                switch (tag) {
                    case 1/*lordwar_id*/:
                        lordwar_id = deserialize.read_integer();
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
                serialize.write_integer(lordwar_id, 1/*lordwar_id*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            if (has_field.has_field(0)) {
                ret += "lordwar_id:" + lordwar_id.ToString() + ";";
            }
            ret += "}";
            return ret;
        }
        /// <summary>
        /// Highest tag 1 plus one.
        /// </summary>
        private static int max_field_count = 2;

    }
    // (response)
    public class response : Sproto.SprotoTypeBase {
        #region add_field_api
        /// <summary>
        /// Backing fields for tags 1 to 5, in slot order 0 to 4. The integer ones read 0 and the
        /// list reads null until set.
        /// </summary>
        private System.Int64 _errcode;
        private System.Int64 _can_battle;
        private System.Int64 _remain_times;
        /// <summary>
        /// The only list field, stored by reference, so changes to the assigned list reach encode
        /// and ToString.
        /// </summary>
        List<guildwar.LordwarGuild> _guilds;
        private System.Int64 _can_battle_cd;
         
        public response() : base(max_field_count) {
        }

        public response(byte[] buffer) : base(max_field_count, buffer) {
            // decode runs after the base constructor has the buffer, so all present fields are set
            // when construction returns.
            decode();
        }

        public System.Int64 errcode {
            get {
                return _errcode;
            }
            set {
                has_field.set_field(0, true);
                _errcode = value;
            }
        }

        public bool HasErrcode {
            get {
                return has_field.has_field(0);
            }
        }

        public System.Int64 can_battle {
            get {
                return _can_battle;
            }
            set {
                // can_battle is an Int64, not a bool, so whatever value arrives is stored and
                // flagged.
                has_field.set_field(1, true);
                _can_battle = value;
            }
        }

        public bool HasCan_battle {
            get {
                return has_field.has_field(1);
            }
        }

        public System.Int64 remain_times {
            get {
                return _remain_times;
            }
            set {
                has_field.set_field(2, true);
                _remain_times = value;
            }
        }

        public bool HasRemain_times {
            get {
                return has_field.has_field(2);
            }
        }

        public List<guildwar.LordwarGuild> guilds {
            get {
                return _guilds;
            }
            set {
                // Flags slot 3 even when an empty list is assigned.
                has_field.set_field(3, true);
                _guilds = value;
            }
        }

        public bool HasGuilds {
            get {
                return has_field.has_field(3);
            }
        }

        public System.Int64 can_battle_cd {
            get {
                return _can_battle_cd;
            }
            set {
                // The last slot, 4, maps to tag 5.
                has_field.set_field(4, true);
                _can_battle_cd = value;
            }
        }

        public bool HasCan_battle_cd {
            get {
                return has_field.has_field(4);
            }
        }


        #endregion
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {
                // Integer tags 1, 2, 3 and 5 use read_integer, and tag 4 uses read_obj_list for
                // the guild list. With only tags 1 and 4 present, errcode and guilds are set,
                // while the other three stay 0 with their Has flags false.
                switch (tag) {
                    case 1/*errcode*/:
                        errcode = deserialize.read_integer();
                        break;
                    case 2/*can_battle*/:
                        can_battle = deserialize.read_integer();
                        break;
                    case 3/*remain_times*/:
                        remain_times = deserialize.read_integer();
                        break;
                        case 4/*guilds*/: {
                            guilds = deserialize.read_obj_list<guildwar.LordwarGuild>();
                            break;
                        }
                    case 5/*can_battle_cd*/:
                        can_battle_cd = deserialize.read_integer();
                        break;
                    // Unknown tags, such as 6, are skipped so later known tags still decode.
                    default:
                        deserialize.read_unknow_data();
                        break;
                }
            }
        }
        public override int encode(Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field(0)) {
                serialize.write_integer(errcode, 1/*errcode*/);
            }
            if (has_field.has_field(1)) {
                serialize.write_integer(can_battle, 2/*can_battle*/);
            }
            if (has_field.has_field(2)) {
                serialize.write_integer(remain_times, 3/*remain_times*/);
            }
            // Slot 3 writes tag 4 as a list through write_obj. With guilds and can_battle_cd set,
            // the output holds tags 4 and 5 only.
            if (has_field.has_field(3)) {
                serialize.write_obj<guildwar.LordwarGuild>(guilds, 4/*guilds*/);
            }
            if (has_field.has_field(4)) {
                serialize.write_integer(can_battle_cd, 5/*can_battle_cd*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            if (has_field.has_field(0)) {
                ret += "errcode:" + errcode.ToString() + ";";
            }
            if (has_field.has_field(1)) {
                ret += "can_battle:" + can_battle.ToString() + ";";
            }
            if (has_field.has_field(2)) {
                ret += "remain_times:" + remain_times.ToString() + ";";
            }
            if (has_field.has_field(3)) {
                // Guild entries print with no 'guilds:' label, so a list of two guilds reads like
                // '{errcode:0;g1;g2;}', where g1 and g2 are each guild's own ToString.
                foreach(guildwar.LordwarGuild item in guilds) {
                    ret += "" + item.ToString() + ";";
                }
            }
            if (has_field.has_field(4)) {
                // can_battle_cd prints after the list because the order follows the tags.
                ret += "can_battle_cd:" + can_battle_cd.ToString() + ";";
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
