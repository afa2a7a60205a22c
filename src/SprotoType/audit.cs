/*
 * Defines message types that convert between objects and a tag-numbered byte encoding through the
 * Sproto serializer. Each type records which of its properties have been assigned in the base
 * class's has_field bits, one zero-based slot per property. On the wire, the same property is
 * carried under tag slot plus one. A buffer constructor hands the bytes to the base and then runs
 * decode, which walks the tags and assigns through the property setters so the presence bits come
 * on. encode goes the other way, writing only present properties in ascending tag order, and
 * SecRound nests a list of SecHero objects inside itself.
 */
using System;
using System.Collections.Generic;
using Sproto;


namespace SprotoType
{
	/// <summary>
	/// audit has no properties of its own: decode skips every tag it reads and encode writes an
	/// empty body. In the shown code its role is to enclose SecHero, SecRound and SecRoundEndFlow,
	/// which do carry data.
	/// </summary>
	public class audit : SprotoTypeBase
	{
		/// <summary>
		/// audit reserves zero presence slots. Each nested class declares its own static
		/// max_field_count, which hides this one inside its body, so changing this value affects
		/// only audit instances.
		/// </summary>
		private static int max_field_count = 0;
		/// <summary>
		/// Builds an empty audit without decoding anything. There are no setters, so the object
		/// stays empty for its whole life.
		/// </summary>
		public audit() : base(max_field_count)
		{
		}
		
		/// <summary>
		/// In C# the base constructor finishes before this body runs, so the base already holds the
		/// buffer when decode starts reading from deserialize.
		/// </summary>
		public audit(byte[] buffer) : base(max_field_count, buffer)
		{
			// Reads the whole buffer during construction. Every tag found is skipped, so nothing
			// from the input survives on the object.
			decode();
		}

		/// <summary>
		/// Skips every tag because audit declares no fields, leaving the reader at the end of the
		/// tag sequence.
		/// </summary>
		protected override void decode()
		{
			// -1 is the value read_tag returns when no tags remain. The initial value is replaced
			// by the first read before the switch ever runs.
			int tag = -1;
			// The assignment inside the condition fetches the next tag and tests it in one step,
			// so a buffer with no fields ends the loop at once.
			while(-1 != (tag = deserialize.read_tag()))
			{
				switch (tag)
				{
					// Every tag falls through to read_unknow_data, which is called once per tag so
					// each value is passed over before the next read_tag.
					default:
						deserialize.read_unknow_data();
						break;
				}
			}
		}

		/// <summary>
		/// Opens the serializer on the target stream and closes it with no writes in between. The
		/// int it returns is whatever close reports for this empty body.
		/// </summary>
		public override int encode(SprotoStream stream)
		{
			this.serialize.open(stream);

			return this.serialize.close();
		}

		/// <summary>
		/// With no properties the result is always "{}".
		/// </summary>
		public override String ToString()
		{
			string ret = "{";
			ret += "}";
			return ret;
		}

		/// <summary>
		/// SecHero holds two optional Int64 values: hero_type in slot 0 under tag 1, and hero_hp in
		/// slot 1 under tag 2. SecRound keeps a list of these under its heroes property.
		/// </summary>
		public class SecHero : SprotoTypeBase
		{
			/// <summary>
			/// Presence slots given to the base for each SecHero. The two properties use slots 0
			/// and 1, so every index passed to has_field below stays under 3.
			/// </summary>
			private static int max_field_count = 3;
			/// <summary>
			/// Starts with no property present, so encode writes an empty body and ToString returns
			/// "{}" until a setter runs.
			/// </summary>
			public SecHero() : base(max_field_count)
			{
			}
			
			/// <summary>
			/// Decodes at construction. hero_type and hero_hp become present only if their tags
			/// appear in the buffer; an absent tag leaves that property at 0 with its Has flag
			/// false.
			/// </summary>
			public SecHero(byte[] buffer) : base(max_field_count, buffer)
			{
				decode();
			}
			
			/// <summary>
			/// The setter marks slot 0 present before storing, even when the value is 0. An
			/// explicit 0 is therefore encoded under tag 1, while an unset hero_type is not. The
			/// getter returns the backing field whether or not the slot is set.
			/// </summary>
			public Int64 hero_type{
				set{
					has_field.set_field((int)0, true);
					_hero_type = value;
				}
				get{
					return _hero_type;
				}
			}
			/// <summary>
			/// Holds the language default 0 until assigned, which is why HasHero_type, not the
			/// value, is what tells set from unset.
			/// </summary>
			private Int64 _hero_type;

			/// <summary>
			/// Reads slot 0 only. The shown code never clears a slot, so once true it stays true
			/// for the life of the object.
			/// </summary>
			public bool HasHero_type
			{
				get{
					return has_field.has_field((int)0);
				}
			}
						
			/// <summary>
			/// Slot 1, wire tag 2. As with hero_type, any assignment, including one made by decode,
			/// turns the slot on.
			/// </summary>
			public Int64 hero_hp{
				set{
					has_field.set_field((int)1, true);
					_hero_hp = value;
				}
				get{
					return _hero_hp;
				}
			}
			/// <summary>
			/// Backing store for hero_hp; 0 until assigned.
			/// </summary>
			private Int64 _hero_hp;

			/// <summary>
			/// False on a fresh object and after decoding a buffer that lacks tag 2.
			/// </summary>
			public bool HasHero_hp
			{
				get{
					return has_field.has_field((int)1);
				}
			}
						
			/// <summary>
			/// Walks the tags and assigns through the setters, so presence is set as a side effect
			/// of reading. Tags may arrive in any order: tags 2 then 1 carrying 300 and 7 give
			/// hero_hp 300 and hero_type 7. A repeated tag overwrites the earlier value.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						// Tag 1 maps to slot 0. The tag is always the slot plus one, the same
						// offset encode applies.
						case 1:
							this.hero_type = this.deserialize.read_integer();
							break;
						// Tag 2 lands in slot 1 through the hero_hp setter.
						case 2:
							this.hero_hp = this.deserialize.read_integer();
							break;
						// Any tag other than 1 or 2 is read past and dropped, so it is absent if
						// this object is encoded again.
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// Writes each present property with its tag, in slot order, then returns close's
			/// result. For example, with only hero_hp = 50 set, a single integer goes out under tag
			/// 2 and hero_type is left off the wire entirely.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open(stream);

				// The presence test, not the value, decides inclusion. A hero_type of 0 that was
				// never set is skipped; one explicitly set to 0 is written.
				if (this.has_field.has_field((int)0))
				{
						this.serialize.write_integer(this.hero_type, (int)1);
				}

				if (this.has_field.has_field((int)1))
				{
						this.serialize.write_integer(this.hero_hp, (int)2);
				}

				return this.serialize.close();
			}
			
			/// <summary>
			/// Lists the present properties as name:value pairs. With hero_type 3 and hero_hp 120
			/// the result is "{hero_type:3;hero_hp:120;}"; with only hero_hp set to 120 it is
			/// "{hero_hp:120;}".
			/// </summary>
			public override String ToString()
			{
				string ret = "{";
				if (this.has_field.has_field((int)0))
				{
					ret += "hero_type:" + this.hero_type.ToString() + ";";
				}
				if (this.has_field.has_field((int)1))
				{
					ret += "hero_hp:" + this.hero_hp.ToString() + ";";
				}
				ret += "}";
				return ret;
			}
		}
		/// <summary>
		/// SecRound combines two Int64 properties with a list of SecHero objects, the only
		/// nested-object field in this code. The whole list travels under one tag.
		/// </summary>
		public class SecRound : SprotoTypeBase
		{
			/// <summary>
			/// The base gets 4 slots; the three properties use slots 0 to 2.
			/// </summary>
			private static int max_field_count = 4;
			public SecRound() : base(max_field_count)
			{
			}
			
			/// <summary>
			/// Decoding at construction also builds every SecHero in the heroes list through
			/// read_obj_list, so the nested objects exist once this returns.
			/// </summary>
			public SecRound(byte[] buffer) : base(max_field_count, buffer)
			{
				decode();
			}
			
			/// <summary>
			/// Slot 0, tag 1. Assigning marks it present even when the value is 0.
			/// </summary>
			public Int64 loc_ts{
				set{
					has_field.set_field((int)0, true);
					_loc_ts = value;
				}
				get{
					return _loc_ts;
				}
			}
			/// <summary>
			/// Backing store for loc_ts; 0 until assigned.
			/// </summary>
			private Int64 _loc_ts;

			public bool HasLoc_ts
			{
				get{
					return has_field.has_field((int)0);
				}
			}
						
			/// <summary>
			/// Slot 1, tag 2. The setter stores the list reference itself. Later Add or Remove
			/// calls on the caller's list therefore show up in the next encode or ToString without
			/// calling the setter again.
			/// </summary>
			public List<SecHero> heroes{
				set{
					has_field.set_field((int)1, true);
					_heroes = value;
				}
				get{
					return _heroes;
				}
			}
			/// <summary>
			/// Reference fields default to null, so reading heroes while HasHeroes is false returns
			/// null.
			/// </summary>
			private List<SecHero> _heroes;

			/// <summary>
			/// True once heroes has been assigned, whatever the list holds, including an empty
			/// list.
			/// </summary>
			public bool HasHeroes
			{
				get{
					return has_field.has_field((int)1);
				}
			}
						
			/// <summary>
			/// Slot 2, tag 3; 0 until set or decoded.
			/// </summary>
			public Int64 magic_point{
				set{
					has_field.set_field((int)2, true);
					_magic_point = value;
				}
				get{
					return _magic_point;
				}
			}
			private Int64 _magic_point;

