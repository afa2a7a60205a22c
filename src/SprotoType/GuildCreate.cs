/// <summary>
/// Auto Generation Dont Modify!
/// <summary>

namespace SprotoType
{	public class GuildCreate
	{	public GuildCreate()
		{
		}

		/// <summary>
		/// Request message with eight optional fields. Each field has a backing field, a setter
		/// that records presence, and a Has* flag. The encode and decode methods map presence
		/// indices 0–7 to wire tags 2–9.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			private string _name;

			private long _ivite_type;

			private string _desc;

			private long _medal_min;

			private string _banner;

			private string _notice;

			private string _contact_way;

			private long _country;

			/// <summary>
			/// Static, so all instances share it. Both constructors pass it to the base class,
			/// which owns the has_field presence record used by every property below.
			/// </summary>
			private static int max_field_count = 9;

			public request() : base(max_field_count)
			{
			}

			/// <summary>
			/// Calls decode during construction, so a request built from a buffer already has each
			/// field it carried marked present.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode();
			}

			public string name
			{
				get{ return this._name; }
				// Marks index 0 present even when the value is null or empty, so encode will then
				// write tag 2 for it.
				set{ base.has_field.set_field(0, true); this._name = value; }
			}
			/// <summary>
			/// Becomes true only after the setter has run, either directly or during decode. The
			/// getter returns null both for a name never set and for one set to null, and this flag
			/// is what tells the two apart.
			/// </summary>
			public bool HasName
			{
				get{ return base.has_field.has_field(0); }
			}

			public long ivite_type
			{
				get{ return this._ivite_type; }
				set{ base.has_field.set_field(1, true); this._ivite_type = value; }
			}
			public bool HasIvite_type
			{
				get{ return base.has_field.has_field(1); }
			}

			public string desc
			{
				get{ return this._desc; }
				set{ base.has_field.set_field(2, true); this._desc = value; }
			}
			public bool HasDesc
			{
				get{ return base.has_field.has_field(2); }
			}

			public long medal_min
			{
				get{ return this._medal_min; }
				set{ base.has_field.set_field(3, true); this._medal_min = value; }
			}
			public bool HasMedal_min
			{
				get{ return base.has_field.has_field(3); }
			}

			public string banner
			{
				get{ return this._banner; }
				set{ base.has_field.set_field(4, true); this._banner = value; }
			}
			public bool HasBanner
			{
				get{ return base.has_field.has_field(4); }
			}

			public string notice
			{
				get{ return this._notice; }
				set{ base.has_field.set_field(5, true); this._notice = value; }
			}
			public bool HasNotice
			{
				get{ return base.has_field.has_field(5); }
			}

			public string contact_way
			{
				get{ return this._contact_way; }
				set{ base.has_field.set_field(6, true); this._contact_way = value; }
			}
			public bool HasContact_way
			{
				get{ return base.has_field.has_field(6); }
			}

			public long country
			{
				get{ return this._country; }
				set{ base.has_field.set_field(7, true); this._country = value; }
			}
			public bool HasCountry
			{
				get{ return base.has_field.has_field(7); }
			}

