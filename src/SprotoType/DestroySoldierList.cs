/*
 * Carries one list of common.Soldier objects as a Sproto request message, keyed by field index 0
 * on the presence side and tag 1 on the wire. Assigning the list sets the presence bit. encode
 * emits the list only when that bit is set, and decode, run by the buffer constructor, assigns
 * through the same setter. Unrecognised tags in the input are consumed and ignored.
 */
namespace SprotoType
{
    using System.Collections.Generic;
    using Sproto;
    using static common;
    //00000000
    public class DestroySoldierList
    {
        //00000001
        public class request : SprotoTypeBase
        {
            /// <summary>
            /// One more than the single field this class declares; handed to the base in both
            /// constructors.
            /// </summary>
            private static int max_field_count = 2;
            
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer)
            {
                decode();
            }
            List<common.Soldier> _soldiers;
            // read tags:1,
            //0 : List<common.Soldier> soldiers = 1;
            public List<common.Soldier> soldiers
            {
                get
                {
                    return _soldiers;
                }
                set
                {
                    // Any assignment counts, even null or an empty list, so presence records that
                    // the field was set, not what it holds.
                    this.has_field.set_field(0, true);
                    _soldiers = value;
                }
            }
            //0
            public bool HasSoldiers
            {
                get
                {
                    return this.has_field.has_field(0);
                }
            }
            protected override void decode()
            {
                int tag = -1;
                // Runs until read_tag returns -1. A second tag 1 in the same buffer overwrites the
                // first list.
                while(-1 != (tag = this.deserialize.read_tag()))
                {
                    switch (tag)
                    {
                    case 1:	//List<common.Soldier> soldiers
                        this.soldiers = this.deserialize.read_obj_list<common.Soldier>();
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
                    // The list goes out as one tagged value under tag 1. If the field was never
                    // assigned, nothing is written for it.
                    this.serialize.write_obj<common.Soldier>(this.soldiers, 1);
                }
                return this.serialize.close();
            }
            public override string ToString()
            {
                string ret = "{";
                if (has_field.has_field(0))
                {
                    // Each soldier's own text is followed by ";" with no label, so two soldiers x
                    // and y give "{x;y;}".
                    foreach(common.Soldier item in soldiers)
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
