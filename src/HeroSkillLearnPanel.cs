/*
 * Lets the player choose which passive skills a hero uses. InitInfo builds one HeroSkillLearnIcon
 * per passive skill type of the hero's monster template, preselecting those in use, and
 * UpdateBloodNumber rebuilds the row of resource counts. Each toggle change goes to OnChoiseSkill,
 * which caps the selection at mSkillCount. It sets mIsCanReplace only when a full selection
 * differs from the current one. OnclickOK then applies the selection through SureReplaceSkill,
 * either directly when the change is free or after a currency confirmation window.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroSkillLearnPanel : MonoBehaviour
{
	public UIButton ButtonBack;
	public UIButton ButtonSkillList;
	public UITable TableBlood;
	public UISprite SpriteBloodModel;
	public UILocalize LocalizeChoiseLeft;
	public UITable TableSkill;
	public HeroSkillLearnIcon LearnIconModel;
	public UIButton ButtonOk;

	public UISprite SpriteChange;
	public UILabel LabelChangeCost;

	private Hero mHero;
	/// <summary>
	/// Number of passive skills the hero may use, taken from PSkillCount of its evolution level.
	/// </summary>
	private int mSkillCount;
	/// <summary>
	/// True only when a full selection differs from the hero's skills in use; OnclickOK does
	/// nothing while it is false.
	/// </summary>
	private bool mIsCanReplace = false;

	/// <summary>
	/// Template ID of the most recent choice; when a selection goes over the limit, this skill is
	/// switched off. Zero means there is none.
	/// </summary>
	private int mLastChoiseId = 0;
	private List<UISprite> mBloodList = new List<UISprite> ();
	private Dictionary<int, HeroSkillLearnIcon> mLearnIcons = new Dictionary<int, HeroSkillLearnIcon> ();

	void Start ()
	{
		ButtonSkillList.onClick.Add (new EventDelegate (OnclickSkillList));
		ButtonOk.onClick.Add (new EventDelegate (OnclickOK));
	}

	public void InitInfo (Hero hero, HeroController controller)
	{
		mHero = hero;

		// A value of 1 in mFreeForgetSkill makes the change free, so the currency sprite is
		// cleared and the cost reads as free.
		if (mHero.mFreeForgetSkill == 1) {
			SpriteChange.spriteName = string.Empty;
			LabelChangeCost.text = Localization.Get ("Free");
		} else {
			SpriteChange.spriteName = ((ECurrencyType)CommonSettings.HeroConfigs.UpgradeSkillResType).ToString () + "";
			LabelChangeCost.text = CommonSettings.HeroConfigs.UpgradeSkillResNum.ToString ();
		}

		mSkillCount = CommonSettings.HeroEvolutions [mHero.EvolutionLevel].PSkillCount;
		LocalizeChoiseLeft.SetKey ("PassiveSkillsLeft", mSkillCount.ToString ());
		LearnIconModel.gameObject.SetActive (false);
		// Icons from an earlier call are detached and destroyed before the list is rebuilt, so
		// reopening the panel does not duplicate entries.
		foreach (HeroSkillLearnIcon icon in mLearnIcons.Values) {
			icon.transform.parent = null;
			GameObject.Destroy (icon.gameObject);
		}
		mLearnIcons.Clear ();

		int learnSkillCount = 0;
		// Init Skill list
		foreach (EPassiveSkillType skillType in mHero.mMonsterTemplate.PassiveSkillListTypes) {
			PassiveSkillTemplate tempSkill = null;
			// For each skill type, the hero's own skill of that type is shown. If the hero has
			// none, the level-1 template LevelDics[type][1] is used.
			foreach (int skillId in mHero.GetSkillsAll()) {
				PassiveSkillTemplate t = PassiveSkillTemplate.GetTemplate (skillId);
				if (t != null && t.SkillType == skillType) {
					tempSkill = t;
					break;
				}
			}
			if (tempSkill == null) {
				tempSkill = PassiveSkillTemplate.LevelDics [skillType] [1];
			}

			bool isChoised = mHero.GetSkillsUse ().Contains (tempSkill.TemplateID);
			if (isChoised) {
				learnSkillCount++;
				mLastChoiseId = tempSkill.TemplateID;
			}

			HeroSkillLearnIcon icon = GameObject.Instantiate (LearnIconModel, LearnIconModel.transform.position, Quaternion.identity);
			icon.transform.parent = LearnIconModel.transform.parent;
			icon.transform.localScale = LearnIconModel.transform.localScale;
			icon.gameObject.SetActive (true);

			icon.mActionChanged = OnChoiseSkill;
			icon.InitInfo (tempSkill, isChoised);
			mLearnIcons.Add (tempSkill.TemplateID, icon);
		}
		TableSkill.enabled = true;
		TableSkill.Reposition ();

		UpdateBloodNumber ();
		// Remaining choices are the limit minus the skills already in use; a limit of 3 with 2 in
		// use shows 1.
		LocalizeChoiseLeft.SetKey ("PassiveSkillsLeft", (mSkillCount - learnSkillCount).ToString ());
		// OK starts greyed, with mIsCanReplace false, until a toggle change produces a full
		// selection that differs from the current one.
		GameGui.AtlasToGray (ButtonOk.GetComponent<UISprite> ());
		mIsCanReplace = false;
	}

	public void UpdateBloodNumber ()
	{
		SpriteBloodModel.gameObject.SetActive (false);
		foreach (UISprite sp in mBloodList) {
			sp.transform.parent = null;
			GameObject.Destroy (sp.gameObject);
		}
		mBloodList.Clear ();

		Town town = GameApp.GameWorld.PlayerTown;
		InsBlood (ECurrencyType.Blood1.ToString (), town.Blood1);
		InsBlood (ECurrencyType.Blood2.ToString (), town.Blood2);
		InsBlood (ECurrencyType.Blood3.ToString (), town.Blood3);
		InsBlood (ECurrencyType.Blood4.ToString (), town.Blood4);
		InsBlood (ECurrencyType.Spirit.ToString (), town.Spirit);
		InsBlood (ECurrencyType.HeroPiece.ToString (), town.HeroPiece);

		// Experience potions are counted by the item system and drawn with their own small icon
		// and atlas instead of a currency name.
		int value = GameApp.ItemSystem.GetResource (ECurrencyType.HeroExpPotion_1);
		ClientItemTemplate itemTemplate = GameApp.ItemSystem.GetResourceTemplate (ECurrencyType.HeroExpPotion_1);
		InsBlood (itemTemplate.SmallIcon, value, itemTemplate.Atlas);

		value = GameApp.ItemSystem.GetResource (ECurrencyType.HeroExpPotion_2);
		itemTemplate = GameApp.ItemSystem.GetResourceTemplate (ECurrencyType.HeroExpPotion_2);
		InsBlood (itemTemplate.SmallIcon, value, itemTemplate.Atlas);

		value = GameApp.ItemSystem.GetResource (ECurrencyType.HeroExpPotion_3);
		itemTemplate = GameApp.ItemSystem.GetResourceTemplate (ECurrencyType.HeroExpPotion_3);
		InsBlood (itemTemplate.SmallIcon, value, itemTemplate.Atlas);

		TableBlood.enabled = true;
		TableBlood.Reposition ();
	}

	void InsBlood (string spriteName, int number, UIAtlas atlas = null)
	{
		UISprite sp = GameObject.Instantiate (SpriteBloodModel, SpriteBloodModel.transform.position, Quaternion.identity);
		sp.transform.parent = SpriteBloodModel.transform.parent;
		sp.transform.localScale = SpriteBloodModel.transform.localScale;
		sp.gameObject.SetActive (true);

		sp.spriteName = spriteName;
		sp.transform.FindChild ("Label").GetComponent<UILabel> ().text = number + "";
		if (atlas != null) {
			sp.atlas = atlas;
		}
		mBloodList.Add (sp);
	}

	void OnChoiseSkill (int choiseId)
	{
		List<int> choiseSkills = new List<int> ();
		foreach (HeroSkillLearnIcon icon in mLearnIcons.Values) {
			if (icon.ToggleIcon.value) {
				choiseSkills.Add (icon.mTemplate.TemplateID);
			}
			GameGui.AtlasBack (ButtonOk.GetComponent<UISprite> ());
		}

		// At or above the limit, an extra choice switches off the previous one and drops it, so
		// the newest choice stays. With a limit of 2, choosing A, then B, then C unchecks B and
		// leaves A and C.
		if (choiseSkills.Count >= mSkillCount) {
			if (choiseSkills.Count > mSkillCount) {
				if (mLastChoiseId != 0) {
					mLearnIcons [mLastChoiseId].ToggleIcon.Set (false);
					choiseSkills.Remove (mLastChoiseId);
				}
			}

			LocalizeChoiseLeft.SetKey ("PassiveSkillsLeft", "0");
			bool isSame = true;
			List<int> skillsUse = mHero.GetSkillsUse ();
			// The selection counts as unchanged only when both lists have the same length and
			// every skill in use appears among the chosen ones; order does not matter.
			if (choiseSkills.Count == skillsUse.Count) {
				for (int i = 0; i < skillsUse.Count; i++) {
					bool isFind = false;
					for (int j = 0; j < choiseSkills.Count; j++) {
						if (skillsUse [i] == choiseSkills [j]) {
							isFind = true;
							break;
						}
					}
					if (!isFind) {
						isSame = false;
					}
				}
			} else {
				isSame = false;
			}

			if (isSame) {
				GameGui.AtlasToGray (ButtonOk.GetComponent<UISprite> ());
				mIsCanReplace = false;
			} else {
				GameGui.AtlasBack (ButtonOk.GetComponent<UISprite> ());
				mIsCanReplace = true;
			}
		} else {
			GameGui.AtlasToGray (ButtonOk.GetComponent<UISprite> ());
			mIsCanReplace = false;
			LocalizeChoiseLeft.SetKey ("PassiveSkillsLeft", (mSkillCount - choiseSkills.Count).ToString ());
		}

		// Recorded after the checks, so the next over-limit choice switches off this skill.
		mLastChoiseId = choiseId;
	}

	void OnclickSkillList ()
	{
		XTable table = new XTable ();
		table ["Id"] = (int)mHero.mMonsterTemplate.HeroType;
		GameApp.GameGui.OpenUI (EUiPanel.SkillList, table);
	}

	void OnclickOK ()
	{
		List<int> choised = new List<int> ();
		foreach (HeroSkillLearnIcon icon in mLearnIcons.Values) {
			if (icon.ToggleIcon.value) {
				choised.Add (icon.mTemplate.TemplateID);
			}
			icon.GetComponent<BoxCollider> ().enabled = true;
		}

		// For a paid change, a window opens with the configured cost. Its callback rechecks the
		// free flag and the player's currency. If the currency is short, it opens a second window
		// showing the shortfall from ResourcesDvalue, whose callback applies the selection.
		if (mIsCanReplace) {
			if (mHero.mFreeForgetSkill == 1) {
				SureReplaceSkill (choised);
			} else {
				XTable table = new XTable ();
				table ["Type"] = 13;
				table ["Blood1"] = CommonSettings.HeroConfigs.UpgradeSkillResNum;
				GameApp.GameGui.OpenUI (EUiPanel.WindowUseCrystal, table, delegate {
					if (mHero.mFreeForgetSkill == 1) {
						SureReplaceSkill (choised);
					} else {
						if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency ((ECurrencyType)CommonSettings.HeroConfigs.UpgradeSkillResType, CommonSettings.HeroConfigs.UpgradeSkillResNum)) {
							SureReplaceSkill (choised);
						} else {
							GameApp.GameGui.CloseUI (EUiPanel.WindowUseCrystal);
							XTable tab = new XTable ();
							tab ["Type"] = 1;
							tab[((ECurrencyType)CommonSettings.HeroConfigs.UpgradeSkillResType).ToString()] = GameApp.GameWorld.PlayerTown.ResourcesDvalue((ECurrencyType)CommonSettings.HeroConfigs.UpgradeSkillResType, CommonSettings.HeroConfigs.UpgradeSkillResNum);
							tab ["Action"] = 8;
							tab ["TemplateId"] = 0;
							GameApp.GameGui.OpenUI (EUiPanel.WindowUseCrystal, tab, delegate {
								SureReplaceSkill (choised);
							});
						}
					}
				});
			}
		}
	}

	void SureReplaceSkill (List<int> choised)
	{
		// The choice is sent to the server and applied to the local hero. The hero panel's skills
		// and the resource row are then redrawn before this panel hides.
		GameApp.GameWorld.SendLearnSkill (mHero.mMonsterTemplate.Type, choised);
		mHero.LearnSkill (choised);
		HeroController control = (HeroController)GameApp.GameGui.GetUI (EUiPanel.Hero);
		control.InitSkillsInfo ();
		UpdateBloodNumber ();
		this.gameObject.SetActive (false);
	}
}
