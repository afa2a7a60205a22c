/*
 * Defines the ConfirmDailyTask request, which has one optional integer, tid, on tag 1. It can be
 * built from properties and encoded, or decoded from a byte buffer by the second constructor.
 */
using Sproto;

namespace SprotoType
{
  public class ConfirmDailyTask
  {
    /// <type name=".ConfirmDailyTask">
    /// <field name="tid" type="integer" tag="1"/>
    /// </type>
    public class request:SprotoTypeBase
    {
      private static int max_field_count = 2;
      public request() : base(max_field_count){}
      public request(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private long _tid;
      public long tid {
        set {
          // Presence bit 0 belongs to tid. Assigning any value sets the bit.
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
      protected override void decode ()
      {
        int tag = -1;
        // Reads tags until read_tag returns -1. If tag 1 repeats, the last value read is the one
        // kept.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            tid = deserialize.read_integer ();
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
        // When tid was never assigned, nothing is written and the message goes out empty.
        if (this.HasTid) {
          this.serialize.write_integer (this.tid, 1);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        if(this.HasTid)
        {
          ret += "tid:" + this.tid.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
  }
}
