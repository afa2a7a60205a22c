/*
 * Defines the DelayPing request, which carries one optional integer, pid, on wire tag 1. encode
 * writes pid only after it has been set, and the buffer constructor decodes a received ping right
 * away.
 */
using Sproto;

namespace SprotoType
{
  public class DelayPing
  {
    /// <type name=".DelayPing">
    /// <field name="pid" type="integer" tag="1"/>
    /// </type>
    public class request:SprotoTypeBase
    {
      private static int max_field_count = 2;
      public request() : base(max_field_count){}
      public request(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private long _pid;
      public long pid {
        set {
          // Bit 0 tracks pid, and setting it to any value, 0 included, marks it as set.
          has_field.set_field(0, true);
          _pid = value;
        }
        get {
          return _pid;
        }
      }
      public bool HasPid {
        get {
          return has_field.has_field(0);
        }
      }
      protected override void decode ()
      {
        int tag = -1;
        // Reads tags until -1. Data under any tag other than 1 is dropped by read_unknow_data.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            pid = deserialize.read_integer ();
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
        if (this.HasPid) {
          this.serialize.write_integer (this.pid, 1);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        // Gives "{pid:8;}" for pid 8, or "{}" when unset.
        if(this.HasPid)
        {
          ret += "pid:" + this.pid.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
  }
}
