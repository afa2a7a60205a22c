/*
 * Draws one hero skill slot, either an active skill or a passive slot, and reports clicks on its
 * upgrade button. InitInfo stores the slot kind, lock state, skill ID and location. It then sets
 * the lock, empty, icon and info widgets from SkillTemplate or PassiveSkillTemplate. For a passive
 * skill that has a next level, it also shows the upgrade cost, tinted by whether the player can
 * pay. UpdateSkillInfo reruns InitInfo with a new skill ID and the stored values, and the upgrade
 * button passes this icon to mActionUpgrade.
 */
using UnityEngine;
using System;

public class HeroSkillIcon : MonoBehaviour
{
	public UISprite SpriteIcon;
	public UISprite SpriteSkillLevel;
	public GameObject ObjNone;
	public GameObject ObjLock;
	public UISprite SpriteSkillInfoIcon;
	public UILocalize LocalizeName;
	public UILocalize LocalizeDescript;

	public GameObject ObjLevelMax;
	public UIButton ButtonUpgrade;
	public UISprite SpriteCostCurrency;
	public UILabel LabelCostValue;

	public UILocalize LocalizePassiveSkillName;
	public UILabel LabelPassiveSkillLevel;


	/// <summary>
	/// Set by the owner; it is invoked with this icon when the upgrade button is clicked, and
	/// skipped when null.
	/// </summary>
	public Action<HeroSkillIcon> mActionUpgrade;

	public bool mIsActiveSkill;
	public int mSkillId;
	public int mLocation;
	public bool mIsUnlock;

	void Start ()
	{
		// No click listener is added when no upgrade button is assigned.
		if (ButtonUpgrade != null) {
			ButtonUpgrade.onClick.Add (new EventDelegate (OnclickUpgrade));
		}
	}

	public void InitInfo (bool isActiveSkill, bool isUnLock, int skillId, int location)
	{
		mIsActiveSkill = isActiveSkill;
		mSkillId = skillId;
		mLocation = location;
		mIsUnlock = isUnLock;

		// Active skills never show the lock; the upgrade button, level-max marker and passive name
		// widgets are left in whatever state they had.
		if (mIsActiveSkill) {
			ObjLock.SetActive (false);
			ObjNone.SetActive (true);
			SpriteIcon.gameObject.SetActive (true);

			SkillTemplate template = SkillTemplate.GetTemplate (mSkillId);
			SpriteIcon.spriteName = template.Icon;
			SpriteSkillInfoIcon.spriteName = template.Icon;
			LocalizeName.SetKey (template.Names [1]);
			LocalizeDescript.SetKey (template.Info, template.InfoParam);
		} else {
			ButtonUpgrade.gameObject.SetActive (false);
			LocalizePassiveSkillName.gameObject.SetActive (false);
			ObjLevelMax.SetActive (false);
			// A locked passive slot hides its icon and disables its collider, so it cannot be
			// tapped.
			if (!mIsUnlock) {
				ObjLock.SetActive (true);
				ObjNone.SetActive (false);
				SpriteIcon.gameObject.SetActive (false);
				GetComponent<BoxCollider> ().enabled = false;
			} else {
				ObjLock.SetActive (false);
				// Skill ID 0 marks an unlocked but empty passive slot: the empty marker shows and
				// the collider is disabled.
				if (mSkillId == 0) {
					ObjNone.SetActive (true);
					SpriteIcon.gameObject.SetActive (false);
					GetComponent<BoxCollider> ().enabled = false;
				} else {
					ObjNone.SetActive (false);
					GetComponent<BoxCollider> ().enabled = true;
					SpriteIcon.gameObject.SetActive (true);
					LocalizePassiveSkillName.gameObject.SetActive (true);

					PassiveSkillTemplate template = PassiveSkillTemplate.GetTemplate (mSkillId);
					SpriteIcon.spriteName = template.Icon;
					SpriteSkillLevel.spriteName = "ps_frame_" + template.Star;
					SpriteSkillInfoIcon.spriteName = template.Icon;
					SpriteSkillInfoIcon.transform.FindChild ("Level").GetComponent<UISprite> ().spriteName = "ps_frame_" + template.Star;
					LocalizeName.SetKey (template.Names [1]);
					LocalizeDescript.SetKey (template.Info, template.InfoParam);
					LocalizePassiveSkillName.SetKey (template.Names [1]);
					LabelPassiveSkillLevel.text = template.Level.ToString ();

					// With no next-level template the skill is at its top level, so the max marker
					// shows and the upgrade button stays hidden.
					if (template.NextLevelTemplate != null) {
						ButtonUpgrade.gameObject.SetActive (true);

						// The first positive cost among Blood1 to Blood4, checked in that order,
						// is shown; for example mBoold_1 = 0 and mBoold_2 = 30 shows Blood2 and
						// 30. If all four are zero, the sprite and label keep earlier values and
						// the check below runs with Blood1 and 0.
						ECurrencyType resourceType = ECurrencyType.Blood1;
						int resourceValue = 0;
						if (template.UpgradeValue.mBoold_1 > 0) {
							SpriteCostCurrency.spriteName = ECurrencyType.Blood1.ToString ();
							LabelCostValue.text = template.UpgradeValue.mBoold_1.ToString ();
							resourceType = ECurrencyType.Blood1;
							resourceValue = template.UpgradeValue.mBoold_1;
						} else if (template.UpgradeValue.mBoold_2 > 0) {
							SpriteCostCurrency.spriteName = ECurrencyType.Blood2.ToString ();
							LabelCostValue.text = template.UpgradeValue.mBoold_2.ToString ();
							resourceType = ECurrencyType.Blood2;
							resourceValue = template.UpgradeValue.mBoold_2;
						} else if (template.UpgradeValue.mBoold_3 > 0) {
							SpriteCostCurrency.spriteName = ECurrencyType.Blood3.ToString ();
							LabelCostValue.text = template.UpgradeValue.mBoold_3.ToString ();
							resourceType = ECurrencyType.Blood3;
							resourceValue = template.UpgradeValue.mBoold_3;
						} else if (template.UpgradeValue.mBoold_4 > 0) {
							SpriteCostCurrency.spriteName = ECurrencyType.Blood4.ToString ();
							LabelCostValue.text = template.UpgradeValue.mBoold_4.ToString ();
							resourceType = ECurrencyType.Blood4;
							resourceValue = template.UpgradeValue.mBoold_4;
						}

						// When the player cannot afford the cost, the button's UIPlayAnimation is
						// disabled and the cost is drawn in CommonSettings.ColorLess; the button
						// itself stays active and still fires mActionUpgrade.
						if (GameApp.GameWorld.PlayerTown.IsEnoughCurrency (resourceType, resourceValue)) {
							ButtonUpgrade.GetComponent<UIPlayAnimation> ().enabled = true;
							LabelCostValue.color = Color.white;
						} else {
							ButtonUpgrade.GetComponent<UIPlayAnimation> ().enabled = false;
							LabelCostValue.color = CommonSettings.ColorLess;
						}
					} else {
						ObjLevelMax.SetActive (true);
					}
				}
			}
		}
	}

	public void UpdateSkillInfo (int skillId)
	{
		// Keeps the stored slot kind, lock state and location; only the skill changes.
		InitInfo (mIsActiveSkill, mIsUnlock, skillId, mLocation);
	}

	void OnclickUpgrade ()
	{
		if (mActionUpgrade != null) {
			mActionUpgrade (this);
		}
	}
}
