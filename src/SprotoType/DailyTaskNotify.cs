/*
 * Defines the DailyTaskNotify request: an integer tid, four nested stat objects, and two integers,
 * share and pvp_share, all optional. Wire tags skip from 1 to 10, while presence bits run 0 to 6
 * in field order, so the bit for a field is not its tag minus one. Setters turn on the bits,
 * encode writes the set fields in ascending tag order, and the buffer constructor decodes at once
 * so the Has properties show what was received.
 */
using Sproto;

namespace SprotoType
{
  public class DailyTaskNotify
  {
    /// <type name=".DailyTaskNotify">
    /// <field name="tid" type="integer" tag="1"/>
    /// <field name="daily_medal" type=".stat.DailyMedal" tag="10"/>
    /// <field name="daily_quests" type=".stat.DailyQuests" tag="11"/>
    /// <field name="black_market" type=".stat.BlackMarket" tag="12"/>
    /// <field name="share" type="integer" tag="13"/>
    /// <field name="pvp_share" type="integer" tag="14"/>
    /// <field name="continue_sign" type=".stat.ContinueSign" tag="15"/>
    /// </type>
    public class request:SprotoTypeBase
    {
      private static int max_field_count = 9;
      public request() : base(max_field_count){}
      /// <summary>
      /// After construction, fields the sender left out keep their defaults: 0 for integers and
      /// null for the stat objects.
      /// </summary>
      public request(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private long _tid;
      private  stat.DailyMedal _daily_medal;
      private  stat.DailyQuests _daily_quests;
      private  stat.BlackMarket _black_market;
      private long _share;
      private long _pvp_share;
      private  stat.ContinueSign _continue_sign;
      public long tid {
        set {
          has_field.set_field(0, true);
          _tid = value;
        }
        get {
          return _tid;
        }
      }
      public bool HasTid {
        get {
          return has_field.has_field(0);
        }
      }
      
      public  stat.DailyMedal daily_medal {
        set {
          // daily_medal uses bit 1 but wire tag 10. The same shift applies to the later fields:
          // bit 2 is tag 11, and so on through bit 6, tag 15.
          has_field.set_field(1, true);
          _daily_medal = value;
        }
        get {
          return _daily_medal;
        }
      }
      
      public bool HasDaily_medal {
        get {
          return has_field.has_field(1);
        }
      }
      
      public  stat.DailyQuests daily_quests {
        set {
          has_field.set_field(2, true);
          _daily_quests = value;
        }
        get {
          return _daily_quests;
        }
      }
      
      public bool HasDaily_quests {
        get {
          return has_field.has_field(2);
        }
      }
      
      public  stat.BlackMarket black_market {
        set {
          has_field.set_field(3, true);
          _black_market = value;
        }
        get {
          return _black_market;
        }
      }
      
      public bool HasBlack_market {
        get {
          return has_field.has_field(3);
        }
      }
      
      public long share {
        set {
          // share is bit 4 and tag 13. For example, a buffer with only tags 1 and 13 sets bits 0
          // and 4, so only HasTid and HasShare return true.
          has_field.set_field(4, true);
          _share = value;
        }
        get {
          return _share;
        }
      }
      public bool HasShare {
        get {
          return has_field.has_field(4);
        }
      }
      
      public long pvp_share {
        set {
          has_field.set_field(5, true);
          _pvp_share = value;
        }
        get {
          return _pvp_share;
        }
      }
      public bool HasPvp_share {
        get {
          return has_field.has_field(5);
        }
      }
      
      public  stat.ContinueSign continue_sign {
        set {
          has_field.set_field(6, true);
          _continue_sign = value;
        }
        get {
          return _continue_sign;
        }
      }
      
      public bool HasContinue_sign {
        get {
          return has_field.has_field(6);
        }
      }
      
      protected override void decode ()
      {
        int tag = -1;
        // Tags 2 through 9 have no case and go to read_unknow_data, as do any tags above 15.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            tid = deserialize.read_integer ();
            break;
          case 10:
            // Each nested stat object is decoded with read_obj for its own type. Assigning it
            // through the property sets that field's bit.
            daily_medal = deserialize.read_obj<stat.DailyMedal> ();
            break;
          case 11:
            daily_quests = deserialize.read_obj<stat.DailyQuests> ();
            break;
          case 12:
            black_market = deserialize.read_obj<stat.BlackMarket> ();
            break;
          case 13:
            share = deserialize.read_integer ();
            break;
          case 14:
            pvp_share = deserialize.read_integer ();
            break;
          case 15:
            continue_sign = deserialize.read_obj<stat.ContinueSign> ();
            break;
          default:
            deserialize.read_unknow_data ();
            break;
          }
        }
      }
      
      public override int encode (SprotoStream stream)
      {
        this.serialize.open (stream);
        if (this.HasTid) {
          this.serialize.write_integer (this.tid, 1);
        }
        if (this.HasDaily_medal) {
          // Objects are written with write_obj and integers with write_integer, each under its
          // schema tag. The if-order keeps tags ascending from 1 to 15.
          this.serialize.write_obj (this.daily_medal, 10);
        }
        if (this.HasDaily_quests) {
          this.serialize.write_obj (this.daily_quests, 11);
        }
        if (this.HasBlack_market) {
          this.serialize.write_obj (this.black_market, 12);
        }
        if (this.HasShare) {
          this.serialize.write_integer (this.share, 13);
        }
        if (this.HasPvp_share) {
          this.serialize.write_integer (this.pvp_share, 14);
        }
        if (this.HasContinue_sign) {
          this.serialize.write_obj (this.continue_sign, 15);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        // If only tid 2 and share 1 are set, the result is "{tid:2;share:1;}". Nested objects
        // print through their own ToString.
        if(this.HasTid)
        {
          ret += "tid:" + this.tid.ToString () + ";";
        }
        if(this.HasDaily_medal)
        {
          ret += "daily_medal:" + this.daily_medal.ToString () + ";";
        }
        if(this.HasDaily_quests)
        {
          ret += "daily_quests:" + this.daily_quests.ToString () + ";";
        }
        if(this.HasBlack_market)
        {
          ret += "black_market:" + this.black_market.ToString () + ";";
        }
        if(this.HasShare)
        {
          ret += "share:" + this.share.ToString () + ";";
        }
        if(this.HasPvp_share)
        {
          ret += "pvp_share:" + this.pvp_share.ToString () + ";";
        }
        if(this.HasContinue_sign)
        {
          ret += "continue_sign:" + this.continue_sign.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
  }
}
