/*
 * Shows the popup for a finished guild technology upgrade. InitUpgradeSuccess activates the object
 * and stores the tech. It then fills the icon, reward, contribution counts, both players' names
 * and their country flags from the result. Update redraws the cooldown label from the stored tech
 * every frame. The OK button hides the object, and OnDisable re-enables its Animation component.
 */
using UnityEngine;

public class GuildUpgradeSuccess : MonoBehaviour
{
	public UILabel LabelCDTimeLeft;
	public UISprite SpriteIcon;
	public UILabel LabelContributeNumber;
	public UISprite SpriteRewardType;
	public UILabel LabelRewardValue;
	public UILabel LabelTopUpgraderName;
	public UILabel LabelTopUpgraderCount;
	public UILabel LabelMyUpgradeName;
	public UILabel LabelMyUpgradeCount;

	public UIButton ButtonOK;

	public GameObject ObjTopDonationer;
	public GameObject ObjMyDonationer;
	public GameObject ObjCantUpgrade;

	public UISprite MyCountryFlag;
	public UISprite TopCountryFlag;

	private GuildTech mTech;

	void Start ()
	{
		ButtonOK.onClick.Add(new EventDelegate(OnclickOk));
	}

	void Update ()
	{
		// The cooldown label refreshes only after a tech has been stored and its CDStartTime is
		// positive; otherwise it keeps its last text.
		if (mTech != null && mTech.CDStartTime > 0) {
			LabelCDTimeLeft.text = GameWorld.GetTimeString (mTech.CDTimeLeft, false);
		}
	}

	void OnDisable ()
	{
		this.gameObject.GetComponent<Animation> ().enabled = true;
	}

	public void InitUpgradeSuccess (GuildTechUpgradeResult result)
	{
		this.gameObject.SetActive (true);

		mTech = result.GuildTech;

		// A zero contribution from the local player hides both contributor rows and shows the
		// cannot-upgrade block in their place.
		if (result.ContributeResCount == 0) {
			ObjTopDonationer.SetActive (false);
			ObjMyDonationer.SetActive (false);
			ObjCantUpgrade.SetActive (true);
		} else {
			ObjTopDonationer.SetActive (true);
			ObjMyDonationer.SetActive (true);
			ObjCantUpgrade.SetActive (false);
		}

		SpriteIcon.spriteName = mTech.Template.Icon;

		LabelContributeNumber.text = result.GetContribute + "";
		SpriteRewardType.spriteName = result.RewardType.ToString ();
		LabelRewardValue.text = result.RewardValue + "";

		LabelTopUpgraderName.text = result.TopName;
		LabelTopUpgraderCount.text = result.TopContribute + "";

		LabelMyUpgradeName.text = GameApp.GameWorld.PlayerTown.NickName;
		LabelMyUpgradeCount.text = result.ContributeResCount + "";

		MyCountryFlag.spriteName = GameApp.GetCountryName (result.MyCountryID);
		TopCountryFlag.spriteName = GameApp.GetCountryName (result.TopCountryID);
	}

	private void OnclickOk ()
	{
		this.gameObject.SetActive (false);
	}
}