			public bool HasMagic_point
			{
				get{
					return has_field.has_field((int)2);
				}
			}
						
			/// <summary>
			/// Reads tags until -1 and fills the three properties. The heroes case hands the nested
			/// encoding to read_obj_list, which yields the whole list in one call.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						case 1:
							this.loc_ts = this.deserialize.read_integer();
							break;
						case 2:
							// The decoded list replaces any earlier heroes list outright rather
							// than appending to it, so a repeated tag 2 keeps only the last list.
							this.heroes = this.deserialize.read_obj_list<SecHero>();
							break;
						// Tag 3 goes to slot 2, magic_point.
						case 3:
							this.magic_point = this.deserialize.read_integer();
							break;
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// Writes loc_ts, heroes and magic_point under tags 1, 2 and 3 when present. For
			/// example, loc_ts 100 and a two-element heroes list with magic_point unset produce
			/// tags 1 and 2 only.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open(stream);

				if (this.has_field.has_field((int)0))
				{
						this.serialize.write_integer(this.loc_ts, (int)1);
				}

				if (this.has_field.has_field((int)1))
				{
						// write_obj takes the whole list and the single tag 2; the elements are
						// not given tags of their own here.
						this.serialize.write_obj<SecHero>(this.heroes, (int)2);
				}

				if (this.has_field.has_field((int)2))
				{
						this.serialize.write_integer(this.magic_point, (int)3);
				}

				return this.serialize.close();
			}
			
