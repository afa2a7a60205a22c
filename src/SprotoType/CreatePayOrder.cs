/*
 * Defines the two messages of CreatePayOrder. The request carries an optional product_id string,
 * and the response carries an optional payload string. Both messages put their one field on wire
 * tag 1, but they are separate classes with their own presence bits, so a buffer must be decoded
 * with the class that matches its direction. Each class encodes only a field that was set and
 * skips unknown tags when decoding.
 */
using Sproto;

namespace SprotoType
{
  public class CreatePayOrder
  {
    /// <type name=".CreatePayOrder">
    /// <request name="create_pay_order">
    /// <field name="product_id" type="string" tag="1"/>
    /// </request>
    /// <response>
    /// <field name="payload" type="string" tag="1"/>
    /// </response>
    /// </type>
    public class request:SprotoTypeBase
    {
      private static int max_field_count = 2;
      public request() : base(max_field_count){}
      public request(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private string _product_id;
      public string product_id {
        set {
          // Bit 0 marks product_id as set. Assigning an empty string still counts.
          has_field.set_field(0, true);
          _product_id = value;
        }
        get {
          return _product_id;
        }
      }
      public bool HasProduct_id {
        get {
          return has_field.has_field(0);
        }
      }
      protected override void decode ()
      {
        int tag = -1;
        // Only tag 1 is read as product_id. Other tags are consumed and dropped.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            product_id = deserialize.read_string ();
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
        // When product_id was not set, the request is encoded with no fields.
        if (this.HasProduct_id) {
          this.serialize.write_string (this.product_id, 1);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        if(this.HasProduct_id)
        {
          ret += "product_id:" + this.product_id.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
    /// <response>
    /// <field name="payload" type="string" tag="1"/>
    /// </response>
    public class response:SprotoTypeBase
    {
      /// <summary>
      /// The response uses its own has_field storage, separate from the request's, because it goes
      /// to its own base instance.
      /// </summary>
      private static int max_field_count = 2;
      public response() : base(max_field_count){}
      /// <summary>
      /// Decodes the buffer at once, so payload and HasPayload are ready when construction returns.
      /// </summary>
      public response(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private string _payload;
      public string payload {
        set {
          has_field.set_field(0, true);
          _payload = value;
        }
        get {
          return _payload;
        }
      }
      public bool HasPayload {
        get {
          return has_field.has_field(0);
        }
      }
      protected override void decode ()
      {
        int tag = -1;
        // Tag 1 here means payload. The same bytes decoded as a request would land in product_id
        // instead.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            payload = deserialize.read_string ();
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
        if (this.HasPayload) {
          this.serialize.write_string (this.payload, 1);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        if(this.HasPayload)
        {
          // For payload "x", the result is "{payload:x;}".
          ret += "payload:" + this.payload.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
  }
}
