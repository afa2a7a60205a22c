/*
 * Defines the CreateSoldier request, which holds two optional integers: ubid on tag 1 and
 * troop_type on tag 2. Setting a property turns on its has_field bit. encode writes only the
 * fields whose bits are on, in tag order, and the byte[] constructor decodes a received message
 * into the same fields.
 */
using Sproto;

namespace SprotoType
{
  public class CreateSoldier
  {
    /// <type name=".CreateSoldier">
    /// <request>
    /// <field name="ubid" type="integer" tag="1"/>
    /// <field name="troop_type" type="integer" tag="2"/>
    /// </request>
    /// </type>
    public class request:SprotoTypeBase
    {
      private static int max_field_count = 3;
      public request() : base(max_field_count){}
      /// <summary>
      /// Decoding happens here, in the constructor. A buffer with only tag 2 leaves ubid at 0 and
      /// HasUbid false.
      /// </summary>
      public request(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private long _ubid;
      private long _troop_type;
      public long ubid {
        set {
          // Bit 0 goes with ubid and tag 1, and bit 1 goes with troop_type and tag 2.
          has_field.set_field(0, true);
          _ubid = value;
        }
        get {
          return _ubid;
        }
      }
      public bool HasUbid {
        get {
          return has_field.has_field(0);
        }
      }
      
      public long troop_type {
        set {
          has_field.set_field(1, true);
          _troop_type = value;
        }
        get {
          return _troop_type;
        }
      }
      public bool HasTroop_type {
        get {
          return has_field.has_field(1);
        }
      }
      
      protected override void decode ()
      {
        int tag = -1;
        // Keeps reading until read_tag returns -1. An unknown tag is skipped and does not fail the
        // decode.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            ubid = deserialize.read_integer ();
            break;
          case 2:
            troop_type = deserialize.read_integer ();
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
        // Fields that were not set are left out of the stream entirely, rather than written as 0.
        if (this.HasUbid) {
          this.serialize.write_integer (this.ubid, 1);
        }
        if (this.HasTroop_type) {
          this.serialize.write_integer (this.troop_type, 2);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        // For ubid 4 and troop_type 2, the result is "{ubid:4;troop_type:2;}".
        if(this.HasUbid)
        {
          ret += "ubid:" + this.ubid.ToString () + ";";
        }
        if(this.HasTroop_type)
        {
          ret += "troop_type:" + this.troop_type.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
  }
}
