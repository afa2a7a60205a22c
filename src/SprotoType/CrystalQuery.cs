/*
 * Defines the CrystalQuery response, which holds one optional integer, crystal, on wire tag 1. It
 * is built from a received buffer, which is decoded at once, or filled and encoded. HasCrystal
 * tells apart a crystal that was sent from one left at its default.
 */
using Sproto;

namespace SprotoType
{
  public class CrystalQuery
  {
    /// <type name=".CrystalQuery">
    /// <response>
    /// <field name="crystal" type="integer" tag="1"/>
    /// </response>
    /// </type>
    public class response:SprotoTypeBase
    {
      private static int max_field_count = 2;
      public response() : base(max_field_count){}
      public response(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private long _crystal;
      public long crystal {
        set {
          // Bit 0 is set on any assignment, so crystal 0 counts as set and is written.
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
      protected override void decode ()
      {
        int tag = -1;
        // A buffer without tag 1 leaves crystal at 0 and HasCrystal false.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            crystal = deserialize.read_integer ();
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
        if (this.HasCrystal) {
          this.serialize.write_integer (this.crystal, 1);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        // Gives "{crystal:12;}" for 12, or "{}" when unset.
        if(this.HasCrystal)
        {
          ret += "crystal:" + this.crystal.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
  }
}
