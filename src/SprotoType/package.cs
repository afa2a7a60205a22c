using Sproto;

namespace SprotoType
{
	/// <summary>
	/// Packet header with message type and session. Unlike the town types, tags here start at 0:
	/// tag 0 is type and tag 1 is session, matching the has_field indices directly.
	/// </summary>
	public class Package : Sproto.SprotoTypeBase
	{
	    #region Data
	    private static int max_field_count = 2;
	    private long _type;
	    private long _session;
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
	    public Package():base(max_field_count)
	    {
	    }
	    public Package(byte[] buffer):base(max_field_count, buffer)
	    {
	        decode();
	    }
	    #endregion
	    #region Decode
	    /// <summary>
	    /// Unknown tags are skipped, so a header carrying extra fields still yields type and
	    /// session.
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
	            default:
	                this.deserialize.read_unknow_data();
	                break;
	            }
	        }
	    }
	    #endregion
	    #region Serialize.
	    /// <summary>
	    /// Writes type under tag 0, matching the decode case. Moving it to tag 1 would make the
	    /// peer read it as session.
	    /// </summary>
	    public override int encode(SprotoStream stream)
	    {
	        this.serialize.open(stream);
	        if (this.has_field.has_field(0))
	        {
	            this.serialize.write_integer(this.type, 0);
	        }
	        if (this.has_field.has_field(1))
	        {
	            this.serialize.write_integer(this.session, 1);
	        }
	        return this.serialize.close();
	    }
	    #endregion
	}
}
