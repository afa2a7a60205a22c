/// <summary>
/// Auto Generation Dont Modify!
/// <summary>

namespace SprotoType
{	public class GuildInfoChangeNotify
	{	public GuildInfoChangeNotify()
		{
		}

		/// <summary>
		/// Request with mixed field types: integers on tags 1 and 3 and a string on tag 2, each
		/// read and written with the matching typed call.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			private long _guildid;

			private string _guild_name;

			private long _join;

			private static int max_field_count = 4;

			public request() : base(max_field_count)
			{
			}

			/// <summary>
			/// Decodes at construction, so the three Has* flags are settled before the caller sees
			/// the object.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode();
			}

			public long guildid
			{
				get{ return this._guildid; }
				set{ base.has_field.set_field(0, true); this._guildid = value; }
			}
			public bool HasGuildid
			{
				get{ return base.has_field.has_field(0); }
			}

			public string guild_name
			{
				get{ return this._guild_name; }
				set{ base.has_field.set_field(1, true); this._guild_name = value; }
			}
			public bool HasGuild_name
			{
				get{ return base.has_field.has_field(1); }
			}

			public long join
			{
				get{ return this._join; }
				set{ base.has_field.set_field(2, true); this._join = value; }
			}
			public bool HasJoin
			{
				get{ return base.has_field.has_field(2); }
			}

			protected override void decode () 
			{
				int tag = -1;
				while (-1 != (tag = this.deserialize.read_tag()))
				{
					switch (tag) 
					{
					case 1 : 
						this.guildid = this.deserialize.read_integer();
						break;
					case 2 : 
						// Tag 2 is the only string field here. encode writes it with write_string,
						// so this read must stay read_string.
						this.guild_name = this.deserialize.read_string();
						break;
					case 3 : 
						this.join = this.deserialize.read_integer();
						break;
					default:
						this.deserialize.read_unknow_data();
						break;
					}
				}
			}

			/// <summary>
			/// Present fields are written in tag order 1, 2, 3. Index 1 carries the string, and the
			/// other two carry integers.
			/// </summary>
			public override int encode (Sproto.SprotoStream stream) 
			{
				this.serialize.open (stream);
				if (this.has_field.has_field(0))
				{
					this.serialize.write_integer (this._guildid, 1);
				}
				if (this.has_field.has_field(1))
				{
					this.serialize.write_string (this._guild_name, 2);
				}
				if (this.has_field.has_field(2))
				{
					this.serialize.write_integer (this._join, 3);
				}
				return this.serialize.close ();
			}
			
			
			/// <summary>
			/// Only present fields appear. For example, guildid 5, guild_name "X" and join 1 give
			/// "{guildid:5;guild_name:X;join:1;}".
			/// </summary>
			public override string ToString()
			{
				string ret = "{";
				if (this.has_field.has_field(0))
				{
					ret = ret + "guildid:" + this.guildid + ";";
				}
				if (this.has_field.has_field(1))
				{
					ret = ret + "guild_name:" + this.guild_name + ";";
				}
				if (this.has_field.has_field(2))
				{
					ret = ret + "join:" + this.join + ";";
				}
				ret = ret + "}";
				return ret;
			}
		}


	}
}
