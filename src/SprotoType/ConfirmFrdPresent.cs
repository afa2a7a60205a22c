/*
 * Defines the ConfirmFrdPresent request, which carries two optional strings: frd_id on tag 1 and
 * sender_id on tag 2. Presence bits 0 and 1 record which strings were assigned. encode writes only
 * those, in tag order, and decode fills them from a buffer while skipping tags it does not know.
 */
using Sproto;

namespace SprotoType
{
  public class ConfirmFrdPresent
  {
    /// <type name=".ConfirmFrdPresent">
    /// <field name="frd_id" type="string" tag="1"/>
    /// <field name="sender_id" type="string" tag="2"/>
    /// </type>
    public class request:SprotoTypeBase
    {
      private static int max_field_count = 3;
      public request() : base(max_field_count){}
      public request(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private string _frd_id;
      private string _sender_id;
      public string frd_id {
        set {
          // A field counts as set because it was assigned, not because of what the string holds.
          // Assigning an empty string still sets bit 0 and sends the field.
          has_field.set_field(0, true);
          _frd_id = value;
        }
        get {
          return _frd_id;
        }
      }
      public bool HasFrd_id {
        get {
          return has_field.has_field(0);
        }
      }
      
      public string sender_id {
        set {
          has_field.set_field(1, true);
          _sender_id = value;
        }
        get {
          return _sender_id;
        }
      }
      public bool HasSender_id {
        get {
          return has_field.has_field(1);
        }
      }
      
      protected override void decode ()
      {
        int tag = -1;
        // A buffer that holds only tag 2 leaves frd_id unset, so HasFrd_id is false while
        // sender_id is filled.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            frd_id = deserialize.read_string ();
            break;
          case 2:
            sender_id = deserialize.read_string ();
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
        // frd_id is written first, then sender_id. The order follows ascending tags, not the order
        // the properties were set.
        if (this.HasFrd_id) {
          this.serialize.write_string (this.frd_id, 1);
        }
        if (this.HasSender_id) {
          this.serialize.write_string (this.sender_id, 2);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        // For frd_id "a" and sender_id "b", the result is "{frd_id:a;sender_id:b;}".
        if(this.HasFrd_id)
        {
          ret += "frd_id:" + this.frd_id.ToString () + ";";
        }
        if(this.HasSender_id)
        {
          ret += "sender_id:" + this.sender_id.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
  }
}
