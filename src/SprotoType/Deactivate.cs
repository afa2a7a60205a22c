/*
 * Defines the Deactivate response, which holds one optional integer, result, on wire tag 1. A
 * received buffer is decoded in the constructor, and HasResult shows whether the sender included
 * result. A new instance sends result only after it has been assigned.
 */
using Sproto;

namespace SprotoType
{
  public class Deactivate
  {
    /// <type name=".Deactivate">
    /// <response name="deactivate">
    /// <field name="result" type="integer" tag="1"/>
    /// </response>
    /// </type>
    public class response:SprotoTypeBase
    {
      private static int max_field_count = 2;
      public response() : base(max_field_count){}
      public response(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private long _result;
      public long result {
        set {
          // Assigning result sets bit 0, even when the value is 0, so encode writes it.
          has_field.set_field(0, true);
          _result = value;
        }
        get {
          return _result;
        }
      }
      public bool HasResult {
        get {
          return has_field.has_field(0);
        }
      }
      protected override void decode ()
      {
        int tag = -1;
        // Reads until read_tag returns -1. If tag 1 appears more than once, the last value is
        // kept.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            result = deserialize.read_integer ();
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
        if (this.HasResult) {
          this.serialize.write_integer (this.result, 1);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        // Gives "{result:1;}" when result is 1, or "{}" when unset.
        if(this.HasResult)
        {
          ret += "result:" + this.result.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
  }
}
