/*
 * Defines both bodies of the Rank exchange. The request sends two integers, rtype at tag 1 and
 * country at tag 2. The response returns a list of stat.RankPlayer at tag 1, a single
 * stat.RankPlayer own_rank at tag 2 and an integer rtype at tag 3. Each setter sets a presence bit
 * whose index is its tag minus one, and encode, decode and ToString read those bits, so any subset
 * of fields can be sent.
 */
using System.Collections.Generic;
using Sproto;
			
namespace SprotoType
{
    public class Rank
    {
        public Rank() {}
        public class request : Sproto.SprotoTypeBase {
            /// <summary>
            /// Two fields plus one; bits 0 and 1 are used.
            /// </summary>
            private static int max_field_count= 3;
            public request() : base(max_field_count) {}
            public request(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private long _rtype;
            public long rtype{
                set { 
                    has_field.set_field(0 , true);
                    _rtype = value; 
                }
                get {
                    return _rtype;
                }
            }
            public bool HasRtype {
                get { return has_field.has_field (0); }
            }
			
            private long _country;
            public long country{
                // country uses bit 1 and tag 2; setting it to 0 still marks it present.
                set { 
                    has_field.set_field(1 , true);
                    _country = value; 
                }
                get {
                    return _country;
                }
            }
            public bool HasCountry {
                get { return has_field.has_field (1); }
            }
			
            protected override void decode() {
                int tag = -1;
                // Tags may arrive in any order. A body with only tag 2 leaves rtype unset and
                // HasRtype false, and later duplicates overwrite earlier values.
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            rtype = deserialize.read_integer();
                            break;
                        case 2:
                            country = deserialize.read_integer();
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
                    serialize.write_integer (rtype, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_integer (country, 2);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                // Example: rtype = 1 and country = 3 give {rtype:1;country:3;}; with only country
                // set, the result is {country:3;}.
                string str = "{";
                if (has_field.has_field (0)) {
                    str += "rtype:" + rtype.ToString () + ";";
                }
                if (has_field.has_field (1)) {
                    str += "country:" + country.ToString () + ";";
                }
                str += "}";
                return str;
            }
        }
        public class response : Sproto.SprotoTypeBase {
            /// <summary>
            /// Three fields plus one, matching bits 0 to 2.
            /// </summary>
            private static int max_field_count= 4;
            public response() : base(max_field_count) {}
            public response(byte[] buffer) : base(max_field_count, buffer){
                decode();
            }
    
            private List<stat.RankPlayer> _ranks;
            public List<stat.RankPlayer> ranks{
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
			
            /// <summary>
            /// own_rank has the same type as the list entries but is stored separately, so it is
            /// sent on its own tag whether or not it also appears in ranks.
            /// </summary>
            private stat.RankPlayer _own_rank;
            public stat.RankPlayer own_rank{
                set { 
                    has_field.set_field(1 , true);
                    _own_rank = value; 
                }
                get {
                    return _own_rank;
                }
            }
            public bool HasOwn_rank {
                get { return has_field.has_field (1); }
            }
			
            private long _rtype;
            public long rtype{
                set { 
                    has_field.set_field(2 , true);
                    _rtype = value; 
                }
                get {
                    return _rtype;
                }
            }
            public bool HasRtype {
                get { return has_field.has_field (2); }
            }
			
            protected override void decode() {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag())) {
                    switch (tag) {
                        case 1:
                            // The list at tag 1 goes through read_obj_list and the single own_rank
                            // at tag 2 through read_obj. Each reader must match how encode wrote
                            // that tag.
                            ranks = deserialize.read_obj_list<stat.RankPlayer>();
                            break;
                        case 2:
                            own_rank = deserialize.read_obj<stat.RankPlayer>();
                            break;
                        case 3:
                            rtype = deserialize.read_integer();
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
                    // The list is written with the generic write_obj<T>, the lone own_rank below
                    // with the non-generic form, and rtype as an integer at tag 3.
                    serialize.write_obj<stat.RankPlayer> (ranks, 1);
                }
                if (has_field.has_field (1)) {
                    serialize.write_obj (own_rank, 2);
                }
                if (has_field.has_field (2)) {
                    serialize.write_integer (rtype, 3);
                }
                return serialize.close ();
            }
            public override string ToString ()
            {
                string str = "{";
                // Example: two ranked players, own_rank set and rtype = 2 print
                // {p1;p2;own_rank:o;rtype:2;}, where p1, p2 and o are the players' own ToString
                // output. The list entries carry no label.
                if (has_field.has_field (0)) {
                    foreach (stat.RankPlayer i in ranks) {
                        str += i.ToString () + ";";
                    }
                }
                if (has_field.has_field (1)) {
                    str += "own_rank:" + own_rank.ToString () + ";";
                }
                if (has_field.has_field (2)) {
                    str += "rtype:" + rtype.ToString () + ";";
                }
                str += "}";
                return str;
            }
        }
    }
}
