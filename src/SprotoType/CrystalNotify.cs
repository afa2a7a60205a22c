/*
 * Defines the CrystalNotify request with two optional integers: crystal on tag 1 and code on tag
 * 2. Bits 0 and 1 in has_field record which of them were set. encode writes only those, in tag
 * order, and the buffer constructor decodes a received message so a caller can check each field
 * with its Has property.
 */
using Sproto;

namespace SprotoType
{
  public class CrystalNotify
  {
    /// <type name=".CrystalNotify">
    /// <field name="crystal" type="integer" tag="1"/>
    /// <field name="code" type="integer" tag="2"/>
    /// </type>
    public class request:SprotoTypeBase
    {
      private static int max_field_count = 3;
      public request() : base(max_field_count){}
      public request(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private long _crystal;
      private long _code;
      public long crystal {
        set {
          // Any assignment sets bit 0, so crystal 0 is sent and not left out.
          has_field.set_field(0, true);
          _crystal = value;
        }
        get {
          return _crystal;
        }
      }
      public bool HasCrystal {
        get {
          return has_field.has_field(0);
        }
      }
      
      public long code {
        set {
          has_field.set_field(1, true);
          _code = value;
        }
        get {
          return _code;
        }
      }
      public bool HasCode {
        get {
          return has_field.has_field(1);
        }
      }
      
      protected override void decode ()
      {
        int tag = -1;
        // Tags other than 1 and 2 are passed to read_unknow_data, so crystal and code are still
        // read around them.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            crystal = deserialize.read_integer ();
            break;
          case 2:
            code = deserialize.read_integer ();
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
        // crystal is written before code. A field that was never set is left out.
        if (this.HasCrystal) {
          this.serialize.write_integer (this.crystal, 1);
        }
        if (this.HasCode) {
          this.serialize.write_integer (this.code, 2);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        // With crystal 50 and code unset, the result is "{crystal:50;}".
        if(this.HasCrystal)
        {
          ret += "crystal:" + this.crystal.ToString () + ";";
        }
        if(this.HasCode)
        {
          ret += "code:" + this.code.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
  }
}
