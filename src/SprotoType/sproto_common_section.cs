/*
 * Defines message classes that convert between tagged binary records and plain objects, using the
 * has_field, serialize and deserialize members inherited from SprotoTypeBase. Each property setter
 * stores its value and marks a presence bit at that field's index. encode writes only the marked
 * fields, each under a wire tag, and ToString lists only the marked fields. Building an object
 * from a byte array runs decode right after the base constructor: it reads tags until read_tag
 * returns -1 and routes each tag through a switch to the matching setter, so decoded fields end up
 * marked too. The outer common and debug classes have no fields of their own and serve as
 * enclosing scopes for the nested types.
 */
#region
using Sproto;
#endregion
namespace SprotoType
{
    /// <summary>
    /// Has no fields. It encodes to an empty record, ignores every tag when decoding and prints as
    /// {}. Its members are the nested message classes below.
    /// </summary>
    public class common : SprotoTypeBase
    {
        /// <summary>
        /// Zero because common declares no fields. In every nested class below, the same static
        /// equals that class's highest wire tag plus one. For example, Checksum's tags run 1..11
        /// and its count is 12, and Soldier's tags are 1 and 3 with a count of 4.
        /// </summary>
        private static int max_field_count = 0;
        public common() : base(max_field_count) { }
        /// <summary>
        /// The base constructor runs first with the buffer and decode follows. Every tag found in
        /// the buffer is discarded, since there is no field to fill.
        /// </summary>
        public common(byte[] buffer) : base(max_field_count, buffer) { decode(); }
        protected override void decode()
        {
            int tag = -1;
            // The loop stops when read_tag gives -1. Every tag in between, whatever its number,
            // goes to read_unknow_data, so a record that carries fields still yields an empty
            // common.
            while (-1 != (tag = deserialize.read_tag()))
            {
                deserialize.read_unknow_data();
            }
            return;
        }
        public override int encode(SprotoStream stream)
        {
            // Calling open and then close with nothing in between yields a record with no fields.
            // The int from close is returned unchanged.
            serialize.open(stream);
            return serialize.close();
        }
        public override string ToString()
        {
            // Always produces "{}", because there is nothing to list between the braces.
            string retStr = "{";
            retStr += "}";
            return retStr;
        }
        #region Nested Class
        /// <summary>
        /// Holds eleven long counters at presence indices 0..10, carried on wire tags 1..11, so
        /// each tag is its index plus one. A counter that was never assigned is left out of encode
        /// and ToString. That differs from a counter assigned 0, which is written and printed.
        /// </summary>
        public class Checksum : SprotoTypeBase
        {
            /// <summary>
            /// Twelve is one more than the last wire tag, 11. The presence indices used here only
            /// reach 10.
            /// </summary>
            private static int max_field_count = 12;
            public Checksum() : base(max_field_count) { }
            /// <summary>
            /// Fields found in the buffer are assigned through their properties, so each HasX
            /// reports true exactly for the tags that appeared in the bytes.
            /// </summary>
            public Checksum(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            #region Field  crystal
            private long _crystal;
            public long crystal
            {
                get { return _crystal; }
                // Marks index 0 before storing the value. Any assignment, including 0, makes the
                // field present, and nothing in this class clears the mark again.
                set { has_field.set_field(0, true); _crystal = value; }
            }
            /// <summary>
            /// False on a new object even though crystal reads 0. This lets a caller tell an unset
            /// counter from one explicitly set to zero.
            /// </summary>
            public bool HasCrystal
            {
                get { return has_field.has_field(0); }
            }
            #endregion
            #region Field  gold
            private long _gold;
            public long gold
            {
                get { return _gold; }
                // Index 1 here pairs with wire tag 2 in decode and encode. The same index-plus-one
                // pairing holds for every Checksum field.
                set { has_field.set_field(1, true); _gold = value; }
            }
            public bool HasGold
            {
                get { return has_field.has_field(1); }
            }
            #endregion
            #region Field  meat
            private long _meat;
            public long meat
            {
                get { return _meat; }
                set { has_field.set_field(2, true); _meat = value; }
            }
            public bool HasMeat
            {
                get { return has_field.has_field(2); }
            }
            #endregion
            #region Field  blood1
            private long _blood1;
            public long blood1
            {
                get { return _blood1; }
                // When a field is added or moved, its index and its tag have to change together in
                // five places: the setter, the Has property, the decode case, the encode block and
                // the ToString block. Otherwise values land in the wrong slot or are never
                // written.
                set { has_field.set_field(3, true); _blood1 = value; }
            }
            public bool HasBlood1
            {
                get { return has_field.has_field(3); }
            }
            #endregion
            #region Field  blood2
            private long _blood2;
            public long blood2
            {
                get { return _blood2; }
                set { has_field.set_field(4, true); _blood2 = value; }
            }
            public bool HasBlood2
            {
                get { return has_field.has_field(4); }
            }
            #endregion
            #region Field  blood3
            private long _blood3;
            public long blood3
            {
                get { return _blood3; }
                set { has_field.set_field(5, true); _blood3 = value; }
            }
            public bool HasBlood3
            {
                get { return has_field.has_field(5); }
            }
            #endregion
            #region Field  blood4
            private long _blood4;
            public long blood4
            {
                get { return _blood4; }
                set { has_field.set_field(6, true); _blood4 = value; }
            }
            public bool HasBlood4
            {
                get { return has_field.has_field(6); }
            }
            #endregion
            #region Field  spirit
            private long _spirit;
            public long spirit
            {
                get { return _spirit; }
                set { has_field.set_field(7, true); _spirit = value; }
            }
            public bool HasSpirit
            {
                get { return has_field.has_field(7); }
            }
            #endregion
            #region Field  hero_piece
            private long _hero_piece;
            public long hero_piece
            {
                get { return _hero_piece; }
                // hero_piece uses index 8 and is sent as tag 9. decode's case 9 is the only path
                // that fills it from bytes.
                set { has_field.set_field(8, true); _hero_piece = value; }
            }
            public bool HasHero_piece
            {
                get { return has_field.has_field(8); }
            }
            #endregion
            #region Field  heart
            private long _heart;
            public long heart
            {
                get { return _heart; }
                set { has_field.set_field(9, true); _heart = value; }
            }
            public bool HasHeart
            {
                get { return has_field.has_field(9); }
            }
            #endregion
            #region Field  activity_point
            private long _activity_point;
            public long activity_point
            {
                get { return _activity_point; }
                // activity_point holds the last index, 10, and tag 11. A new field after it would
                // take index 11 and tag 12, and every class in this file keeps max_field_count one
                // above its highest tag.
                set { has_field.set_field(10, true); _activity_point = value; }
            }
            public bool HasActivity_point
            {
                get { return has_field.has_field(10); }
            }
            #endregion
            #region IProto3
            protected override void decode()
            {
                int tag = -1;
                // Reading ends when read_tag returns -1. If a tag occurs twice in the buffer, the
                // later value overwrites the earlier one, and the presence bit stays set.
                while (-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 1:
                            // Tag 1 is stored through the crystal setter rather than _crystal.
                            // Going through the setter is what marks presence bit 0, so encode and
                            // ToString later include the value.
                            this.crystal = deserialize.read_integer();
                            break;
                        case 2:
                            this.gold = deserialize.read_integer();
                            break;
                        case 3:
                            this.meat = deserialize.read_integer();
                            break;
                        case 4:
                            this.blood1 = deserialize.read_integer();
                            break;
                        case 5:
                            this.blood2 = deserialize.read_integer();
                            break;
                        case 6:
                            this.blood3 = deserialize.read_integer();
                            break;
                        case 7:
                            this.blood4 = deserialize.read_integer();
                            break;
                        case 8:
                            this.spirit = deserialize.read_integer();
                            break;
                        case 9:
                            this.hero_piece = deserialize.read_integer();
                            break;
                        case 10:
                            this.heart = deserialize.read_integer();
                            break;
                        case 11:
                            this.activity_point = deserialize.read_integer();
                            break;
                        // Tags outside 1..11 go to read_unknow_data instead of being stored. A
                        // record with extra tags therefore still decodes into the fields this
                        // class knows.
                        default:
                            deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            /// <summary>
            /// Fields are written in ascending tag order, and only when their presence bit is set.
            /// For example, an object with only gold = 5 and heart = 2 assigned emits tag 2
            /// carrying 5 and tag 10 carrying 2, and nothing else.
            /// </summary>
            public override int encode(SprotoStream stream)
            {
                serialize.open(stream);
                if (has_field.has_field(0))
                {
                    // The second argument is the wire tag: index 0 plus one. It must match
                    // decode's case 1 for the value to come back as crystal.
                    serialize.write_integer(this.crystal, 1);
                }
                if (has_field.has_field(1))
                {
                    serialize.write_integer(this.gold, 2);
                }
                if (has_field.has_field(2))
                {
                    serialize.write_integer(this.meat, 3);
                }
                if (has_field.has_field(3))
                {
                    serialize.write_integer(this.blood1, 4);
                }
                if (has_field.has_field(4))
                {
                    serialize.write_integer(this.blood2, 5);
                }
                if (has_field.has_field(5))
                {
                    serialize.write_integer(this.blood3, 6);
                }
                if (has_field.has_field(6))
                {
                    serialize.write_integer(this.blood4, 7);
                }
                if (has_field.has_field(7))
                {
                    serialize.write_integer(this.spirit, 8);
                }
                if (has_field.has_field(8))
                {
                    serialize.write_integer(this.hero_piece, 9);
                }
                if (has_field.has_field(9))
                {
                    serialize.write_integer(this.heart, 10);
                }
                if (has_field.has_field(10))
                {
                    serialize.write_integer(this.activity_point, 11);
                }
                // close finishes the record that open started at the top. Its return value goes
                // straight to the caller.
                return serialize.close();
            }
            public override string ToString()
            {
                // For the gold = 5, heart = 2 example this yields "{gold:5;heart:2;}": set fields
                // in index order, each ending with a semicolon. An object with nothing set yields
                // "{}".
                string retStr = "{";
                if (has_field.has_field(0))
                {
                    retStr += "crystal:" + this.crystal.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    retStr += "gold:" + this.gold.ToString() + ";";
                }
                if (has_field.has_field(2))
                {
                    retStr += "meat:" + this.meat.ToString() + ";";
                }
                if (has_field.has_field(3))
                {
                    retStr += "blood1:" + this.blood1.ToString() + ";";
                }
                if (has_field.has_field(4))
                {
                    retStr += "blood2:" + this.blood2.ToString() + ";";
                }
                if (has_field.has_field(5))
                {
                    retStr += "blood3:" + this.blood3.ToString() + ";";
                }
                if (has_field.has_field(6))
                {
                    retStr += "blood4:" + this.blood4.ToString() + ";";
                }
                if (has_field.has_field(7))
                {
                    retStr += "spirit:" + this.spirit.ToString() + ";";
                }
                if (has_field.has_field(8))
                {
                    retStr += "hero_piece:" + this.hero_piece.ToString() + ";";
                }
                if (has_field.has_field(9))
                {
                    retStr += "heart:" + this.heart.ToString() + ";";
                }
                if (has_field.has_field(10))
                {
                    retStr += "activity_point:" + this.activity_point.ToString() + ";";
                }
                // The closing brace is appended whether or not any field was printed.
                retStr += "}";
                return retStr;
            }
            #endregion
        }
        /// <summary>
        /// Holds two longs: amount at index 0 on tag 1, and type at index 1 on tag 2. Both read 0
        /// and count as absent until assigned.
        /// </summary>
        public class GiftReward : SprotoTypeBase
        {
            /// <summary>
            /// Three is the highest tag, 2, plus one.
            /// </summary>
            private static int max_field_count = 3;
            public GiftReward() : base(max_field_count) { }
            public GiftReward(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            #region Field  amount
            private long _amount;
            public long amount
            {
                get { return _amount; }
                set { has_field.set_field(0, true); _amount = value; }
            }
            public bool HasAmount
            {
                get { return has_field.has_field(0); }
            }
            #endregion
            #region Field  type
            private long _type;
            public long type
            {
                get { return _type; }
                // Assigning type marks index 1. HasType is then true and remains true for the
                // object's lifetime.
                set { has_field.set_field(1, true); _type = value; }
            }
            public bool HasType
            {
                get { return has_field.has_field(1); }
            }
            #endregion
            #region IProto3
            protected override void decode()
            {
                int tag = -1;
                // Uses the same loop as Checksum. Tag 1 goes to amount, tag 2 goes to type,
                // anything else goes to read_unknow_data, and the loop stops at -1.
                while (-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 1:
                            this.amount = deserialize.read_integer();
                            break;
                        case 2:
                            this.type = deserialize.read_integer();
                            break;
                        default:
                            deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            public override int encode(SprotoStream stream)
            {
                serialize.open(stream);
                // Skips amount when it was never assigned. For example, a GiftReward with only
                // type = 3 encodes tag 2 and nothing under tag 1.
                if (has_field.has_field(0))
                {
                    serialize.write_integer(this.amount, 1);
                }
                if (has_field.has_field(1))
                {
                    serialize.write_integer(this.type, 2);
                }
                return serialize.close();
            }
            public override string ToString()
            {
                // For amount = 100 and type = 3 this yields "{amount:100;type:3;}".
                string retStr = "{";
                if (has_field.has_field(0))
                {
                    retStr += "amount:" + this.amount.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    retStr += "type:" + this.type.ToString() + ";";
                }
                retStr += "}";
                return retStr;
            }
            #endregion
        }
        /// <summary>
        /// Pairs id (index 0, tag 1) with count (index 1, tag 2), both longs, handled in the same
        /// way as GiftReward.
        /// </summary>
        public class Item : SprotoTypeBase
        {
            private static int max_field_count = 3;
            public Item() : base(max_field_count) { }
            public Item(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            #region Field  id
            private long _id;
            public long id
            {
                get { return _id; }
                set { has_field.set_field(0, true); _id = value; }
            }
            public bool HasId
            {
                get { return has_field.has_field(0); }
            }
            #endregion
            #region Field  count
            private long _count;
            public long count
            {
                get { return _count; }
                // Setting count to zero or a negative number still marks it present. The setter
                // checks no range.
                set { has_field.set_field(1, true); _count = value; }
            }
            public bool HasCount
            {
                get { return has_field.has_field(1); }
            }
            #endregion
            #region IProto3
            protected override void decode()
            {
                int tag = -1;
                // If tag 2 appears twice in a buffer, count keeps the last value read.
                while (-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 1:
                            this.id = deserialize.read_integer();
                            break;
                        case 2:
                            this.count = deserialize.read_integer();
                            break;
                        default:
                            deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            public override int encode(SprotoStream stream)
            {
                serialize.open(stream);
                // Presence rather than value decides what is written. For example, id = 7 with
                // count = 0, both assigned, still emits both tags.
                if (has_field.has_field(0))
                {
                    serialize.write_integer(this.id, 1);
                }
                if (has_field.has_field(1))
                {
                    serialize.write_integer(this.count, 2);
                }
                return serialize.close();
            }
            public override string ToString()
            {
                // For id = 7 and count = 0 this yields "{id:7;count:0;}". With only id set it
                // yields "{id:7;}".
                string retStr = "{";
                if (has_field.has_field(0))
                {
                    retStr += "id:" + this.id.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    retStr += "count:" + this.count.ToString() + ";";
                }
                retStr += "}";
                return retStr;
            }
            #endregion
        }
        /// <summary>
        /// Holds three longs on indices 0..2 and tags 1..3: magic_type, level and amount.
        /// </summary>
        public class Magic : SprotoTypeBase
        {
            /// <summary>
            /// Four is the highest tag, 3, plus one.
            /// </summary>
            private static int max_field_count = 4;
            public Magic() : base(max_field_count) { }
            public Magic(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            #region Field  magic_type
            private long _magic_type;
            public long magic_type
            {
                get { return _magic_type; }
                set { has_field.set_field(0, true); _magic_type = value; }
            }
            public bool HasMagic_type
            {
                get { return has_field.has_field(0); }
            }
            #endregion
            #region Field  level
            private long _level;
            public long level
            {
                get { return _level; }
                // level sits at index 1 and tag 2, between magic_type and amount. Moving it would
                // shift the tag pairing in decode and encode.
                set { has_field.set_field(1, true); _level = value; }
            }
            public bool HasLevel
            {
                get { return has_field.has_field(1); }
            }
            #endregion
            #region Field  amount
            private long _amount;
            public long amount
            {
                get { return _amount; }
                set { has_field.set_field(2, true); _amount = value; }
            }
            public bool HasAmount
            {
                get { return has_field.has_field(2); }
            }
            #endregion
            #region IProto3
            protected override void decode()
            {
                int tag = -1;
                // Tags 1, 2 and 3 fill magic_type, level and amount in turn. Other tags go to
                // read_unknow_data, and the loop ends at -1.
                while (-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 1:
                            this.magic_type = deserialize.read_integer();
                            break;
                        case 2:
                            this.level = deserialize.read_integer();
                            break;
                        case 3:
                            this.amount = deserialize.read_integer();
                            break;
                        default:
                            deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            public override int encode(SprotoStream stream)
            {
                serialize.open(stream);
                // Each block checks its index and writes with that index plus one as the tag, so a
                // decode of the output sets the same fields.
                if (has_field.has_field(0))
                {
                    serialize.write_integer(this.magic_type, 1);
                }
                if (has_field.has_field(1))
                {
                    serialize.write_integer(this.level, 2);
                }
                if (has_field.has_field(2))
                {
                    serialize.write_integer(this.amount, 3);
                }
                return serialize.close();
            }
            public override string ToString()
            {
                // For magic_type = 2, level = 4 and amount = 10 this yields
                // "{magic_type:2;level:4;amount:10;}".
                string retStr = "{";
                if (has_field.has_field(0))
                {
                    retStr += "magic_type:" + this.magic_type.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    retStr += "level:" + this.level.ToString() + ";";
                }
                if (has_field.has_field(2))
                {
                    retStr += "amount:" + this.amount.ToString() + ";";
                }
                retStr += "}";
                return retStr;
            }
            #endregion
        }
        /// <summary>
        /// Holds one long, player_friends_num at index 0 and tag 1, then eight strings on indices
        /// 1..8 and tags 2..9. The string fields use read_string and write_string instead of the
        /// integer calls.
        /// </summary>
        public class PlatformCommon : SprotoTypeBase
        {
            /// <summary>
            /// Ten is the last tag, 9, plus one.
            /// </summary>
            private static int max_field_count = 10;
            public PlatformCommon() : base(max_field_count) { }
            public PlatformCommon(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            #region Field  player_friends_num
            private long _player_friends_num;
            public long player_friends_num
            {
                get { return _player_friends_num; }
                set { has_field.set_field(0, true); _player_friends_num = value; }
            }
            public bool HasPlayer_friends_num
            {
                get { return has_field.has_field(0); }
            }
            #endregion
            #region Field  client_version
            /// <summary>
            /// An unset string field reads null, the C# default, and HasClient_version stays false
            /// until a value is assigned.
            /// </summary>
            private string _client_version;
            public string client_version
            {
                get { return _client_version; }
                // Any assignment marks index 1, whatever the string holds, including an empty
                // string.
                set { has_field.set_field(1, true); _client_version = value; }
            }
            public bool HasClient_version
            {
                get { return has_field.has_field(1); }
            }
            #endregion
            #region Field  system_hardware
            private string _system_hardware;
            public string system_hardware
            {
                get { return _system_hardware; }
                set { has_field.set_field(2, true); _system_hardware = value; }
            }
            public bool HasSystem_hardware
            {
                get { return has_field.has_field(2); }
            }
            #endregion
            #region Field  telecom_oper
            private string _telecom_oper;
            public string telecom_oper
            {
                get { return _telecom_oper; }
                set { has_field.set_field(3, true); _telecom_oper = value; }
            }
            public bool HasTelecom_oper
            {
                get { return has_field.has_field(3); }
            }
            #endregion
            #region Field  network
            private string _network;
            public string network
            {
                get { return _network; }
                set { has_field.set_field(4, true); _network = value; }
            }
            public bool HasNetwork
            {
                get { return has_field.has_field(4); }
            }
            #endregion
            #region Field  client_ip
            private string _client_ip;
            public string client_ip
            {
                get { return _client_ip; }
                set { has_field.set_field(5, true); _client_ip = value; }
            }
            public bool HasClient_ip
            {
                get { return has_field.has_field(5); }
            }
            #endregion
            #region Field  imei
            private string _imei;
            public string imei
            {
                get { return _imei; }
                set { has_field.set_field(6, true); _imei = value; }
            }
            public bool HasImei
            {
                get { return has_field.has_field(6); }
            }
            #endregion
            #region Field  idfa
            private string _idfa;
            public string idfa
            {
                get { return _idfa; }
                set { has_field.set_field(7, true); _idfa = value; }
            }
            public bool HasIdfa
            {
                get { return has_field.has_field(7); }
            }
            #endregion
            #region Field  lang
            private string _lang;
            public string lang
            {
                get { return _lang; }
                set { has_field.set_field(8, true); _lang = value; }
            }
            public bool HasLang
            {
                get { return has_field.has_field(8); }
            }
            #endregion
            #region IProto3
            protected override void decode()
            {
                int tag = -1;
                // Each case picks read_integer or read_string for its tag. Changing a field's type
                // therefore means changing its decode case, its write call in encode and its
                // property type together.
                while (-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 1:
                            this.player_friends_num = deserialize.read_integer();
                            break;
                        case 2:
                            // The string from read_string is stored through the setter, which
                            // marks index 1.
                            this.client_version = deserialize.read_string();
                            break;
                        case 3:
                            this.system_hardware = deserialize.read_string();
                            break;
                        case 4:
                            this.telecom_oper = deserialize.read_string();
                            break;
                        case 5:
                            this.network = deserialize.read_string();
                            break;
                        case 6:
                            this.client_ip = deserialize.read_string();
                            break;
                        case 7:
                            this.imei = deserialize.read_string();
                            break;
                        case 8:
                            this.idfa = deserialize.read_string();
                            break;
                        case 9:
                            this.lang = deserialize.read_string();
                            break;
                        default:
                            deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            public override int encode(SprotoStream stream)
            {
                // Writes the set fields in tag order. For example, if only lang was assigned, the
                // record carries tag 9 alone.
                serialize.open(stream);
                if (has_field.has_field(0))
                {
                    serialize.write_integer(this.player_friends_num, 1);
                }
                if (has_field.has_field(1))
                {
                    // write_string with tag 2 mirrors read_string in decode's case 2. Both refer
                    // to the field at index 1.
                    serialize.write_string(this.client_version, 2);
                }
                if (has_field.has_field(2))
                {
                    serialize.write_string(this.system_hardware, 3);
                }
                if (has_field.has_field(3))
                {
                    serialize.write_string(this.telecom_oper, 4);
                }
                if (has_field.has_field(4))
                {
                    serialize.write_string(this.network, 5);
                }
                if (has_field.has_field(5))
                {
                    serialize.write_string(this.client_ip, 6);
                }
                if (has_field.has_field(6))
                {
                    serialize.write_string(this.imei, 7);
                }
                if (has_field.has_field(7))
                {
                    serialize.write_string(this.idfa, 8);
                }
                if (has_field.has_field(8))
                {
                    serialize.write_string(this.lang, 9);
                }
                return serialize.close();
            }
            public override string ToString()
            {
                // Stored strings are appended as they are, with no quoting or escaping. For
                // player_friends_num = 3 and lang = "en" the result is
                // "{player_friends_num:3;lang:en;}".
                string retStr = "{";
                if (has_field.has_field(0))
                {
                    retStr += "player_friends_num:" + this.player_friends_num.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    retStr += "client_version:" + this.client_version.ToString() + ";";
                }
                if (has_field.has_field(2))
                {
                    retStr += "system_hardware:" + this.system_hardware.ToString() + ";";
                }
                if (has_field.has_field(3))
                {
                    retStr += "telecom_oper:" + this.telecom_oper.ToString() + ";";
                }
                if (has_field.has_field(4))
                {
                    retStr += "network:" + this.network.ToString() + ";";
                }
                if (has_field.has_field(5))
                {
                    retStr += "client_ip:" + this.client_ip.ToString() + ";";
                }
                if (has_field.has_field(6))
                {
                    retStr += "imei:" + this.imei.ToString() + ";";
                }
                if (has_field.has_field(7))
                {
                    retStr += "idfa:" + this.idfa.ToString() + ";";
                }
                if (has_field.has_field(8))
                {
                    retStr += "lang:" + this.lang.ToString() + ";";
                }
                retStr += "}";
                return retStr;
            }
            #endregion
        }
        /// <summary>
        /// Mixes longs and strings: tx_midas_zone_id (index 0, tag 1, long), tx_midas_idc (index 1,
        /// tag 2, string), tx_midas_pay_env (index 2, tag 3, string) and mc_area_id (index 3, tag
        /// 4, long).
        /// </summary>
        public class ServerCommon : SprotoTypeBase
        {
            /// <summary>
            /// Five is the highest tag, 4, plus one.
            /// </summary>
            private static int max_field_count = 5;
            public ServerCommon() : base(max_field_count) { }
            public ServerCommon(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            #region Field  tx_midas_zone_id
            private long _tx_midas_zone_id;
            public long tx_midas_zone_id
            {
                get { return _tx_midas_zone_id; }
                set { has_field.set_field(0, true); _tx_midas_zone_id = value; }
            }
            public bool HasTx_midas_zone_id
            {
                get { return has_field.has_field(0); }
            }
            #endregion
            #region Field  tx_midas_idc
            private string _tx_midas_idc;
            public string tx_midas_idc
            {
                get { return _tx_midas_idc; }
                set { has_field.set_field(1, true); _tx_midas_idc = value; }
            }
            public bool HasTx_midas_idc
            {
                get { return has_field.has_field(1); }
            }
            #endregion
            #region Field  tx_midas_pay_env
            private string _tx_midas_pay_env;
            public string tx_midas_pay_env
            {
                get { return _tx_midas_pay_env; }
                set { has_field.set_field(2, true); _tx_midas_pay_env = value; }
            }
            public bool HasTx_midas_pay_env
            {
                get { return has_field.has_field(2); }
            }
            #endregion
            #region Field  mc_area_id
            private long _mc_area_id;
            public long mc_area_id
            {
                get { return _mc_area_id; }
                // mc_area_id is the last field, at index 3 and tag 4. It is read and written as an
                // integer, like tx_midas_zone_id.
                set { has_field.set_field(3, true); _mc_area_id = value; }
            }
            public bool HasMc_area_id
            {
                get { return has_field.has_field(3); }
            }
            #endregion
            #region IProto3
            protected override void decode()
            {
                int tag = -1;
                // Tags 1 and 4 are read as integers and tags 2 and 3 as strings. Anything else
                // goes to read_unknow_data.
                while (-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 1:
                            this.tx_midas_zone_id = deserialize.read_integer();
                            break;
                        case 2:
                            this.tx_midas_idc = deserialize.read_string();
                            break;
                        case 3:
                            this.tx_midas_pay_env = deserialize.read_string();
                            break;
                        case 4:
                            this.mc_area_id = deserialize.read_integer();
                            break;
                        default:
                            deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            public override int encode(SprotoStream stream)
            {
                serialize.open(stream);
                // Writes tags 1..4 in order, each only if its index 0..3 is marked. An object with
                // nothing assigned yields an empty record.
                if (has_field.has_field(0))
                {
                    serialize.write_integer(this.tx_midas_zone_id, 1);
                }
                if (has_field.has_field(1))
                {
                    serialize.write_string(this.tx_midas_idc, 2);
                }
                if (has_field.has_field(2))
                {
                    serialize.write_string(this.tx_midas_pay_env, 3);
                }
                if (has_field.has_field(3))
                {
                    serialize.write_integer(this.mc_area_id, 4);
                }
                return serialize.close();
            }
            public override string ToString()
            {
                // Lists the set fields as name:value; pairs in index order, with strings printed
                // unquoted.
                string retStr = "{";
                if (has_field.has_field(0))
                {
                    retStr += "tx_midas_zone_id:" + this.tx_midas_zone_id.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    retStr += "tx_midas_idc:" + this.tx_midas_idc.ToString() + ";";
                }
                if (has_field.has_field(2))
                {
                    retStr += "tx_midas_pay_env:" + this.tx_midas_pay_env.ToString() + ";";
                }
                if (has_field.has_field(3))
                {
                    retStr += "mc_area_id:" + this.mc_area_id.ToString() + ";";
                }
                retStr += "}";
                return retStr;
            }
            #endregion
        }
        /// <summary>
        /// Holds two longs whose wire tags are not consecutive. troop_type has index 0 and tag 1,
        /// and amount has index 1 but tag 3. No field uses tag 2.
        /// </summary>
        public class Soldier : SprotoTypeBase
        {
            /// <summary>
            /// Four is the highest tag, 3, plus one, not the field count of two.
            /// </summary>
            private static int max_field_count = 4;
            public Soldier() : base(max_field_count) { }
            public Soldier(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            #region Field  troop_type
            private long _troop_type;
            public long troop_type
            {
                get { return _troop_type; }
                set { has_field.set_field(0, true); _troop_type = value; }
            }
            public bool HasTroop_type
            {
                get { return has_field.has_field(0); }
            }
            #endregion
            #region Field  amount
            private long _amount;
            public long amount
            {
                get { return _amount; }
                // Presence index 1 is separate from wire tag 3. HasAmount and encode both test
                // index 1.
                set { has_field.set_field(1, true); _amount = value; }
            }
            public bool HasAmount
            {
                get { return has_field.has_field(1); }
            }
            #endregion
            #region IProto3
            protected override void decode()
            {
                int tag = -1;
                while (-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 1:
                            this.troop_type = deserialize.read_integer();
                            break;
                        // Tag 3 fills amount. A tag 2 in the buffer matches no case and falls to
                        // the default branch.
                        case 3:
                            this.amount = deserialize.read_integer();
                            break;
                        default:
                            deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            public override int encode(SprotoStream stream)
            {
                serialize.open(stream);
                if (has_field.has_field(0))
                {
                    serialize.write_integer(this.troop_type, 1);
                }
                if (has_field.has_field(1))
                {
                    // Index 1 is written under tag 3, matching case 3 in decode, so an encode
                    // followed by a decode keeps amount.
                    serialize.write_integer(this.amount, 3);
                }
                return serialize.close();
            }
            public override string ToString()
            {
                // For troop_type = 5 and amount = 20 this yields "{troop_type:5;amount:20;}". The
                // text shows field names, not tags.
                string retStr = "{";
                if (has_field.has_field(0))
                {
                    retStr += "troop_type:" + this.troop_type.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    retStr += "amount:" + this.amount.ToString() + ";";
                }
                retStr += "}";
                return retStr;
            }
            #endregion
        }
        /// <summary>
        /// Has the same troop_type and amount as Soldier on the same tags, 1 and 3, plus level on
        /// tag 2. Bytes encoded from a Soldier decode here with level unset. Bytes from a Troop
        /// decoded as a Soldier send tag 2 to read_unknow_data.
        /// </summary>
        public class Troop : SprotoTypeBase
        {
            /// <summary>
            /// Four is the highest tag, 3, plus one.
            /// </summary>
            private static int max_field_count = 4;
            public Troop() : base(max_field_count) { }
            public Troop(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            #region Field  troop_type
            private long _troop_type;
            public long troop_type
            {
                get { return _troop_type; }
                set { has_field.set_field(0, true); _troop_type = value; }
            }
            public bool HasTroop_type
            {
                get { return has_field.has_field(0); }
            }
            #endregion
            #region Field  level
            private long _level;
            public long level
            {
                get { return _level; }
                // level takes index 1 and tag 2, which moves amount to index 2 in this class.
                set { has_field.set_field(1, true); _level = value; }
            }
            public bool HasLevel
            {
                get { return has_field.has_field(1); }
            }
            #endregion
            #region Field  amount
            private long _amount;
            public long amount
            {
                get { return _amount; }
                // amount uses index 2 here but index 1 in Soldier. Only the wire tag, 3, is shared
                // between the two classes.
                set { has_field.set_field(2, true); _amount = value; }
            }
            public bool HasAmount
            {
                get { return has_field.has_field(2); }
            }
            #endregion
            #region IProto3
            protected override void decode()
            {
                int tag = -1;
                // Tags 1, 2 and 3 map to troop_type, level and amount. Other tags go to
                // read_unknow_data, and the loop ends at -1.
                while (-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 1:
                            this.troop_type = deserialize.read_integer();
                            break;
                        case 2:
                            this.level = deserialize.read_integer();
                            break;
                        case 3:
                            this.amount = deserialize.read_integer();
                            break;
                        default:
                            deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            public override int encode(SprotoStream stream)
            {
                serialize.open(stream);
                // Each index 0..2 is written under tag index plus one, in order, and only when
                // marked.
                if (has_field.has_field(0))
                {
                    serialize.write_integer(this.troop_type, 1);
                }
                if (has_field.has_field(1))
                {
                    serialize.write_integer(this.level, 2);
                }
                if (has_field.has_field(2))
                {
                    serialize.write_integer(this.amount, 3);
                }
                return serialize.close();
            }
            public override string ToString()
            {
                // For troop_type = 1, level = 3 and amount = 50 this yields
                // "{troop_type:1;level:3;amount:50;}".
                string retStr = "{";
                if (has_field.has_field(0))
                {
                    retStr += "troop_type:" + this.troop_type.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    retStr += "level:" + this.level.ToString() + ";";
                }
                if (has_field.has_field(2))
                {
                    retStr += "amount:" + this.amount.ToString() + ";";
                }
                retStr += "}";
                return retStr;
            }
            #endregion
        }
        #endregion
    }
    /// <summary>
    /// Like common, has no fields. It encodes to an empty record, discards every tag on decode and
    /// prints as {}. It encloses DelayInfo.
    /// </summary>
    public class debug : SprotoTypeBase
    {
        /// <summary>
        /// Zero, since debug declares no fields.
        /// </summary>
        private static int max_field_count = 0;
        public debug() : base(max_field_count) { }
        /// <summary>
        /// The base constructor takes the buffer first, then decode consumes it without storing
        /// anything.
        /// </summary>
        public debug(byte[] buffer) : base(max_field_count, buffer) { decode(); }
        protected override void decode()
        {
            int tag = -1;
            // Every tag goes to read_unknow_data until read_tag returns -1.
            while (-1 != (tag = deserialize.read_tag()))
            {
                deserialize.read_unknow_data();
            }
            return;
        }
        public override int encode(SprotoStream stream)
        {
            // open followed directly by close yields a record with no fields, and the int from
            // close is returned.
            serialize.open(stream);
            return serialize.close();
        }
        public override string ToString()
        {
            // Always "{}".
            string retStr = "{";
            retStr += "}";
            return retStr;
        }
        #region Nested Class
        /// <summary>
        /// Holds two longs: dtype at index 0 on tag 1, and dvalue at index 1 on tag 2.
        /// </summary>
        public class DelayInfo : SprotoTypeBase
        {
            /// <summary>
            /// Three is the highest tag, 2, plus one.
            /// </summary>
            private static int max_field_count = 3;
            public DelayInfo() : base(max_field_count) { }
            public DelayInfo(byte[] buffer) : base(max_field_count, buffer) { decode(); }
            #region Field  dtype
            private long _dtype;
            public long dtype
            {
                get { return _dtype; }
                // Assigning dtype marks index 0, so HasDtype becomes true even when the value is
                // 0.
                set { has_field.set_field(0, true); _dtype = value; }
            }
            public bool HasDtype
            {
                get { return has_field.has_field(0); }
            }
            #endregion
            #region Field  dvalue
            private long _dvalue;
            public long dvalue
            {
                get { return _dvalue; }
                // Assigning dvalue marks index 1. Until then dvalue reads 0 and is absent from
                // encode and ToString.
                set { has_field.set_field(1, true); _dvalue = value; }
            }
            public bool HasDvalue
            {
                get { return has_field.has_field(1); }
            }
            #endregion
            #region IProto3
            protected override void decode()
            {
                int tag = -1;
                // Tag 1 goes to dtype and tag 2 to dvalue, and a repeated tag keeps its last
                // value. Other tags go to read_unknow_data.
                while (-1 != (tag = deserialize.read_tag()))
                {
                    switch (tag)
                    {
                        case 1:
                            this.dtype = deserialize.read_integer();
                            break;
                        case 2:
                            this.dvalue = deserialize.read_integer();
                            break;
                        default:
                            deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            public override int encode(SprotoStream stream)
            {
                serialize.open(stream);
                // Writes dtype under tag 1 and dvalue under tag 2, each only when set. With only
                // dvalue = 9 assigned, the record carries tag 2 alone.
                if (has_field.has_field(0))
                {
                    serialize.write_integer(this.dtype, 1);
                }
                if (has_field.has_field(1))
                {
                    serialize.write_integer(this.dvalue, 2);
                }
                return serialize.close();
            }
            public override string ToString()
            {
                // For dtype = 1 and dvalue = 9 this yields "{dtype:1;dvalue:9;}".
                string retStr = "{";
                if (has_field.has_field(0))
                {
                    retStr += "dtype:" + this.dtype.ToString() + ";";
                }
                if (has_field.has_field(1))
                {
                    retStr += "dvalue:" + this.dvalue.ToString() + ";";
                }
                retStr += "}";
                return retStr;
            }
            #endregion
        }
        #endregion
    }
}
