/*
 * Defines the CotNotify request with two optional integers: ctype on tag 1 and cot_time on tag 2.
 * Each setter turns on its own has_field bit (0 and 1). encode writes only the fields whose bits
 * are on, and the buffer constructor decodes right away, so its Has properties show what the
 * sender included.
 */
using Sproto;

namespace SprotoType
{
  public class CotNotify
  {
    /// <type name=".CotNotify">
    /// <field name="ctype" type="integer" tag="1"/>
    /// <field name="cot_time" type="integer" tag="2"/>
    /// </type>
    public class request:SprotoTypeBase
    {
      private static int max_field_count = 3;
      public request() : base(max_field_count){}
      public request(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private long _ctype;
      private long _cot_time;
      public long ctype {
        set {
          // ctype and cot_time are tracked separately, so a message can carry either one, both, or
          // neither.
          has_field.set_field(0, true);
          _ctype = value;
        }
        get {
          return _ctype;
        }
      }
      public bool HasCtype {
        get {
          return has_field.has_field(0);
        }
      }
      
      public long cot_time {
        set {
          has_field.set_field(1, true);
          _cot_time = value;
        }
        get {
          return _cot_time;
        }
      }
      public bool HasCot_time {
        get {
          return has_field.has_field(1);
        }
      }
      
      protected override void decode ()
      {
        int tag = -1;
        // A tag outside 1 and 2 is skipped, so the two known fields still decode around it.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            ctype = deserialize.read_integer ();
            break;
          case 2:
            cot_time = deserialize.read_integer ();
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
        // ctype is written before cot_time to match ascending tag order. A field that was never
        // set adds nothing to the stream.
        if (this.HasCtype) {
          this.serialize.write_integer (this.ctype, 1);
        }
        if (this.HasCot_time) {
          this.serialize.write_integer (this.cot_time, 2);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        // If only cot_time is 100, the result is "{cot_time:100;}".
        if(this.HasCtype)
        {
          ret += "ctype:" + this.ctype.ToString () + ";";
        }
        if(this.HasCot_time)
        {
          ret += "cot_time:" + this.cot_time.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
  }
}
