/// <summary>
/// Auto Generation Dont Modify!
/// <summary>

namespace SprotoType
{	public class GuildDonate
	{	public GuildDonate()
		{
		}

		/// <summary>
		/// Request with two optional integers: presence index 0 is carried on tag 1 and index 1 on
		/// tag 2.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			private long _tech_type;

			private long _tech_level;

			private static int max_field_count = 3;

			public request() : base(max_field_count)
			{
			}

			/// <summary>
			/// Fills the fields from the buffer during construction by calling decode.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode();
			}

			public long tech_type
			{
				get{ return this._tech_type; }
				// Marks index 0 present, so an assigned 0 is still encoded. This is how a set 0
				// differs from an unset field, which is not written at all.
				set{ base.has_field.set_field(0, true); this._tech_type = value; }
			}
			public bool HasTech_type
			{
				get{ return base.has_field.has_field(0); }
			}

			public long tech_level
			{
				get{ return this._tech_level; }
				set{ base.has_field.set_field(1, true); this._tech_level = value; }
			}
			public bool HasTech_level
			{
				get{ return base.has_field.has_field(1); }
			}

			/// <summary>
			/// Unknown tags are skipped rather than treated as errors, so extra fields in the
			/// buffer do not stop tags 1 and 2 from being decoded.
			/// </summary>
			protected override void decode () 
			{
				int tag = -1;
				while (-1 != (tag = this.deserialize.read_tag()))
				{
					switch (tag) 
					{
					case 1 : 
						this.tech_type = this.deserialize.read_integer();
						break;
					case 2 : 
						this.tech_level = this.deserialize.read_integer();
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
					this.serialize.write_integer (this._tech_type, 1);
				}
				if (this.has_field.has_field(1))
				{
					this.serialize.write_integer (this._tech_level, 2);
				}
				return this.serialize.close ();
			}
			
			
			public override string ToString()
			{
				string ret = "{";
				if (this.has_field.has_field(0))
				{
					ret = ret + "tech_type:" + this.tech_type + ";";
				}
				if (this.has_field.has_field(1))
				{
					ret = ret + "tech_level:" + this.tech_level + ";";
				}
				ret = ret + "}";
				return ret;
			}
		}



		/// <summary>
		/// Response with seven optional integers. Wire tag 5 is not used, so presence indices 0–3
		/// sit on tags 1–4 and indices 4–6 sit on tags 6–8.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			private long _errcode;

			private long _tech_type;

			private long _tech_level;

			private long _tech_point;

			private long _max_donate_uid;

			private long _max_donate_count;

			private long _donate_count;

			private static int max_field_count = 9;

			public response() : base(max_field_count)
			{
			}

			/// <summary>
			/// Decoding runs inside the constructor, so the Has* flags reflect the buffer as soon
			/// as the object exists.
			/// </summary>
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

			public long tech_type
			{
				get{ return this._tech_type; }
				set{ base.has_field.set_field(1, true); this._tech_type = value; }
			}
			public bool HasTech_type
			{
				get{ return base.has_field.has_field(1); }
			}

			public long tech_level
			{
				get{ return this._tech_level; }
				set{ base.has_field.set_field(2, true); this._tech_level = value; }
			}
			public bool HasTech_level
			{
				get{ return base.has_field.has_field(2); }
			}

			public long tech_point
			{
				get{ return this._tech_point; }
				set{ base.has_field.set_field(3, true); this._tech_point = value; }
			}
			public bool HasTech_point
			{
				get{ return base.has_field.has_field(3); }
			}

			public long max_donate_uid
			{
				get{ return this._max_donate_uid; }
				set{ base.has_field.set_field(4, true); this._max_donate_uid = value; }
			}
			public bool HasMax_donate_uid
			{
				get{ return base.has_field.has_field(4); }
			}

			public long max_donate_count
			{
				get{ return this._max_donate_count; }
				set{ base.has_field.set_field(5, true); this._max_donate_count = value; }
			}
			public bool HasMax_donate_count
			{
				get{ return base.has_field.has_field(5); }
			}

			public long donate_count
			{
				get{ return this._donate_count; }
				set{ base.has_field.set_field(6, true); this._donate_count = value; }
			}
			public bool HasDonate_count
			{
				get{ return base.has_field.has_field(6); }
			}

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
					case 2 : 
						this.tech_type = this.deserialize.read_integer();
						break;
					case 3 : 
						this.tech_level = this.deserialize.read_integer();
						break;
					case 4 : 
						this.tech_point = this.deserialize.read_integer();
						break;
					// After tag 4, the next known tag is 6. A tag 5 in the buffer falls to the
					// default branch and is dropped.
					case 6 : 
						this.max_donate_uid = this.deserialize.read_integer();
						break;
					case 7 : 
						this.max_donate_count = this.deserialize.read_integer();
						break;
					case 8 : 
						this.donate_count = this.deserialize.read_integer();
						break;
					// Handles tag 5, tag 0 and any tag above 8.
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Writes present fields in rising tag order. For example, with only max_donate_uid
			/// set, a single field goes out under tag 6.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream) 
			{
				this.serialize.open (stream);
				if (this.has_field.has_field(0))
				{
					this.serialize.write_integer (this._errcode, 1);
				}
				if (this.has_field.has_field(1))
				{
					this.serialize.write_integer (this._tech_type, 2);
				}
				if (this.has_field.has_field(2))
				{
					this.serialize.write_integer (this._tech_level, 3);
				}
				if (this.has_field.has_field(3))
				{
					this.serialize.write_integer (this._tech_point, 4);
				}
				if (this.has_field.has_field(4))
				{
					// This is where the skipped tag shows on the write side: index 4 maps to tag
					// 6, matching case 6 in decode.
					this.serialize.write_integer (this._max_donate_uid, 6);
				}
				if (this.has_field.has_field(5))
				{
					this.serialize.write_integer (this._max_donate_count, 7);
				}
				if (this.has_field.has_field(6))
				{
					this.serialize.write_integer (this._donate_count, 8);
				}
				return this.serialize.close ();
			}
			
			
			/// <summary>
			/// Output labels are the property names, not the wire tags, so a field decoded from tag
			/// 6 prints as max_donate_uid.
			/// </summary>
			public override string ToString()
			{
				string ret = "{";
				if (this.has_field.has_field(0))
				{
					ret = ret + "errcode:" + this.errcode + ";";
				}
				if (this.has_field.has_field(1))
				{
					ret = ret + "tech_type:" + this.tech_type + ";";
				}
				if (this.has_field.has_field(2))
				{
					ret = ret + "tech_level:" + this.tech_level + ";";
				}
				if (this.has_field.has_field(3))
				{
					ret = ret + "tech_point:" + this.tech_point + ";";
				}
				if (this.has_field.has_field(4))
				{
					ret = ret + "max_donate_uid:" + this.max_donate_uid + ";";
				}
				if (this.has_field.has_field(5))
				{
					ret = ret + "max_donate_count:" + this.max_donate_count + ";";
				}
				if (this.has_field.has_field(6))
				{
					ret = ret + "donate_count:" + this.donate_count + ";";
				}
				ret = ret + "}";
				return ret;
			}
		}


	}
}
