/*
 * Shows the prepare screen for the current SamHeroTreasure level: level number, time left, earned
 * stars, the rewards still to earn and the slotted heroes. BeforeShow fills all of these once, and
 * PresentData refreshes the timer, the attack button and the heal button on each call. Attack
 * checks that a hero is slotted, that some slotted hero is not resting and that the cost can be
 * paid. It then closes this panel and opens the Curtain panel with a battle type. Choose hero
 * swaps in the ActivityCastleIntrude3Heros panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class SamHeroPreparController : GuiController
{
	public GameObject[] Stars;
	public UITable RewardTabel;
	public UILabel LeftTime;
	public UIButton ButtonAttack;
	public UIButton ButtonHeal;
	public GameObject ButtonHealGray;
	public UIButton ButtonChooseHero;
	public UISprite HealCostIcon;
	public UILabel HealCostValue;
	public UILabel LevelLabel;
	public SamHeroIconSlot SamHeroIconPrefab;
	public UIGrid IconTable;
	/// <summary>
	/// Built as in the hero chooser, with the prefab instance at index 0 and MaxSlot entries after
	/// Awake.
	/// </summary>
	List<SamHeroIconSlot> mListHeroIcon = new List<SamHeroIconSlot>();

	SamHeroTreasure SamHeroTreasure
	{
		get
		{
			return GameApp.ActivitiesSystem.SamHeroTreasure;
		}
	}
	void Awake()
	{
		UIEventListener.Get(ButtonAttack.gameObject).onClick = OnclickAttack;
		UIEventListener.Get(ButtonHeal.gameObject).onClick = OnclickHeal;
		UIEventListener.Get(ButtonChooseHero.gameObject).onClick = OnclickChooseHero;

		mListHeroIcon.Add(SamHeroIconPrefab);
		for (int i = 0; i < SamHeroTreasure.MaxSlot -1; i++)
		{
			GameObject go = NGUITools.AddChild(IconTable.gameObject, SamHeroIconPrefab.gameObject);
			mListHeroIcon.Add(go.GetComponent<SamHeroIconSlot>());
		}
		IconTable.Reposition();
	}

	/// <summary>
	/// Adds up the rewards for every star above CurrentStar up to 3; for example, CurrentStar 1
	/// merges the rewards for stars 2 and 3, and CurrentStar 3 merges none.
	/// </summary>
	void InitRewards()
	{
		// All cells are hidden first so that cells left over from a longer earlier list stay
		// hidden.
		foreach (Transform tr in RewardTabel.transform)
		{
			tr.gameObject.SetActive(false);
		}
		HeroAdventureTemplate template = SamHeroTreasure.GetCurrentTemplate();
		// Without a template every cell stays hidden and Reposition is skipped.
		if (template == null)
		{
			return;
		}
		NpcReward rewards = new NpcReward();
		for (int i = SamHeroTreasure.CurrentStar + 1; i <= 3; i++)
		{
			NpcReward reward = template.GetReward(i);
			rewards.AddReward(reward);
		}
		NpcReward reward2 = rewards.ExchangeNewItem();
		if (reward2.mItems.Count > 0)
		{
			int index = 0;
			foreach (KeyValuePair<ClientItemTemplate, int> pair in reward2.mItems)
			{
				GameObject item = null;
				if (index < RewardTabel.transform.childCount)
				{
					item = RewardTabel.transform.GetChild(index).gameObject;
				}
				else
				{
					// Extra cells are cloned from the first child, so the table needs at least one
					// cell to copy.
					item = NGUITools.AddChild(this.RewardTabel.gameObject, this.RewardTabel.transform.GetChild(0).gameObject);
				}
				item.SetActive(true);
				UISprite icon = item.GetComponentInChildren<UISprite>();
				UILabel countLabel = item.GetComponentInChildren<UILabel>();
				ClientItemTemplate itemTemplate = pair.Key;
				int count = pair.Value;
				icon.spriteName = itemTemplate.SmallIcon;
				// Any icon whose name contains "HeroExp" is swapped for a language-specific
				// sprite: "HeroExp2" for Chinese, "HeroExp" otherwise.
				if (icon.spriteName.Contains("HeroExp"))
				{
					if (GameApp.msLanguage == LanguageType.Chinese)
					{
						icon.spriteName = "HeroExp2"; ;
					}
					else
					{
						icon.spriteName = "HeroExp";
					}
				}
				icon.atlas = GameGui.GetAtlas(itemTemplate.AtlasName);
				countLabel.text = count.ToString();
				index++;
			}
		}
		RewardTabel.Reposition();
		return;
	}

	public override void BeforeShow()
	{
		LevelLabel.text = SamHeroTreasure.CurrentLevel.ToString();
		LeftTime.text = GameWorld.GetTimeString(GameApp.ActivitiesSystem.SamHeroTreasure.TimeLeft, false);
		int currentStar = SamHeroTreasure.CurrentStar;
		// Star i is lit when i < CurrentStar; for example, CurrentStar 2 lights Stars[0] and
		// Stars[1]. Stars must hold at least three entries.
		for (int i = 0; i < 3; i++)
		{
			Stars[i].SetActive(i < currentStar);
		}
		InitRewards();
		InitHero(SamHeroTreasure.GetHeros());
		// Hides attack when complete; otherwise shows it while time remains.
		if (SamHeroTreasure.IsCompleteSam())
		{
			this.ButtonAttack.gameObject.SetActive(false);
		}
		else
		{
			this.ButtonAttack.gameObject.SetActive(SamHeroTreasure.TimeLeft > 0);
		}
	}

	/// <summary>
	/// Once the time reaches zero this hides the attack button, and only BeforeShow can show it
	/// again.
	/// </summary>
	public override void PresentData(float elapsed)
	{
		// 刷新战斗按钮
		int time = GameApp.ActivitiesSystem.SamHeroTreasure.TimeLeft;
		this.LeftTime.text = GameWorld.GetTimeString(time, false);
		if (time <= 0)
		{
			ButtonAttack.gameObject.SetActive(false);
		}
		// 刷新愈合按钮
		bool bInjured = SamHeroTreasure.IsHeroInjured();
		// Exactly one of the heal button and its gray version is visible at a time.
		ButtonHeal.gameObject.SetActive(bInjured);
		ButtonHealGray.gameObject.SetActive(!bInjured);
		//刷新愈合按钮
		if (bInjured)
		{
			// The cost label is updated only while the heal button is shown.
			HealCostValue.text = SamHeroTreasure.GetHealCost().ToString();
		}
	}

	void InitHero(List<Hero> heros)
	{
		int unlockCount = SamHeroTreasure.GetUnlockCount();
		for (int i = 0; i < mListHeroIcon.Count; i++)
		{
			SamHeroIconSlot slot = mListHeroIcon[i];
			Hero hero = null;
			if (i < heros.Count)
			{
				hero = heros[i];
			}
			else
			{
				hero = null;
			}
			// Slots at index unlockCount or above are shown locked, and heroes beyond the slot
			// count are not shown.
			slot.Init(hero, i >= unlockCount);
		}
	}
	public override void BeforeHidden()
	{
	}

	int GetHeroCount()
	{
		int count = 0;
		for (int i=0; i < mListHeroIcon.Count; i++)
		{
			if (mListHeroIcon[i].HasHero)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Returns true when every occupied slot is resting, and also when no slot is occupied.
	/// </summary>
	bool AllHeroRest()
	{
		for (int i = 0; i < mListHeroIcon.Count; i++)
		{
			if (mListHeroIcon[i].HasHero && mListHeroIcon[i].Resting == false)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The checks run in order: an empty team or an all-resting team shows the Unready tip, and a
	/// cost shortfall opens the energy window. Only if all pass does this panel close before the
	/// Curtain panel opens.
	/// </summary>
	void OnclickAttack(GameObject go)
	{
		if (GetHeroCount() == 0)
		{
			GameApp.GameGui.AddTips(ETipsType.HeroAdventure_Unready);
			return;
		}

		if (AllHeroRest())
		{
			GameApp.GameGui.AddTips(ETipsType.HeroAdventure_Unready);
			return;
		}
		if (!GameApp.ActivitiesSystem.SamHeroTreasure.IsEnoughCost())
		{
			GameApp.GameGui.OpenUI(EUiPanel.WindowGetEnergy);
			return;
		}
		GameApp.GameGui.CloseUI(gameObject);
		XTable data = new XTable();
		data["BattleType"] = 20;
		GameApp.GameGui.OpenUI(EUiPanel.Curtain, data);
	}
	void OnclickHeal(GameObject go)
	{
		// 发消息
		GameApp.ActivitiesSystem.SamHeroTreasure.SendHealHero();
	}

	void OnclickChooseHero(GameObject go)
	{
		// This panel closes before the hero chooser opens, and the chooser reopens this panel
		// through OpenUI.
		GameApp.GameGui.CloseUI(EUiPanel.ActivityCastleIntrude3);
		GameApp.GameGui.OpenUI(EUiPanel.ActivityCastleIntrude3Heros);
	}
}
