/*
 * Defines the Create response: an integer uid on tag 1, a string token on tag 2 and an integer
 * result on tag 3, all optional. It is built from received bytes through the buffer constructor,
 * or filled and encoded. Presence bits 0 to 2 follow the three tags in order, and only the fields
 * that were set reach the output or ToString.
 */
using Sproto;

namespace SprotoType
{
  public class Create
  {
    /// <type name=".Create">
    /// <field name="uid" type="integer" tag="1"/>
    /// <field name="token" type="string" tag="2"/>
    /// <field name="result" type="integer" tag="3"/>
    /// </type>
    public class response:SprotoTypeBase
    {
      private static int max_field_count = 4;
      public response() : base(max_field_count){}
      /// <summary>
      /// The fields are decoded inside this constructor. The Has properties then tell a caller
      /// which of uid, token and result the sender actually included.
      /// </summary>
      public response(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private long _uid;
      private string _token;
      private long _result;
      public long uid {
        set {
          has_field.set_field(0, true);
          _uid = value;
        }
        get {
          return _uid;
        }
      }
      public bool HasUid {
        get {
          return has_field.has_field(0);
        }
      }
      
      public string token {
        set {
          has_field.set_field(1, true);
          // Setting token to any string, empty included, sets bit 1.
          _token = value;
        }
        get {
          return _token;
        }
      }
      public bool HasToken {
        get {
          return has_field.has_field(1);
        }
      }
      
      public long result {
        set {
          has_field.set_field(2, true);
          _result = value;
        }
        get {
          return _result;
        }
      }
      public bool HasResult {
        get {
          return has_field.has_field(2);
        }
      }
      
      protected override void decode ()
      {
        int tag = -1;
        // A tag repeated in the buffer overwrites the earlier value. Tags above 3 go to
        // read_unknow_data.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            uid = deserialize.read_integer ();
            break;
          case 2:
            token = deserialize.read_string ();
            break;
          case 3:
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
        if (this.HasUid) {
          this.serialize.write_integer (this.uid, 1);
        }
        // token is written as a string with write_string; uid and result are written as integers.
        if (this.HasToken) {
          this.serialize.write_string (this.token, 2);
        }
        if (this.HasResult) {
          this.serialize.write_integer (this.result, 3);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        // For uid 9 and result 0, it gives "{uid:9;result:0;}". The 0 shows because result was
        // set, not because it is nonzero.
        if(this.HasUid)
        {
          ret += "uid:" + this.uid.ToString () + ";";
        }
        if(this.HasToken)
        {
          ret += "token:" + this.token.ToString () + ";";
        }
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
