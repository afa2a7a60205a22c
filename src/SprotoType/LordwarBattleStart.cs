/*
 * Describes the LordwarBattleStart exchange. The request sends an optional lordwar_id and
 * player_id (integer tags 1 and 2). The response returns an optional errcode integer (tag 1) and
 * an optional town.Town object (tag 2). Both nested classes derive from Sproto.SprotoTypeBase,
 * flag has_field slots from their setters, encode only flagged fields and decode straight away
 * when built from a byte array. In the response, the integer and object fields go through
 * different reader and writer calls chosen per tag.
 */
using System;
using Sproto;
 
// in response {
//   1 : integer errcode
//   2 : Town town
// }

// in request {
//   1 : integer lordwar_id
//   2 : integer player_id
// }




namespace SprotoType {
/// <summary>
/// Groups the two nested message types and holds no state.
/// </summary>
public class LordwarBattleStart {
    
    public LordwarBattleStart() {
    }

    // (request, response, nil)
    public class request : Sproto.SprotoTypeBase {
        #region add_field_api
        private System.Int64 _lordwar_id;
        /// <summary>
        /// Slot 1, tag 2; stays 0 with HasPlayer_id false unless set or decoded.
        /// </summary>
        private System.Int64 _player_id;
         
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

        public System.Int64 player_id {
            get {
                return _player_id;
            }
            set {
                has_field.set_field(1, true);
                _player_id = value;
            }
        }

        public bool HasPlayer_id {
            get {
                return has_field.has_field(1);
            }
        }


        #endregion
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {
                // Both request tags are integers, and any other tag is skipped.
                switch (tag) {
                    case 1/*lordwar_id*/:
                        lordwar_id = deserialize.read_integer();
                        break;
                    case 2/*player_id*/:
                        player_id = deserialize.read_integer();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                }
            }
        }
        /// <summary>
        /// Example: with only player_id set, tag 2 is written alone, with no tag 1 entry.
        /// </summary>
        public override int encode(Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field(0)) {
                serialize.write_integer(lordwar_id, 1/*lordwar_id*/);
            }
            if (has_field.has_field(1)) {
                serialize.write_integer(player_id, 2/*player_id*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            if (has_field.has_field(0)) {
                ret += "lordwar_id:" + lordwar_id.ToString() + ";";
            }
            if (has_field.has_field(1)) {
                ret += "player_id:" + player_id.ToString() + ";";
            }
            ret += "}";
            return ret;
        }
        /// <summary>
        /// Highest tag 2 plus one.
        /// </summary>
        private static int max_field_count = 3;

    }
    // (response)
    public class response : Sproto.SprotoTypeBase {
        #region add_field_api
        private System.Int64 _errcode;
        /// <summary>
        /// Reference to the nested town object, null until set or decoded from tag 2.
        /// </summary>
        private town.Town _town;
         
        public response() : base(max_field_count) {
        }

        /// <summary>
        /// Hands the bytes to the base constructor, then decode sets whichever of the two fields
        /// the buffer holds.
        /// </summary>
        public response(byte[] buffer) : base(max_field_count, buffer) {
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

        public town.Town town {
            get {
                return _town;
            }
            set {
                // Keeps the reference as given, so later changes to that Town object appear in
                // encode and ToString.
                has_field.set_field(1, true);
                _town = value;
            }
        }

        public bool HasTown {
            get {
                return has_field.has_field(1);
            }
        }


        #endregion
        protected override void decode() {
            int tag = -1;
            while (-1 != (tag = deserialize.read_tag())) {
                // Tag 1 is read as an integer and tag 2 as a Town object. A response carrying only
                // errcode leaves town null, with HasTown false.
                switch (tag) {
                    case 1/*errcode*/:
                        errcode = deserialize.read_integer();
                        break;
                        case 2/*town*/: {
                            town = deserialize.read_obj<town.Town>();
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
                serialize.write_integer(errcode, 1/*errcode*/);
            }
            if (has_field.has_field(1)) {
                // Object fields use write_obj with their tag, not write_integer.
                serialize.write_obj(town, 2/*town*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            if (has_field.has_field(0)) {
                ret += "errcode:" + errcode.ToString() + ";";
            }
            if (has_field.has_field(1)) {
                // The nested text comes from the Town object's own ToString and is placed after
                // 'town:'.
                ret += "town:" + town.ToString() + ";";
            }
            ret += "}";
            return ret;
        }
        /// <summary>
        /// Highest tag 2 plus one, as in the request.
        /// </summary>
        private static int max_field_count = 3;

    }
}

} // end namespace SprotoType
