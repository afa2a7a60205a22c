/*
 * Client-side model of one hero: its MonsterTemplate level row, experience, HP as a 0 to 1
 * fraction, star, evolution and spirit timers, and passive skills keyed by skill type. It is built
 * from a server hero message, a HeroInformation record, or fresh from a hero type or template id.
 * HP regenerates at 1/mAllLife per unit of GameSystemTime counted from HpRecoverStartTime. Update
 * finishes due evolutions, recovers HP and state, and ends expired spirit effects. The experience,
 * state and timer setters raise mIsChange and the town's mIsHeroesChanged when the value changes,
 * and actions spend currency through PlayerTown before recording or sending a request.
 */
using SprotoType;
using System;
using System.Collections.Generic;
using static SprotoType.town;
using UnityEngine;

public class Hero
{
	/// <summary>
	/// Skill type to level for the skills in use.
	/// </summary>
	public Dictionary<EPassiveSkillType, int> mPassiveSkillUse = new Dictionary<EPassiveSkillType, int>();

	/// <summary>
	/// Filled from in-use skills above level 1 and from unused skills, and raised by UpgradeSkill;
	/// GetSkillsAll turns it back into template ids.
	/// </summary>
	public Dictionary<EPassiveSkillType, int> mPassiveSkillAll = new Dictionary<EPassiveSkillType, int>();

	private MonsterTemplate pmMonsterTemplate;

	private int pmExperience;

	public short mFreeForgetSkill;

	private float pmHpLife;

	public int mStar;

	private int mEvolutionStartTime;

	private int pmState;

	/// <summary>
	/// Time in GameSystemTime units to heal from 0 to full HP; refreshed whenever the template
	/// changes.
	/// </summary>
	public int mAllLife;

	private int pmSpiritStartTime;

	public int HpRecoverStartTime;

	private int mThroneId;

	public bool mIsChange;

	public int StarExp;

	/// <summary>
	/// Shared by all heroes: template level to full-heal time from the HeroRecoverHp config
	/// function, truncated to int and computed once per level.
	/// </summary>
	private static Dictionary<int, int> msHeroRecoverHP = new Dictionary<int, int>();

	public MonsterTemplate mMonsterTemplate
	{
		get
		{
			return this.pmMonsterTemplate;
		}
		set
		{
			// Only a real template change refreshes mAllLife.
			if (this.pmMonsterTemplate != value)
			{
				if (!Hero.msHeroRecoverHP.ContainsKey(value.Level))
				{
					double recoverHp = (double)GameApp.InvokeFunction(EClientConfig_FuncName.HeroRecoverHp.ToString(), new object[]
					{
						value.Level
					});
					Hero.msHeroRecoverHP.Add(value.Level, (int)recoverHp);
				}
				this.mAllLife = Hero.msHeroRecoverHP[value.Level];
			}
			this.pmMonsterTemplate = value;
		}
	}

	public int mExperience
	{
		get
		{
			return this.pmExperience;
		}
		set
		{
			if (this.pmExperience != value)
			{
				GameApp.GameWorld.PlayerTown.mIsHeroesChanged = true;
				this.mIsChange = true;
			}
			this.pmExperience = value;
		}
	}

	public float mHpLife
	{
		get
		{
			return this.pmHpLife;
		}
		set
		{
			// Lowering HP keeps the recover clock running, unless HP was full (the clock then starts
			// at the hurt). Raising it, which includes UpdateHp's own write, restarts the clock so
			// the same elapsed time is not counted twice.
			if (value >= this.pmHpLife || this.pmHpLife >= 1f)
			{
				this.HpRecoverStartTime = GameApp.GameSystemTime;
			}
			this.pmHpLife = value;
			if (this.pmHpLife > 1f)
			{
				this.pmHpLife = 1f;
			}
			else if (this.pmHpLife < 0f)
			{
				this.pmHpLife = 0f;
			}
		}
	}

	public int EvolutionStartTime
	{
		get
		{
			return this.mEvolutionStartTime;
		}
		set
		{
			if (this.mEvolutionStartTime != value)
			{
				GameApp.GameWorld.PlayerTown.mIsHeroesChanged = true;
				this.mIsChange = true;
			}
			this.mEvolutionStartTime = value;
		}
	}

