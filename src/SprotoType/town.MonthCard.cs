/*
 * Defines serializable records nested in town, built on SprotoTypeBase: a text form for Mine, the
 * complete MonthCard record, and the field set with decode and encode for Personal. Every property
 * setter sets a numbered presence bit in the base's has_field before storing the value. That bit,
 * not the stored value, decides whether encode writes the field and whether ToString prints it.
 * Decoding runs from each byte[] constructor: decode reads tags until read_tag returns -1 and
 * passes each known tag to the matching setter, so presence bits get set along the way. Presence
 * slots count up from 0 while wire tags skip numbers, so Personal's decode switch and encode chain
 * must stay paired by hand.
 */
using SprotoType;
using Sproto;
using System.Collections.Generic;

namespace SprotoType
{
    public partial class town : SprotoTypeBase
    {
        public partial class Mine : SprotoTypeBase
        {
            /// <summary>
            /// Field count for Mine; the ToString below reads presence slots 0, 1 and 2 only.
            /// </summary>
            static private int max_field_count = 4;

            /// <summary>
            /// Builds "{name:value;}" text from bid, timestamp and amount, adding each one only
            /// when its presence slot is set. For example, if only bid and amount were assigned and
            /// they print as 7 and 3, the result is "{bid:7;amount:3;}". With nothing assigned it
            /// is "{}".
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                // Presence is tested instead of comparing with a default, so a field explicitly
                // set to zero still shows up in the text.
                if (this.has_field.has_field(0))
                {
                    ret = ret + "bid:" + this.bid.ToString() + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret = ret + "timestamp:" + this.timestamp.ToString() + ";";
                }
                if (this.has_field.has_field(2))
                {
                    ret = ret + "amount:" + this.amount.ToString() + ";";
                }
                // The closing brace is always added, so the result is never empty even when no
                // slot is set.
                ret = ret + "}";
                return ret;
            }
        }
        /// <summary>
        /// Three-integer record with presence slots 0 to 2 carried on wire tags 1 to 3.
        /// Personal.decode files these cards in its month_cards map under each card's type, so type
        /// works as the identifying field when cards are stored inside Personal.
        /// </summary>
        public class MonthCard : SprotoTypeBase
        {
            /// <summary>
            /// Passed to both base constructors; the fields declared in this class use slots 0 to
            /// 2.
            /// </summary>
            static private int max_field_count = 4;

            /// <summary>
            /// Creates a card with no presence bits set, so encode writes no fields and ToString
            /// returns "{}" until a property is assigned.
            /// </summary>
            public MonthCard() : base(max_field_count)
            {
            }

            /// <summary>
            /// The base constructor runs with buffer before this body, then decode reads tags
            /// through deserialize. The properties are therefore filled by the time the constructor
            /// returns, and HasX reports which tags were present in the buffer.
            /// </summary>
            public MonthCard(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }

            /// <summary>
            /// Holds 0 until assigned or decoded; read HasType to tell "absent" apart from a real
            /// 0.
            /// </summary>
            private long _type;
            public long type
            {
                get
                {
                    return this._type;
                }
                // Any assignment, including 0, sets slot 0, and encode will then emit tag 1 for
                // it.
                set
                {
                    base.has_field.set_field(0, true);
                    this._type = value;
                }
            }

            /// <summary>
            /// True once type has been assigned or decoded; nothing in this class clears the bit
            /// again.
            /// </summary>
            public bool HasType
            {
                get
                {
                    return base.has_field.has_field(0);
                }
            }
            /// <summary>
            /// Slot 1 on the presence set, wire tag 2; reads as 0 when the field never arrived.
            /// </summary>
            private long _expiry_time;
            public long expiry_time
            {
                get
                {
                    return this._expiry_time;
                }
                // Setting the bit here is what makes encode include tag 2 and ToString include
                // expiry_time.
                set
                {
                    base.has_field.set_field(1, true);
                    this._expiry_time = value;
                }
            }

            /// <summary>
            /// Separates an expiry_time that was never sent from one sent as 0.
            /// </summary>
            public bool HasExpiry_time
            {
                get
                {
                    return base.has_field.has_field(1);
                }
            }
            /// <summary>
            /// Slot 2, wire tag 3; like the other longs, it defaults to 0 when absent.
            /// </summary>
            private long _reward_time;
            public long reward_time
            {
                get
                {
                    return this._reward_time;
                }
                // Marks slot 2 even when the value equals the current one, so a repeated
                // assignment still counts as present.
                set
                {
                    base.has_field.set_field(2, true);
                    this._reward_time = value;
                }
            }

            /// <summary>
            /// Reports slot 2, the last slot this class uses.
            /// </summary>
            public bool HasReward_time
            {
                get
                {
                    return base.has_field.has_field(2);
                }
            }



