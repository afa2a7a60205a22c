/*
 * Message header holding three long fields, each with a presence bit in has_field. The byte[]
 * constructor decodes at once through the property setters, so every field found in the buffer
 * reads back as present. encode writes only the present fields, in the order type, session,
 * timestamp, and returns the value of serialize.close().
 */
using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Packet header with message type, session and timestamp. Unlike the town types, tags here start at 0:
	/// tag 0 is type, tag 1 is session and tag 2 is timestamp, matching the has_field indices directly.
	/// </summary>
	public class package : Sproto.SprotoTypeBase
	{
	    #region Data
	    /// <summary>
	    /// Slot count passed to the base constructor; it covers indices 0 to 2 used by the three
	    /// properties.
	    /// </summary>
	    private static int max_field_count = 3;
	    private long _type;
	    private long _session;
	    private long _timestamp;
	    #endregion
	    #region property define.
	    public long type
	    {
	        get
	        {
	            return _type;
	        }
	        set
	        {
	            // Setting type marks it present even when the value is 0, so an explicit zero is
	            // still encoded while a never-assigned field is left out.
	            has_field.set_field(0, true);
	            _type = value;
	        }
	    }
	    public long session
	    {
	        get
	        {
	            return _session;
	        }
	        set
	        {
	            has_field.set_field(1, true);
	            _session = value;
	        }
	    }
	    public long timestamp
	    {
	        get
	        {
	            return _timestamp;
	        }
	        set
	        {
	            has_field.set_field(2, true);
	            _timestamp = value;
	        }
	    }
	    #endregion
	    #region property help function.
	    public bool HasType
	    {
	        get
	        {
	            return has_field.has_field(0);
	        }
	    }
	    public bool HasSession
	    {
	        get
	        {
	            return has_field.has_field(1);
	        }
	    }
	    #endregion
	    #region Ctor.
	    public package():base(max_field_count)
	    {
	    }
	    /// <summary>
	    /// Decoding runs inside the constructor, so fields absent from the buffer stay 0 with their
	    /// bit clear.
	    /// </summary>
	    public package(byte[] buffer):base(max_field_count, buffer)
	    {
	        decode();
	    }
	    #endregion
	    #region Decode
	    /// <summary>
	    /// Unknown tags are skipped, so a header carrying extra fields still yields type, session
	    /// and timestamp.
	    /// </summary>
	    protected override void decode()
	    {
	        int tag = -1;
	        while(-1 != (tag = deserialize.read_tag()))
	        {
	            switch(tag)
	            {
	            case 0:
	                this.type = this.deserialize.read_integer();
	                break;
	            case 1:
	                this.session = this.deserialize.read_integer();
	                break;
	            case 2:
	                this.timestamp = this.deserialize.read_integer();
	                break;
	            default:
	                this.deserialize.read_unknow_data();
	                break;
	            }
	        }
	    }
	    #endregion
	    #region Serialize.
	    public override int encode(SprotoStream stream)
	    {
	        // open has to run before the write calls so they target the given stream; close ends
	        // the message and supplies encode's return value.
	        this.serialize.open(stream);
	        if (this.has_field.has_field(0))
	        {
	            this.serialize.write_integer(this.type, 0);
	        }
	        if (this.has_field.has_field(1))
	        {
	            this.serialize.write_integer(this.session, 1);
	        }
	        if (this.has_field.has_field(2))
	        {
	            this.serialize.write_integer(this.timestamp, 2);
	        }
	        return this.serialize.close();
	    }
	    #endregion
	}
}