	/// <summary>
	/// Value 1 is set by DeductHp when HP reaches 0 and cleared by UpdateState at half or full HP;
	/// 0 is the normal state.
	/// </summary>
	public int mState
	{
		get
		{
			return this.pmState;
		}
		set
		{
			// Unlike the other tracked setters, this one skips the flags while PlayerTown is not
			// set.
			if (this.pmState != value && GameApp.GameWorld.PlayerTown != null)
			{
				GameApp.GameWorld.PlayerTown.mIsHeroesChanged = true;
				this.mIsChange = true;
			}
			this.pmState = value;
		}
	}

	public int SpiritStartTime
	{
		get
		{
			return this.pmSpiritStartTime;
		}
		set
		{
			if (this.pmSpiritStartTime != value)
			{
				GameApp.GameWorld.PlayerTown.mIsHeroesChanged = true;
				this.mIsChange = true;
			}
			this.pmSpiritStartTime = value;
		}
	}

	public int ThroneId
	{
		get
		{
			return this.mThroneId;
		}
		set
		{
			this.mThroneId = value;
		}
	}

	public int EvolutionLevel
	{
		get
		{
			// Level 25 gives 25 / 10 + 1 = 3; every level from 40 up gives 5.
			int level = this.mMonsterTemplate.Level / 10 + 1;
			return (level <= 5) ? level : 5;
		}
	}

	public int HealthValue
	{
		get
		{
			// Each star adds AddFactor_f of the base: Health 1000, factor 0.1 and 3 stars give
			// 1300, truncated to int.
			return (int)(this.mMonsterTemplate.Health * (1f + CommonSettings.HeroStarConfig.AddFactor_f * this.mStar));
		}
	}

	public int DamageValue
	{
		get
		{
			return (int)(this.mMonsterTemplate.Damage * (1f + CommonSettings.HeroStarConfig.AddFactor_f * this.mStar));
		}
	}

	public int HealingValue
	{
		get
		{
			return (int)(this.mMonsterTemplate.Healing * (1f + CommonSettings.HeroStarConfig.AddFactor_f * this.mStar));
		}
	}

	public Hero(SprotoType.town.Hero info)
	{
		// Set through the property so mAllLife is ready before the HP catch-up below divides by
		// it.
		this.mMonsterTemplate = MonsterTemplate.HeroDic[(EHeroType)(int)info.hero_type][(int)info.level];
		this.pmExperience = (int)info.experience;
		List<int> skills = XUtility.ConvertListItems<int>(info.skill);
		if (skills != null)
		{
			for (int i = 0; i < skills.Count; i++)
			{
				// Each entry packs the type in its low 8 bits and the level above them: 515 = 2 *
				// 256 + 3 is type 3 at level 2.
				int skillType = skills[i] % 256;
				int skillLevel = skills[i] / 256;
				PassiveSkillTemplate passiveSkillTemplate = PassiveSkillTemplate.LevelDics[(EPassiveSkillType)skillType][skillLevel];
				// A repeated type keeps its first entry.
				if (passiveSkillTemplate != null && !this.mPassiveSkillUse.ContainsKey(passiveSkillTemplate.SkillType))
				{
					this.mPassiveSkillUse.Add(passiveSkillTemplate.SkillType, passiveSkillTemplate.Level);
					if (passiveSkillTemplate.Level > 1 && !this.mPassiveSkillAll.ContainsKey(passiveSkillTemplate.SkillType))
					{
						this.mPassiveSkillAll.Add(passiveSkillTemplate.SkillType, passiveSkillTemplate.Level);
					}
				}
			}
		}
		List<int> unusedSkills = XUtility.ConvertListItems<int>(info.unused_skill);
		if (unusedSkills != null)
		{
			for (int j = 0; j < unusedSkills.Count; j++)
			{
				// Unused skills enter mPassiveSkillAll at any level, unlike the HeroInformation
				// constructor, which takes only levels above 1.
				int unusedType = unusedSkills[j] % 256;
				int unusedLevel = unusedSkills[j] / 256;
				PassiveSkillTemplate unusedTemplate = PassiveSkillTemplate.LevelDics[(EPassiveSkillType)unusedType][unusedLevel];
				if (unusedTemplate != null && !this.mPassiveSkillAll.ContainsKey(unusedTemplate.SkillType))
				{
					this.mPassiveSkillAll.Add(unusedTemplate.SkillType, unusedTemplate.Level);
				}
			}
		}
		this.mFreeForgetSkill = (short)info.reset_skill;
		// HP arrives as a percent; pmHpLife is written directly so the setter cannot reset
		// HpRecoverStartTime before the catch-up reads recover_start.
		this.pmHpLife = info.hp / 100f;
		this.mStar = (int)info.star;
		this.pmState = (int)info.state;
		this.pmSpiritStartTime = (int)info.spirit_start;
		this.HpRecoverStartTime = (int)info.recover_start;
		this.mEvolutionStartTime = (int)info.evolution_start;
		this.mThroneId = (int)info.throne_tid;
		this.StarExp = (int)info.star_exp;
		if (this.pmHpLife < 1f)
		{
			// Catch up the healing done since recover_start. The recover clock is then restarted
			// so UpdateState does not count the same time again. A zero mAllLife with positive
			// elapsed time gives +Infinity, which is clamped to 1.
			this.pmHpLife += (float)(GameApp.GameSystemTime - info.recover_start) / this.mAllLife;
			if (this.pmHpLife > 1f)
			{
				this.pmHpLife = 1f;
			}
			this.HpRecoverStartTime = GameApp.GameSystemTime;
		}
		// With the recover clock just reset this adds no HP, but moves state 1 back to 0 when HP
		// is at least half.
		this.UpdateState(0f);
	}

