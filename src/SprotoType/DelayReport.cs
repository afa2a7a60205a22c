/*
 * Carries one list of debug.DelayInfo objects as a Sproto request message. Assigning the list
 * through its setter sets presence bit 0, and encode writes the list under tag 1 only when that
 * bit is set. The buffer constructor runs decode, so the same bit ends up showing whether tag 1
 * was in the incoming bytes. Tags this class does not know are skipped, not rejected.
 */
namespace SprotoType
{
    using System.Collections.Generic;
    using Sproto;
    using static debug;
    //00000000
    public class DelayReport
    {
        //00000001
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// Passed to the base class by both constructors; it is one more than the single field
            /// declared here.
            /// </summary>
            private static int max_field_count = 2;
            
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer)
            {
                // Decoding runs inside the constructor, so a request built from bytes is already
                // filled in when it is returned.
                decode();
            }
            List<debug.DelayInfo> _delays;
            // read tags:1,
            //0 : List<debug.DelayInfo> delays = 1;
            public List<debug.DelayInfo> delays
            {
                get
                {
                    return _delays;
                }
                set
                {
                    // Presence is set on every assignment, including null, so HasDelays says the
                    // field was assigned, not that the list has items.
                    this.has_field.set_field(0, true);
                    _delays = value;
                }
            }
            //0
            public bool HasDelays
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }
            protected override void decode()
            {
                int tag = -1;
                // Reads tags until read_tag gives -1. If tag 1 appears twice, the second list
                // replaces the first, because each read goes through the setter.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1:	//List<debug.DelayInfo> delays
                        this.delays = this.deserialize.read_obj_list<debug.DelayInfo>();
                        break;
                    default:
                        this.deserialize.read_unknow_data();
                        break;
                    }
                }
            }
            public override int encode(SprotoStream stream)
            {
                this.serialize.open(stream);
                if (this.has_field.has_field(0)){	//read tags:1
                    this.serialize.write_obj<debug.DelayInfo>(this.delays, 1);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    // Items are joined with a trailing ";" and no field name, so items a and b
                    // print as "{a;b;}" and an unset field prints as "{}".
                    foreach(debug.DelayInfo item in delays)
                    {
                        ret += item.ToString() + ";";
                    }
                }
                ret += "}";
                return ret;
            }
        }
    }
}
