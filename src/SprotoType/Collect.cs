/*
 * Defines the Collect request: three integer fields and a nested common.Checksum, each optional.
 * Whether a field is set is tracked in the base class's has_field bits, not by a special value. To
 * send, a caller sets properties and calls encode, which writes only the set fields in ascending
 * tag order. To receive, a caller passes a buffer to the byte[] constructor, which decodes it at
 * once. ToString lists the set fields for logs.
 */
using Sproto;

namespace SprotoType
{
  public class Collect
  {
    /// <type name=".Collect">
    /// <field name="ubid" type="integer" tag="1"/>
    /// <field name="count" type="integer" tag="2"/>
    /// <field name="amount" type="integer" tag="3"/>
    /// <field name="checksum" type=".common.Checksum" tag="4"/>
    /// </type>
    public class request:SprotoTypeBase
    {
      private static int max_field_count = 5;
      public request() : base(max_field_count){}
      /// <summary>
      /// Decoding runs inside this constructor, so the object comes back already filled. Fields
      /// missing from the buffer keep their default values, and their Has properties return false.
      /// </summary>
      public request(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private long _ubid;
      private long _count;
      private long _amount;
      private  common.Checksum _checksum;
      public long ubid {
        set {
          // Bit index 0 stands for wire tag 1, and later fields follow the same pattern. Any
          // assignment marks the field as set, including 0, so encode will write it.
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
      
      public long count {
        set {
          has_field.set_field(1, true);
          _count = value;
        }
        get {
          return _count;
        }
      }
      public bool HasCount {
        get {
          return has_field.has_field(1);
        }
      }
      
      public long amount {
        set {
          has_field.set_field(2, true);
          _amount = value;
        }
        get {
          return _amount;
        }
      }
      public bool HasAmount {
        get {
          return has_field.has_field(2);
        }
      }
      
      public  common.Checksum checksum {
        set {
          has_field.set_field(3, true);
          _checksum = value;
        }
        get {
          return _checksum;
        }
      }
      
      public bool HasChecksum {
        get {
          return has_field.has_field(3);
        }
      }
      
      protected override void decode ()
      {
        int tag = -1;
        // read_tag returns -1 when the data ends. If a tag appears twice, the setter runs twice
        // and the later value wins.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            ubid = deserialize.read_integer ();
            break;
          case 2:
            count = deserialize.read_integer ();
            break;
          case 3:
            amount = deserialize.read_integer ();
            break;
          case 4:
            checksum = deserialize.read_obj<common.Checksum> ();
            break;
          default:
            // Unknown tags are skipped instead of stopping the decode, so the other known fields
            // still load.
            deserialize.read_unknow_data ();
            break;
          }
        }
      }
      
      public override int encode (SprotoStream stream)
      {
        this.serialize.open (stream);
        if (this.HasUbid) {
          this.serialize.write_integer (this.ubid, 1);
        }
        if (this.HasCount) {
          this.serialize.write_integer (this.count, 2);
        }
        if (this.HasAmount) {
          this.serialize.write_integer (this.amount, 3);
        }
        if (this.HasChecksum) {
          // write_obj encodes the whole Checksum object under tag 4. A field whose Has property is
          // false is left out of the output.
          this.serialize.write_obj (this.checksum, 4);
        }
        // encode hands back the int that close returns.
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        // With nothing set this returns "{}"; with ubid 5 and count 2 it returns
        // "{ubid:5;count:2;}".
        string ret = "{";
        if(this.HasUbid)
        {
          ret += "ubid:" + this.ubid.ToString () + ";";
        }
        if(this.HasCount)
        {
          ret += "count:" + this.count.ToString () + ";";
        }
        if(this.HasAmount)
        {
          ret += "amount:" + this.amount.ToString () + ";";
        }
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
