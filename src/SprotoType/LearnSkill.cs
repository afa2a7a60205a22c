/*
 * Builds a skill-learning request from a hero_type long at tag 1 and a skills list of longs at tag
 * 2, with presence bits 0 and 1. The list is read with read_integer_list and written by passing
 * the whole list to write_integer, and ToString prints its items unlabelled.
 */
using System.Collections.Generic;
using Sproto;

namespace SprotoType
{
	public class LearnSkill
	{
		public LearnSkill()
		{
		}
		
		public class request : SprotoTypeBase
		{
			static private int max_field_count  = 3;
			
			public request() : base(max_field_count)
			{
			}
			
			public request(byte[] buffer) : base(max_field_count, buffer)
			{
				decode ();
			}
			
			private long _hero_type ;
			
			public long hero_type {
			get{
        		return _hero_type;
        		}
			set
			{
				base.has_field.set_field(0, true);
				this._hero_type = value;
				}
			}
			
			public bool HasHero_type{
        	get{
        		return base.has_field.has_field(0);
        		}
			}
			
			private List<long> _skills ;
			
			public List<long> skills {
			get{
        		return _skills;
        		}
			set
			{
				// The setter stores the list reference, so later changes to that list show up in
				// the next encode; assigning null still sets bit 1.
				base.has_field.set_field(1, true);
				this._skills = value;
				}
			}
			
			public bool HasSkills{
        	get{
        		return base.has_field.has_field(1);
        		}
			}
			
			protected override void decode()
			{
				int tag = -1;
				while (-1 != (tag = deserialize.read_tag()))
				{
					switch (tag) {
					case 1:
						{          
							//hero_type
                				hero_type = this.deserialize.read_integer();
							break;
						}
					case 2:
						{          
							//skills
                				skills = this.deserialize.read_integer_list();
							break;
						}
					default:
						{
							deserialize.read_unknow_data ();
							break;
						}
					}
				}
			}
			
			public override int encode(SprotoStream stream)
			{
				this.serialize.open (stream);
				if(base.has_field.has_field(0))
				{
					//write hero_type
					this.serialize.write_integer (this.hero_type, 1);
				}
				if(base.has_field.has_field(1))
				{
					//write skills
					this.serialize.write_integer (this.skills, 2);
				}
				return this.serialize.close ();
			}
			
			public override string ToString ()
			{
				string content = "{";

        		if (base.has_field.has_field(0))
				{
					content += "hero_type:" + hero_type.ToString() + ";";
				}
        		if (base.has_field.has_field(1))
				{
					// hero_type 2 with skills [11, 12] prints "{hero_type:2;11;12;}"; a null list
					// with bit 1 set throws NullReferenceException here.
					foreach(long item in skills)
					{
						content += item.ToString() + ";";
					}
				}
				content += "}";
				return content;
			}
		}
	}
}
