/*
 * Holds two string fields, recv_frd and my_id, which are encoded to and decoded from Sproto tags 1
 * and 2. The setters mark presence bits 0 and 1, which encode and ToString check, so unset fields
 * are omitted; decode skips any other tag.
 */
using Sproto;

namespace SprotoType
{
    public class FriendPresent
    {
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Uses the static field declared at the bottom of the class; static initializers run
            /// before any constructor, so its position does not matter.
            /// </summary>
            public request() : base(max_field_count) { }
            public request(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private string _recv_frd;
            private string _my_id;

            public string recv_frd {
                get { return _recv_frd; }
                set {
                    has_field.set_field(0, true);
                    _recv_frd = value;
                }
            }
            public bool HasRecv_frd { get  {return has_field.has_field(0); }}
            public  string my_id {
                get { return _my_id; }
                set {
                    has_field.set_field(1, true);
                    _my_id = value;
                }
            }
            public bool HasMy_id { get  {return has_field.has_field(1); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*recv_frd*/:
                        recv_frd = deserialize.read_string();
                        break;
                    case 2 /*my_id*/:
                        my_id = deserialize.read_string();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        // Consumes the unknown field's data so the next read_tag starts at the
                        // following field.
                        break;
                    }
                }
            }

            public override int encode(SprotoStream stream) {
                this.serialize.open(stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_string(recv_frd, 1 /*recv_frd*/);
                }
                if (has_field.has_field(1)) {
                    this.serialize.write_string(my_id, 2 /*my_id*/);
                }
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    // String concatenation turns a null recv_frd into nothing, giving
                    // {recv_frd:;}.
                    debugString = debugString + "recv_frd:" + this.recv_frd + ";";
                }
                if (has_field.has_field(1)) {
                    debugString = debugString + "my_id:" + this.my_id + ";";
                }
                debugString = debugString + "}";
                return debugString;
            }

            /// <summary>
            /// Three, one above the two fields of this request.
            /// </summary>
            static int max_field_count = 3;
        }
    }
}
