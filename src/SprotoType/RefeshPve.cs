/*
 * Defines the request body of the RefeshPve message, which carries four fields: a string pve at
 * tag 1, a nested fight.Loot at tag 2, a nested common.Checksum at tag 3 and an integer op_id at
 * tag 4. Each setter marks the bit at its tag minus one. encode, decode and ToString consult the
 * four bits in tag order, so the sender may include any subset of the fields.
 */
using Sproto;
			
namespace SprotoType
{
    public class RefeshPve
    {
        public RefeshPve() {}
        public class request : Sproto.SprotoTypeBase {
            /// <summary>
            /// Four fields plus one; bits 0 to 3 are used.
            /// </summary>
            private static int max_field_count= 5;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private string _pve;
            public string pve{
                set { 
                    has_field.set_field(0 , true);
                    _pve = value; 
                }
                get {
                    return _pve;
                }
            }
            public bool HasPve {
                get { return has_field.has_field (0); }
            }
			
            /// <summary>
            /// loot and checksum are single nested objects, read with read_obj and written with the
            /// non-generic write_obj.
            /// </summary>
            private fight.Loot _loot;
            public fight.Loot loot{
                set { 
                    has_field.set_field(1 , true);
                    _loot = value; 
                }
                get {
                    return _loot;
                }
            }
            public bool HasLoot {
                get { return has_field.has_field (1); }
            }
			
            private common.Checksum _checksum;
            public common.Checksum checksum{
                set { 
                    has_field.set_field(2 , true);
                    _checksum = value; 
                }
                get {
                    return _checksum;
                }
            }
            public bool HasChecksum {
                get { return has_field.has_field (2); }
            }
			
            private long _op_id;
            public long op_id{
                set { 
                    // op_id uses bit 3 and tag 4; a zero value still counts as present once
                    // assigned.
                    has_field.set_field(3 , true);
                    _op_id = value; 
                }
                get {
                    return _op_id;
                }
            }
            public bool HasOp_id {
                get { return has_field.has_field (3); }
            }
			
            protected override void decode() {
                int tag = -1;
                // Fields may arrive in any order and each case sets its own bit. A body holding
                // only tags 1 and 4 therefore leaves HasLoot and HasChecksum false.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            pve = deserialize.read_string();
                            break;
                        case 2:
                            loot = deserialize.read_obj<fight.Loot>();
                            break;
                        case 3:
                            checksum = deserialize.read_obj<common.Checksum>();
                            break;
                        case 4:
                            op_id = deserialize.read_integer();
                            break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }
            public override int encode (SprotoStream stream){
                serialize.open (stream);
    
                if (has_field.has_field (0)) {
                    serialize.write_string (pve, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_obj (loot, 2);
                }
                // checksum is written at tag 3 after loot at tag 2, but decode matches on the tag
                // numbers, not on this order.
                if (has_field.has_field (2)) {
                    serialize.write_obj (checksum, 3);
                }
                if (has_field.has_field (3)) {
                    serialize.write_integer (op_id, 4);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                // Example: pve = "p" and op_id = 7 with nothing else give {pve:p;op_id:7;}. Nested
                // loot and checksum print through their own ToString, and a present null one would
                // throw.
                if (has_field.has_field (0)) {
                    str += "pve:" + pve.ToString () + ";";
                }
                if (has_field.has_field (1)) {
                    str += "loot:" + loot.ToString () + ";";
                }
                if (has_field.has_field (2)) {
                    str += "checksum:" + checksum.ToString () + ";";
                }
                if (has_field.has_field (3)) {
                    str += "op_id:" + op_id.ToString () + ";";
                }
                str += "}";
                return str;
            }
        }
    }
}
