/*
 * Defines the ConfirmCityFactorChange request, which carries one optional integer, session, under
 * wire tag 1. The value is set or read through the property, the has_field bit 0 records whether
 * it was set, and encode writes the value only when that bit is on.
 */
using Sproto;

namespace SprotoType
{
  public class ConfirmCityFactorChange
  {
    /// <type name=".ConfirmCityFactorChange">
    /// <field name="session" type="integer" tag="1"/>
    /// </type>
    public class request:SprotoTypeBase
    {
      private static int max_field_count = 2;
      public request() : base(max_field_count){}
      public request(byte[] buffer) : base(max_field_count, buffer) { this.decode (); }
      private long _session;
      public long session {
        set {
          // Assigning 0 still sets the bit, so a session of 0 is sent. Leaving the property
          // unassigned is what leaves it out.
          has_field.set_field(0, true);
          _session = value;
        }
        get {
          return _session;
        }
      }
      public bool HasSession {
        get {
          return has_field.has_field(0);
        }
      }
      protected override void decode ()
      {
        int tag = -1;
        // Only tag 1 is kept; any other tag is read and dropped by read_unknow_data.
        while (-1 != (tag = deserialize.read_tag ())) {
          switch (tag) {
          case 1:
            session = deserialize.read_integer ();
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
        if (this.HasSession) {
          this.serialize.write_integer (this.session, 1);
        }
        return this.serialize.close ();
      }
      
      public override string ToString()
      {
        string ret = "{";
        if(this.HasSession)
        {
          // Prints "{session:42;}" for session 42, or "{}" if it was never set.
          ret += "session:" + this.session.ToString () + ";";
        }
        ret += "}";
        return ret;
      }
    }
  }
}