	public Hero(HeroInformation info)
	{
		this.mMonsterTemplate = MonsterTemplate.GetTemplate(info.MonsterId);
		this.pmExperience = info.Experience;
		foreach (int skillId in info.PassiveSkills)
		{
			PassiveSkillTemplate template = PassiveSkillTemplate.GetTemplate(skillId);
			if (!this.mPassiveSkillUse.ContainsKey(template.SkillType))
			{
				this.mPassiveSkillUse.Add(template.SkillType, template.Level);
				if (template.Level > 1 && !this.mPassiveSkillAll.ContainsKey(template.SkillType))
				{
					this.mPassiveSkillAll.Add(template.SkillType, template.Level);
				}
			}
		}
		foreach (int unlearnedId in info.UnLearnSkills)
		{
			PassiveSkillTemplate unlearnedTemplate = PassiveSkillTemplate.GetTemplate(unlearnedId);
			if (unlearnedTemplate.Level > 1 && !this.mPassiveSkillAll.ContainsKey(unlearnedTemplate.SkillType))
			{
				this.mPassiveSkillAll.Add(unlearnedTemplate.SkillType, unlearnedTemplate.Level);
			}
		}
		this.mFreeForgetSkill = info.FreeLearnSkill;
		this.pmHpLife = info.HpLife / 100f;
		this.mStar = info.StarNumber;
		this.pmState = info.State;
		this.pmSpiritStartTime = info.SpiritStartTime;
		this.HpRecoverStartTime = info.HpRecoverStartTime;
		this.mEvolutionStartTime = info.EvolutionStartTime;
		if (this.pmHpLife < 1f)
		{
			// Goes through the mHpLife setter, which clamps to 1 and restarts the recover clock.
			this.UpdateHp();
		}
		this.UpdateState(0f);
	}

	public Hero(EHeroType type)
	{
		this.mMonsterTemplate = MonsterTemplate.HeroDic[type][1];
		// These setters touch PlayerTown only on a change; 0 matches the default, and the HP write
		// starts the recover clock now.
		this.mExperience = 0;
		this.mHpLife = 1f;
		this.mStar = 0;
		this.pmState = 0;
	}

	public Hero(int id)
	{
		this.mMonsterTemplate = MonsterTemplate.GetTemplate(id);
		this.mExperience = 0;
		this.mHpLife = 1f;
		this.mStar = 0;
		this.pmState = 0;
	}

	public void Update(float elapsed)
	{
		// EvolutionStartTime 0 means no evolution is running.
		if (this.EvolutionStartTime > 0 && this.GetEvolutionTimeLeft() <= 0)
		{
			this.EvolutionFinished();
			GameApp.GameWorld.SendEvoluteHeroFinish(this.mMonsterTemplate.Type);
		}
		this.UpdateState(elapsed);
		// GetSpiritTimeLeft turns negative once the effect's Time has passed; zeroing the start
		// time ends it and flags the change.
		if (this.SpiritStartTime > 0 && this.GetSpiritTimeLeft() <= 0)
		{
			this.SpiritStartTime = 0;
		}
	}

