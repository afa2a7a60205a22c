/*
 * Card for one VIP level. InitIcon looks up the VIPTemplate for Level, fills in the title, up to
 * four buff lines and a daily-reward line, and collects the sprites under those lines. UpdateIcon
 * relies on InitIcon having set the template. It grays the card and the collected sprites unless
 * this level matches the player's current VIP level, and restores them otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class VIPIcon : MonoBehaviour
{
	public int Level;
	public UILocalize LocalizeLevel;
	public UILocalize LocalizeInfo1;
	public UILocalize LocalizeInfo2;
	public UILocalize LocalizeInfo3;
	public UILocalize LocalizeInfo4;
	public UILocalize LocalizeInfo5;

	private VIPTemplate mTemplate;
	private List<UISprite> mSprites = new List<UISprite>();

	private void Start()
	{
		
	}
	public void InitIcon()
	{
		mTemplate = VIPTemplate.GetTemplate(Level);
		LocalizeLevel.SetKey(mTemplate.VIPNameKey, new object[] { mTemplate.VIPNameParam });
		// A buff line is shown only when its value is positive; a value of zero or below hides the
		// line.
		if (mTemplate.PlayerBuffTemplate.ResourceAddition > 0)
		{
			LocalizeInfo1.SetKey("VIPInfo1", new object[] { mTemplate.PlayerBuffTemplate.ResourceAddition.ToString() });
		}
		else
		{
			LocalizeInfo1.gameObject.SetActive(false);
		}
		if (mTemplate.PlayerBuffTemplate.TimeCostDiscount > 0)
		{
			LocalizeInfo2.SetKey("VIPInfo2", new object[] { mTemplate.PlayerBuffTemplate.TimeCostDiscount.ToString() });
		}
		else
		{
			LocalizeInfo2.gameObject.SetActive(false);
		}
		if (mTemplate.PlayerBuffTemplate.HeroExpAddCount > 0)
		{
			LocalizeInfo3.SetKey("VIPInfo3", new object[] { mTemplate.PlayerBuffTemplate.HeroExpAddCount.ToString() });
		}
		else
		{
			LocalizeInfo3.gameObject.SetActive(false);
		}
		if (mTemplate.PlayerBuffTemplate.MonsterBuildAddition > 0)
		{
			LocalizeInfo4.SetKey("VIPInfo4", new object[] { mTemplate.PlayerBuffTemplate.MonsterBuildAddition.ToString() });
		}
		else
		{
			LocalizeInfo4.gameObject.SetActive(false);
		}
        // The configured function returns a double, which is truncated for display; for example,
        // 12.7 shows as 12.
        double dailyReward = (double)GameApp.InvokeFunction(EClientConfig_FuncName.VIPDailyRewards.ToString(), new object[] { Level });
		LocalizeInfo5.SetKey("VIP_DailyReward", new object[] { ((int)dailyReward).ToString() });
		// Lines hidden above add no sprites, because GetComponentsInChildren without
		// includeInactive skips inactive objects. Each call to InitIcon appends to the list again.
		mSprites.AddRange(LocalizeInfo1.GetComponentsInChildren<UISprite>());
		mSprites.AddRange(LocalizeInfo2.GetComponentsInChildren<UISprite>());
		mSprites.AddRange(LocalizeInfo3.GetComponentsInChildren<UISprite>());
		mSprites.AddRange(LocalizeInfo4.GetComponentsInChildren<UISprite>());
		mSprites.AddRange(LocalizeInfo5.GetComponentsInChildren<UISprite>());
	}
	public void UpdateIcon()
	{
		UISprite uISprite = GetComponent<UISprite>();
		// Only the player's own level appears in full colour; for example, at VIP 3 every card
		// except level 3 is grayed.
		if (mTemplate.VIPLevel != GameApp.GameWorld.PlayerTown.VIPLevel)
		{
			uISprite.atlas = GameGui.AtlasToGray(uISprite.atlas);
			foreach (UISprite sprite in mSprites)
			{
				sprite.atlas = GameGui.AtlasToGray(sprite.atlas);
			}
		}
		else
		{
			uISprite.atlas = GameGui.AtlasBack(uISprite.atlas);
			foreach (UISprite sprite in mSprites)
			{
				sprite.atlas = GameGui.AtlasBack(sprite.atlas);
			}
		}
	}
}
