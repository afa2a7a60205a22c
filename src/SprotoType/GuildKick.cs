/// <summary>
/// Auto Generation Dont Modify!
/// <summary>

namespace SprotoType
{	public class GuildKick
	{	public GuildKick()
		{
		}

		/// <summary>
		/// Request with one optional integer, kick_uid, on tag 1.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			private long _kick_uid;

			private static int max_field_count = 2;

			public request() : base(max_field_count)
			{
			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				// Decoding happens here, so a request received as bytes needs no separate decode
				// call.
				this.decode();
			}

			public long kick_uid
			{
				get{ return this._kick_uid; }
				set{ base.has_field.set_field(0, true); this._kick_uid = value; }
			}
			public bool HasKick_uid
			{
				get{ return base.has_field.has_field(0); }
			}

			protected override void decode () 
			{
				int tag = -1;
				while (-1 != (tag = this.deserialize.read_tag()))
				{
					switch (tag) 
					{
					case 1 : 
						this.kick_uid = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode (Sproto.SprotoStream stream) 
			{
				this.serialize.open (stream);
				// If kick_uid was never set, nothing is written between open and close.
				if (this.has_field.has_field(0))
				{
					this.serialize.write_integer (this._kick_uid, 1);
				}
				return this.serialize.close ();
			}
			
			
			public override string ToString()
			{
				string ret = "{";
				if (this.has_field.has_field(0))
				{
					ret = ret + "kick_uid:" + this.kick_uid + ";";
				}
				ret = ret + "}";
				return ret;
			}
		}



		/// <summary>
		/// Response carrying only an optional errcode on tag 1.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			private long _errcode;

			private static int max_field_count = 2;

			public response() : base(max_field_count)
			{
			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode();
			}

			public long errcode
			{
				get{ return this._errcode; }
				set{ base.has_field.set_field(0, true); this._errcode = value; }
			}
			public bool HasErrcode
			{
				get{ return base.has_field.has_field(0); }
			}

			/// <summary>
			/// Tag 1 fills errcode through its setter; every other tag is skipped with
			/// read_unknow_data.
			/// </summary>
			protected override void decode () 
			{
				int tag = -1;
				while (-1 != (tag = this.deserialize.read_tag()))
				{
					switch (tag) 
					{
					case 1 : 
						this.errcode = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			public override int encode (Sproto.SprotoStream stream) 
			{
				this.serialize.open (stream);
				if (this.has_field.has_field(0))
				{
					this.serialize.write_integer (this._errcode, 1);
				}
				return this.serialize.close ();
			}
			
			
			/// <summary>
			/// Prints "{errcode:0;}" when errcode was set to 0, and "{}" when it was never set.
			/// </summary>
			public override string ToString()
			{
				string ret = "{";
				if (this.has_field.has_field(0))
				{
					ret = ret + "errcode:" + this.errcode + ";";
				}
				ret = ret + "}";
				return ret;
			}
		}


	}
}
