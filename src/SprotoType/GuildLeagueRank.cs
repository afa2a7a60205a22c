/// <summary>
/// Auto Generation Dont Modify!
/// <summary>

using System.Collections.Generic;

namespace SprotoType
{	public class GuildLeagueRank
	{	public GuildLeagueRank()
		{
		}

		/// <summary>
		/// Response with four optional fields: integers on tags 1 and 4, a list of
		/// guild.GuildLeagueGeneral on tag 2, and a single guild.GuildLeagueGeneral on tag 3.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			private long _leagueid;

			private List<guild.GuildLeagueGeneral> _guilds;

			private guild.GuildLeagueGeneral _own_rank;

			private long _end_ts;

			private static int max_field_count = 5;

			public response() : base(max_field_count)
			{
			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode();
			}

			public long leagueid
			{
				get{ return this._leagueid; }
				set{ base.has_field.set_field(0, true); this._leagueid = value; }
			}
			public bool HasLeagueid
			{
				get{ return base.has_field.has_field(0); }
			}

			public List<guild.GuildLeagueGeneral> guilds
			{
				get{ return this._guilds; }
				set{ base.has_field.set_field(1, true); this._guilds = value; }
			}
			public bool HasGuilds
			{
				get{ return base.has_field.has_field(1); }
			}

			public guild.GuildLeagueGeneral own_rank
			{
				get{ return this._own_rank; }
				set{ base.has_field.set_field(2, true); this._own_rank = value; }
			}
			public bool HasOwn_rank
			{
				get{ return base.has_field.has_field(2); }
			}

			public long end_ts
			{
				get{ return this._end_ts; }
				set{ base.has_field.set_field(3, true); this._end_ts = value; }
			}
			public bool HasEnd_ts
			{
				get{ return base.has_field.has_field(3); }
			}

			protected override void decode () 
			{
				int tag = -1;
				while (-1 != (tag = this.deserialize.read_tag()))
				{
					switch (tag) 
					{
					case 1 : 
						this.leagueid = this.deserialize.read_integer();
						break;
					case 2 : 
						// Reads the whole list from one tag and replaces any earlier list through
						// the setter.
						this.guilds = this.deserialize.read_obj_list<guild.GuildLeagueGeneral>();
						break;
					case 3 : 
						// Uses the same element type as the list on tag 2, but is read as one
						// object with read_obj.
						this.own_rank = this.deserialize.read_obj<guild.GuildLeagueGeneral>();
						break;
					case 4 : 
						this.end_ts = this.deserialize.read_integer();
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
					this.serialize.write_integer (this._leagueid, 1);
				}
				if (this.has_field.has_field(1))
				{
					// Both the list and the single object go through write_obj. Decode tells the
					// two forms apart only by tag, 2 versus 3.
					this.serialize.write_obj (this._guilds, 2);
				}
				if (this.has_field.has_field(2))
				{
					this.serialize.write_obj (this._own_rank, 3);
				}
				if (this.has_field.has_field(3))
				{
					this.serialize.write_integer (this._end_ts, 4);
				}
				return this.serialize.close ();
			}
			
			
			public override string ToString()
			{
				string ret = "{";
				if (this.has_field.has_field(0))
				{
					ret = ret + "leagueid:" + this.leagueid + ";";
				}
				if (this.has_field.has_field(1))
				{
					// List elements are printed with their own ToString and no "guilds:" label.
					foreach (var e in this.guilds)
					{
					ret = ret + e.ToString() + ";";
					}
				}
				if (this.has_field.has_field(2))
				{
					// Unlike guilds, own_rank is printed with a label. String concatenation calls
					// its ToString, and a null value adds nothing, giving "own_rank:;".
					ret = ret + "own_rank:" + this.own_rank + ";";
				}
				if (this.has_field.has_field(3))
				{
					ret = ret + "end_ts:" + this.end_ts + ";";
				}
				ret = ret + "}";
				return ret;
			}
		}


	}
}