	private void UpdateState(float elapsed)
	{
		// Below full HP, recover first, then leave state 1 only at half HP or more: 0.4 stays in
		// state 1, 0.55 returns to 0.
		if (this.mHpLife < 1f)
		{
			this.UpdateHp();
			if (this.mState == 1)
			{
				if (this.mHpLife >= 0.5f)
				{
					this.mState = 0;
				}
			}
		}
		else if (this.mState == 1)
		{
			this.mState = 0;
		}
	}

	public void UpdateHp()
	{
		// mAllLife 3600 and 900 units since the clock start add 0.25; the setter then restarts the
		// clock, so a second call in the same tick adds 0.
		this.mHpLife += (float)(GameApp.GameSystemTime - this.HpRecoverStartTime) / this.mAllLife;
	}

	public List<int> GetSkillsUse()
	{
		List<int> list = new List<int>();
		foreach (EPassiveSkillType current in this.mPassiveSkillUse.Keys)
		{
			PassiveSkillTemplate passiveSkillTemplate = PassiveSkillTemplate.LevelDics[current][this.mPassiveSkillUse[current]];
			list.Add(passiveSkillTemplate.TemplateID);
		}
		return list;
	}

	public List<int> GetSkillsAll()
	{
		List<int> list = new List<int>();
		foreach (EPassiveSkillType current in this.mPassiveSkillAll.Keys)
		{
			PassiveSkillTemplate passiveSkillTemplate = PassiveSkillTemplate.LevelDics[current][this.mPassiveSkillAll[current]];
			list.Add(passiveSkillTemplate.TemplateID);
		}
		return list;
	}

	public int GetHealTimeLeft()
	{
		// mAllLife 3600 at HP 0.75 leaves 900.
		return (int)(this.mAllLife * (1f - this.mHpLife));
	}

	public int GetSpiritTimeLeft()
	{
		return CommonSettings.SpiritEffects.Time - (GameApp.GameSystemTime - this.SpiritStartTime);
	}

