/*
 * Defines the DeclareBoss response, which carries one optional integer, ok, on tag 1. It can be
 * filled and encoded or decoded from bytes, and the has_field bit 0 records whether ok was set.
 */
using Sproto;

namespace SprotoType
{
  public class DeclareBoss
  {
    /// <type name=".DeclareBoss">
    /// <response name="declare_boss">
    /// <field name="ok" type="integer" tag="1"/>
    /// </response>
    /// </type>
    public class response:SprotoTypeBase
    {
      private static int max_field_count = 2;
      public response() : base(max_field_count){}
      public response(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private long _ok;
      public long ok {
        set {
          // Any assignment sets bit 0, so an ok of 0 is still encoded.
          has_field.set_field(0, true);
          _ok = value;
        }
        get {
          return _ok;
        }
      }
      public bool HasOk {
        get {
          return has_field.has_field(0);
        }
      }
      protected override void decode ()
      {
        int tag = -1;
        // Tags other than 1 are skipped, which leaves HasOk false if tag 1 never appears.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            ok = deserialize.read_integer ();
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
        if (this.HasOk) {
          this.serialize.write_integer (this.ok, 1);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        // Prints "{ok:1;}" for ok 1, or "{}" when ok was never set.
        if(this.HasOk)
        {
          ret += "ok:" + this.ok.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
  }
}