            /// <summary>
            /// Reads tag numbers until read_tag returns -1. Each known tag reads one integer and
            /// stores it through the public setter, which also sets that field's presence bit. For
            /// example, a buffer that holds tags 1 and 3 leaves HasType and HasReward_time true and
            /// HasExpiry_time false. If a tag repeats, the later value overwrites the earlier one.
            /// </summary>
            protected override void decode()
            {
                int tagnumber;
                // The assignment inside the condition keeps the tag for the switch while also
                // testing for the -1 end marker.
                while ((tagnumber = this.deserialize.read_tag()) != -1)
                {
                    switch (tagnumber)
                    {
                        // Wire tags are one higher than presence slots here: tag 1 goes to slot 0
                        // through the type setter.
                        case 1:
                            this.type = this.deserialize.read_integer();
                            break;
                        case 2:
                            this.expiry_time = this.deserialize.read_integer();
                            break;
                        case 3:
                            this.reward_time = this.deserialize.read_integer();
                            break;

                        // An unknown tag's data is consumed so the next read_tag starts at the
                        // following field. The value is not stored, so encode never writes it
                        // back.
                        default:
                            this.deserialize.read_unknow_data();
                            break;
                    }
                }
            }
            /// <summary>
            /// Writes the present fields in slot order, each under wire tag slot+1, between open
            /// and close, and returns the int that close produces. Absent fields are left out
            /// entirely rather than written as 0.
            /// </summary>
            public override int encode(SprotoStream stream)
            {
                // open must come before any write_integer call, because every write below goes
                // through the serializer bound to stream here.
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.type, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.expiry_time, 2);
                }
                if (this.has_field.has_field(2))
                {
                    this.serialize.write_integer(this.reward_time, 3);
                }
                // close runs after the last conditional write, so its result covers every field
                // emitted above.
                return this.serialize.close();
            }
            /// <summary>
            /// Same scheme as Mine's text form. For example, type = 2 and expiry_time = 1000 with
            /// reward_time unset give "{type:2;expiry_time:1000;}".
            /// </summary>
            public override string ToString()
            {
                string ret = "{";
                if (this.has_field.has_field(0))
                {
                    ret = ret + "type:" + this.type.ToString() + ";";
                }
                if (this.has_field.has_field(1))
                {
                    ret = ret + "expiry_time:" + this.expiry_time.ToString() + ";";
                }
                if (this.has_field.has_field(2))
                {
                    ret = ret + "reward_time:" + this.reward_time.ToString() + ";";
                }
                // The closing brace is added even when no field is present, so an empty card
                // prints "{}".
                ret = ret + "}";
                return ret;
            }
        }
        public partial class Personal : SprotoTypeBase
        {
            /// <summary>
            /// Creates an empty Personal with every presence bit clear. The slots used below run
            /// from 0 through 50.
            /// </summary>
            public Personal() : base(max_field_count)
            {
            }

            /// <summary>
            /// Decodes the buffer right away. Fields whose tags are missing keep their defaults (0
            /// or null) and their HasX stays false.
            /// </summary>
            public Personal(byte[] buffer) : base(max_field_count, buffer)
            {
                this.decode();
            }

            /// <summary>
            /// Slot 0, wire tag 1; the first of a run where slot and tag differ by one, which lasts
            /// through slot 6.
            /// </summary>
            private long _like;
            public long like
            {
                get
                {
                    return this._like;
                }
                // Setting the value also sets slot 0, so encode will send tag 1 from now on.
                set
                {
                    base.has_field.set_field(0, true);
                    this._like = value;
                }
            }

            /// <summary>
            /// Distinguishes a like count that was never received from a received 0.
            /// </summary>
            public bool HasLike
            {
                get
                {
                    return base.has_field.has_field(0);
                }
            }
            /// <summary>
            /// Slot 1, wire tag 2.
            /// </summary>
            private long _praise;
            public long praise
            {
                get
                {
                    return this._praise;
                }
                set
                {
                    base.has_field.set_field(1, true);
                    this._praise = value;
                }
            }

            public bool HasPraise
            {
                get
                {
                    return base.has_field.has_field(1);
                }
            }
            /// <summary>
            /// Slot 2, wire tag 3.
            /// </summary>
            private long _share;
            public long share
            {
                get
                {
                    return this._share;
                }
                set
                {
                    base.has_field.set_field(2, true);
                    this._share = value;
                }
            }

            public bool HasShare
            {
                get
                {
                    return base.has_field.has_field(2);
                }
            }
            /// <summary>
            /// Slot 3, wire tag 4; stored as a long like the other counters.
            /// </summary>
            private long _world_chat_off;
            public long world_chat_off
            {
                get
                {
                    return this._world_chat_off;
                }
                set
                {
                    base.has_field.set_field(3, true);
                    this._world_chat_off = value;
                }
            }

            public bool HasWorld_chat_off
            {
                get
                {
                    return base.has_field.has_field(3);
                }
            }
            /// <summary>
            /// Slot 4, wire tag 5.
            /// </summary>
            private long _signed_index;
            public long signed_index
            {
                get
                {
                    return this._signed_index;
                }
                set
                {
                    base.has_field.set_field(4, true);
                    this._signed_index = value;
                }
            }

            public bool HasSigned_index
            {
                get
                {
                    return base.has_field.has_field(4);
                }
            }
            /// <summary>
            /// Slot 5, wire tag 6.
            /// </summary>
            private long _signed_time;
            public long signed_time
            {
                get
                {
                    return this._signed_time;
                }
                set
                {
                    base.has_field.set_field(5, true);
                    this._signed_time = value;
                }
            }

            public bool HasSigned_time
            {
                get
                {
                    return base.has_field.has_field(5);
                }
            }
            /// <summary>
            /// Slot 6, wire tag 7; this is the last field before the wire tags jump.
            /// </summary>
            private long _pvp_share;
            public long pvp_share
            {
                get
                {
                    return this._pvp_share;
                }
                set
                {
                    base.has_field.set_field(6, true);
                    this._pvp_share = value;
                }
            }

            public bool HasPvp_share
            {
                get
                {
                    return base.has_field.has_field(6);
                }
            }
            /// <summary>
            /// Slot 7 travels as wire tag 10, not 8. Tags 8 and 9 have no field, so decode sends
            /// them to read_unknow_data. From here through slot 32 the tag is the slot plus three.
            /// </summary>
            private long _mail_confirm;
            public long mail_confirm
            {
                get
                {
                    return this._mail_confirm;
                }
                // Sets slot 7, which encode turns into tag 10.
                set
                {
                    base.has_field.set_field(7, true);
                    this._mail_confirm = value;
                }
            }

            public bool HasMail_confirm
            {
                get
                {
                    return base.has_field.has_field(7);
                }
            }
            /// <summary>
            /// Slot 8, wire tag 11.
            /// </summary>
            private long _devour_green;
            public long devour_green
            {
                get
                {
                    return this._devour_green;
                }
                set
                {
                    base.has_field.set_field(8, true);
                    this._devour_green = value;
                }
            }

            public bool HasDevour_green
            {
                get
                {
                    return base.has_field.has_field(8);
                }
            }
            /// <summary>
            /// Slot 9, wire tag 12.
            /// </summary>
            private long _devour_blue;
            public long devour_blue
            {
                get
                {
                    return this._devour_blue;
                }
                set
                {
                    base.has_field.set_field(9, true);
                    this._devour_blue = value;
                }
            }

            public bool HasDevour_blue
            {
                get
                {
                    return base.has_field.has_field(9);
                }
            }
            /// <summary>
            /// Slot 10, wire tag 13.
            /// </summary>
            private long _devour_purple;
            public long devour_purple
            {
                get
                {
                    return this._devour_purple;
                }
                set
                {
                    base.has_field.set_field(10, true);
                    this._devour_purple = value;
                }
            }

            public bool HasDevour_purple
            {
                get
                {
                    return base.has_field.has_field(10);
                }
            }
            /// <summary>
            /// Slot 11, wire tag 14.
            /// </summary>
            private long _devour_count;
            public long devour_count
            {
                get
                {
                    return this._devour_count;
                }
                set
                {
                    base.has_field.set_field(11, true);
                    this._devour_count = value;
                }
            }

            public bool HasDevour_count
            {
                get
                {
                    return base.has_field.has_field(11);
                }
            }
            /// <summary>
            /// Slot 12, wire tag 15.
            /// </summary>
            private long _daily_invite;
            public long daily_invite
            {
                get
                {
                    return this._daily_invite;
                }
                set
                {
                    base.has_field.set_field(12, true);
                    this._daily_invite = value;
                }
            }

            public bool HasDaily_invite
            {
                get
                {
                    return base.has_field.has_field(12);
                }
            }
            /// <summary>
            /// Slot 13, wire tag 16.
            /// </summary>
            private long _daily_present;
            public long daily_present
            {
                get
                {
                    return this._daily_present;
                }
                set
                {
                    base.has_field.set_field(13, true);
                    this._daily_present = value;
                }
            }

            public bool HasDaily_present
            {
                get
                {
                    return base.has_field.has_field(13);
                }
            }
            /// <summary>
            /// Slot 14, wire tag 17, decoded with read_integer_list. The getter hands out the
            /// stored List itself, so changing its contents changes what encode sends without
            /// touching the presence bit.
            /// </summary>
            private List<long> _invite_tasks;
            public List<long> invite_tasks
            {
                get
                {
                    return this._invite_tasks;
                }
                // Assigning null still sets slot 14; presence records that the property was
                // assigned, not that the list has items.
                set
                {
                    base.has_field.set_field(14, true);
                    this._invite_tasks = value;
                }
            }

            public bool HasInvite_tasks
            {
                get
                {
                    return base.has_field.has_field(14);
                }
            }
            /// <summary>
            /// Slot 15, wire tag 18.
            /// </summary>
            private long _daily_frd_atk;
            public long daily_frd_atk
            {
                get
                {
                    return this._daily_frd_atk;
                }
                set
                {
                    base.has_field.set_field(15, true);
                    this._daily_frd_atk = value;
                }
            }

            public bool HasDaily_frd_atk
            {
                get
                {
                    return base.has_field.has_field(15);
                }
            }
            /// <summary>
            /// Slot 16, wire tag 19.
            /// </summary>
            private long _total_invite;
            public long total_invite
            {
                get
                {
                    return this._total_invite;
                }
                set
                {
                    base.has_field.set_field(16, true);
                    this._total_invite = value;
                }
            }

            public bool HasTotal_invite
            {
                get
                {
                    return base.has_field.has_field(16);
                }
            }
            /// <summary>
            /// Slot 17, wire tag 20.
            /// </summary>
            private long _summon_energy;
            public long summon_energy
            {
                get
                {
                    return this._summon_energy;
                }
                set
                {
                    base.has_field.set_field(17, true);
                    this._summon_energy = value;
                }
            }

            public bool HasSummon_energy
            {
                get
                {
                    return base.has_field.has_field(17);
                }
            }
            /// <summary>
            /// Slot 18, wire tag 21.
            /// </summary>
            private long _summon_green;
            public long summon_green
            {
                get
                {
                    return this._summon_green;
                }
                set
                {
                    base.has_field.set_field(18, true);
                    this._summon_green = value;
                }
            }

            public bool HasSummon_green
            {
                get
                {
                    return base.has_field.has_field(18);
                }
            }
            /// <summary>
            /// Slot 19, wire tag 22.
            /// </summary>
            private long _summon_blue;
            public long summon_blue
            {
                get
                {
                    return this._summon_blue;
                }
                set
                {
                    base.has_field.set_field(19, true);
                    this._summon_blue = value;
                }
            }

            public bool HasSummon_blue
            {
                get
                {
                    return base.has_field.has_field(19);
                }
            }
            /// <summary>
            /// Slot 20, wire tag 23.
            /// </summary>
            private long _summon_purple;
            public long summon_purple
            {
                get
                {
                    return this._summon_purple;
                }
                set
                {
                    base.has_field.set_field(20, true);
                    this._summon_purple = value;
                }
            }

            public bool HasSummon_purple
            {
                get
                {
                    return base.has_field.has_field(20);
                }
            }
            /// <summary>
            /// Slot 21, wire tag 24, read and written as a string; null when absent.
            /// </summary>
            private string _pve;
            public string pve
            {
                get
                {
                    return this._pve;
                }
                set
                {
                    base.has_field.set_field(21, true);
                    this._pve = value;
                }
            }

            public bool HasPve
            {
                get
                {
                    return base.has_field.has_field(21);
                }
            }
            /// <summary>
            /// Slot 22, wire tag 25. Decode fills this map using each Item's id as the key, so
            /// after decode every entry sits under its own item's id.
            /// </summary>
            private Dictionary<long, town.Item> _bought_products;
            public Dictionary<long, town.Item> bought_products
            {
                get
                {
                    return this._bought_products;
                }
                // Replacing the whole dictionary sets slot 22. Adding to or removing from the
                // existing dictionary does not change the bit.
                set
                {
                    base.has_field.set_field(22, true);
                    this._bought_products = value;
                }
            }

            public bool HasBought_products
            {
                get
                {
                    return base.has_field.has_field(22);
                }
            }
            /// <summary>
            /// Slot 23, wire tag 26, held as a string.
            /// </summary>
            private string _achivement;
            public string achivement
            {
                get
                {
                    return this._achivement;
                }
                set
                {
                    base.has_field.set_field(23, true);
                    this._achivement = value;
                }
            }

            public bool HasAchivement
            {
                get
                {
                    return base.has_field.has_field(23);
                }
            }
            /// <summary>
            /// Slot 24, wire tag 27, held as a string.
            /// </summary>
            private string _task;
            public string task
            {
                get
                {
                    return this._task;
                }
                set
                {
                    base.has_field.set_field(24, true);
                    this._task = value;
                }
            }

            public bool HasTask
            {
                get
                {
                    return base.has_field.has_field(24);
                }
            }
            /// <summary>
            /// Slot 25, wire tag 28. Decode keys this map by each ExchangeItem's tid.
            /// </summary>
            private Dictionary<long, town.ExchangeItem> _res_exchanges;
            public Dictionary<long, town.ExchangeItem> res_exchanges
            {
                get
                {
                    return this._res_exchanges;
                }
                set
                {
                    base.has_field.set_field(25, true);
                    this._res_exchanges = value;
                }
            }

            public bool HasRes_exchanges
            {
                get
                {
                    return base.has_field.has_field(25);
                }
            }
            /// <summary>
            /// Slot 26, wire tag 29; a single nested object read with read_obj, null when absent.
            /// </summary>
            private stat.DailyMedal _daily_medal;
            public stat.DailyMedal daily_medal
            {
                get
                {
                    return this._daily_medal;
                }
                set
                {
                    base.has_field.set_field(26, true);
                    this._daily_medal = value;
                }
            }

            public bool HasDaily_medal
            {
                get
                {
                    return base.has_field.has_field(26);
                }
            }
            /// <summary>
            /// Slot 27, wire tag 30; a nested object decoded as a whole.
            /// </summary>
            private stat.DailyQuests _daily_quests;
            public stat.DailyQuests daily_quests
            {
                get
                {
                    return this._daily_quests;
                }
                set
                {
                    base.has_field.set_field(27, true);
                    this._daily_quests = value;
                }
            }

            public bool HasDaily_quests
            {
                get
                {
                    return base.has_field.has_field(27);
                }
            }
            /// <summary>
            /// Slot 28, wire tag 31; a nested object decoded as a whole.
            /// </summary>
            private stat.BlackMarket _black_market;
            public stat.BlackMarket black_market
            {
                get
                {
                    return this._black_market;
                }
                set
                {
                    base.has_field.set_field(28, true);
                    this._black_market = value;
                }
            }

            public bool HasBlack_market
            {
                get
                {
                    return base.has_field.has_field(28);
                }
            }
            /// <summary>
            /// Slot 29, wire tag 32. Decode keys this map by each VideoAds entry's vtype.
            /// </summary>
            private Dictionary<long, stat.VideoAds> _video_ads;
            public Dictionary<long, stat.VideoAds> video_ads
            {
                get
                {
                    return this._video_ads;
                }
                set
                {
                    base.has_field.set_field(29, true);
                    this._video_ads = value;
                }
            }

            public bool HasVideo_ads
            {
                get
                {
                    return base.has_field.has_field(29);
                }
            }
            /// <summary>
            /// Slot 30, wire tag 33; a nested object.
            /// </summary>
            private stat.ContinueSign _continue_sign;
            public stat.ContinueSign continue_sign
            {
                get
                {
                    return this._continue_sign;
                }
                set
                {
                    base.has_field.set_field(30, true);
                    this._continue_sign = value;
                }
            }

            public bool HasContinue_sign
            {
                get
                {
                    return base.has_field.has_field(30);
                }
            }
            /// <summary>
            /// Slot 31, wire tag 34.
            /// </summary>
            private long _refuse_rmd;
            public long refuse_rmd
            {
                get
                {
                    return this._refuse_rmd;
                }
                set
                {
                    base.has_field.set_field(31, true);
                    this._refuse_rmd = value;
                }
            }

            public bool HasRefuse_rmd
            {
                get
                {
                    return base.has_field.has_field(31);
                }
            }
            /// <summary>
            /// Slot 32, wire tag 35; the last field where the tag is the slot plus three.
            /// </summary>
            private long _guild_recommend;
            public long guild_recommend
            {
                get
                {
                    return this._guild_recommend;
                }
                set
                {
                    base.has_field.set_field(32, true);
                    this._guild_recommend = value;
                }
            }

            public bool HasGuild_recommend
            {
                get
                {
                    return base.has_field.has_field(32);
                }
            }
            /// <summary>
            /// Slot 33 travels as wire tag 40, because tags 36 to 39 have no field. From here
            /// through slot 41 the tag is the slot plus seven.
            /// </summary>
            private long _pay_usl;
            public long pay_usl
            {
                get
                {
                    return this._pay_usl;
                }
                set
                {
                    base.has_field.set_field(33, true);
                    this._pay_usl = value;
                }
            }

            public bool HasPay_usl
            {
                get
                {
                    return base.has_field.has_field(33);
                }
            }
            /// <summary>
            /// Slot 34, wire tag 41.
            /// </summary>
            private long _pay_upc;
            public long pay_upc
            {
                get
                {
                    return this._pay_upc;
                }
                set
                {
                    base.has_field.set_field(34, true);
                    this._pay_upc = value;
                }
            }

            public bool HasPay_upc
            {
                get
                {
                    return base.has_field.has_field(34);
                }
            }
            /// <summary>
            /// Slot 35, wire tag 42.
            /// </summary>
            private long _pay_vp_id;
            public long pay_vp_id
            {
                get
                {
                    return this._pay_vp_id;
                }
                set
                {
                    base.has_field.set_field(35, true);
                    this._pay_vp_id = value;
                }
            }

            public bool HasPay_vp_id
            {
                get
                {
                    return base.has_field.has_field(35);
                }
            }
            /// <summary>
            /// Slot 36, wire tag 43.
            /// </summary>
            private long _pay_vp_start;
            public long pay_vp_start
            {
                get
                {
                    return this._pay_vp_start;
                }
                set
                {
                    base.has_field.set_field(36, true);
                    this._pay_vp_start = value;
                }
            }

            public bool HasPay_vp_start
            {
                get
                {
                    return base.has_field.has_field(36);
                }
            }
            /// <summary>
            /// Slot 37, wire tag 44.
            /// </summary>
            private long _pay_vp_end;
            public long pay_vp_end
            {
                get
                {
                    return this._pay_vp_end;
                }
                set
                {
                    base.has_field.set_field(37, true);
                    this._pay_vp_end = value;
                }
            }

            public bool HasPay_vp_end
            {
                get
                {
                    return base.has_field.has_field(37);
                }
            }
            /// <summary>
            /// Slot 38, wire tag 45.
            /// </summary>
            private long _last_login_ts;
            public long last_login_ts
            {
                get
                {
                    return this._last_login_ts;
                }
                set
                {
                    base.has_field.set_field(38, true);
                    this._last_login_ts = value;
                }
            }

            public bool HasLast_login_ts
            {
                get
                {
                    return base.has_field.has_field(38);
                }
            }
            /// <summary>
            /// Slot 39, wire tag 46.
            /// </summary>
            private long _last_login_num;
            public long last_login_num
            {
                get
                {
                    return this._last_login_num;
                }
                set
                {
                    base.has_field.set_field(39, true);
                    this._last_login_num = value;
                }
            }

            public bool HasLast_login_num
            {
                get
                {
                    return base.has_field.has_field(39);
                }
            }
            /// <summary>
            /// Slot 40, wire tag 47.
            /// </summary>
            private long _modify_country_num;
            public long modify_country_num
            {
                get
                {
                    return this._modify_country_num;
                }
                set
                {
                    base.has_field.set_field(40, true);
                    this._modify_country_num = value;
                }
            }

            public bool HasModify_country_num
            {
                get
                {
                    return base.has_field.has_field(40);
                }
            }
            /// <summary>
            /// Slot 41, wire tag 48; the last field before wire tag 49 is skipped.
            /// </summary>
            private long _change_name_num;
            public long change_name_num
            {
                get
                {
                    return this._change_name_num;
                }
                set
                {
                    base.has_field.set_field(41, true);
                    this._change_name_num = value;
                }
            }

            public bool HasChange_name_num
            {
                get
                {
                    return base.has_field.has_field(41);
                }
            }
            /// <summary>
            /// Slot 42 travels as wire tag 50, because tag 49 has no field. Through slot 49 the tag
            /// is the slot plus eight.
            /// </summary>
            private long _pay_vp_status;
            public long pay_vp_status
            {
                get
                {
                    return this._pay_vp_status;
                }
                set
                {
                    base.has_field.set_field(42, true);
                    this._pay_vp_status = value;
                }
            }

            public bool HasPay_vp_status
            {
                get
                {
                    return base.has_field.has_field(42);
                }
            }
            /// <summary>
            /// Slot 43, wire tag 51.
            /// </summary>
            private long _pay_vp_vaild;
            public long pay_vp_vaild
            {
                get
                {
                    return this._pay_vp_vaild;
                }
                set
                {
                    base.has_field.set_field(43, true);
                    this._pay_vp_vaild = value;
                }
            }

            public bool HasPay_vp_vaild
            {
                get
                {
                    return base.has_field.has_field(43);
                }
            }
            /// <summary>
            /// Slot 44, wire tag 52.
            /// </summary>
            private long _vip_update_point;
            public long vip_update_point
            {
                get
                {
                    return this._vip_update_point;
                }
                set
                {
                    base.has_field.set_field(44, true);
                    this._vip_update_point = value;
                }
            }

            public bool HasVip_update_point
            {
                get
                {
                    return base.has_field.has_field(44);
                }
            }
            /// <summary>
            /// Slot 45, wire tag 53.
            /// </summary>
            private long _vip_update_time;
            public long vip_update_time
            {
                get
                {
                    return this._vip_update_time;
                }
                set
                {
                    base.has_field.set_field(45, true);
                    this._vip_update_time = value;
                }
            }

            public bool HasVip_update_time
            {
                get
                {
                    return base.has_field.has_field(45);
                }
            }
            /// <summary>
            /// Slot 46, wire tag 54.
            /// </summary>
            private long _pay_vp_level_id;
            public long pay_vp_level_id
            {
                get
                {
                    return this._pay_vp_level_id;
                }
                set
                {
                    base.has_field.set_field(46, true);
                    this._pay_vp_level_id = value;
                }
            }

            public bool HasPay_vp_level_id
            {
                get
                {
                    return base.has_field.has_field(46);
                }
            }
            /// <summary>
            /// Slot 47, wire tag 55.
            /// </summary>
            private long _pay_vp_level_start;
            public long pay_vp_level_start
            {
                get
                {
                    return this._pay_vp_level_start;
                }
                set
                {
                    base.has_field.set_field(47, true);
                    this._pay_vp_level_start = value;
                }
            }

            public bool HasPay_vp_level_start
            {
                get
                {
                    return base.has_field.has_field(47);
                }
            }
            /// <summary>
            /// Slot 48, wire tag 56.
            /// </summary>
            private long _pay_vp_level_end;
            public long pay_vp_level_end
            {
                get
                {
                    return this._pay_vp_level_end;
                }
                set
                {
                    base.has_field.set_field(48, true);
                    this._pay_vp_level_end = value;
                }
            }

            public bool HasPay_vp_level_end
            {
                get
                {
                    return base.has_field.has_field(48);
                }
            }
            /// <summary>
            /// Slot 49, wire tag 57; the last field before tags 58 and 59 are skipped.
            /// </summary>
            private long _pay_vp_level_vaild;
            public long pay_vp_level_vaild
            {
                get
                {
                    return this._pay_vp_level_vaild;
                }
                set
                {
                    base.has_field.set_field(49, true);
                    this._pay_vp_level_vaild = value;
                }
            }

            public bool HasPay_vp_level_vaild
            {
                get
                {
                    return base.has_field.has_field(49);
                }
            }
            /// <summary>
            /// Slot 50, wire tag 60; the highest slot in this class. Decode keys the cards by each
            /// MonthCard's type, so a card decoded with no type would come back under 0, the
            /// default for a long.
            /// </summary>
            private Dictionary<long, town.MonthCard> _month_cards;
            public Dictionary<long, town.MonthCard> month_cards
            {
                get
                {
                    return this._month_cards;
                }
                // Sets slot 50. Edits made to the dictionary after this assignment are not tracked
                // by the presence bits.
                set
                {
                    base.has_field.set_field(50, true);
                    this._month_cards = value;
                }
            }

            /// <summary>
            /// True after month_cards has been assigned or decoded, even if the map turned out to
            /// be empty.
            /// </summary>
            public bool HasMonth_cards
            {
                get
                {
                    return base.has_field.has_field(50);
                }
            }



            /// <summary>
            /// Reads tags until read_tag returns -1 and sends each one to the matching setter,
            /// which also sets that field's presence slot. Tag numbers here are the wire tags, not
            /// the slots. For example, tag 40 fills pay_usl, which is slot 33. Any tag that is not
            /// listed, such as 8, 9, 36 to 39, 49, 58 or 59, goes to the default branch. A tag that
            /// repeats overwrites the value read earlier.
            /// </summary>
            protected override void decode()
            {
                int tagnumber;
                // The end marker is -1; a buffer holding no fields exits right away and leaves
                // every HasX false.
                while ((tagnumber = this.deserialize.read_tag()) != -1)
                {
                    switch (tagnumber)
                    {
                        case 1:
                            this.like = this.deserialize.read_integer();
                            break;
                        case 2:
                            this.praise = this.deserialize.read_integer();
                            break;
                        case 3:
                            this.share = this.deserialize.read_integer();
                            break;
                        case 4:
                            this.world_chat_off = this.deserialize.read_integer();
                            break;
                        case 5:
                            this.signed_index = this.deserialize.read_integer();
                            break;
                        case 6:
                            this.signed_time = this.deserialize.read_integer();
                            break;
                        case 7:
                            this.pvp_share = this.deserialize.read_integer();
                            break;
                        // This case is the first gap in the numbering. There are no cases for 8 or
                        // 9, so those tags are skipped as unknown.
                        case 10:
                            this.mail_confirm = this.deserialize.read_integer();
                            break;
                        case 11:
                            this.devour_green = this.deserialize.read_integer();
                            break;
                        case 12:
                            this.devour_blue = this.deserialize.read_integer();
                            break;
                        case 13:
                            this.devour_purple = this.deserialize.read_integer();
                            break;
                        case 14:
                            this.devour_count = this.deserialize.read_integer();
                            break;
                        case 15:
                            this.daily_invite = this.deserialize.read_integer();
                            break;
                        case 16:
                            this.daily_present = this.deserialize.read_integer();
                            break;
                        case 17:
                            // The list comes from read_integer_list, which pairs with encode
                            // passing invite_tasks under tag 17.
                            this.invite_tasks = this.deserialize.read_integer_list();
                            break;
                        case 18:
                            this.daily_frd_atk = this.deserialize.read_integer();
                            break;
                        case 19:
                            this.total_invite = this.deserialize.read_integer();
                            break;
                        case 20:
                            this.summon_energy = this.deserialize.read_integer();
                            break;
                        case 21:
                            this.summon_green = this.deserialize.read_integer();
                            break;
                        case 22:
                            this.summon_blue = this.deserialize.read_integer();
                            break;
                        case 23:
                            this.summon_purple = this.deserialize.read_integer();
                            break;
                        case 24:
                            this.pve = this.deserialize.read_string();
                            break;
                        case 25:
                            // The delegate tells read_map which field of each decoded Item to use
                            // as its dictionary key, here id.
                            this.bought_products = this.deserialize.read_map<long, town.Item>(delegate (town.Item v)
                            {
                                return v.id;
                            });
                            break;
                        case 26:
                            this.achivement = this.deserialize.read_string();
                            break;
                        case 27:
                            this.task = this.deserialize.read_string();
                            break;
                        case 28:
                            // The key is taken from each ExchangeItem's tid, not from the order of
                            // entries in the buffer.
                            this.res_exchanges = this.deserialize.read_map<long, town.ExchangeItem>(delegate (town.ExchangeItem v)
                            {
                                return v.tid;
                            });
                            break;
                        case 29:
                            // read_obj decodes a single nested DailyMedal object; the setter then
                            // sets slot 26.
                            this.daily_medal = this.deserialize.read_obj<stat.DailyMedal>();
                            break;
                        case 30:
                            this.daily_quests = this.deserialize.read_obj<stat.DailyQuests>();
                            break;
                        case 31:
                            this.black_market = this.deserialize.read_obj<stat.BlackMarket>();
                            break;
                        case 32:
                            // Video ad entries are keyed by their vtype field.
                            this.video_ads = this.deserialize.read_map<long, stat.VideoAds>(delegate (stat.VideoAds v)
                            {
                                return v.vtype;
                            });
                            break;
                        case 33:
                            this.continue_sign = this.deserialize.read_obj<stat.ContinueSign>();
                            break;
                        case 34:
                            this.refuse_rmd = this.deserialize.read_integer();
                            break;
                        case 35:
                            this.guild_recommend = this.deserialize.read_integer();
                            break;
                        // Tags jump from 35 to 40 here, so tags 36 to 39 fall through to the
                        // default branch.
                        case 40:
                            this.pay_usl = this.deserialize.read_integer();
                            break;
                        case 41:
                            this.pay_upc = this.deserialize.read_integer();
                            break;
                        case 42:
                            this.pay_vp_id = this.deserialize.read_integer();
                            break;
                        case 43:
                            this.pay_vp_start = this.deserialize.read_integer();
                            break;
                        case 44:
                            this.pay_vp_end = this.deserialize.read_integer();
                            break;
                        case 45:
                            this.last_login_ts = this.deserialize.read_integer();
                            break;
                        case 46:
                            this.last_login_num = this.deserialize.read_integer();
                            break;
                        case 47:
                            this.modify_country_num = this.deserialize.read_integer();
                            break;
                        case 48:
                            this.change_name_num = this.deserialize.read_integer();
                            break;
                        // Tag 49 has no case; numbering continues at 50, which maps to slot 42.
                        case 50:
                            this.pay_vp_status = this.deserialize.read_integer();
                            break;
                        case 51:
                            this.pay_vp_vaild = this.deserialize.read_integer();
                            break;
                        case 52:
                            this.vip_update_point = this.deserialize.read_integer();
                            break;
                        case 53:
                            this.vip_update_time = this.deserialize.read_integer();
                            break;
                        case 54:
                            this.pay_vp_level_id = this.deserialize.read_integer();
                            break;
                        case 55:
                            this.pay_vp_level_start = this.deserialize.read_integer();
                            break;
                        case 56:
                            this.pay_vp_level_end = this.deserialize.read_integer();
                            break;
                        case 57:
                            this.pay_vp_level_vaild = this.deserialize.read_integer();
                            break;
                        // Tags 58 and 59 are skipped. Month cards are decoded as a map keyed by
                        // each card's type, using the MonthCard decode shown above for each entry.
                        case 60:
                            this.month_cards = this.deserialize.read_map<long, town.MonthCard>(delegate (town.MonthCard v)
                            {
                                return v.type;
                            });
                            break;

                        // Unlisted tags are consumed so parsing can continue with the next field.
                        // Their values are dropped, so a decode followed by an encode does not
                        // carry them forward.
                        default:
                            this.deserialize.read_unknow_data();
                            break;
                    }
                }
            }





            /// <summary>
            /// Writes each present field in slot order, which is also ascending wire-tag order,
            /// between open and close. The tag numbers must match the case labels in decode
            /// exactly, or a round trip would put values into the wrong properties. Returns the int
            /// from close.
            /// </summary>
            public override int encode(SprotoStream stream)
            {
                // Binds the serializer to stream; every write below depends on this happening
                // first.
                this.serialize.open(stream);
                if (this.has_field.has_field(0))
                {
                    this.serialize.write_integer(this.like, 1);
                }
                if (this.has_field.has_field(1))
                {
                    this.serialize.write_integer(this.praise, 2);
                }
                if (this.has_field.has_field(2))
                {
                    this.serialize.write_integer(this.share, 3);
                }
                if (this.has_field.has_field(3))
                {
                    this.serialize.write_integer(this.world_chat_off, 4);
                }
                if (this.has_field.has_field(4))
                {
                    this.serialize.write_integer(this.signed_index, 5);
                }
                if (this.has_field.has_field(5))
                {
                    this.serialize.write_integer(this.signed_time, 6);
                }
                if (this.has_field.has_field(6))
                {
                    this.serialize.write_integer(this.pvp_share, 7);
                }
                if (this.has_field.has_field(7))
                {
                    // Slot 7 is written as tag 10, matching case 10 in decode.
                    this.serialize.write_integer(this.mail_confirm, 10);
                }
                if (this.has_field.has_field(8))
                {
                    this.serialize.write_integer(this.devour_green, 11);
                }
                if (this.has_field.has_field(9))
                {
                    this.serialize.write_integer(this.devour_blue, 12);
                }
                if (this.has_field.has_field(10))
                {
                    this.serialize.write_integer(this.devour_purple, 13);
                }
                if (this.has_field.has_field(11))
                {
                    this.serialize.write_integer(this.devour_count, 14);
                }
                if (this.has_field.has_field(12))
                {
                    this.serialize.write_integer(this.daily_invite, 15);
                }
                if (this.has_field.has_field(13))
                {
                    this.serialize.write_integer(this.daily_present, 16);
                }
                if (this.has_field.has_field(14))
                {
                    // The list goes to write_integer under tag 17, the counterpart of
                    // read_integer_list in decode.
                    this.serialize.write_integer(this.invite_tasks, 17);
                }
                if (this.has_field.has_field(15))
                {
                    this.serialize.write_integer(this.daily_frd_atk, 18);
                }
                if (this.has_field.has_field(16))
                {
                    this.serialize.write_integer(this.total_invite, 19);
                }
                if (this.has_field.has_field(17))
                {
                    this.serialize.write_integer(this.summon_energy, 20);
                }
                if (this.has_field.has_field(18))
                {
                    this.serialize.write_integer(this.summon_green, 21);
                }
                if (this.has_field.has_field(19))
                {
                    this.serialize.write_integer(this.summon_blue, 22);
                }
                if (this.has_field.has_field(20))
                {
                    this.serialize.write_integer(this.summon_purple, 23);
                }
                if (this.has_field.has_field(21))
                {
                    // Strings are written under their own tag, here slot 21 as tag 24.
                    this.serialize.write_string(this.pve, 24);
                }
                if (this.has_field.has_field(22))
                {
                    // Writes the Item map under tag 25. On decode, entries are keyed again by each
                    // Item's id.
                    this.serialize.write_obj<long, town.Item>(this.bought_products, 25);
                }
                if (this.has_field.has_field(23))
                {
                    this.serialize.write_string(this.achivement, 26);
                }
                if (this.has_field.has_field(24))
                {
                    this.serialize.write_string(this.task, 27);
                }
                if (this.has_field.has_field(25))
                {
                    // The ExchangeItem map goes out under tag 28; decode keys it again by tid.
                    this.serialize.write_obj<long, town.ExchangeItem>(this.res_exchanges, 28);
                }
                if (this.has_field.has_field(26))
                {
                    // A single nested object written under tag 29, without the map key parameters
                    // used for the dictionaries.
                    this.serialize.write_obj(this.daily_medal, 29);
                }
                if (this.has_field.has_field(27))
                {
                    this.serialize.write_obj(this.daily_quests, 30);
                }
                if (this.has_field.has_field(28))
                {
                    this.serialize.write_obj(this.black_market, 31);
                }
                if (this.has_field.has_field(29))
                {
                    // The VideoAds map goes out under tag 32; decode keys it by vtype.
                    this.serialize.write_obj<long, stat.VideoAds>(this.video_ads, 32);
                }
                if (this.has_field.has_field(30))
                {
                    this.serialize.write_obj(this.continue_sign, 33);
                }
                if (this.has_field.has_field(31))
                {
                    this.serialize.write_integer(this.refuse_rmd, 34);
                }
                if (this.has_field.has_field(32))
                {
                    this.serialize.write_integer(this.guild_recommend, 35);
                }
                if (this.has_field.has_field(33))
                {
                    // Slot 33 is written as tag 40, matching the jump in decode's case labels.
                    this.serialize.write_integer(this.pay_usl, 40);
                }
                if (this.has_field.has_field(34))
                {
                    this.serialize.write_integer(this.pay_upc, 41);
                }
                if (this.has_field.has_field(35))
                {
                    this.serialize.write_integer(this.pay_vp_id, 42);
                }
                if (this.has_field.has_field(36))
                {
                    this.serialize.write_integer(this.pay_vp_start, 43);
                }
                if (this.has_field.has_field(37))
                {
                    this.serialize.write_integer(this.pay_vp_end, 44);
                }
                if (this.has_field.has_field(38))
                {
                    this.serialize.write_integer(this.last_login_ts, 45);
                }
                if (this.has_field.has_field(39))
                {
                    this.serialize.write_integer(this.last_login_num, 46);
                }
                if (this.has_field.has_field(40))
                {
                    this.serialize.write_integer(this.modify_country_num, 47);
                }
                if (this.has_field.has_field(41))
                {
                    this.serialize.write_integer(this.change_name_num, 48);
                }
                if (this.has_field.has_field(42))
                {
                    // Slot 42 is written as tag 50, skipping 49 just as decode does.
                    this.serialize.write_integer(this.pay_vp_status, 50);
                }
                if (this.has_field.has_field(43))
                {
                    this.serialize.write_integer(this.pay_vp_vaild, 51);
                }
                if (this.has_field.has_field(44))
                {
                    this.serialize.write_integer(this.vip_update_point, 52);
                }
                if (this.has_field.has_field(45))
                {
                    this.serialize.write_integer(this.vip_update_time, 53);
                }
                if (this.has_field.has_field(46))
                {
                    this.serialize.write_integer(this.pay_vp_level_id, 54);
                }
                if (this.has_field.has_field(47))
                {
                    this.serialize.write_integer(this.pay_vp_level_start, 55);
                }
                if (this.has_field.has_field(48))
                {
                    this.serialize.write_integer(this.pay_vp_level_end, 56);
                }
                if (this.has_field.has_field(49))
                {
                    this.serialize.write_integer(this.pay_vp_level_vaild, 57);
                }
                if (this.has_field.has_field(50))
                {
                    // The month card map goes out under tag 60. Each card encodes its own present
                    // fields with its own tags 1 to 3.
                    this.serialize.write_obj<long, town.MonthCard>(this.month_cards, 60);
                }
                // Returns close's result once every present slot from 0 to 50 has been considered.
                return this.serialize.close();
            }
        }
    }
}
