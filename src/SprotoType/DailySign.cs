/*
 * Defines the DailySign request, which carries one optional common.Checksum object. The object
 * goes on wire tag 2 but uses presence bit 0, so the bit index and the tag number differ here.
 * encode writes the object only when it was assigned, and decode reads it back from tag 2.
 */
using Sproto;

namespace SprotoType
{
  public class DailySign
  {
    /// <type name=".DailySign">
    /// <request name="daily_sign">
    /// <field name="checksum" type=".common.Checksum" tag="2"/>
    /// </request>
    /// </type>
    public class request:SprotoTypeBase
    {
      private static int max_field_count = 2;
      public request() : base(max_field_count){}
      public request(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private  common.Checksum _checksum;
      public  common.Checksum checksum {
        set {
          // Bit 0 stands for checksum even though its wire tag is 2. The bit follows the field's
          // position, not its tag.
          has_field.set_field(0, true);
          _checksum = value;
        }
        get {
          return _checksum;
        }
      }
      
      public bool HasChecksum {
        get {
          return has_field.has_field(0);
        }
      }
      
      protected override void decode ()
      {
        int tag = -1;
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          // Tag 2 is the only known tag, so any data under tag 1 is skipped as unknown.
          case 2:
            checksum = deserialize.read_obj<common.Checksum> ();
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
        if (this.HasChecksum) {
          // When checksum was never assigned, the request is encoded with no fields.
          this.serialize.write_obj (this.checksum, 2);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        // The checksum's own ToString output is placed after "checksum:".
        if(this.HasChecksum)
        {
          ret += "checksum:" + this.checksum.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
  }
}