	public void HealthHero()
	{
		// A cost of 1 crystal or more opens a confirm window with SureHealthHero as the callback;
		// a smaller cost heals at once when affordable.
		int crystal = GameWorld.TimeCostCrystal(this.GetHealTimeLeft(), false, 1);
		if (crystal >= 1)
		{
			XTable xTable = new XTable();
			xTable["Type"] = 7;
			xTable["Crystal"] = crystal;
			GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, xTable, new OnClickYes(this.SureHealthHero));
		}
		else if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal, crystal))
		{
			this.SureHealthHero();
		}
		else
		{
			GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal, null, null);
		}
	}

	private void SureHealthHero()
	{
		// The percent is taken before healing and sent as hero_exp; the cost is recomputed since
		// time may have passed while the confirm window was open.
		int hpPercent = (int)(this.mHpLife * 100f);
		int healTimeLeft = this.GetHealTimeLeft();
		int crystal = GameWorld.TimeCostCrystal(healTimeLeft, false, 1);
		if (GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, crystal, "cure_hero", 1))
		{
			this.mHpLife = 1f;
			// The mHpLife setter raises no change flags, so they are set just below.
			this.mState = 0;
			GameApp.GameWorld.PlayerTown.mIsHeroesChanged = true;
			this.mIsChange = true;
			GameApp.GameGui.ReOpen(EUiPanel.BuildFunction);
			GameApp.SendToServer(new FillHeroHp.request
			{
				hero_type = (int)this.mMonsterTemplate.HeroType,
				checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
				hero_exp = hpPercent,
				crystal = crystal
			}, Protocol.FillHeroHp.Tag);
		}
	}

	public void StartEvolution()
	{
		// Setting the start time flags the change; the stage row is read for the current
		// EvolutionLevel.
		this.EvolutionStartTime = GameApp.GameSystemTime;
		HeroEvolution heroEvolution = CommonSettings.HeroEvolutions[this.EvolutionLevel];
		GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_UPGRADEHERO, new int[]
		{
			this.mMonsterTemplate.TemplateID,
			heroEvolution.Price,
			this.mStar
		});
		HeroThrone heroSationThrone = GameApp.GameWorld.PlayerTown.GetHeroSationThrone(this);
		if (heroSationThrone != null)
		{
			heroSationThrone.mTown.UpdateEvolutionTips();
		}
		// Stores the stage locally so HeroEvolution.IsNeedTips can later show a tip once a higher
		// stage is reached.
		HeroEvolution.AddEvolutionLocal(this.mMonsterTemplate.HeroType, this.EvolutionLevel);
	}

	public EHeroEvolutionStateType GetEvolutionState()
	{
		// Checks run in a fixed order: running evolution, missing stage row, no next template
		// (UpdateTo 0), level and full experience, palace level, then currency.
		if (this.EvolutionStartTime != 0)
		{
			return EHeroEvolutionStateType.Evolutioning;
		}
		HeroEvolution heroEvolution = CommonSettings.HeroEvolutions[this.EvolutionLevel];
		if (heroEvolution == null)
		{
			return EHeroEvolutionStateType.LessLevel;
		}
		if (this.mMonsterTemplate.UpdateTo == 0)
		{
			return EHeroEvolutionStateType.LevelMax;
		}
		if (this.mMonsterTemplate.Level >= heroEvolution.LevelMax && this.mExperience >= this.mMonsterTemplate.UpgradeEXP)
		{
			if (GameApp.GameWorld.PlayerTown.PalaceLevel >= heroEvolution.PalaceLevel)
			{
				if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(heroEvolution.CurrencyType, heroEvolution.Price))
				{
					return EHeroEvolutionStateType.Ready;
				}
				return EHeroEvolutionStateType.LessResource;
			}
			else
			{
				return EHeroEvolutionStateType.LessPalaceLevel;
			}
		}
		else
		{
			return EHeroEvolutionStateType.LessLevel;
		}
	}

	public bool IsLevelMax()
	{
		if (this.EvolutionStartTime != 0)
		{
			return false;
		}
		HeroEvolution heroEvolution = CommonSettings.HeroEvolutions[this.EvolutionLevel];
		return this.mMonsterTemplate.Level >= heroEvolution.LevelMax && this.mExperience >= this.mMonsterTemplate.UpgradeEXP;
	}

	public int GetEvolutionTimeLeft()
	{
		HeroEvolution heroEvolution = CommonSettings.HeroEvolutions[this.EvolutionLevel];
		// Negative once the stage's Time has passed since EvolutionStartTime.
		int timeLeft = heroEvolution.Time - (GameApp.GameSystemTime - this.EvolutionStartTime);
		return timeLeft;
	}

	public void FinishEvolutioningNow()
	{
		int evolutionTimeLeft = this.GetEvolutionTimeLeft();
		int crystal = GameWorld.TimeCostCrystal(evolutionTimeLeft, false, 0);
		if (GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, crystal, "finish_evolve_hero", 1))
		{
			GameApp.GameWorld.SendEvoluteHeroFinishImmediately(this.mMonsterTemplate.Type);
			GameApp.GameWorld.AddRecordAction(ERecordAction.FinishTaining, new int[]
			{
				evolutionTimeLeft,
				5,
				this.mMonsterTemplate.TemplateID,
				GameApp.GameSystemTime
			});
			this.EvolutionFinished();
		}
	}

	public void EvolutionFinished()
	{
		// Zeroing the start time keeps Update from finishing again; the next-level template then
		// goes through the setter, refreshing mAllLife.
		this.EvolutionStartTime = 0;
		this.mFreeForgetSkill = 1;
		this.mExperience = 0;
		this.mMonsterTemplate = this.mMonsterTemplate.LevelNextMonsterTemplate;
	}

	public int AddExp(int exp)
	{
		// Returns the experience absorbed.
		int result = 0;
		HeroEvolution heroEvolution = CommonSettings.HeroEvolutions[this.EvolutionLevel];
		// Without a stage row experience is still added but 0 is reported.
		if (heroEvolution == null)
		{
			this.mExperience += exp;
			return result;
		}
		// Above the stage's LevelMax nothing is added, yet the change flags are set and 0 is
		// returned.
		if (this.mMonsterTemplate.Level <= heroEvolution.LevelMax)
		{
			this.mExperience += exp;
			result = exp;
			if (this.mExperience >= this.mMonsterTemplate.UpgradeEXP)
			{
				// Overflow carries over: UpgradeEXP 100 with experience 80 plus 50 gives 130,
				// leaving 30 after a level-up.
				this.mExperience -= this.mMonsterTemplate.UpgradeEXP;
				MonsterTemplate levelNextMonsterTemplate = this.mMonsterTemplate.LevelNextMonsterTemplate;
				// A level-up needs a next template whose UpgradeStar is at most the current
				// EvolutionLevel.
				if (levelNextMonsterTemplate != null && this.EvolutionLevel >= levelNextMonsterTemplate.UpgradeStar)
				{
					this.mMonsterTemplate = levelNextMonsterTemplate;
					GameApp.TaskSystem.AddPoint(ETaskType.UpgradeHeroTo, 0, levelNextMonsterTemplate.Level);
					// Recursing with 0 rolls carried experience through further levels without
					// adding to the result.
					result += this.AddExp(0);
					if (this.ThroneId != 0 && GameApp.GameWorld.PlayerTown.HeroThronesDic.ContainsKey(this.ThroneId))
					{
						MonsterFree monsterFree = GameApp.GameWorld.PlayerTown.HeroThronesDic[this.ThroneId].GetHeroGameobject();
						if (monsterFree != null)
						{
							monsterFree.UpdateLevel(this.mMonsterTemplate.Level);
						}
					}
				}
				else
				{
					// When the level-up is blocked, experience is held at a full bar and the
					// overflow is dropped.
					this.mExperience = this.mMonsterTemplate.UpgradeEXP;
				}
			}
		}
		GameApp.GameWorld.PlayerTown.mIsHeroesChanged = true;
		this.mIsChange = true;
		return result;
	}

	public void DeductHp(float currentHp)
	{
		this.mHpLife = currentHp;
		// UpdateState clears state 1 once HP recovers to half.
		if (this.mHpLife <= 0f)
		{
			this.mState = 1;
		}
	}

	public void UseSprite()
	{
		// A nonzero start time blocks a second use, and 1 Spirit is spent only when no effect is
		// active.
		if (this.SpiritStartTime == 0 && GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Spirit, 1, "use_blood", 1))
		{
			this.SpiritStartTime = GameApp.GameSystemTime;
			GameApp.GameGui.ReOpen(EUiPanel.BuildFunction);
			GameApp.GameWorld.SendHeroUseSprite((int)this.mMonsterTemplate.HeroType);
		}
	}

	/// <summary>
	/// Returns the next-level template id on success, or skillId unchanged when there is no next
	/// level or too little currency.
	/// </summary>
	public int UpgradeSkill(int skillId)
	{
		PassiveSkillTemplate template = PassiveSkillTemplate.GetTemplate(skillId);
		PassiveSkillTemplate nextLevelTemplate = template.NextLevelTemplate;
		if (nextLevelTemplate != null && GameApp.GameWorld.PlayerTown.IsEnoughCurrency(template.UpgradeValue))
		{
			GameApp.GameWorld.PlayerTown.ReductResources(template.UpgradeValue);
			GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_UPGRADESKILL, new int[]
			{
				this.mMonsterTemplate.TemplateID,
				skillId
			});
			GameApp.TaskSystem.AddPoint(ETaskType.UpgradePassiveSkill, 0, nextLevelTemplate.Level);
			if (this.mPassiveSkillUse.ContainsKey(template.SkillType))
			{
				this.mPassiveSkillUse[template.SkillType] = nextLevelTemplate.Level;
			}
			else
			{
				this.mPassiveSkillUse.Add(template.SkillType, nextLevelTemplate.Level);
			}
			if (this.mPassiveSkillAll.ContainsKey(template.SkillType))
			{
				this.mPassiveSkillAll[template.SkillType] = nextLevelTemplate.Level;
			}
			else
			{
				this.mPassiveSkillAll.Add(template.SkillType, nextLevelTemplate.Level);
			}
			GameApp.GameWorld.PlayerTown.mIsHeroesChanged = true;
			this.mIsChange = true;
			return nextLevelTemplate.TemplateID;
		}
		return skillId;
	}

	public void LearnSkill(List<int> skills)
	{
		// mFreeForgetSkill 1 makes this reset free; otherwise the configured currency is paid, and
		// the method returns early if the player lacks it.
		if (this.mFreeForgetSkill != 1)
		{
			if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency((ECurrencyType)CommonSettings.HeroConfigs.UpgradeSkillResType, CommonSettings.HeroConfigs.UpgradeSkillResNum))
			{
				GameApp.GameWorld.PlayerTown.ReductResources((ECurrencyType)CommonSettings.HeroConfigs.UpgradeSkillResType, CommonSettings.HeroConfigs.UpgradeSkillResNum, "unknow", 1);
			}
			else
			{
				Debug.Log("Not:" + (ECurrencyType)CommonSettings.HeroConfigs.UpgradeSkillResType + "_" + CommonSettings.HeroConfigs.UpgradeSkillResNum);
				Debug.Log("Has:" + GameApp.GameWorld.PlayerTown.Blood1);
				return;
			}
		}
		this.mPassiveSkillUse.Clear();
		// Each type may appear once in skills, since Dictionary.Add throws on a repeated key.
		foreach (int current in skills)
		{
			PassiveSkillTemplate template = PassiveSkillTemplate.GetTemplate(current);
			this.mPassiveSkillUse.Add(template.SkillType, template.Level);
		}
		// The record carries the free-reset value before it is consumed below.
		GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_LEARNSKILL, new int[]
		{
			this.mMonsterTemplate.TemplateID,
			this.mFreeForgetSkill
		});
		this.mFreeForgetSkill = 0;
		GameApp.TaskSystem.AddPoint(ETaskType.ReplacePassiveSkill, 0, 1);
		GameApp.GameWorld.PlayerTown.mIsHeroesChanged = true;
		this.mIsChange = true;
	}

	public bool AddStarExp()
	{
		// At the star cap the task point is still reported, and false tells the caller nothing was
		// spent.
		if (this.mStar >= CommonSettings.HeroStarConfig.StarMax)
		{
			GameApp.TaskSystem.AddPoint(ETaskType.EvolutionHeroTo, 0, this.mStar);
			return false;
		}
		if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.HeroPiece, this.mMonsterTemplate.ExtendTemplate.AddStarPiece))
		{
			bool isUpgradeStar;
			if (this.AddHeroStarExp(1, out isUpgradeStar))
			{
				// Pieces are deducted only after the star experience was accepted.
				GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.HeroPiece, this.mMonsterTemplate.ExtendTemplate.AddStarPiece, "unknow", 1);
				this.UpgradeHeroStarExp();
				if (isUpgradeStar)
				{
					GameApp.GameGui.OpenUI(EUiPanel.HeroAddStar, this, null);
				}
			}
			else
			{
				Debug.Log("达到上限");
			}
		}
		else
		{
			GameApp.GameGui.AddTips(ETipsType.NoMoreHeroPiece, new object[0]);
			return false;
		}
		return true;
	}

	public bool AddHeroStarExp(int exp, out bool isUpgradeStar)
	{
		isUpgradeStar = false;
		if (this.mStar >= CommonSettings.HeroStarConfig.StarMax)
		{
			return false;
		}
		// StarExp 4 with HeroStarExpMax 5 plus 1 reaches 5, leaves 0 and raises the star; the
		// leftover is zeroed once StarMax is reached.
		this.StarExp += exp;
		// Read before mStar changes, so the threshold is that of the current star.
		int heroStarExpMax = this.HeroStarExpMax;
		if (this.StarExp >= heroStarExpMax)
		{
			this.StarExp -= heroStarExpMax;
			this.mStar++;
			GameApp.TaskSystem.AddPoint(ETaskType.EvolutionHeroTo, 0, this.mStar);
			if (this.mStar >= CommonSettings.HeroStarConfig.StarMax)
			{
				this.StarExp = 0;
			}
			if (this.mThroneId != 0)
			{
				// The throne reloads its hero so the new star shows.
				GameApp.GameWorld.PlayerTown.HeroThronesDic[this.mThroneId].ReloadHero();
			}
			isUpgradeStar = true;
		}
		return true;
	}

	private void UpgradeHeroStarExp()
	{
		GameApp.SendToServer(new UpgradeHeroStar.request
		{
			hero_type = (int)this.mMonsterTemplate.HeroType,
			count = this.mMonsterTemplate.ExtendTemplate.AddStarPiece
		}, Protocol.UpgradeHeroStar.Tag);
	}

	public int HeroStarExpMax
	{
		get
		{
			// Evaluated on every read from the get_star_price config function for the next star,
			// truncated to int.
			double price = (double)GameApp.InvokeFunction(EClientConfig_FuncName.get_star_price.ToString(), new object[]
			{
				this.mStar + 1
			});
			return (int)price;
		}
	}
}