			/// <summary>
			/// Reads tags until read_tag returns -1. Each known tag goes through its property
			/// setter, so presence is recorded. For example, a buffer holding tags 2 and 9 leaves
			/// only HasName and HasCountry true.
			/// </summary>
			protected override void decode () 
			{
				int tag = -1;
				while (-1 != (tag = this.deserialize.read_tag()))
				{
					switch (tag) 
					{
					case 2 : 
						this.name = this.deserialize.read_string();
						break;
					case 3 : 
						this.ivite_type = this.deserialize.read_integer();
						break;
					case 4 : 
						this.desc = this.deserialize.read_string();
						break;
					case 5 : 
						this.medal_min = this.deserialize.read_integer();
						break;
					case 6 : 
						this.banner = this.deserialize.read_string();
						break;
					case 7 : 
						this.notice = this.deserialize.read_string();
						break;
					case 8 : 
						this.contact_way = this.deserialize.read_string();
						break;
					case 9 : 
						this.country = this.deserialize.read_integer();
						break;
					// Tags outside 2–9, including 0 and 1, are skipped with read_unknow_data, so
					// the loop can go on to read the fields that follow them.
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// open must come before any write, and close after the last one. Only present fields
			/// are written, in rising tag order, and the int returned by close is passed back to
			/// the caller.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream) 
			{
				this.serialize.open (stream);
				if (this.has_field.has_field(0))
				{
					// Presence index 0 goes out under wire tag 2, the same offset of two used for
					// all eight fields here. Changing this on one side without matching decode
					// breaks round trips.
					this.serialize.write_string (this._name, 2);
				}
				if (this.has_field.has_field(1))
				{
					this.serialize.write_integer (this._ivite_type, 3);
				}
				if (this.has_field.has_field(2))
				{
					this.serialize.write_string (this._desc, 4);
				}
				if (this.has_field.has_field(3))
				{
					this.serialize.write_integer (this._medal_min, 5);
				}
				if (this.has_field.has_field(4))
				{
					this.serialize.write_string (this._banner, 6);
				}
				if (this.has_field.has_field(5))
				{
					this.serialize.write_string (this._notice, 7);
				}
				if (this.has_field.has_field(6))
				{
					this.serialize.write_string (this._contact_way, 8);
				}
				if (this.has_field.has_field(7))
				{
					this.serialize.write_integer (this._country, 9);
				}
				return this.serialize.close ();
			}
			
			
			/// <summary>
			/// Lists only present fields as name:value; pairs inside braces. For example, name "A"
			/// and country 3 give "{name:A;country:3;}", and a request with nothing set gives "{}".
			/// </summary>
			public override string ToString()
			{
				string ret = "{";
				if (this.has_field.has_field(0))
				{
					ret = ret + "name:" + this.name + ";";
				}
				if (this.has_field.has_field(1))
				{
					ret = ret + "ivite_type:" + this.ivite_type + ";";
				}
				if (this.has_field.has_field(2))
				{
					ret = ret + "desc:" + this.desc + ";";
				}
				if (this.has_field.has_field(3))
				{
					ret = ret + "medal_min:" + this.medal_min + ";";
				}
				if (this.has_field.has_field(4))
				{
					ret = ret + "banner:" + this.banner + ";";
				}
				if (this.has_field.has_field(5))
				{
					ret = ret + "notice:" + this.notice + ";";
				}
				if (this.has_field.has_field(6))
				{
					ret = ret + "contact_way:" + this.contact_way + ";";
				}
				if (this.has_field.has_field(7))
				{
					ret = ret + "country:" + this.country + ";";
				}
				ret = ret + "}";
				return ret;
			}
		}



		/// <summary>
		/// Response message with two optional integers. Here indices 0 and 1 map to tags 1 and 2,
		/// without the request's offset of two.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			private long _errcode;

			private long _guildid;

			private static int max_field_count = 3;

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

			public long guildid
			{
				get{ return this._guildid; }
				set{ base.has_field.set_field(1, true); this._guildid = value; }
			}
			public bool HasGuildid
			{
				get{ return base.has_field.has_field(1); }
			}

			protected override void decode () 
			{
				int tag = -1;
				while (-1 != (tag = this.deserialize.read_tag()))
				{
					switch (tag) 
					{
					case 1 : 
						// Goes through the setter, so HasErrcode becomes true even when the
						// decoded value is 0.
						this.errcode = this.deserialize.read_integer();
						break;
					case 2 : 
						this.guildid = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// An unset field is left out entirely. A response with only guildid set encodes tag 2
			/// alone.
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
					this.serialize.write_integer (this._guildid, 2);
				}
				return this.serialize.close ();
			}
			
			
			public override string ToString()
			{
				string ret = "{";
				if (this.has_field.has_field(0))
				{
					ret = ret + "errcode:" + this.errcode + ";";
				}
				if (this.has_field.has_field(1))
				{
					ret = ret + "guildid:" + this.guildid + ";";
				}
				ret = ret + "}";
				return ret;
			}
		}


	}
}
