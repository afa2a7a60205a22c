/*
 * Defines both bodies of the QueryGuildChallengeScore exchange: the request carries an integer uid
 * at tag 1, and the response carries a single guild.ChallengeRank object at tag 1. Presence is
 * recorded per field in has_field bit 0. encode writes a field only after it was assigned or
 * decoded, and ToString lists only those fields.
 */
using Sproto;
			
namespace SprotoType
{
    public class QueryGuildChallengeScore
    {
        public QueryGuildChallengeScore() {}
        public class request : Sproto.SprotoTypeBase {
            private static int max_field_count= 2;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private long _uid;
            /// <summary>
            /// uid is a long; assigning 0 still sets bit 0, so a zero uid is sent rather than
            /// omitted.
            /// </summary>
            public long uid{
                set { 
                    has_field.set_field(0 , true);
                    _uid = value; 
                }
                get {
                    return _uid;
                }
            }
            public bool HasUid {
                get { return has_field.has_field (0); }
            }
			
            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            // The value read goes through the setter, which marks uid present.
                            uid = deserialize.read_integer();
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
                    serialize.write_integer (uid, 1);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    // Example: uid = 42 gives {uid:42;}; with nothing set the result is {}.
                    str += "uid:" + uid.ToString () + ";";
                }
                str += "}";
                return str;
            }
        }
        public class response : Sproto.SprotoTypeBase {
            private static int max_field_count= 2;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private guild.ChallengeRank _ranks;
            public guild.ChallengeRank ranks{
                set { 
                    has_field.set_field(0 , true);
                    _ranks = value; 
                }
                get {
                    return _ranks;
                }
            }
            public bool HasRanks {
                get { return has_field.has_field (0); }
            }
			
            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            // read_obj decodes one nested guild.ChallengeRank, unlike the list
                            // readers used by the other bodies. A repeated tag 1 replaces the
                            // earlier object.
                            ranks = deserialize.read_obj<guild.ChallengeRank>();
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
                    // The non-generic write_obj takes the single nested object. A rank assigned as
                    // null still has its bit set and is passed here as null.
                    serialize.write_obj (ranks, 1);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                if (has_field.has_field (0)) {
                    // The nested object prints through its own ToString after the ranks: label; a
                    // present null rank throws on this call.
                    str += "ranks:" + ranks.ToString () + ";";
                }
                str += "}";
                return str;
            }
        }
    }
}
