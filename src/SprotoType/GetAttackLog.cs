/*
 * The request sends two integers, lid and count, and the response returns a list of fight.WarLog
 * objects. Both classes follow the same presence rule: a setter flags a zero-based bit, encode
 * writes only flagged fields under tag bit+1, and decode reads tags until -1, passing known ones
 * to the setters and discarding the rest. ToString prints present fields, and the list is printed
 * element by element without its field name.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
    public class GetAttackLog
    {
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Scoped to request; response declares its own value of 2.
            /// </summary>
            static int max_field_count = 3;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private long _lid;
            private long _count;

            public long lid {
                get { return _lid; }
                set {
                    has_field.set_field(0, true);
                    _lid = value;
                }
            }
            public bool HasLid { get  {return has_field.has_field(0); }}
            public long count {
                get { return _count; }
                set {
                    has_field.set_field(1, true);
                    _count = value;
                }
            }
            public bool HasCount { get  {return has_field.has_field(1); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*lid*/:
                        lid = deserialize.read_integer();
                        break;
                    case 2 /*count*/:
                        // When a tag appears twice the last value wins, since the setter simply
                        // overwrites.
                        count = deserialize.read_integer();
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
                    this.serialize.write_integer(lid, 1 /*lid*/);
                }
                if (has_field.has_field(1)) {
                    this.serialize.write_integer(count, 2 /*count*/);
                }
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    debugString = debugString + "lid:" + this.lid + ";";
                }
                if (has_field.has_field(1)) {
                    debugString = debugString + "count:" + this.count + ";";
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
            /// Constructing from bytes decodes right away; the parameterless form sets no fields.
            /// </summary>
            public response(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private List<fight.WarLog> _logs;

            public  List<fight.WarLog> logs {
                get { return _logs; }
                set {
                    has_field.set_field(0, true);
                    _logs = value;
                }
            }
            /// <summary>
            /// Tells an absent list apart from an empty one, since assigning an empty list still
            /// sets the bit.
            /// </summary>
            public bool HasLogs { get  {return has_field.has_field(0); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*logs*/:
                        // read_obj_list decodes each list entry as a fight.WarLog.
                        logs = deserialize.read_obj_list<fight.WarLog>();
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
                    // Passes the list itself to write_obj under tag 1.
                    this.serialize.write_obj(logs, 1 /*logs*/);
                }
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    // logs must be non-null once HasLogs is true, since foreach over null throws
                    // NullReferenceException.
                    foreach(var i in logs)
                    {
                        // Each entry uses WarLog's own ToString; two entries give {A;B;}, where A
                        // and B are those strings, and an empty list gives {}.
                        debugString = debugString + i.ToString() + ";";
                    }
                }
                debugString = debugString + "}";
                return debugString;
            }
        }
    }
}
