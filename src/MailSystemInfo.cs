/*
 * Shows one system mail and lets the player claim its rewards. InitInfo fills the labels from a
 * Mail and, for each nonzero reward kind, clones the hidden IconModel or facilityGiftInfo template
 * into mIconList or mFacilityGiftList, then repositions TableGift. The claim button goes through
 * OnclickGet, which asks for confirmation when gold or meat would overflow storage. GetRewards
 * then grants everything to the town, clears the rewards, destroys the clones and calls InitInfo
 * again to rebuild the now empty view. Update reads mMail every frame, so mMail has to be assigned
 * before the component first updates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SprotoType;
using UnityEngine;

public class MailSystemInfo : MonoBehaviour
{
	public UILabel Tile;

	public UILabel TimeLeft;

	public UIButton ButtonGet;

	public UILabel Content;

	public UITable TableGift;

	/// <summary>
	/// Template icon, hidden by InitInfo; CloneIcon copies it once per displayed reward.
	/// </summary>
	public MailArmyIcon IconModel;

	public Transform ButtonGetGray;

	public UILocalize MailTimeOut;

	public Mail mMail;

	/// <summary>
	/// Template row for facility rewards, hidden in Start and copied by GenFacilityGiftInfo; when
	/// it is null, facility rewards are logged and not shown.
	/// </summary>
	public MailFacilityGiftInfo facilityGiftInfo;

	/// <summary>
	/// InitInfo only appends to these lists, so GetRewards destroys and clears them before it calls
	/// InitInfo again.
	/// </summary>
	private List<MailArmyIcon> mIconList = new List<MailArmyIcon>();

	private List<MailFacilityGiftInfo> mFacilityGiftList = new List<MailFacilityGiftInfo>();

	/// <summary>
	/// Hides the facility template so only its clones appear, and attaches OnclickGet to the claim
	/// button once for the component's lifetime.
	/// </summary>
	private void Start()
	{
		if (null != facilityGiftInfo)
		{
			facilityGiftInfo.gameObject.SetActive(false);
		}
		if (ButtonGet != null)
		{
			ButtonGet.onClick.Add(new EventDelegate(OnclickGet));
		}
	}

	public void InitInfo(Mail mail)
	{
		mMail = mail;
		IconModel.gameObject.SetActive(false);
		Tile.text = mail.Title;
		StringBuilder stringBuilder = new StringBuilder();
		// Shows the mail's age, GameSystemTime minus CreateTime, inserted into the localized
		// MailUI_SendTime pattern.
		TimeLeft.text = stringBuilder.AppendFormat(Localization.Get("MailUI_SendTime"), GameWorld.GetTimeString(GameApp.GameSystemTime - mMail.CreateTime, false)).ToString();
		// Update keeps adjusting the claim button every frame; this hides it right away for mail
		// without rewards.
		if (!mMail.Rewards.HasReward())
		{
			ButtonGet.gameObject.SetActive(false);
		}
		Content.text = mMail.Content;
		// Each nonzero reward field below gets its own icon, in this fixed order, labelled with
		// the raw amount.
		if (mMail.Rewards.mGold != 0)
		{
			MailArmyIcon goldIcon = CloneIcon();
			goldIcon.InitInfo("Gold", mMail.Rewards.mGold.ToString(), 0, 0, null, null);
			mIconList.Add(goldIcon);
		}
		if (mMail.Rewards.mMeat != 0)
		{
			MailArmyIcon meatIcon = CloneIcon();
			meatIcon.InitInfo("Meat", mMail.Rewards.mMeat.ToString(), 0, 0, null, null);
			mIconList.Add(meatIcon);
		}
		if (mMail.Rewards.mCrystal != 0)
		{
			MailArmyIcon crystalIcon = CloneIcon();
			crystalIcon.InitInfo("Crystal", mMail.Rewards.mCrystal.ToString(), 0, 0, null, null);
			mIconList.Add(crystalIcon);
		}
		if (mMail.Rewards.mHeart != 0)
		{
			MailArmyIcon heartIcon = CloneIcon();
			heartIcon.InitInfo("Heart", mMail.Rewards.mHeart.ToString(), 0, 0, null, null);
			mIconList.Add(heartIcon);
		}
		if (mMail.Rewards.mBoold_1 != 0)
		{
			MailArmyIcon blood1Icon = CloneIcon();
			blood1Icon.InitInfo("Blood1", mMail.Rewards.mBoold_1.ToString(), 0, 0, null, null);
			mIconList.Add(blood1Icon);
		}
		if (mMail.Rewards.mBoold_2 != 0)
		{
			MailArmyIcon blood2Icon = CloneIcon();
			blood2Icon.InitInfo("Blood2", mMail.Rewards.mBoold_2.ToString(), 0, 0, null, null);
			mIconList.Add(blood2Icon);
		}
		if (mMail.Rewards.mBoold_3 != 0)
		{
			MailArmyIcon blood3Icon = CloneIcon();
			blood3Icon.InitInfo("Blood3", mMail.Rewards.mBoold_3.ToString(), 0, 0, null, null);
			mIconList.Add(blood3Icon);
		}
		if (mMail.Rewards.mBoold_4 != 0)
		{
			MailArmyIcon blood4Icon = CloneIcon();
			blood4Icon.InitInfo("Blood4", mMail.Rewards.mBoold_4.ToString(), 0, 0, null, null);
			mIconList.Add(blood4Icon);
		}
		if (mMail.Rewards.mSpirit != 0)
		{
			MailArmyIcon spiritIcon = CloneIcon();
			spiritIcon.InitInfo("Spirit", mMail.Rewards.mSpirit.ToString(), 0, 0, null, null);
			mIconList.Add(spiritIcon);
		}
		if (mMail.Rewards.mHeroPiece != 0)
		{
			MailArmyIcon heroPieceIcon = CloneIcon();
			// Hero pieces take their atlas from the currency's resource template, while the keys
			// and experience potions below use atlas 5.
			UIAtlas atlas = GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.HeroPiece).Atlas;
			heroPieceIcon.InitInfo("HeroPiece", mMail.Rewards.mHeroPiece.ToString(), 0, 0, null, atlas);
			mIconList.Add(heroPieceIcon);
		}
		if (mMail.Rewards.m_normalKey != 0)
		{
			MailArmyIcon normalKeyIcon = CloneIcon();
			normalKeyIcon.InitInfo("PortalKey1", mMail.Rewards.m_normalKey.ToString(), 0, 0, null, GameGui.GetAtlas(5));
			mIconList.Add(normalKeyIcon);
		}
		if (mMail.Rewards.m_goldKey != 0)
		{
			MailArmyIcon goldKeyIcon = CloneIcon();
			goldKeyIcon.InitInfo("PortalKey2", mMail.Rewards.m_goldKey.ToString(), 0, 0, null, GameGui.GetAtlas(5));
			mIconList.Add(goldKeyIcon);
		}
		if (mMail.Rewards.m_heroKey != 0)
		{
			MailArmyIcon heroKeyIcon = CloneIcon();
			heroKeyIcon.InitInfo("PortalKey3", mMail.Rewards.m_heroKey.ToString(), 0, 0, null, GameGui.GetAtlas(5));
			mIconList.Add(heroKeyIcon);
		}
		if (mMail.Rewards.m_exp1 != 0)
		{
			MailArmyIcon exp1Icon = CloneIcon();
			exp1Icon.InitInfo("HeroExp_01", mMail.Rewards.m_exp1.ToString(), 0, 0, null, GameGui.GetAtlas(5));
			mIconList.Add(exp1Icon);
		}
		if (mMail.Rewards.m_exp2 != 0)
		{
			MailArmyIcon exp2Icon = CloneIcon();
			exp2Icon.InitInfo("HeroExp_02", mMail.Rewards.m_exp2.ToString(), 0, 0, null, GameGui.GetAtlas(5));
			mIconList.Add(exp2Icon);
		}
		if (mMail.Rewards.m_exp3 != 0)
		{
			MailArmyIcon exp3Icon = CloneIcon();
			exp3Icon.InitInfo("HeroExp_03", mMail.Rewards.m_exp3.ToString(), 0, 0, null, GameGui.GetAtlas(5));
			mIconList.Add(exp3Icon);
		}
		if (mMail.Rewards.mActivity_Point != 0)
		{
			MailArmyIcon activityIcon = CloneIcon();
			ClientItemTemplate resourceTemplate = GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Activity_Point);
			// Activity points also take the sprite name from the template instead of a fixed name.
			activityIcon.InitInfo(resourceTemplate.SmallIcon, mMail.Rewards.mActivity_Point.ToString(), 0, 0, null, resourceTemplate.Atlas);
			mIconList.Add(activityIcon);
		}
		if (mMail.Rewards.mSpeederBuilding_1 != 0)
		{
			MailArmyIcon speeder1Icon = CloneIcon();
			speeder1Icon.InitInfo("BuildSpeedy_1", mMail.Rewards.mSpeederBuilding_1.ToString(), 0, 0, null, GameGui.NGUIBig2);
			mIconList.Add(speeder1Icon);
		}
		if (mMail.Rewards.mSpeederBuilding_2 != 0)
		{
			MailArmyIcon speeder2Icon = CloneIcon();
			speeder2Icon.InitInfo("BuildSpeedy_2", mMail.Rewards.mSpeederBuilding_2.ToString(), 0, 0, null, GameGui.NGUIBig2);
			mIconList.Add(speeder2Icon);
		}
		if (mMail.Rewards.mSpeederBuilding_3 != 0)
		{
			MailArmyIcon speeder3Icon = CloneIcon();
			speeder3Icon.InitInfo("BuildSpeedy_3", mMail.Rewards.mSpeederBuilding_3.ToString(), 0, 0, null, GameGui.NGUIBig2);
			mIconList.Add(speeder3Icon);
		}
		if (mMail.Rewards.mItems.Count > 0)
		{
			foreach (ClientItemTemplate key in mMail.Rewards.mItems.Keys)
			{
				MailArmyIcon itemIcon = CloneIcon();
				// Consumables pass their ConsumablesTemplate into the icon and use the NGUI2
				// atlas; every other item uses its own SmallIcon and AtlasName.
				if (key.ItemType == EItemType.Consumable)
				{
					itemIcon.InitInfo(key.ConsumablesTemplate.Icon, mMail.Rewards.mItems[key].ToString(), 0, 0, key.ConsumablesTemplate, GameGui.NGUI2);
				}
				else
				{
					int count = mMail.Rewards.mItems[key];
					// Items of subtype 201 have their count shown as whole days of seconds,
					// truncated: 172800 gives 2, 100000 gives 1, and anything under 86400 gives 0.
					if (key.CSubTypeID == 201)
					{
						int days = count / 60 / 60 / 24;
						string daysText = days.ToString();
						// If the localized pattern cannot be formatted, the error is logged and
						// the finally block still builds the icon with the plain day number.
						try
						{
							StringBuilder dayBuilder = new StringBuilder();
							daysText = dayBuilder.AppendFormat(Localization.Get("VIP_TimeUnit"), days.ToString()).ToString();
						}
						catch (Exception ex)
						{
							Debug.LogError(ex.StackTrace);
						}
						finally
						{
							itemIcon.InitInfo(key.SmallIcon, daysText, 0, 0, null, GameGui.GetAtlas(key.AtlasName));
						}
					}
					else
					{
						itemIcon.InitInfo(key.SmallIcon, count.ToString(), 0, 0, null, GameGui.GetAtlas(key.AtlasName));
					}
				}
				mIconList.Add(itemIcon);
			}
		}
		if (mMail.Rewards.mVip_Time != 0)
		{
			MailArmyIcon vipTimeIcon = CloneIcon();
			// VIP time is stored in seconds and shown the same way as subtype 201 items, e.g.
			// 604800 gives 7 days.
			int vipDays = mMail.Rewards.mVip_Time / 60 / 60 / 24;
			string vipDaysText = vipDays.ToString();
			try
			{
				StringBuilder vipBuilder = new StringBuilder();
				vipDaysText = vipBuilder.AppendFormat(Localization.Get("VIP_TimeUnit"), vipDays.ToString()).ToString();
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.StackTrace);
			}
			finally
			{
				vipTimeIcon.InitInfo("VipTime", vipDaysText, 0, 0, null, GameGui.NGUI3);
				mIconList.Add(vipTimeIcon);
			}
		}
		if (mMail.Rewards.mVip_Point != 0)
		{
			MailArmyIcon vipPointIcon = CloneIcon();
			vipPointIcon.InitInfo("VIP_Point", mMail.Rewards.mVip_Point.ToString(), 0, 0, null, GameGui.NGUI3);
			mIconList.Add(vipPointIcon);
		}
		if (mMail.Rewards.mHeroType != null)
		{
			for (int i = 0; i < mMail.Rewards.mHeroType.Count; i++)
			{
				// Each entry packs level times 256 plus hero type: 770 gives level 3, type 2; 5
				// gives level 0, clamped to 1, type 5.
				int heroLevel = mMail.Rewards.mHeroType[i] / 256;
				int heroType = mMail.Rewards.mHeroType[i] % 256;
				heroLevel = Mathf.Clamp(heroLevel, 1, 2147483647);
				// Only a non-null template produces an icon; its displayed count is always 1 and
				// the decoded level is passed to the icon.
				MonsterTemplate monsterTemplate = MonsterTemplate.HeroDic[(EHeroType)heroType][heroLevel];
				if (monsterTemplate != null)
				{
					MailArmyIcon heroIcon = CloneIcon();
					heroIcon.InitInfo(monsterTemplate.ExtendTemplate.Face, "1", 0, heroLevel, null, GameGui.NGUIHero);
					mIconList.Add(heroIcon);
				}
				else
				{
					Debug.LogError("空英雄:" + mMail.Rewards.mHeroType);
				}
			}
		}
		if (mMail.Rewards.mFacilityId != null)
		{
			for (int j = 0; j < mMail.Rewards.mFacilityId.Count; j++)
			{
				int facilityLevel = mMail.Rewards.mFacilityId[j] / 256;
				// Facility rewards use the same packing, level times 256 plus building type, and
				// each becomes a row showing the template's second name and its level.
				EBuildingType buildingType = (EBuildingType)(mMail.Rewards.mFacilityId[j] % 256);
				facilityLevel = Mathf.Clamp(facilityLevel, 1, 2147483647);
				FacilityTemplate facilityTemplate = FacilityTemplate.BuildingDic[buildingType][facilityLevel];
				if (facilityTemplate != null)
				{
					MailFacilityGiftInfo mailFacilityGiftInfo = GenFacilityGiftInfo();
					if (null != mailFacilityGiftInfo)
					{
						mailFacilityGiftInfo.SetInfo(facilityTemplate.Names[1], facilityTemplate.Level.ToString());
						mFacilityGiftList.Add(mailFacilityGiftInfo);
					}
				}
				else
				{
					Debug.LogError("Can NOT get FacilityTemplate from facilityId:" + mMail.Rewards.mFacilityId);
				}
			}
		}
		// Mail with nothing to claim is claimed on the server as soon as it is shown; setting
		// IsTips first means the request goes out only once per mail, and GetRewards relies on
		// this after it clears the rewards.
		if (!mMail.IsTips && !mMail.Rewards.HasReward())
		{
			mMail.IsTips = true;
			ClaimMail.request request = new ClaimMail.request();
			request.mail_ids = new List<long>();
			request.mail_ids.Add(mMail.Id);
			GameApp.SendToServer(request, Protocol.ClaimMail.Tag);
		}
		// Lays out the freshly cloned children of the table.
		TableGift.Reposition();
	}

	/// <summary>
	/// Clones sit at the model's world position under the same parent. Assigning transform.parent
	/// keeps world scale, so the local scale is copied back to match the model, and the clone is
	/// activated because the model was hidden.
	/// </summary>
	private MailArmyIcon CloneIcon()
	{
		MailArmyIcon mailArmyIcon = UnityEngine.Object.Instantiate(IconModel, IconModel.transform.position, Quaternion.identity);
		mailArmyIcon.transform.parent = IconModel.transform.parent;
		mailArmyIcon.transform.localScale = IconModel.transform.localScale;
		mailArmyIcon.gameObject.SetActive(true);
		return mailArmyIcon;
	}

	/// <summary>
	/// Same cloning as CloneIcon for the facility row template; returns null when the template is
	/// missing, which InitInfo skips.
	/// </summary>
	private MailFacilityGiftInfo GenFacilityGiftInfo()
	{
		if (null == facilityGiftInfo)
		{
			Debug.LogError("FacilityGiftInfo widget lost.");
			return null;
		}
		MailFacilityGiftInfo mailFacilityGiftInfo = UnityEngine.Object.Instantiate(facilityGiftInfo, facilityGiftInfo.transform.position, Quaternion.identity);
		mailFacilityGiftInfo.CachedTransform.parent = facilityGiftInfo.CachedTransform.parent;
		mailFacilityGiftInfo.CachedTransform.localScale = facilityGiftInfo.CachedTransform.localScale;
		mailFacilityGiftInfo.gameObject.SetActive(true);
		return mailFacilityGiftInfo;
	}

	/// <summary>
	/// Passing GetRewards as the yes callback means an overflowing claim happens only after the
	/// player confirms in the two-button window; otherwise it runs at once.
	/// </summary>
	private void OnclickGet()
	{
		if (OverflowIfGetRewards())
		{
			XTable xTable = new XTable();
			xTable["Type"] = 8;
			GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, xTable, new OnClickYes(GetRewards));
		}
		else
		{
			GetRewards();
		}
	}

	/// <summary>
	/// Tells MailSystem the mail was received, then hands each nonzero reward to the town or item
	/// system; hearts, VIP time and VIP points use their own methods instead of AddResources.
	/// </summary>
	private void GetRewards()
	{
		Town playerTown = GameApp.GameWorld.PlayerTown;
		GameApp.MailSystem.ReceiveSystemMail(mMail.Id);
		if (mMail.Rewards.mGold != 0)
		{
			playerTown.AddResources(ECurrencyType.Gold, mMail.Rewards.mGold, true, "system_mail");
		}
		if (mMail.Rewards.mMeat != 0)
		{
			playerTown.AddResources(ECurrencyType.Meat, mMail.Rewards.mMeat, true, "system_mail");
		}
		if (mMail.Rewards.mCrystal != 0)
		{
			playerTown.AddResources(ECurrencyType.Crystal, mMail.Rewards.mCrystal, true, "system_mail");
		}
		if (mMail.Rewards.mHeart != 0)
		{
			playerTown.AddHeart(mMail.Rewards.mHeart, true, true);
		}
		if (mMail.Rewards.mBoold_1 != 0)
		{
			playerTown.AddResources(ECurrencyType.Blood1, mMail.Rewards.mBoold_1, true, "system_mail");
		}
		if (mMail.Rewards.mBoold_2 != 0)
		{
			playerTown.AddResources(ECurrencyType.Blood2, mMail.Rewards.mBoold_2, true, "system_mail");
		}
		if (mMail.Rewards.mBoold_3 != 0)
		{
			playerTown.AddResources(ECurrencyType.Blood3, mMail.Rewards.mBoold_3, true, "system_mail");
		}
		if (mMail.Rewards.mBoold_4 != 0)
		{
			playerTown.AddResources(ECurrencyType.Blood4, mMail.Rewards.mBoold_4, true, "system_mail");
		}
		if (mMail.Rewards.mSpirit != 0)
		{
			playerTown.AddResources(ECurrencyType.Spirit, mMail.Rewards.mSpirit, true, "system_mail");
		}
		if (mMail.Rewards.mHeroPiece != 0)
		{
			playerTown.AddResources(ECurrencyType.HeroPiece, mMail.Rewards.mHeroPiece, true, "system_mail");
		}
		if (mMail.Rewards.mSpeederBuilding_1 != 0)
		{
			playerTown.AddResources(ECurrencyType.SpeederBuilding1, mMail.Rewards.mSpeederBuilding_1, true, "system_mail");
		}
		if (mMail.Rewards.mSpeederBuilding_2 != 0)
		{
			playerTown.AddResources(ECurrencyType.SpeederBuilding2, mMail.Rewards.mSpeederBuilding_2, true, "system_mail");
		}
		if (mMail.Rewards.mSpeederBuilding_3 != 0)
		{
			playerTown.AddResources(ECurrencyType.SpeederBuilding3, mMail.Rewards.mSpeederBuilding_3, true, "system_mail");
		}
		if (mMail.Rewards.mActivity_Point != 0)
		{
			playerTown.AddResources(ECurrencyType.Activity_Point, mMail.Rewards.mActivity_Point, true, "system_mail");
		}
		if (mMail.Rewards.m_normalKey != 0)
		{
			playerTown.AddResources(ECurrencyType.SummonKey_1, mMail.Rewards.m_normalKey, true, "system_mail");
		}
		if (mMail.Rewards.m_goldKey != 0)
		{
			playerTown.AddResources(ECurrencyType.SummonKey_2, mMail.Rewards.m_goldKey, true, "system_mail");
		}
		if (mMail.Rewards.m_heroKey != 0)
		{
			playerTown.AddResources(ECurrencyType.SummonKey_3, mMail.Rewards.m_heroKey, true, "system_mail");
		}
		if (mMail.Rewards.m_exp1 != 0)
		{
			playerTown.AddResources(ECurrencyType.HeroExpPotion_1, mMail.Rewards.m_exp1, true, "system_mail");
		}
		if (mMail.Rewards.m_exp2 != 0)
		{
			playerTown.AddResources(ECurrencyType.HeroExpPotion_2, mMail.Rewards.m_exp2, true, "system_mail");
		}
		if (mMail.Rewards.m_exp3 != 0)
		{
			playerTown.AddResources(ECurrencyType.HeroExpPotion_3, mMail.Rewards.m_exp3, true, "system_mail");
		}
		if (mMail.Rewards.mVip_Time != 0)
		{
			GameApp.GameWorld.PlayerTown.VIPActive(mMail.Rewards.mVip_Time);
		}
		if (mMail.Rewards.mVip_Point != 0)
		{
			GameApp.GameWorld.PlayerTown.AddVipPoint(mMail.Rewards.mVip_Point);
		}
		if (mMail.Rewards.mConsumables.Count > 0)
		{
			foreach (ConsumablesTemplate key in mMail.Rewards.mConsumables.Keys)
			{
				GameApp.ItemSystem.AddItem(EItemType.Consumable, key.TemplateID, mMail.Rewards.mConsumables[key]);
			}
		}
		if (mMail.Rewards.mItems.Count > 0)
		{
			GameApp.ItemSystem.AddItems(mMail.Rewards.mItems);
		}
		// Heroes are decoded exactly as in InitInfo; a null template is skipped without a log
		// here.
		if (mMail.Rewards.mHeroType != null)
		{
			for (int i = 0; i < mMail.Rewards.mHeroType.Count; i++)
			{
				int heroLevel = mMail.Rewards.mHeroType[i] / 256;
				int heroType = mMail.Rewards.mHeroType[i] % 256;
				heroLevel = Mathf.Clamp(heroLevel, 1, 2147483647);
				MonsterTemplate monsterTemplate = MonsterTemplate.HeroDic[(EHeroType)heroType][heroLevel];
				if (monsterTemplate != null)
				{
					playerTown.AddHero(monsterTemplate);
				}
			}
		}
		// Facilities are passed to CurrentTown as the raw packed id, not decoded.
		if (mMail.Rewards.mFacilityId != null)
		{
			for (int j = 0; j < mMail.Rewards.mFacilityId.Count; j++)
			{
				int facilityId = mMail.Rewards.mFacilityId[j];
				GameApp.GameWorld.CurrentTown.AddFacilityFromMailGift(facilityId);
			}
		}
		// Order matters: rewards are cleared and saved before the view is rebuilt, so InitInfo
		// sees an empty reward set, hides the button and sends ClaimMail if IsTips is still false;
		// the second SaveMails then stores that IsTips change.
		mMail.Rewards.Clear();
		GameApp.MailSystem.SaveMails();
		foreach (MailArmyIcon mIcon in mIconList)
		{
			UnityEngine.Object.Destroy(mIcon.gameObject);
		}
		mIconList.Clear();
		foreach (MailFacilityGiftInfo mFacilityGift in mFacilityGiftList)
		{
			UnityEngine.Object.Destroy(mFacilityGift.gameObject);
		}
		mFacilityGiftList.Clear();
		mFacilityGiftList.TrimExcess();
		InitInfo(mMail);
		GameApp.MailSystem.SaveMails();
		GameApp.MailSystem.mSystemNewMails = 0;
		// Recounts the new-mail badge from scratch: a system mail counts while it still has
		// rewards or has not been marked IsTips.
		foreach (int mSystemMail in GameApp.MailSystem.mSystemMails)
		{
			Mail mail = GameApp.MailSystem.mMails[mSystemMail];
			if (mail.Rewards.HasReward() || !mail.IsTips)
			{
				GameApp.MailSystem.mSystemNewMails++;
			}
		}
		MailController mailController = (MailController)GameApp.GameGui.GetUI(EUiPanel.Mail);
		mailController.UpdateSystemNews();
	}

	/// <summary>
	/// Three states: no rewards hides both buttons and shows the countdown only while time remains;
	/// rewards but expired shows only the grey button; rewards and time left shows the claim button
	/// and countdown. With ExpireTime 1000 and GameSystemTime 940, remaining is 60.
	/// </summary>
	private void Update()
	{
		int remaining = mMail.ExpireTime - GameApp.GameSystemTime;
		if (!mMail.Rewards.HasReward())
		{
			ButtonGetGray.gameObject.SetActive(false);
			ButtonGet.gameObject.SetActive(false);
			if (remaining <= 0)
			{
				MailTimeOut.gameObject.SetActive(false);
				return;
			}
			MailTimeOut.gameObject.SetActive(true);
			MailTimeOut.SetKey("MailUI_ExpiredTime", GameWorld.GetTimeString(remaining, false));
		}
		else if (remaining <= 0)
		{
			ButtonGetGray.gameObject.SetActive(true);
			ButtonGet.gameObject.SetActive(false);
			MailTimeOut.gameObject.SetActive(false);
		}
		else
		{
			ButtonGetGray.gameObject.SetActive(false);
			ButtonGet.gameObject.SetActive(true);
			MailTimeOut.gameObject.SetActive(true);
			MailTimeOut.SetKey("MailUI_ExpiredTime", GameWorld.GetTimeString(remaining, false));
		}
	}

	/// <summary>
	/// Returns true when claiming would push gold or meat above the town's maximum, e.g. GoldMax
	/// 1000, stock 900, reward 150 gives 1050 and true. Direct rewards and the ExchangeOldItem
	/// result are each checked against current stock separately, not added together.
	/// </summary>
	private bool OverflowIfGetRewards()
	{
		Town playerTown = GameApp.GameWorld.PlayerTown;
		if (mMail.Rewards.mGold > 0 && playerTown.GoldMax < playerTown.GoldStockTotal + mMail.Rewards.mGold)
		{
			return true;
		}
		if (mMail.Rewards.mMeat > 0 && playerTown.MeatMax < playerTown.MeatStockTotal + mMail.Rewards.mMeat)
		{
			return true;
		}
		NpcReward npcReward = mMail.Rewards.ExchangeOldItem();
		if (npcReward.mGold > 0 && playerTown.GoldMax < playerTown.GoldStockTotal + npcReward.mGold)
		{
			return true;
		}
		if (npcReward.mMeat > 0 && playerTown.MeatMax < playerTown.MeatStockTotal + npcReward.mMeat)
		{
			return true;
		}
		return false;
	}
}
