/// <summary>
/// Auto Generation Dont Modify!
/// <summary>

namespace SprotoType
{	public class GuildEndChallenge
	{	public GuildEndChallenge()
		{
		}

		/// <summary>
		/// Request with two optional integers: challenge_id on tag 1 and win on tag 2. Both are
		/// read and written as long values.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			private long _challenge_id;

			private long _win;

			private static int max_field_count = 3;

			public request() : base(max_field_count)
			{
			}

			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode();
			}

			public long challenge_id
			{
				get{ return this._challenge_id; }
				set{ base.has_field.set_field(0, true); this._challenge_id = value; }
			}
			public bool HasChallenge_id
			{
				get{ return base.has_field.has_field(0); }
			}

			public long win
			{
				get{ return this._win; }
				// Marks index 1 present. Setting win to 0 still sends tag 2, and a receiver can
				// tell this apart from an absent field through HasWin.
				set{ base.has_field.set_field(1, true); this._win = value; }
			}
			public bool HasWin
			{
				get{ return base.has_field.has_field(1); }
			}

			/// <summary>
			/// Each known tag is assigned through its setter, so afterwards the Has* flags report
			/// exactly which of the two tags the buffer held.
			/// </summary>
			protected override void decode () 
			{
				int tag = -1;
				while (-1 != (tag = this.deserialize.read_tag()))
				{
					switch (tag) 
					{
					case 1 : 
						this.challenge_id = this.deserialize.read_integer();
						break;
					case 2 : 
						this.win = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Fields are written only when present. If neither was set, the message carries no
			/// fields.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream) 
			{
				this.serialize.open (stream);
				if (this.has_field.has_field(0))
				{
					this.serialize.write_integer (this._challenge_id, 1);
				}
				if (this.has_field.has_field(1))
				{
					this.serialize.write_integer (this._win, 2);
				}
				return this.serialize.close ();
			}
			
			
			public override string ToString()
			{
				string ret = "{";
				if (this.has_field.has_field(0))
				{
					ret = ret + "challenge_id:" + this.challenge_id + ";";
				}
				if (this.has_field.has_field(1))
				{
					ret = ret + "win:" + this.win + ";";
				}
				ret = ret + "}";
				return ret;
			}
		}


	}
}
