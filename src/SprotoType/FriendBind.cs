/*
 * Two nested classes: the request carries two strings and an integer (id, frd_type, user_id), and
 * the response carries a single integer, result. Each class keeps its own static max_field_count,
 * one above its field count, and a presence bitmap that its setters fill. encode emits only
 * present fields in tag order, decode reads tags until -1 and skips unknown ones, and ToString
 * prints name:value pairs for present fields only.
 */
using Sproto;

namespace SprotoType
{
    public class FriendBind
    {
        public class request : SprotoTypeBase
        {

            /// <summary>
            /// Declared inside request, so it does not clash with response's own max_field_count of
            /// 2.
            /// </summary>
            static int max_field_count = 4;

            public  request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private string _id;
            private long _frd_type;
            private string _user_id;

            public  string id {
                get { return _id; }
                set {
                    has_field.set_field(0, true);
                    // A null string assigned here still counts as present.
                    _id = value;
                }
            }
            public bool HasId { get  {return has_field.has_field(0); }}
            public long frd_type {
                get { return _frd_type; }
                set {
                    has_field.set_field(1, true);
                    _frd_type = value;
                }
            }
            public bool HasFrd_type { get  {return has_field.has_field(1); }}
            public  string user_id {
                get { return _user_id; }
                set {
                    has_field.set_field(2, true);
                    _user_id = value;
                }
            }
            public bool HasUser_id { get  {return has_field.has_field(2); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*id*/:
                        // Tag numbers are index plus one: tag 1 sets bit 0 and tag 3 sets bit 2.
                        id = deserialize.read_string();
                        break;
                    case 2 /*frd_type*/:
                        frd_type = deserialize.read_integer();
                        break;
                    case 3 /*user_id*/:
                        user_id = deserialize.read_string();
                        break;
                    default:
                        // Unrecognised tags are skipped rather than rejected, so a sender with
                        // more fields does not break decoding.
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            public override int encode(SprotoStream stream) {
                this.serialize.open(stream);
                if (has_field.has_field(0)) {
                    // Strings and integers use different writers; the tag argument must match the
                    // case labels in decode, or the value is read back into the wrong field.
                    this.serialize.write_string(id, 1 /*id*/);
                }
                if (has_field.has_field(1)) {
                    this.serialize.write_integer(frd_type, 2 /*frd_type*/);
                }
                if (has_field.has_field(2)) {
                    this.serialize.write_string(user_id, 3 /*user_id*/);
                }
                // Fields never assigned are left out entirely, not written as defaults.
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    // Example: id "a" and frd_type 2 set, with user_id not set, gives
                    // {id:a;frd_type:2;}.
                    debugString = debugString + "id:" + this.id + ";";
                }
                if (has_field.has_field(1)) {
                    debugString = debugString + "frd_type:" + this.frd_type + ";";
                }
                if (has_field.has_field(2)) {
                    debugString = debugString + "user_id:" + this.user_id + ";";
                }
                debugString = debugString + "}";
                return debugString;
            }
        }


        public class response : SprotoTypeBase
        {
            static int max_field_count = 2;
            public  response() : base(max_field_count) {}
            /// <summary>
            /// Decodes immediately, so the response is usable as soon as construction returns.
            /// </summary>
            public response(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private long _result;

            public  long result {
                get { return _result; }
                set {
                    has_field.set_field(0, true);
                    _result = value;
                }
            }
            public bool HasResult { get  {return has_field.has_field(0); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*result*/:
                        // Presence comes from the setter, so a reply without tag 1 leaves
                        // HasResult false and result at 0.
                        result = deserialize.read_integer();
                        break;
                    default:
                        deserialize.read_unknow_data();
                        break;
                    }
                }
            }

            public override int encode(SprotoStream stream) {
                this.serialize.open(stream);
                if (has_field.has_field(0)) {
                    this.serialize.write_integer(result, 1 /*result*/);
                }
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    debugString = debugString + "result:" + this.result + ";";
                }
                // With nothing set, the output is just {}.
                debugString = debugString + "}";
                return debugString;
            }
        }

    }
}