			/// <summary>
			/// Scalars print with a label, but heroes prints without one: each element's own
			/// ToString is followed by ";". loc_ts 5 and one hero with hero_type 2 give
			/// "{loc_ts:5;{hero_type:2;};}".
			/// </summary>
			public override String ToString()
			{
				string ret = "{";
				if (this.has_field.has_field((int)0))
				{
					ret += "loc_ts:" + this.loc_ts.ToString() + ";";
				}
				if (this.has_field.has_field((int)1))
				{
					// Iterates the stored list directly. An empty list adds nothing, so an empty
					// heroes list and an absent one print the same.
					foreach (var item in heroes)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)2))
				{
					ret += "magic_point:" + this.magic_point.ToString() + ";";
				}
				ret += "}";
				return ret;
			}
		}
		/// <summary>
		/// SecRoundEndFlow carries 74 optional properties, 41 Int64 scalars and 33
		/// List&lt;Int64&gt; lists, in slots 0 through 73 and tags 1 through 74. Each one follows
		/// the same rule as the smaller types: the setter sets the slot, decode maps a tag to a
		/// slot by subtracting one, and encode adds one back.
		/// </summary>
		public class SecRoundEndFlow : SprotoTypeBase
		{
			/// <summary>
			/// 75 slots reach the base; the highest slot used below is 73.
			/// </summary>
			private static int max_field_count = 75;
			public SecRoundEndFlow() : base(max_field_count)
			{
			}
			
			/// <summary>
			/// Tags 1 to 74 each have their own case in decode, so a buffer with this layout
			/// decodes with nothing skipped; any other tag is dropped.
			/// </summary>
			public SecRoundEndFlow(byte[] buffer) : base(max_field_count, buffer)
			{
				decode();
			}
			
			/// <summary>
			/// Slot 0, tag 1. It is the only scalar before the block of list properties that runs
			/// from slot 1 to slot 23.
			/// </summary>
			public Int64 ClientEndTime{
				set{
					has_field.set_field((int)0, true);
					_ClientEndTime = value;
				}
				get{
					return _ClientEndTime;
				}
			}
			/// <summary>
			/// 0 until assigned; HasClientEndTime distinguishes a real 0 from unset.
			/// </summary>
			private Int64 _ClientEndTime;

			public bool HasClientEndTime
			{
				get{
					return has_field.has_field((int)0);
				}
			}
						
			/// <summary>
			/// Slot 1, tag 2, the first of 23 consecutive List&lt;Int64&gt; properties. Each list
			/// setter stores the reference it is given, so the caller and this object share the
			/// same list.
			/// </summary>
			public List<Int64> UseHeroType{
				set{
					has_field.set_field((int)1, true);
					_UseHeroType = value;
				}
				get{
					return _UseHeroType;
				}
			}
			/// <summary>
			/// Null until assigned or decoded, as with every List&lt;Int64&gt; backing field in
			/// this class.
			/// </summary>
			private List<Int64> _UseHeroType;

			/// <summary>
			/// True after any assignment, including an empty list; reading UseHeroType while this
			/// is false gives null.
			/// </summary>
			public bool HasUseHeroType
			{
				get{
					return has_field.has_field((int)1);
				}
			}
						
			/// <summary>
			/// Slot 2, tag 3.
			/// </summary>
			public List<Int64> UseHeroSurvival{
				set{
					has_field.set_field((int)2, true);
					_UseHeroSurvival = value;
				}
				get{
					return _UseHeroSurvival;
				}
			}
			private List<Int64> _UseHeroSurvival;

			public bool HasUseHeroSurvival
			{
				get{
					return has_field.has_field((int)2);
				}
			}
						
			/// <summary>
			/// Slot 3, tag 4.
			/// </summary>
			public List<Int64> UseHeroDeathCount{
				set{
					has_field.set_field((int)3, true);
					_UseHeroDeathCount = value;
				}
				get{
					return _UseHeroDeathCount;
				}
			}
			private List<Int64> _UseHeroDeathCount;

			public bool HasUseHeroDeathCount
			{
				get{
					return has_field.has_field((int)3);
				}
			}
						
			/// <summary>
			/// Slot 4, tag 5.
			/// </summary>
			public List<Int64> UseHeroInitHP{
				set{
					has_field.set_field((int)4, true);
					_UseHeroInitHP = value;
				}
				get{
					return _UseHeroInitHP;
				}
			}
			private List<Int64> _UseHeroInitHP;

			public bool HasUseHeroInitHP
			{
				get{
					return has_field.has_field((int)4);
				}
			}
						
			/// <summary>
			/// Slot 5, tag 6.
			/// </summary>
			public List<Int64> UseHeroEndHP{
				set{
					has_field.set_field((int)5, true);
					_UseHeroEndHP = value;
				}
				get{
					return _UseHeroEndHP;
				}
			}
			private List<Int64> _UseHeroEndHP;

			public bool HasUseHeroEndHP
			{
				get{
					return has_field.has_field((int)5);
				}
			}
						
			/// <summary>
			/// Slot 6, tag 7.
			/// </summary>
			public List<Int64> UseHeroTotalHealHP{
				set{
					has_field.set_field((int)6, true);
					_UseHeroTotalHealHP = value;
				}
				get{
					return _UseHeroTotalHealHP;
				}
			}
			private List<Int64> _UseHeroTotalHealHP;

			public bool HasUseHeroTotalHealHP
			{
				get{
					return has_field.has_field((int)6);
				}
			}
						
			/// <summary>
			/// Slot 7, tag 8.
			/// </summary>
			public List<Int64> UseHeroDamageTotal{
				set{
					has_field.set_field((int)7, true);
					_UseHeroDamageTotal = value;
				}
				get{
					return _UseHeroDamageTotal;
				}
			}
			private List<Int64> _UseHeroDamageTotal;

			public bool HasUseHeroDamageTotal
			{
				get{
					return has_field.has_field((int)7);
				}
			}
						
			/// <summary>
			/// Slot 8, tag 9. The names ending in 1 and 2 are separate slots with separate tags;
			/// nothing in the code links their values.
			/// </summary>
			public List<Int64> UseHeroAttackTotal1{
				set{
					has_field.set_field((int)8, true);
					_UseHeroAttackTotal1 = value;
				}
				get{
					return _UseHeroAttackTotal1;
				}
			}
			private List<Int64> _UseHeroAttackTotal1;

			public bool HasUseHeroAttackTotal1
			{
				get{
					return has_field.has_field((int)8);
				}
			}
						
			/// <summary>
			/// Slot 9, tag 10.
			/// </summary>
			public List<Int64> UseHeroAttackTotal2{
				set{
					has_field.set_field((int)9, true);
					_UseHeroAttackTotal2 = value;
				}
				get{
					return _UseHeroAttackTotal2;
				}
			}
			private List<Int64> _UseHeroAttackTotal2;

			public bool HasUseHeroAttackTotal2
			{
				get{
					return has_field.has_field((int)9);
				}
			}
						
			/// <summary>
			/// Slot 10, tag 11.
			/// </summary>
			public List<Int64> UseHeroAttackCount1{
				set{
					has_field.set_field((int)10, true);
					_UseHeroAttackCount1 = value;
				}
				get{
					return _UseHeroAttackCount1;
				}
			}
			private List<Int64> _UseHeroAttackCount1;

			public bool HasUseHeroAttackCount1
			{
				get{
					return has_field.has_field((int)10);
				}
			}
						
			/// <summary>
			/// Slot 11, tag 12.
			/// </summary>
			public List<Int64> UseHeroAttackCount2{
				set{
					has_field.set_field((int)11, true);
					_UseHeroAttackCount2 = value;
				}
				get{
					return _UseHeroAttackCount2;
				}
			}
			private List<Int64> _UseHeroAttackCount2;

			public bool HasUseHeroAttackCount2
			{
				get{
					return has_field.has_field((int)11);
				}
			}
						
			/// <summary>
			/// Slot 12, tag 13; the last of the UseHero lists.
			/// </summary>
			public List<Int64> UseHeroHealthTotal{
				set{
					has_field.set_field((int)12, true);
					_UseHeroHealthTotal = value;
				}
				get{
					return _UseHeroHealthTotal;
				}
			}
			private List<Int64> _UseHeroHealthTotal;

			public bool HasUseHeroHealthTotal
			{
				get{
					return has_field.has_field((int)12);
				}
			}
						
			/// <summary>
			/// Slot 13, tag 14; the first of the UseSoldiers lists, which run through slot 23.
			/// </summary>
			public List<Int64> UseSoldiersType{
				set{
					has_field.set_field((int)13, true);
					_UseSoldiersType = value;
				}
				get{
					return _UseSoldiersType;
				}
			}
			private List<Int64> _UseSoldiersType;

			public bool HasUseSoldiersType
			{
				get{
					return has_field.has_field((int)13);
				}
			}
						
			/// <summary>
			/// Slot 14, tag 15.
			/// </summary>
			public List<Int64> UseSoldiersNum{
				set{
					has_field.set_field((int)14, true);
					_UseSoldiersNum = value;
				}
				get{
					return _UseSoldiersNum;
				}
			}
			private List<Int64> _UseSoldiersNum;

			public bool HasUseSoldiersNum
			{
				get{
					return has_field.has_field((int)14);
				}
			}
						
			/// <summary>
			/// Slot 15, tag 16.
			/// </summary>
			public List<Int64> UseSoldiersSurvival{
				set{
					has_field.set_field((int)15, true);
					_UseSoldiersSurvival = value;
				}
				get{
					return _UseSoldiersSurvival;
				}
			}
			private List<Int64> _UseSoldiersSurvival;

			public bool HasUseSoldiersSurvival
			{
				get{
					return has_field.has_field((int)15);
				}
			}
						
			/// <summary>
			/// Slot 16, tag 17.
			/// </summary>
			public List<Int64> UseSoldiersDeathCount{
				set{
					has_field.set_field((int)16, true);
					_UseSoldiersDeathCount = value;
				}
				get{
					return _UseSoldiersDeathCount;
				}
			}
			private List<Int64> _UseSoldiersDeathCount;

			public bool HasUseSoldiersDeathCount
			{
				get{
					return has_field.has_field((int)16);
				}
			}
						
			/// <summary>
			/// Slot 17, tag 18.
			/// </summary>
			public List<Int64> UseSoldiersInitHP{
				set{
					has_field.set_field((int)17, true);
					_UseSoldiersInitHP = value;
				}
				get{
					return _UseSoldiersInitHP;
				}
			}
			private List<Int64> _UseSoldiersInitHP;

			public bool HasUseSoldiersInitHP
			{
				get{
					return has_field.has_field((int)17);
				}
			}
						
			/// <summary>
			/// Slot 18, tag 19.
			/// </summary>
			public List<Int64> UseSoldiersEndHP{
				set{
					has_field.set_field((int)18, true);
					_UseSoldiersEndHP = value;
				}
				get{
					return _UseSoldiersEndHP;
				}
			}
			private List<Int64> _UseSoldiersEndHP;

			public bool HasUseSoldiersEndHP
			{
				get{
					return has_field.has_field((int)18);
				}
			}
						
			/// <summary>
			/// Slot 19, tag 20.
			/// </summary>
			public List<Int64> UseSoldiersTotalHealHP{
				set{
					has_field.set_field((int)19, true);
					_UseSoldiersTotalHealHP = value;
				}
				get{
					return _UseSoldiersTotalHealHP;
				}
			}
			private List<Int64> _UseSoldiersTotalHealHP;

			public bool HasUseSoldiersTotalHealHP
			{
				get{
					return has_field.has_field((int)19);
				}
			}
						
			/// <summary>
			/// Slot 20, tag 21.
			/// </summary>
			public List<Int64> UseSoldiersDamageTotal{
				set{
					has_field.set_field((int)20, true);
					_UseSoldiersDamageTotal = value;
				}
				get{
					return _UseSoldiersDamageTotal;
				}
			}
			private List<Int64> _UseSoldiersDamageTotal;

			public bool HasUseSoldiersDamageTotal
			{
				get{
					return has_field.has_field((int)20);
				}
			}
						
			/// <summary>
			/// Slot 21, tag 22.
			/// </summary>
			public List<Int64> UseSoldiersAttackTotal{
				set{
					has_field.set_field((int)21, true);
					_UseSoldiersAttackTotal = value;
				}
				get{
					return _UseSoldiersAttackTotal;
				}
			}
			private List<Int64> _UseSoldiersAttackTotal;

			public bool HasUseSoldiersAttackTotal
			{
				get{
					return has_field.has_field((int)21);
				}
			}
						
			/// <summary>
			/// Slot 22, tag 23.
			/// </summary>
			public List<Int64> UseSoldiersAttackCount{
				set{
					has_field.set_field((int)22, true);
					_UseSoldiersAttackCount = value;
				}
				get{
					return _UseSoldiersAttackCount;
				}
			}
			private List<Int64> _UseSoldiersAttackCount;

			public bool HasUseSoldiersAttackCount
			{
				get{
					return has_field.has_field((int)22);
				}
			}
						
			/// <summary>
			/// Slot 23, tag 24; the last list before the scalar run that spans slots 24 to 54.
			/// </summary>
			public List<Int64> UseSoldiersHealthTotal{
				set{
					has_field.set_field((int)23, true);
					_UseSoldiersHealthTotal = value;
				}
				get{
					return _UseSoldiersHealthTotal;
				}
			}
			private List<Int64> _UseSoldiersHealthTotal;

			public bool HasUseSoldiersHealthTotal
			{
				get{
					return has_field.has_field((int)23);
				}
			}
						
			/// <summary>
			/// Slot 24, tag 25; the first of 31 consecutive Int64 scalars.
			/// </summary>
			public Int64 MagicPointUse{
				set{
					has_field.set_field((int)24, true);
					_MagicPointUse = value;
				}
				get{
					return _MagicPointUse;
				}
			}
			private Int64 _MagicPointUse;

			public bool HasMagicPointUse
			{
				get{
					return has_field.has_field((int)24);
				}
			}
						
			/// <summary>
			/// Slot 25, tag 26.
			/// </summary>
			public Int64 UseMagicCount1{
				set{
					has_field.set_field((int)25, true);
					_UseMagicCount1 = value;
				}
				get{
					return _UseMagicCount1;
				}
			}
			private Int64 _UseMagicCount1;

			public bool HasUseMagicCount1
			{
				get{
					return has_field.has_field((int)25);
				}
			}
						
			/// <summary>
			/// Slot 26, tag 27.
			/// </summary>
			public Int64 UseMagicPointUse1{
				set{
					has_field.set_field((int)26, true);
					_UseMagicPointUse1 = value;
				}
				get{
					return _UseMagicPointUse1;
				}
			}
			private Int64 _UseMagicPointUse1;

			public bool HasUseMagicPointUse1
			{
				get{
					return has_field.has_field((int)26);
				}
			}
						
			/// <summary>
			/// Slot 27, tag 28. For example, decode reading tag 28 lands here, and encode writes it
			/// back under 27 + 1 = 28.
			/// </summary>
			public Int64 UseMagicDamage1{
				set{
					has_field.set_field((int)27, true);
					_UseMagicDamage1 = value;
				}
				get{
					return _UseMagicDamage1;
				}
			}
			private Int64 _UseMagicDamage1;

			public bool HasUseMagicDamage1
			{
				get{
					return has_field.has_field((int)27);
				}
			}
						
			/// <summary>
			/// Slot 28, tag 29.
			/// </summary>
			public Int64 UseMagicCount2{
				set{
					has_field.set_field((int)28, true);
					_UseMagicCount2 = value;
				}
				get{
					return _UseMagicCount2;
				}
			}
			private Int64 _UseMagicCount2;

			public bool HasUseMagicCount2
			{
				get{
					return has_field.has_field((int)28);
				}
			}
						
			/// <summary>
			/// Slot 29, tag 30.
			/// </summary>
			public Int64 UseMagicPointUse2{
				set{
					has_field.set_field((int)29, true);
					_UseMagicPointUse2 = value;
				}
				get{
					return _UseMagicPointUse2;
				}
			}
			private Int64 _UseMagicPointUse2;

			public bool HasUseMagicPointUse2
			{
				get{
					return has_field.has_field((int)29);
				}
			}
						
			/// <summary>
			/// Slot 30, tag 31.
			/// </summary>
			public Int64 UseMagicTime2{
				set{
					has_field.set_field((int)30, true);
					_UseMagicTime2 = value;
				}
				get{
					return _UseMagicTime2;
				}
			}
			private Int64 _UseMagicTime2;

			public bool HasUseMagicTime2
			{
				get{
					return has_field.has_field((int)30);
				}
			}
						
			/// <summary>
			/// Slot 31, tag 32.
			/// </summary>
			public Int64 UseMagicCount3{
				set{
					has_field.set_field((int)31, true);
					_UseMagicCount3 = value;
				}
				get{
					return _UseMagicCount3;
				}
			}
			private Int64 _UseMagicCount3;

			public bool HasUseMagicCount3
			{
				get{
					return has_field.has_field((int)31);
				}
			}
						
			/// <summary>
			/// Slot 32, tag 33.
			/// </summary>
			public Int64 UseMagicPointUse3{
				set{
					has_field.set_field((int)32, true);
					_UseMagicPointUse3 = value;
				}
				get{
					return _UseMagicPointUse3;
				}
			}
			private Int64 _UseMagicPointUse3;

			public bool HasUseMagicPointUse3
			{
				get{
					return has_field.has_field((int)32);
				}
			}
						
			/// <summary>
			/// Slot 33, tag 34.
			/// </summary>
			public Int64 UseMagicTime3{
				set{
					has_field.set_field((int)33, true);
					_UseMagicTime3 = value;
				}
				get{
					return _UseMagicTime3;
				}
			}
			private Int64 _UseMagicTime3;

			public bool HasUseMagicTime3
			{
				get{
					return has_field.has_field((int)33);
				}
			}
						
			/// <summary>
			/// Slot 34, tag 35.
			/// </summary>
			public Int64 UseMagicCount4{
				set{
					has_field.set_field((int)34, true);
					_UseMagicCount4 = value;
				}
				get{
					return _UseMagicCount4;
				}
			}
			private Int64 _UseMagicCount4;

			public bool HasUseMagicCount4
			{
				get{
					return has_field.has_field((int)34);
				}
			}
						
			/// <summary>
			/// Slot 35, tag 36.
			/// </summary>
			public Int64 UseMagicPointUse4{
				set{
					has_field.set_field((int)35, true);
					_UseMagicPointUse4 = value;
				}
				get{
					return _UseMagicPointUse4;
				}
			}
			private Int64 _UseMagicPointUse4;

			public bool HasUseMagicPointUse4
			{
				get{
					return has_field.has_field((int)35);
				}
			}
						
			/// <summary>
			/// Slot 36, tag 37.
			/// </summary>
			public Int64 UseMagicNum4{
				set{
					has_field.set_field((int)36, true);
					_UseMagicNum4 = value;
				}
				get{
					return _UseMagicNum4;
				}
			}
			private Int64 _UseMagicNum4;

			public bool HasUseMagicNum4
			{
				get{
					return has_field.has_field((int)36);
				}
			}
						
			/// <summary>
			/// Slot 37, tag 38.
			/// </summary>
			public Int64 UseMagicCount5{
				set{
					has_field.set_field((int)37, true);
					_UseMagicCount5 = value;
				}
				get{
					return _UseMagicCount5;
				}
			}
			private Int64 _UseMagicCount5;

			public bool HasUseMagicCount5
			{
				get{
					return has_field.has_field((int)37);
				}
			}
						
			/// <summary>
			/// Slot 38, tag 39.
			/// </summary>
			public Int64 UseMagicPointUse5{
				set{
					has_field.set_field((int)38, true);
					_UseMagicPointUse5 = value;
				}
				get{
					return _UseMagicPointUse5;
				}
			}
			private Int64 _UseMagicPointUse5;

			public bool HasUseMagicPointUse5
			{
				get{
					return has_field.has_field((int)38);
				}
			}
						
			/// <summary>
			/// Slot 39, tag 40.
			/// </summary>
			public Int64 UseMagicNum5{
				set{
					has_field.set_field((int)39, true);
					_UseMagicNum5 = value;
				}
				get{
					return _UseMagicNum5;
				}
			}
			private Int64 _UseMagicNum5;

			public bool HasUseMagicNum5
			{
				get{
					return has_field.has_field((int)39);
				}
			}
						
			/// <summary>
			/// Slot 40, tag 41.
			/// </summary>
			public Int64 DestroyEnemyBuildTotal{
				set{
					has_field.set_field((int)40, true);
					_DestroyEnemyBuildTotal = value;
				}
				get{
					return _DestroyEnemyBuildTotal;
				}
			}
			private Int64 _DestroyEnemyBuildTotal;

			public bool HasDestroyEnemyBuildTotal
			{
				get{
					return has_field.has_field((int)40);
				}
			}
						
			/// <summary>
			/// Slot 41, tag 42.
			/// </summary>
			public Int64 DestroyEnemyBuildCount1{
				set{
					has_field.set_field((int)41, true);
					_DestroyEnemyBuildCount1 = value;
				}
				get{
					return _DestroyEnemyBuildCount1;
				}
			}
			private Int64 _DestroyEnemyBuildCount1;

			public bool HasDestroyEnemyBuildCount1
			{
				get{
					return has_field.has_field((int)41);
				}
			}
						
			/// <summary>
			/// Slot 42, tag 43.
			/// </summary>
			public Int64 DestroyEnemyBuildCount2{
				set{
					has_field.set_field((int)42, true);
					_DestroyEnemyBuildCount2 = value;
				}
				get{
					return _DestroyEnemyBuildCount2;
				}
			}
			private Int64 _DestroyEnemyBuildCount2;

			public bool HasDestroyEnemyBuildCount2
			{
				get{
					return has_field.has_field((int)42);
				}
			}
						
			/// <summary>
			/// Slot 43, tag 44.
			/// </summary>
			public Int64 DestroyEnemyBuildCount3{
				set{
					has_field.set_field((int)43, true);
					_DestroyEnemyBuildCount3 = value;
				}
				get{
					return _DestroyEnemyBuildCount3;
				}
			}
			private Int64 _DestroyEnemyBuildCount3;

			public bool HasDestroyEnemyBuildCount3
			{
				get{
					return has_field.has_field((int)43);
				}
			}
						
			/// <summary>
			/// Slot 44, tag 45.
			/// </summary>
			public Int64 DestroyEnemyBuildCount4{
				set{
					has_field.set_field((int)44, true);
					_DestroyEnemyBuildCount4 = value;
				}
				get{
					return _DestroyEnemyBuildCount4;
				}
			}
			private Int64 _DestroyEnemyBuildCount4;

			public bool HasDestroyEnemyBuildCount4
			{
				get{
					return has_field.has_field((int)44);
				}
			}
						
			/// <summary>
			/// Slot 45, tag 46.
			/// </summary>
			public Int64 DestroyEnemyBuildCount5{
				set{
					has_field.set_field((int)45, true);
					_DestroyEnemyBuildCount5 = value;
				}
				get{
					return _DestroyEnemyBuildCount5;
				}
			}
			private Int64 _DestroyEnemyBuildCount5;

			public bool HasDestroyEnemyBuildCount5
			{
				get{
					return has_field.has_field((int)45);
				}
			}
						
			/// <summary>
			/// Slot 46, tag 47.
			/// </summary>
			public Int64 BuildInitHP1{
				set{
					has_field.set_field((int)46, true);
					_BuildInitHP1 = value;
				}
				get{
					return _BuildInitHP1;
				}
			}
			private Int64 _BuildInitHP1;

			public bool HasBuildInitHP1
			{
				get{
					return has_field.has_field((int)46);
				}
			}
						
			/// <summary>
			/// Slot 47, tag 48.
			/// </summary>
			public Int64 BuildEndHP1{
				set{
					has_field.set_field((int)47, true);
					_BuildEndHP1 = value;
				}
				get{
					return _BuildEndHP1;
				}
			}
			private Int64 _BuildEndHP1;

			public bool HasBuildEndHP1
			{
				get{
					return has_field.has_field((int)47);
				}
			}
						
			/// <summary>
			/// Slot 48, tag 49.
			/// </summary>
			public Int64 BuildTotalDamageTotal1{
				set{
					has_field.set_field((int)48, true);
					_BuildTotalDamageTotal1 = value;
				}
				get{
					return _BuildTotalDamageTotal1;
				}
			}
			private Int64 _BuildTotalDamageTotal1;

			public bool HasBuildTotalDamageTotal1
			{
				get{
					return has_field.has_field((int)48);
				}
			}
						
			/// <summary>
			/// Slot 49, tag 50.
			/// </summary>
			public Int64 BuildCount2{
				set{
					has_field.set_field((int)49, true);
					_BuildCount2 = value;
				}
				get{
					return _BuildCount2;
				}
			}
			private Int64 _BuildCount2;

			public bool HasBuildCount2
			{
				get{
					return has_field.has_field((int)49);
				}
			}
						
			/// <summary>
			/// Slot 50, tag 51.
			/// </summary>
			public Int64 BuildEndCount2{
				set{
					has_field.set_field((int)50, true);
					_BuildEndCount2 = value;
				}
				get{
					return _BuildEndCount2;
				}
			}
			private Int64 _BuildEndCount2;

			public bool HasBuildEndCount2
			{
				get{
					return has_field.has_field((int)50);
				}
			}
						
			/// <summary>
			/// Slot 51, tag 52.
			/// </summary>
			public Int64 BuildInitHP2{
				set{
					has_field.set_field((int)51, true);
					_BuildInitHP2 = value;
				}
				get{
					return _BuildInitHP2;
				}
			}
			private Int64 _BuildInitHP2;

			public bool HasBuildInitHP2
			{
				get{
					return has_field.has_field((int)51);
				}
			}
						
			/// <summary>
			/// Slot 52, tag 53.
			/// </summary>
			public Int64 BuildEndHP2{
				set{
					has_field.set_field((int)52, true);
					_BuildEndHP2 = value;
				}
				get{
					return _BuildEndHP2;
				}
			}
			private Int64 _BuildEndHP2;

			public bool HasBuildEndHP2
			{
				get{
					return has_field.has_field((int)52);
				}
			}
						
			/// <summary>
			/// Slot 53, tag 54.
			/// </summary>
			public Int64 BuildTotalDamageTotal2{
				set{
					has_field.set_field((int)53, true);
					_BuildTotalDamageTotal2 = value;
				}
				get{
					return _BuildTotalDamageTotal2;
				}
			}
			private Int64 _BuildTotalDamageTotal2;

			public bool HasBuildTotalDamageTotal2
			{
				get{
					return has_field.has_field((int)53);
				}
			}
						
			/// <summary>
			/// Slot 54, tag 55; a scalar, although the EnemyHero properties after it are lists.
			/// </summary>
			public Int64 EnemyHeroCount1{
				set{
					has_field.set_field((int)54, true);
					_EnemyHeroCount1 = value;
				}
				get{
					return _EnemyHeroCount1;
				}
			}
			private Int64 _EnemyHeroCount1;

			public bool HasEnemyHeroCount1
			{
				get{
					return has_field.has_field((int)54);
				}
			}
						
			/// <summary>
			/// Slot 55, tag 56; this starts a run of eight List&lt;Int64&gt; properties ending at
			/// slot 62.
			/// </summary>
			public List<Int64> EnemyHeroEndCount1{
				set{
					has_field.set_field((int)55, true);
					_EnemyHeroEndCount1 = value;
				}
				get{
					return _EnemyHeroEndCount1;
				}
			}
			private List<Int64> _EnemyHeroEndCount1;

			public bool HasEnemyHeroEndCount1
			{
				get{
					return has_field.has_field((int)55);
				}
			}
						
			/// <summary>
			/// Slot 56, tag 57.
			/// </summary>
			public List<Int64> RandomEnemyHeroType{
				set{
					has_field.set_field((int)56, true);
					_RandomEnemyHeroType = value;
				}
				get{
					return _RandomEnemyHeroType;
				}
			}
			private List<Int64> _RandomEnemyHeroType;

			public bool HasRandomEnemyHeroType
			{
				get{
					return has_field.has_field((int)56);
				}
			}
						
			/// <summary>
			/// Slot 57, tag 58.
			/// </summary>
			public List<Int64> EnemyHeroInitHP1{
				set{
					has_field.set_field((int)57, true);
					_EnemyHeroInitHP1 = value;
				}
				get{
					return _EnemyHeroInitHP1;
				}
			}
			private List<Int64> _EnemyHeroInitHP1;

			public bool HasEnemyHeroInitHP1
			{
				get{
					return has_field.has_field((int)57);
				}
			}
						
			/// <summary>
			/// Slot 58, tag 59.
			/// </summary>
			public List<Int64> EnemyHeroEndHP1{
				set{
					has_field.set_field((int)58, true);
					_EnemyHeroEndHP1 = value;
				}
				get{
					return _EnemyHeroEndHP1;
				}
			}
			private List<Int64> _EnemyHeroEndHP1;

			public bool HasEnemyHeroEndHP1
			{
				get{
					return has_field.has_field((int)58);
				}
			}
						
			/// <summary>
			/// Slot 59, tag 60.
			/// </summary>
			public List<Int64> EnemyHeroTotalHealHP1{
				set{
					has_field.set_field((int)59, true);
					_EnemyHeroTotalHealHP1 = value;
				}
				get{
					return _EnemyHeroTotalHealHP1;
				}
			}
			private List<Int64> _EnemyHeroTotalHealHP1;

			public bool HasEnemyHeroTotalHealHP1
			{
				get{
					return has_field.has_field((int)59);
				}
			}
						
			/// <summary>
			/// Slot 60, tag 61.
			/// </summary>
			public List<Int64> EnemyHeroTotalDamageTotal1{
				set{
					has_field.set_field((int)60, true);
					_EnemyHeroTotalDamageTotal1 = value;
				}
				get{
					return _EnemyHeroTotalDamageTotal1;
				}
			}
			private List<Int64> _EnemyHeroTotalDamageTotal1;

			public bool HasEnemyHeroTotalDamageTotal1
			{
				get{
					return has_field.has_field((int)60);
				}
			}
						
			/// <summary>
			/// Slot 61, tag 62.
			/// </summary>
			public List<Int64> EnemyHeroTotalDamageCount1{
				set{
					has_field.set_field((int)61, true);
					_EnemyHeroTotalDamageCount1 = value;
				}
				get{
					return _EnemyHeroTotalDamageCount1;
				}
			}
			private List<Int64> _EnemyHeroTotalDamageCount1;

			public bool HasEnemyHeroTotalDamageCount1
			{
				get{
					return has_field.has_field((int)61);
				}
			}
						
			/// <summary>
			/// Slot 62, tag 63; the last list before nine scalars in slots 63 to 71.
			/// </summary>
			public List<Int64> EnemyHeroSkillCount1{
				set{
					has_field.set_field((int)62, true);
					_EnemyHeroSkillCount1 = value;
				}
				get{
					return _EnemyHeroSkillCount1;
				}
			}
			private List<Int64> _EnemyHeroSkillCount1;

			public bool HasEnemyHeroSkillCount1
			{
				get{
					return has_field.has_field((int)62);
				}
			}
						
			/// <summary>
			/// Slot 63, tag 64.
			/// </summary>
			public Int64 EnemyBuildFloor1{
				set{
					has_field.set_field((int)63, true);
					_EnemyBuildFloor1 = value;
				}
				get{
					return _EnemyBuildFloor1;
				}
			}
			private Int64 _EnemyBuildFloor1;

			public bool HasEnemyBuildFloor1
			{
				get{
					return has_field.has_field((int)63);
				}
			}
						
			/// <summary>
			/// Slot 64, tag 65.
			/// </summary>
			public Int64 EnemyBuildFloor2{
				set{
					has_field.set_field((int)64, true);
					_EnemyBuildFloor2 = value;
				}
				get{
					return _EnemyBuildFloor2;
				}
			}
			private Int64 _EnemyBuildFloor2;

			public bool HasEnemyBuildFloor2
			{
				get{
					return has_field.has_field((int)64);
				}
			}
						
			/// <summary>
			/// Slot 65, tag 66.
			/// </summary>
			public Int64 EnemyBuildFloor3{
				set{
					has_field.set_field((int)65, true);
					_EnemyBuildFloor3 = value;
				}
				get{
					return _EnemyBuildFloor3;
				}
			}
			private Int64 _EnemyBuildFloor3;

			public bool HasEnemyBuildFloor3
			{
				get{
					return has_field.has_field((int)65);
				}
			}
						
			/// <summary>
			/// Slot 66, tag 67.
			/// </summary>
			public Int64 EnemyBuildPosition1{
				set{
					has_field.set_field((int)66, true);
					_EnemyBuildPosition1 = value;
				}
				get{
					return _EnemyBuildPosition1;
				}
			}
			private Int64 _EnemyBuildPosition1;

			public bool HasEnemyBuildPosition1
			{
				get{
					return has_field.has_field((int)66);
				}
			}
						
			/// <summary>
			/// Slot 67, tag 68.
			/// </summary>
			public Int64 EnemyBuildPosition2{
				set{
					has_field.set_field((int)67, true);
					_EnemyBuildPosition2 = value;
				}
				get{
					return _EnemyBuildPosition2;
				}
			}
			private Int64 _EnemyBuildPosition2;

			public bool HasEnemyBuildPosition2
			{
				get{
					return has_field.has_field((int)67);
				}
			}
						
			/// <summary>
			/// Slot 68, tag 69.
			/// </summary>
			public Int64 EnemyBuildPosition3{
				set{
					has_field.set_field((int)68, true);
					_EnemyBuildPosition3 = value;
				}
				get{
					return _EnemyBuildPosition3;
				}
			}
			private Int64 _EnemyBuildPosition3;

			public bool HasEnemyBuildPosition3
			{
				get{
					return has_field.has_field((int)68);
				}
			}
						
			/// <summary>
			/// Slot 69, tag 70.
			/// </summary>
			public Int64 EnemyBuildPosition4{
				set{
					has_field.set_field((int)69, true);
					_EnemyBuildPosition4 = value;
				}
				get{
					return _EnemyBuildPosition4;
				}
			}
			private Int64 _EnemyBuildPosition4;

			public bool HasEnemyBuildPosition4
			{
				get{
					return has_field.has_field((int)69);
				}
			}
						
			/// <summary>
			/// Slot 70, tag 71.
			/// </summary>
			public Int64 EnemyBuildPosition5{
				set{
					has_field.set_field((int)70, true);
					_EnemyBuildPosition5 = value;
				}
				get{
					return _EnemyBuildPosition5;
				}
			}
			private Int64 _EnemyBuildPosition5;

			public bool HasEnemyBuildPosition5
			{
				get{
					return has_field.has_field((int)70);
				}
			}
						
			/// <summary>
			/// Slot 71, tag 72; the last scalar in the class.
			/// </summary>
			public Int64 EnemyBuildPosition6{
				set{
					has_field.set_field((int)71, true);
					_EnemyBuildPosition6 = value;
				}
				get{
					return _EnemyBuildPosition6;
				}
			}
			private Int64 _EnemyBuildPosition6;

			public bool HasEnemyBuildPosition6
			{
				get{
					return has_field.has_field((int)71);
				}
			}
						
			/// <summary>
			/// Slot 72, tag 73; one of the two final list properties.
			/// </summary>
			public List<Int64> UseDragonCount{
				set{
					has_field.set_field((int)72, true);
					_UseDragonCount = value;
				}
				get{
					return _UseDragonCount;
				}
			}
			private List<Int64> _UseDragonCount;

			public bool HasUseDragonCount
			{
				get{
					return has_field.has_field((int)72);
				}
			}
						
			/// <summary>
			/// Slot 73, tag 74; the highest slot and tag in use, one below the 75 slots reserved.
			/// </summary>
			public List<Int64> UseDragonDamage{
				set{
					has_field.set_field((int)73, true);
					_UseDragonDamage = value;
				}
				get{
					return _UseDragonDamage;
				}
			}
			private List<Int64> _UseDragonDamage;

			public bool HasUseDragonDamage
			{
				get{
					return has_field.has_field((int)73);
				}
			}
						
			/// <summary>
			/// Dispatches each tag to the setter for slot tag − 1. Each case calls read_integer or
			/// read_integer_list to match the property's type. Any unmatched tag is skipped, and a
			/// repeated tag overwrites the earlier value.
			/// </summary>
			protected override void decode()
			{
				int tag = -1;
				while(-1 != (tag = deserialize.read_tag()))
				{
					switch (tag)
					{
						// Tag 1 is the scalar in slot 0.
						case 1:
							this.ClientEndTime = this.deserialize.read_integer();
							break;
						// Tags 2 to 24 all read lists; each call returns a fresh list that
						// replaces whatever the property held.
						case 2:
							this.UseHeroType = this.deserialize.read_integer_list();
							break;
						case 3:
							this.UseHeroSurvival = this.deserialize.read_integer_list();
							break;
						case 4:
							this.UseHeroDeathCount = this.deserialize.read_integer_list();
							break;
						case 5:
							this.UseHeroInitHP = this.deserialize.read_integer_list();
							break;
						case 6:
							this.UseHeroEndHP = this.deserialize.read_integer_list();
							break;
						case 7:
							this.UseHeroTotalHealHP = this.deserialize.read_integer_list();
							break;
						case 8:
							this.UseHeroDamageTotal = this.deserialize.read_integer_list();
							break;
						case 9:
							this.UseHeroAttackTotal1 = this.deserialize.read_integer_list();
							break;
						case 10:
							this.UseHeroAttackTotal2 = this.deserialize.read_integer_list();
							break;
						case 11:
							this.UseHeroAttackCount1 = this.deserialize.read_integer_list();
							break;
						case 12:
							this.UseHeroAttackCount2 = this.deserialize.read_integer_list();
							break;
						case 13:
							this.UseHeroHealthTotal = this.deserialize.read_integer_list();
							break;
						case 14:
							this.UseSoldiersType = this.deserialize.read_integer_list();
							break;
						case 15:
							this.UseSoldiersNum = this.deserialize.read_integer_list();
							break;
						case 16:
							this.UseSoldiersSurvival = this.deserialize.read_integer_list();
							break;
						case 17:
							this.UseSoldiersDeathCount = this.deserialize.read_integer_list();
							break;
						case 18:
							this.UseSoldiersInitHP = this.deserialize.read_integer_list();
							break;
						case 19:
							this.UseSoldiersEndHP = this.deserialize.read_integer_list();
							break;
						case 20:
							this.UseSoldiersTotalHealHP = this.deserialize.read_integer_list();
							break;
						case 21:
							this.UseSoldiersDamageTotal = this.deserialize.read_integer_list();
							break;
						case 22:
							this.UseSoldiersAttackTotal = this.deserialize.read_integer_list();
							break;
						case 23:
							this.UseSoldiersAttackCount = this.deserialize.read_integer_list();
							break;
						case 24:
							this.UseSoldiersHealthTotal = this.deserialize.read_integer_list();
							break;
						// From tag 25 the reads switch back to single integers, matching the Int64
						// properties in slots 24 to 54.
						case 25:
							this.MagicPointUse = this.deserialize.read_integer();
							break;
						case 26:
							this.UseMagicCount1 = this.deserialize.read_integer();
							break;
						case 27:
							this.UseMagicPointUse1 = this.deserialize.read_integer();
							break;
						case 28:
							this.UseMagicDamage1 = this.deserialize.read_integer();
							break;
						case 29:
							this.UseMagicCount2 = this.deserialize.read_integer();
							break;
						case 30:
							this.UseMagicPointUse2 = this.deserialize.read_integer();
							break;
						case 31:
							this.UseMagicTime2 = this.deserialize.read_integer();
							break;
						case 32:
							this.UseMagicCount3 = this.deserialize.read_integer();
							break;
						case 33:
							this.UseMagicPointUse3 = this.deserialize.read_integer();
							break;
						case 34:
							this.UseMagicTime3 = this.deserialize.read_integer();
							break;
						case 35:
							this.UseMagicCount4 = this.deserialize.read_integer();
							break;
						case 36:
							this.UseMagicPointUse4 = this.deserialize.read_integer();
							break;
						case 37:
							this.UseMagicNum4 = this.deserialize.read_integer();
							break;
						case 38:
							this.UseMagicCount5 = this.deserialize.read_integer();
							break;
						case 39:
							this.UseMagicPointUse5 = this.deserialize.read_integer();
							break;
						case 40:
							this.UseMagicNum5 = this.deserialize.read_integer();
							break;
						case 41:
							this.DestroyEnemyBuildTotal = this.deserialize.read_integer();
							break;
						case 42:
							this.DestroyEnemyBuildCount1 = this.deserialize.read_integer();
							break;
						case 43:
							this.DestroyEnemyBuildCount2 = this.deserialize.read_integer();
							break;
						case 44:
							this.DestroyEnemyBuildCount3 = this.deserialize.read_integer();
							break;
						case 45:
							this.DestroyEnemyBuildCount4 = this.deserialize.read_integer();
							break;
						case 46:
							this.DestroyEnemyBuildCount5 = this.deserialize.read_integer();
							break;
						case 47:
							this.BuildInitHP1 = this.deserialize.read_integer();
							break;
						case 48:
							this.BuildEndHP1 = this.deserialize.read_integer();
							break;
						case 49:
							this.BuildTotalDamageTotal1 = this.deserialize.read_integer();
							break;
						case 50:
							this.BuildCount2 = this.deserialize.read_integer();
							break;
						case 51:
							this.BuildEndCount2 = this.deserialize.read_integer();
							break;
						case 52:
							this.BuildInitHP2 = this.deserialize.read_integer();
							break;
						case 53:
							this.BuildEndHP2 = this.deserialize.read_integer();
							break;
						case 54:
							this.BuildTotalDamageTotal2 = this.deserialize.read_integer();
							break;
						// Tag 55 is still a scalar read; the list reads resume at tag 56.
						case 55:
							this.EnemyHeroCount1 = this.deserialize.read_integer();
							break;
						// Tags 56 to 63 read lists into slots 55 to 62.
						case 56:
							this.EnemyHeroEndCount1 = this.deserialize.read_integer_list();
							break;
						case 57:
							this.RandomEnemyHeroType = this.deserialize.read_integer_list();
							break;
						case 58:
							this.EnemyHeroInitHP1 = this.deserialize.read_integer_list();
							break;
						case 59:
							this.EnemyHeroEndHP1 = this.deserialize.read_integer_list();
							break;
						case 60:
							this.EnemyHeroTotalHealHP1 = this.deserialize.read_integer_list();
							break;
						case 61:
							this.EnemyHeroTotalDamageTotal1 = this.deserialize.read_integer_list();
							break;
						case 62:
							this.EnemyHeroTotalDamageCount1 = this.deserialize.read_integer_list();
							break;
						case 63:
							this.EnemyHeroSkillCount1 = this.deserialize.read_integer_list();
							break;
						// Tags 64 to 72 read scalars into slots 63 to 71.
						case 64:
							this.EnemyBuildFloor1 = this.deserialize.read_integer();
							break;
						case 65:
							this.EnemyBuildFloor2 = this.deserialize.read_integer();
							break;
						case 66:
							this.EnemyBuildFloor3 = this.deserialize.read_integer();
							break;
						case 67:
							this.EnemyBuildPosition1 = this.deserialize.read_integer();
							break;
						case 68:
							this.EnemyBuildPosition2 = this.deserialize.read_integer();
							break;
						case 69:
							this.EnemyBuildPosition3 = this.deserialize.read_integer();
							break;
						case 70:
							this.EnemyBuildPosition4 = this.deserialize.read_integer();
							break;
						case 71:
							this.EnemyBuildPosition5 = this.deserialize.read_integer();
							break;
						case 72:
							this.EnemyBuildPosition6 = this.deserialize.read_integer();
							break;
						// Tags 73 and 74 close the sequence with two list reads.
						case 73:
							this.UseDragonCount = this.deserialize.read_integer_list();
							break;
						case 74:
							this.UseDragonDamage = this.deserialize.read_integer_list();
							break;
						// Any tag outside 1 to 74 is passed over by read_unknow_data and not
						// stored.
						default:
							deserialize.read_unknow_data();
							break;
					}
				}
			}

			/// <summary>
			/// Writes every present property in slot order with tag slot + 1, then returns close's
			/// result. For example, if only ClientEndTime and UseDragonDamage are set, the output
			/// holds just tags 1 and 74.
			/// </summary>
			public override int encode(SprotoStream stream)
			{
				this.serialize.open(stream);

				// The has_field check gates each write, so a property with an unset slot never
				// reaches the stream even if its backing field is nonzero.
				if (this.has_field.has_field((int)0))
				{
						this.serialize.write_integer(this.ClientEndTime, (int)1);
				}

				// Lists also go through write_integer: an overload takes the List<Int64> with the
				// field's single tag, here 2.
				if (this.has_field.has_field((int)1))
				{
						this.serialize.write_integer(this.UseHeroType, (int)2);
				}

				if (this.has_field.has_field((int)2))
				{
						this.serialize.write_integer(this.UseHeroSurvival, (int)3);
				}

				if (this.has_field.has_field((int)3))
				{
						this.serialize.write_integer(this.UseHeroDeathCount, (int)4);
				}

				if (this.has_field.has_field((int)4))
				{
						this.serialize.write_integer(this.UseHeroInitHP, (int)5);
				}

				if (this.has_field.has_field((int)5))
				{
						this.serialize.write_integer(this.UseHeroEndHP, (int)6);
				}

				if (this.has_field.has_field((int)6))
				{
						this.serialize.write_integer(this.UseHeroTotalHealHP, (int)7);
				}

				if (this.has_field.has_field((int)7))
				{
						this.serialize.write_integer(this.UseHeroDamageTotal, (int)8);
				}

				if (this.has_field.has_field((int)8))
				{
						this.serialize.write_integer(this.UseHeroAttackTotal1, (int)9);
				}

				if (this.has_field.has_field((int)9))
				{
						this.serialize.write_integer(this.UseHeroAttackTotal2, (int)10);
				}

				if (this.has_field.has_field((int)10))
				{
						this.serialize.write_integer(this.UseHeroAttackCount1, (int)11);
				}

				if (this.has_field.has_field((int)11))
				{
						this.serialize.write_integer(this.UseHeroAttackCount2, (int)12);
				}

				if (this.has_field.has_field((int)12))
				{
						this.serialize.write_integer(this.UseHeroHealthTotal, (int)13);
				}

				if (this.has_field.has_field((int)13))
				{
						this.serialize.write_integer(this.UseSoldiersType, (int)14);
				}

				if (this.has_field.has_field((int)14))
				{
						this.serialize.write_integer(this.UseSoldiersNum, (int)15);
				}

				if (this.has_field.has_field((int)15))
				{
						this.serialize.write_integer(this.UseSoldiersSurvival, (int)16);
				}

				if (this.has_field.has_field((int)16))
				{
						this.serialize.write_integer(this.UseSoldiersDeathCount, (int)17);
				}

				if (this.has_field.has_field((int)17))
				{
						this.serialize.write_integer(this.UseSoldiersInitHP, (int)18);
				}

				if (this.has_field.has_field((int)18))
				{
						this.serialize.write_integer(this.UseSoldiersEndHP, (int)19);
				}

				if (this.has_field.has_field((int)19))
				{
						this.serialize.write_integer(this.UseSoldiersTotalHealHP, (int)20);
				}

				if (this.has_field.has_field((int)20))
				{
						this.serialize.write_integer(this.UseSoldiersDamageTotal, (int)21);
				}

				if (this.has_field.has_field((int)21))
				{
						this.serialize.write_integer(this.UseSoldiersAttackTotal, (int)22);
				}

				if (this.has_field.has_field((int)22))
				{
						this.serialize.write_integer(this.UseSoldiersAttackCount, (int)23);
				}

				if (this.has_field.has_field((int)23))
				{
						this.serialize.write_integer(this.UseSoldiersHealthTotal, (int)24);
				}

				// Slot 24 goes out under tag 25; the scalar run continues through tag 55.
				if (this.has_field.has_field((int)24))
				{
						this.serialize.write_integer(this.MagicPointUse, (int)25);
				}

				if (this.has_field.has_field((int)25))
				{
						this.serialize.write_integer(this.UseMagicCount1, (int)26);
				}

				if (this.has_field.has_field((int)26))
				{
						this.serialize.write_integer(this.UseMagicPointUse1, (int)27);
				}

				if (this.has_field.has_field((int)27))
				{
						this.serialize.write_integer(this.UseMagicDamage1, (int)28);
				}

				if (this.has_field.has_field((int)28))
				{
						this.serialize.write_integer(this.UseMagicCount2, (int)29);
				}

				if (this.has_field.has_field((int)29))
				{
						this.serialize.write_integer(this.UseMagicPointUse2, (int)30);
				}

				if (this.has_field.has_field((int)30))
				{
						this.serialize.write_integer(this.UseMagicTime2, (int)31);
				}

				if (this.has_field.has_field((int)31))
				{
						this.serialize.write_integer(this.UseMagicCount3, (int)32);
				}

				if (this.has_field.has_field((int)32))
				{
						this.serialize.write_integer(this.UseMagicPointUse3, (int)33);
				}

				if (this.has_field.has_field((int)33))
				{
						this.serialize.write_integer(this.UseMagicTime3, (int)34);
				}

				if (this.has_field.has_field((int)34))
				{
						this.serialize.write_integer(this.UseMagicCount4, (int)35);
				}

				if (this.has_field.has_field((int)35))
				{
						this.serialize.write_integer(this.UseMagicPointUse4, (int)36);
				}

				if (this.has_field.has_field((int)36))
				{
						this.serialize.write_integer(this.UseMagicNum4, (int)37);
				}

				if (this.has_field.has_field((int)37))
				{
						this.serialize.write_integer(this.UseMagicCount5, (int)38);
				}

				if (this.has_field.has_field((int)38))
				{
						this.serialize.write_integer(this.UseMagicPointUse5, (int)39);
				}

				if (this.has_field.has_field((int)39))
				{
						this.serialize.write_integer(this.UseMagicNum5, (int)40);
				}

				if (this.has_field.has_field((int)40))
				{
						this.serialize.write_integer(this.DestroyEnemyBuildTotal, (int)41);
				}

				if (this.has_field.has_field((int)41))
				{
						this.serialize.write_integer(this.DestroyEnemyBuildCount1, (int)42);
				}

				if (this.has_field.has_field((int)42))
				{
						this.serialize.write_integer(this.DestroyEnemyBuildCount2, (int)43);
				}

				if (this.has_field.has_field((int)43))
				{
						this.serialize.write_integer(this.DestroyEnemyBuildCount3, (int)44);
				}

				if (this.has_field.has_field((int)44))
				{
						this.serialize.write_integer(this.DestroyEnemyBuildCount4, (int)45);
				}

				if (this.has_field.has_field((int)45))
				{
						this.serialize.write_integer(this.DestroyEnemyBuildCount5, (int)46);
				}

				if (this.has_field.has_field((int)46))
				{
						this.serialize.write_integer(this.BuildInitHP1, (int)47);
				}

				if (this.has_field.has_field((int)47))
				{
						this.serialize.write_integer(this.BuildEndHP1, (int)48);
				}

				if (this.has_field.has_field((int)48))
				{
						this.serialize.write_integer(this.BuildTotalDamageTotal1, (int)49);
				}

				if (this.has_field.has_field((int)49))
				{
						this.serialize.write_integer(this.BuildCount2, (int)50);
				}

				if (this.has_field.has_field((int)50))
				{
						this.serialize.write_integer(this.BuildEndCount2, (int)51);
				}

				if (this.has_field.has_field((int)51))
				{
						this.serialize.write_integer(this.BuildInitHP2, (int)52);
				}

				if (this.has_field.has_field((int)52))
				{
						this.serialize.write_integer(this.BuildEndHP2, (int)53);
				}

				if (this.has_field.has_field((int)53))
				{
						this.serialize.write_integer(this.BuildTotalDamageTotal2, (int)54);
				}

				// Slot 54 is written as a scalar under tag 55; the next check switches back to a
				// list.
				if (this.has_field.has_field((int)54))
				{
						this.serialize.write_integer(this.EnemyHeroCount1, (int)55);
				}

				// Slots 55 to 62 write lists under tags 56 to 63.
				if (this.has_field.has_field((int)55))
				{
						this.serialize.write_integer(this.EnemyHeroEndCount1, (int)56);
				}

				if (this.has_field.has_field((int)56))
				{
						this.serialize.write_integer(this.RandomEnemyHeroType, (int)57);
				}

				if (this.has_field.has_field((int)57))
				{
						this.serialize.write_integer(this.EnemyHeroInitHP1, (int)58);
				}

				if (this.has_field.has_field((int)58))
				{
						this.serialize.write_integer(this.EnemyHeroEndHP1, (int)59);
				}

				if (this.has_field.has_field((int)59))
				{
						this.serialize.write_integer(this.EnemyHeroTotalHealHP1, (int)60);
				}

				if (this.has_field.has_field((int)60))
				{
						this.serialize.write_integer(this.EnemyHeroTotalDamageTotal1, (int)61);
				}

				if (this.has_field.has_field((int)61))
				{
						this.serialize.write_integer(this.EnemyHeroTotalDamageCount1, (int)62);
				}

				if (this.has_field.has_field((int)62))
				{
						this.serialize.write_integer(this.EnemyHeroSkillCount1, (int)63);
				}

				// Slots 63 to 71 write scalars under tags 64 to 72.
				if (this.has_field.has_field((int)63))
				{
						this.serialize.write_integer(this.EnemyBuildFloor1, (int)64);
				}

				if (this.has_field.has_field((int)64))
				{
						this.serialize.write_integer(this.EnemyBuildFloor2, (int)65);
				}

				if (this.has_field.has_field((int)65))
				{
						this.serialize.write_integer(this.EnemyBuildFloor3, (int)66);
				}

				if (this.has_field.has_field((int)66))
				{
						this.serialize.write_integer(this.EnemyBuildPosition1, (int)67);
				}

				if (this.has_field.has_field((int)67))
				{
						this.serialize.write_integer(this.EnemyBuildPosition2, (int)68);
				}

				if (this.has_field.has_field((int)68))
				{
						this.serialize.write_integer(this.EnemyBuildPosition3, (int)69);
				}

				if (this.has_field.has_field((int)69))
				{
						this.serialize.write_integer(this.EnemyBuildPosition4, (int)70);
				}

				if (this.has_field.has_field((int)70))
				{
						this.serialize.write_integer(this.EnemyBuildPosition5, (int)71);
				}

				if (this.has_field.has_field((int)71))
				{
						this.serialize.write_integer(this.EnemyBuildPosition6, (int)72);
				}

				// The two list slots 72 and 73 go out under tags 73 and 74.
				if (this.has_field.has_field((int)72))
				{
						this.serialize.write_integer(this.UseDragonCount, (int)73);
				}

				if (this.has_field.has_field((int)73))
				{
						this.serialize.write_integer(this.UseDragonDamage, (int)74);
				}

				// close completes the body opened above, and its int becomes encode's result.
				return this.serialize.close();
			}
			
			/// <summary>
			/// Scalars print as name:value, while each list prints only its items, each followed by
			/// ";". Adjacent lists therefore run together: ClientEndTime 9, UseHeroType [1, 4] and
			/// UseHeroSurvival [1] give "{ClientEndTime:9;1;4;1;}".
			/// </summary>
			public override String ToString()
			{
				string ret = "{";
				if (this.has_field.has_field((int)0))
				{
					ret += "ClientEndTime:" + this.ClientEndTime.ToString() + ";";
				}
				if (this.has_field.has_field((int)1))
				{
					// Prints the stored list in order, without its name; an empty list contributes
					// nothing.
					foreach (var item in UseHeroType)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)2))
				{
					foreach (var item in UseHeroSurvival)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)3))
				{
					foreach (var item in UseHeroDeathCount)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)4))
				{
					foreach (var item in UseHeroInitHP)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)5))
				{
					foreach (var item in UseHeroEndHP)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)6))
				{
					foreach (var item in UseHeroTotalHealHP)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)7))
				{
					foreach (var item in UseHeroDamageTotal)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)8))
				{
					foreach (var item in UseHeroAttackTotal1)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)9))
				{
					foreach (var item in UseHeroAttackTotal2)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)10))
				{
					foreach (var item in UseHeroAttackCount1)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)11))
				{
					foreach (var item in UseHeroAttackCount2)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)12))
				{
					foreach (var item in UseHeroHealthTotal)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)13))
				{
					foreach (var item in UseSoldiersType)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)14))
				{
					foreach (var item in UseSoldiersNum)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)15))
				{
					foreach (var item in UseSoldiersSurvival)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)16))
				{
					foreach (var item in UseSoldiersDeathCount)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)17))
				{
					foreach (var item in UseSoldiersInitHP)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)18))
				{
					foreach (var item in UseSoldiersEndHP)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)19))
				{
					foreach (var item in UseSoldiersTotalHealHP)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)20))
				{
					foreach (var item in UseSoldiersDamageTotal)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)21))
				{
					foreach (var item in UseSoldiersAttackTotal)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)22))
				{
					foreach (var item in UseSoldiersAttackCount)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)23))
				{
					foreach (var item in UseSoldiersHealthTotal)
					{
						ret += item.ToString() + ";";
					}
				}
				// From slot 24 the scalar fields print with their names.
				if (this.has_field.has_field((int)24))
				{
					ret += "MagicPointUse:" + this.MagicPointUse.ToString() + ";";
				}
				if (this.has_field.has_field((int)25))
				{
					ret += "UseMagicCount1:" + this.UseMagicCount1.ToString() + ";";
				}
				if (this.has_field.has_field((int)26))
				{
					ret += "UseMagicPointUse1:" + this.UseMagicPointUse1.ToString() + ";";
				}
				if (this.has_field.has_field((int)27))
				{
					ret += "UseMagicDamage1:" + this.UseMagicDamage1.ToString() + ";";
				}
				if (this.has_field.has_field((int)28))
				{
					ret += "UseMagicCount2:" + this.UseMagicCount2.ToString() + ";";
				}
				if (this.has_field.has_field((int)29))
				{
					ret += "UseMagicPointUse2:" + this.UseMagicPointUse2.ToString() + ";";
				}
				if (this.has_field.has_field((int)30))
				{
					ret += "UseMagicTime2:" + this.UseMagicTime2.ToString() + ";";
				}
				if (this.has_field.has_field((int)31))
				{
					ret += "UseMagicCount3:" + this.UseMagicCount3.ToString() + ";";
				}
				if (this.has_field.has_field((int)32))
				{
					ret += "UseMagicPointUse3:" + this.UseMagicPointUse3.ToString() + ";";
				}
				if (this.has_field.has_field((int)33))
				{
					ret += "UseMagicTime3:" + this.UseMagicTime3.ToString() + ";";
				}
				if (this.has_field.has_field((int)34))
				{
					ret += "UseMagicCount4:" + this.UseMagicCount4.ToString() + ";";
				}
				if (this.has_field.has_field((int)35))
				{
					ret += "UseMagicPointUse4:" + this.UseMagicPointUse4.ToString() + ";";
				}
				if (this.has_field.has_field((int)36))
				{
					ret += "UseMagicNum4:" + this.UseMagicNum4.ToString() + ";";
				}
				if (this.has_field.has_field((int)37))
				{
					ret += "UseMagicCount5:" + this.UseMagicCount5.ToString() + ";";
				}
				if (this.has_field.has_field((int)38))
				{
					ret += "UseMagicPointUse5:" + this.UseMagicPointUse5.ToString() + ";";
				}
				if (this.has_field.has_field((int)39))
				{
					ret += "UseMagicNum5:" + this.UseMagicNum5.ToString() + ";";
				}
				if (this.has_field.has_field((int)40))
				{
					ret += "DestroyEnemyBuildTotal:" + this.DestroyEnemyBuildTotal.ToString() + ";";
				}
				if (this.has_field.has_field((int)41))
				{
					ret += "DestroyEnemyBuildCount1:" + this.DestroyEnemyBuildCount1.ToString() + ";";
				}
				if (this.has_field.has_field((int)42))
				{
					ret += "DestroyEnemyBuildCount2:" + this.DestroyEnemyBuildCount2.ToString() + ";";
				}
				if (this.has_field.has_field((int)43))
				{
					ret += "DestroyEnemyBuildCount3:" + this.DestroyEnemyBuildCount3.ToString() + ";";
				}
				if (this.has_field.has_field((int)44))
				{
					ret += "DestroyEnemyBuildCount4:" + this.DestroyEnemyBuildCount4.ToString() + ";";
				}
				if (this.has_field.has_field((int)45))
				{
					ret += "DestroyEnemyBuildCount5:" + this.DestroyEnemyBuildCount5.ToString() + ";";
				}
				if (this.has_field.has_field((int)46))
				{
					ret += "BuildInitHP1:" + this.BuildInitHP1.ToString() + ";";
				}
				if (this.has_field.has_field((int)47))
				{
					ret += "BuildEndHP1:" + this.BuildEndHP1.ToString() + ";";
				}
				if (this.has_field.has_field((int)48))
				{
					ret += "BuildTotalDamageTotal1:" + this.BuildTotalDamageTotal1.ToString() + ";";
				}
				if (this.has_field.has_field((int)49))
				{
					ret += "BuildCount2:" + this.BuildCount2.ToString() + ";";
				}
				if (this.has_field.has_field((int)50))
				{
					ret += "BuildEndCount2:" + this.BuildEndCount2.ToString() + ";";
				}
				if (this.has_field.has_field((int)51))
				{
					ret += "BuildInitHP2:" + this.BuildInitHP2.ToString() + ";";
				}
				if (this.has_field.has_field((int)52))
				{
					ret += "BuildEndHP2:" + this.BuildEndHP2.ToString() + ";";
				}
				if (this.has_field.has_field((int)53))
				{
					ret += "BuildTotalDamageTotal2:" + this.BuildTotalDamageTotal2.ToString() + ";";
				}
				if (this.has_field.has_field((int)54))
				{
					ret += "EnemyHeroCount1:" + this.EnemyHeroCount1.ToString() + ";";
				}
				// Slots 55 to 62 print unlabelled items again.
				if (this.has_field.has_field((int)55))
				{
					foreach (var item in EnemyHeroEndCount1)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)56))
				{
					foreach (var item in RandomEnemyHeroType)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)57))
				{
					foreach (var item in EnemyHeroInitHP1)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)58))
				{
					foreach (var item in EnemyHeroEndHP1)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)59))
				{
					foreach (var item in EnemyHeroTotalHealHP1)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)60))
				{
					foreach (var item in EnemyHeroTotalDamageTotal1)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)61))
				{
					foreach (var item in EnemyHeroTotalDamageCount1)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)62))
				{
					foreach (var item in EnemyHeroSkillCount1)
					{
						ret += item.ToString() + ";";
					}
				}
				// Slots 63 to 71 print as labelled scalars.
				if (this.has_field.has_field((int)63))
				{
					ret += "EnemyBuildFloor1:" + this.EnemyBuildFloor1.ToString() + ";";
				}
				if (this.has_field.has_field((int)64))
				{
					ret += "EnemyBuildFloor2:" + this.EnemyBuildFloor2.ToString() + ";";
				}
				if (this.has_field.has_field((int)65))
				{
					ret += "EnemyBuildFloor3:" + this.EnemyBuildFloor3.ToString() + ";";
				}
				if (this.has_field.has_field((int)66))
				{
					ret += "EnemyBuildPosition1:" + this.EnemyBuildPosition1.ToString() + ";";
				}
				if (this.has_field.has_field((int)67))
				{
					ret += "EnemyBuildPosition2:" + this.EnemyBuildPosition2.ToString() + ";";
				}
				if (this.has_field.has_field((int)68))
				{
					ret += "EnemyBuildPosition3:" + this.EnemyBuildPosition3.ToString() + ";";
				}
				if (this.has_field.has_field((int)69))
				{
					ret += "EnemyBuildPosition4:" + this.EnemyBuildPosition4.ToString() + ";";
				}
				if (this.has_field.has_field((int)70))
				{
					ret += "EnemyBuildPosition5:" + this.EnemyBuildPosition5.ToString() + ";";
				}
				if (this.has_field.has_field((int)71))
				{
					ret += "EnemyBuildPosition6:" + this.EnemyBuildPosition6.ToString() + ";";
				}
				// The last two slots, 72 and 73, print as unlabelled lists.
				if (this.has_field.has_field((int)72))
				{
					foreach (var item in UseDragonCount)
					{
						ret += item.ToString() + ";";
					}
				}
				if (this.has_field.has_field((int)73))
				{
					foreach (var item in UseDragonDamage)
					{
						ret += item.ToString() + ";";
					}
				}
				// The closing brace is added whether or not any property was present, so an empty
				// object gives "{}".
				ret += "}";
				return ret;
			}
		}
	}
}
