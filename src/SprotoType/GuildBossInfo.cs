/*
 * Carries an integer boss_id and a list of guild.GuildMemberBossInfo objects under Sproto tags 1
 * and 2. The setters flag presence bits 0 and 1. encode writes only flagged fields, decode reads
 * tags until -1 and skips unknown ones, and ToString prints boss_id by name but shows the list
 * only through its elements' own ToString.
 */
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
    public class GuildBossInfo
    {
        public class response : SprotoTypeBase
        {
            /// <summary>
            /// One above the two fields.
            /// </summary>
            static int max_field_count = 3;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            private long _boss_id;
            private List<guild.GuildMemberBossInfo> _infos;

            public  long boss_id {
                get { return _boss_id; }
                set {
                    has_field.set_field(0, true);
                    _boss_id = value;
                }
            }
            public bool HasBoss_id { get  {return has_field.has_field(0); }}
            public  List<guild.GuildMemberBossInfo> infos {
                get { return _infos; }
                set {
                    has_field.set_field(1, true);
                    // Assigning any list, empty or null, flags bit 1.
                    _infos = value;
                }
            }
            public bool HasInfos { get  {return has_field.has_field(1); }}

            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                    case 1 /*boss_id*/:
                        boss_id = deserialize.read_integer();
                        break;
                    case 2 /*infos*/:
                        // read_obj_list decodes each entry as guild.GuildMemberBossInfo; the new
                        // list replaces any earlier one.
                        infos = deserialize.read_obj_list<guild.GuildMemberBossInfo>();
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
                    this.serialize.write_integer(boss_id, 1 /*boss_id*/);
                }
                if (has_field.has_field(1)) {
                    // Hands the whole list to write_obj under tag 2.
                    this.serialize.write_obj(infos, 2 /*infos*/);
                }
                return serialize.close();
            }

            public override string ToString() {
                string debugString = "{";
                if (has_field.has_field(0)) {
                    debugString = debugString + "boss_id:" + this.boss_id + ";";
                }
                if (has_field.has_field(1)) {
                    // infos must be non-null once flagged, since foreach over null throws.
                    foreach(var i in infos)
                    {
                        // Example: boss_id 5 with two entries P and Q gives {boss_id:5;P;Q;}.
                        debugString = debugString + i.ToString() + ";";
                    }
                }
                debugString = debugString + "}";
                return debugString;
            }
        }
    }
}
