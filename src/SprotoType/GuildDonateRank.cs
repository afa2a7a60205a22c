/// <summary>
/// Auto Generation Dont Modify!
/// <summary>

using System.Collections.Generic;

namespace SprotoType
{	public class GuildDonateRank
	{	public GuildDonateRank()
		{
		}

		/// <summary>
		/// Request carrying one optional integer on tag 1.
		/// </summary>
		public class request : Sproto.SprotoTypeBase
		{
			private long _tech_type;

			private static int max_field_count = 2;

			public request() : base(max_field_count)
			{
			}

			/// <summary>
			/// Decodes the buffer immediately, so HasTech_type already shows whether tag 1 was
			/// present.
			/// </summary>
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode();
			}

			public long tech_type
			{
				get{ return this._tech_type; }
				set{ base.has_field.set_field(0, true); this._tech_type = value; }
			}
			public bool HasTech_type
			{
				get{ return base.has_field.has_field(0); }
			}

			/// <summary>
			/// Only tag 1 is known. Every other tag is skipped, so the loop still reaches the end
			/// of the buffer.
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
				return this.serialize.close ();
			}
			
			
			public override string ToString()
			{
				string ret = "{";
				if (this.has_field.has_field(0))
				{
					ret = ret + "tech_type:" + this.tech_type + ";";
				}
				ret = ret + "}";
				return ret;
			}
		}



		/// <summary>
		/// Response with an integer on tag 1 and a list of guild.DonateRank objects on tag 2.
		/// </summary>
		public class response : Sproto.SprotoTypeBase
		{
			private long _tech_type;

			private List<guild.DonateRank> _ranks;

			private static int max_field_count = 3;

			public response() : base(max_field_count)
			{
			}

			public response(byte[] buffer) : base(max_field_count, buffer)
			{
				this.decode();
			}

			public long tech_type
			{
				get{ return this._tech_type; }
				set{ base.has_field.set_field(0, true); this._tech_type = value; }
			}
			public bool HasTech_type
			{
				get{ return base.has_field.has_field(0); }
			}

			public List<guild.DonateRank> ranks
			{
				get{ return this._ranks; }
				// Marks index 1 present for whatever list is assigned, including an empty one.
				set{ base.has_field.set_field(1, true); this._ranks = value; }
			}
			public bool HasRanks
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
						this.tech_type = this.deserialize.read_integer();
						break;
					case 2 : 
						// read_obj_list builds the whole list from this one tag. The setter
						// replaces any earlier list rather than appending to it.
						this.ranks = this.deserialize.read_obj_list<guild.DonateRank>();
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
					// The list is handed to write_obj as a whole under tag 2, and decode reads it
					// back with read_obj_list.
					this.serialize.write_obj (this._ranks, 2);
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
					// Elements are printed with their own ToString and separated by ";", with no
					// "ranks:" label. Two ranks with tech_type 1 give
					// "{tech_type:1;<first>;<second>;}".
					foreach (var e in this.ranks)
					{
					ret = ret + e.ToString() + ";";
					}
				}
				ret = ret + "}";
				return ret;
			}
		}


	}
}
