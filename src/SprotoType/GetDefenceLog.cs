/*
 * Has the same structure as the attack-log exchange: a request with integer fields lid and count,
 * and a response carrying a list of fight.WarLog. Each class flags presence in its bitmap from its
 * setters. encode writes flagged fields under a tag equal to index plus one, and decode loops over
 * tags until -1, routing known tags to setters and skipping others. The response's ToString prints
 * only the list entries.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
    public class GetDefenceLog
    {
        /// <summary>
        /// Outer static used by request; response hides it with its own value of 2, so each class
        /// gets the count it was declared with.
        /// </summary>
        static int max_field_count = 3;
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// No decode on this path, so fields become present only through the setters.
            /// </summary>
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private long _lid;
            private long _count;

            public  long lid {
                get { return _lid; }
                set {
                    has_field.set_field(0, true);
                    _lid = value;
                }
            }
            public bool HasLid { get  {return has_field.has_field(0); }}
            public  long count {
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
                        // Integer fields decode through read_integer; tag 1 lands in bit 0 via the
                        // setter.
                        lid = deserialize.read_integer();
                        break;
                    case 2 /*count*/:
                        count = deserialize.read_integer();
                        break;
                    default:
                        // Any tag above 2 is read and dropped.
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
                    // Skipped when count was never assigned, so the receiver sees it as absent
                    // rather than 0.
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
            /// <summary>
            /// Shadows the outer value inside response only.
            /// </summary>
            static int max_field_count = 2;
            public response() : base(max_field_count) { }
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
            /// False until a list is assigned or decoded.
            /// </summary>
            public bool HasLogs { get  {return has_field.has_field(0); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*logs*/:
                        // A duplicated tag 1 replaces the earlier list wholesale.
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
                    this.serialize.write_obj(logs, 1 /*logs*/);
                }
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    // Throws if logs was set to null, because foreach dereferences it.
                    foreach(var i in logs)
                    {
                        // Entries are separated by ; with no field label, e.g. {X;Y;} for two
                        // entries.
                        debugString = debugString + i.ToString() + ";";
                    }
                }
                debugString = debugString + "}";
                return debugString;
            }
        }
    }
}
