/*
 * Defines the LordwarBattleEnd request, a one-way message with five optional 64-bit integers on
 * tags 1 to 5: lordwar_id, order_id, index_id, win and op_id. No response type is declared. The
 * nested request inherits Sproto.SprotoTypeBase, and its setters mark has_field slots 0 to 4.
 * encode writes flagged fields with write_integer in ascending tag order. decode, called by the
 * byte-array constructor, reads each known tag with read_integer and skips the others.
 */
using System;
using Sproto;
 
// in request {
//   1 : integer lordwar_id
//   2 : integer order_id
//   3 : integer index_id
//   4 : integer win
//   5 : integer op_id
// }




namespace SprotoType {
/// <summary>
/// Only the request type is nested here, and the outer constructor does nothing.
/// </summary>
public class LordwarBattleEnd {
    
    public LordwarBattleEnd() {
    }

    // (request, nil, nil)
    public class request : Sproto.SprotoTypeBase {
        #region add_field_api
        /// <summary>
        /// All five fields are plain Int64 values that read 0 when absent; the Has properties are
        /// the only way to tell absence from a sent 0.
        /// </summary>
        private System.Int64 _lordwar_id;
        private System.Int64 _order_id;
        private System.Int64 _index_id;
        private System.Int64 _win;
        private System.Int64 _op_id;
         
        public request() : base(max_field_count) {
        }

        /// <summary>
        /// decode runs right after the base constructor stores the buffer, so a new instance is
        /// fully populated when construction returns.
        /// </summary>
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

        public System.Int64 order_id {
            get {
                return _order_id;
            }
            set {
                has_field.set_field(1, true);
                _order_id = value;
            }
        }

        public bool HasOrder_id {
            get {
                return has_field.has_field(1);
            }
        }

        public System.Int64 index_id {
            get {
                return _index_id;
            }
            set {
                has_field.set_field(2, true);
                _index_id = value;
            }
        }

        public bool HasIndex_id {
            get {
                return has_field.has_field(2);
            }
        }

        public System.Int64 win {
            get {
                return _win;
            }
            set {
                // win is a full Int64, not a bool, so any value, including 0, is stored and
                // flagged as given.
                has_field.set_field(3, true);
                _win = value;
            }
        }

        public bool HasWin {
            get {
                return has_field.has_field(3);
            }
        }

        public System.Int64 op_id {
            get {
                return _op_id;
            }
            set {
                // op_id uses slot 4, the last one, and maps to tag 5.
                has_field.set_field(4, true);
                _op_id = value;
            }
        }

        public bool HasOp_id {
            get {
                return has_field.has_field(4);
            }
        }


        #endregion
        protected override void decode() {
            int tag = -1;
            // The loop ends when read_tag returns -1. Each known tag calls the setter, so decoded
            // fields are flagged just like assigned ones.
            while (-1 != (tag = deserialize.read_tag())) {
                switch (tag) {
                    case 1/*lordwar_id*/:
                        lordwar_id = deserialize.read_integer();
                        break;
                    case 2/*order_id*/:
                        order_id = deserialize.read_integer();
                        break;
                    case 3/*index_id*/:
                        index_id = deserialize.read_integer();
                        break;
                    case 4/*win*/:
                        win = deserialize.read_integer();
                        break;
                    case 5/*op_id*/:
                        op_id = deserialize.read_integer();
                        break;
                    // Tags outside 1 to 5 are skipped with read_unknow_data.
                    default:
                        deserialize.read_unknow_data();
                        break;
                }
            }
        }
        /// <summary>
        /// Serializes flagged fields only. With lordwar_id 3 and win 1 set, tags 1 and 4 are
        /// written, and tags 2, 3 and 5 are left out.
        /// </summary>
        public override int encode(Sproto.SprotoStream stream) {
            serialize.open(stream);
            if (has_field.has_field(0)) {
                serialize.write_integer(lordwar_id, 1/*lordwar_id*/);
            }
            if (has_field.has_field(1)) {
                serialize.write_integer(order_id, 2/*order_id*/);
            }
            if (has_field.has_field(2)) {
                serialize.write_integer(index_id, 3/*index_id*/);
            }
            if (has_field.has_field(3)) {
                serialize.write_integer(win, 4/*win*/);
            }
            if (has_field.has_field(4)) {
                serialize.write_integer(op_id, 5/*op_id*/);
            }


            return serialize.close();
        }

        public override string ToString() {
            string ret = "{";
            // Field order in the text follows tag order, so the example above prints
            // '{lordwar_id:3;win:1;}'.
            if (has_field.has_field(0)) {
                ret += "lordwar_id:" + lordwar_id.ToString() + ";";
            }
            if (has_field.has_field(1)) {
                ret += "order_id:" + order_id.ToString() + ";";
            }
            if (has_field.has_field(2)) {
                ret += "index_id:" + index_id.ToString() + ";";
            }
            if (has_field.has_field(3)) {
                ret += "win:" + win.ToString() + ";";
            }
            if (has_field.has_field(4)) {
                ret += "op_id:" + op_id.ToString() + ";";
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
