/*
 * Runs the hero summon panel: choosing one of four summon tiers, paying for a single, ten-fold or
 * key summon, and playing the reward sequence. A tier icon click sets mCurrentSummonType and opens
 * the detail view. Each pay handler sends a request whose callback, ShowSummonAward, fills the
 * reward icons and starts the summon animation. The Get button plays the closing animation and
 * raises mIsCheckSummonBack; PresentData then waits for it to stop before granting heroes one at a
 * time through AddHero. Each hero panel's close callback raises mIsCheckPieceGet, so the next
 * PresentData pass moves on to the next queued hero.
 */
using System;
using System.Collections.Generic;
using SprotoType;
using UnityEngine;

/// <summary>
/// Lifecycle hooks (BeforeShow, PresentData, BeforeHidden, ReturnBack) are overrides of
/// GuiController. The detail view is the AnimationSummon GameObject, which is active only while a
/// tier is chosen.
/// </summary>
public class HeroSummonController : GuiController
{
	/// <summary>
	/// Full-screen cover. It is set fully opaque on Start and on hide, and BeforeShow fades it to
	/// transparent over two seconds each time the panel opens.
	/// </summary>
	public UISprite SpriteBlack;
	public UIButton ButtonRecruit;
	public UIButton ButtonCrystalAdd;
	public UILabel LabelCrystal;
	public UILabel LabelBlood1;
	public UILabel LabelActivityPoint;
	public UILabel LabelSummonEnergy;
	public UISlider SliderSummonEnergy;

	/// <summary>
	/// Tier icons. Start routes all four clicks to OnclickSummonIcon, which reads the clicked
	/// icon's SummonType. The activity icon is shown only while the activity summon is open.
	/// </summary>
	public HeroSummonIcon HeroSummonIconNormal;
	public HeroSummonIcon HeroSummonIconHigher;
	public HeroSummonIcon HeroSummonIconMaster;
	public HeroSummonIcon HeroSummonIconActivity;

	/// <summary>
	/// Per-key-type counts, rewritten by UpdateSummonKeyCount whenever keys may have changed.
	/// </summary>
	public UILabel normalKeyCountLabel;
	public UILabel goldKeyCountLabel;
	public UILabel heroKeyCountLabel;
	
	/// <summary>
	/// Set by the first BeforeShow, so the time-limit file is loaded at most once for this
	/// controller.
	/// </summary>
	public bool DoOnce;
	/// <summary>
	/// Its GameObject doubles as the detail view: an icon click activates it and OnclickBack
	/// deactivates it. While it is active, PresentData refreshes the prices every pass. Its
	/// isPlaying state gates both reward granting and back-key handling.
	/// </summary>
	public Animation AnimationSummon;
	public UIButton ButtonBack;
	public UILocalize LocalizeSummonName;
	public UISprite SpriteSummonIcon;
	/// <summary>
	/// Key summon button. UpdateCurrentSummon shows it instead of ButtonSummonNormal when the
	/// current tier's key count is non-zero.
	/// </summary>
	public UIButton ButtonSummonFree;
	/// <summary>
	/// Both key widgets are null-checked in SetKeyDisplay, so the panel works without them
	/// assigned.
	/// </summary>
	public UISprite m_keyIcon;
	public UILabel m_keyLabel;
	public UIButton ButtonSummonNormal;
	public UILabel LabelSummonNormalCrystal;
	public UILabel LabelSummonNormalBefore;
	public UILabel LabelSummonNormalDiscount;
	public UISprite SpriteSummonNormalDiscountIcon;
	/// <summary>
	/// Ten-fold summon, priced at nine times the single-summon cost.
	/// </summary>
	public UIButton ButtonSummonSuper;
	public UILabel LabelSummonSuperCrystal;
	public UILabel LabelSummonSuperBefore;
	public UILabel LabelSummonSuperDiscount;
	public UISprite SpriteSummonSuperDiscountIcon;
	public UILocalize LocalizeSuperInfo;
	/// <summary>
	/// UpdateCurrentSummon activates exactly one of these four, matching the current tier; the same
	/// holds for the ObjShowReward objects.
	/// </summary>
	public GameObject ObjInfo1;
	public GameObject ObjInfo2;
	public GameObject ObjInfo3;
	public GameObject ObjInfo4;
	public GameObject ObjShowReward1;
	public GameObject ObjShowReward2;
	public GameObject ObjShowReward3;
	public GameObject ObjShowReward4;
	public UIButton ButtonSummonGet;
	/// <summary>
	/// Single-award display. ShowSummonAward uses it when one award comes back and the ten-slot
	/// node otherwise.
	/// </summary>
	public HeroSummonRewardIcon HeroSummonRewardIcon_1;
	public HeroSummonRewardIcon[] HeroSummonRewardIcon_10 = new HeroSummonRewardIcon[10];
	public GameObject HeroSummonRewardIcon10Node;
	
	/// <summary>
	/// Tier picked by the last icon click. Every price, key type, counter and ConveyInfo colour
	/// branch reads it.
	/// </summary>
	private ESummonType mCurrentSummonType;
	/// <summary>
	/// Heroes still to be granted. AddHero removes the head of this list on each call and stores
	/// the remainder back here.
	/// </summary>
	private List<EHeroType> mAddHero;
	/// <summary>
	/// Raised by OnclickSummonGet and cleared by PresentData once the SummonBack animation has
	/// stopped playing.
	/// </summary>
	private bool mIsCheckSummonBack = false;
	/// <summary>
	/// Awards from the last summon reply. PresentData turns the non-hero entries into tips and then
	/// clears this to null.
	/// </summary>
	private List<SummonAward> mSummonAward = null;
	/// <summary>
	/// Raised by a hero panel's close callback. PresentData consumes it to continue the hero queue
	/// on the following pass.
	/// </summary>
	private bool mIsCheckPieceGet = false;
	
	/// <summary>
	/// Scene effect created in BeforeShow and destroyed in BeforeHidden. Each tier drives it
	/// through its own colour's Choise, Open, Close and Back calls.
	/// </summary>
	public ConveyInfo ConveyInfo;
	
	/// <summary>
	/// Key symbols are shown only when the matching key count is above zero.
	/// </summary>
	public UISprite normalKeySymbol;
	
	public UISprite goldKeySymbol;
	public UISprite heroKeySymbol;
	
	#region Unity methods 

	/// <summary>
	/// Wires every callback once. The cover starts opaque so that BeforeShow's fade reveals the
	/// panel.
	/// </summary>
	void Start()
	{
		HeroSummonIconNormal.ActionOnclickIcon = OnclickSummonIcon;
		HeroSummonIconHigher.ActionOnclickIcon = OnclickSummonIcon;
		HeroSummonIconMaster.ActionOnclickIcon = OnclickSummonIcon;
		HeroSummonIconActivity.ActionOnclickIcon = OnclickSummonIcon;
		
		ButtonCrystalAdd.onClick.Add(new EventDelegate(OnclickCrystalAdd));
		ButtonBack.onClick.Add(new EventDelegate(OnclickBack));

		ButtonSummonFree.onClick.Add(new EventDelegate(OnSummonUsingKey));

		ButtonSummonNormal.onClick.Add(new EventDelegate(OnclickSummonNormal));
		ButtonSummonSuper.onClick.Add(new EventDelegate(OnclickSummonSuper));
		ButtonSummonGet.onClick.Add(new EventDelegate(OnclickSummonGet));
		ButtonRecruit.onClick.Add(new EventDelegate(OnclickRecruit));

		SpriteBlack.alpha = 1;
	}
	
	public override void BeforeShow()
	{
		if ( !DoOnce )
		{
			// Because && binds tighter than ||, this is true for the first channel in any
			// language, or for the second channel only when the language is Chinese. The same test
			// repeats throughout the file.
			if ( CommonSettings.ServerType == EChannelType.Android_Tencent_China
				|| CommonSettings.ServerType == EChannelType.IOS_Tencent
				&& GameApp.msLanguage == LanguageType.Chinese )
			{
				LocalSaved.Instance.LoadTimeLimitFile();
			}
			
			DoOnce = true;
		}
		
		// Registers the panel as open, then abandons any building placement in progress, depending
		// on whether build mode is active.
		GameApp.GameGui.OpenedUI(gameObject);
		if ( GameApp.GameGui.IsBuild )
		{
			GameApp.GameWorld.CurrentTown.CancelBuild();
		}
		else
		{
			GameApp.GameGui.CancelVirtualBuilding();
			GameApp.GameGui.CloseUI(EUiPanel.BuildFunction);
		}
		// Fades the cover from its current alpha to 0 over two seconds.
		TweenAlpha.Begin(SpriteBlack.gameObject, 2.0f, 0);
		GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
		GameApp.GameGui.CloseUI(EUiPanel.Chat);
		GameApp.GameGui.CloseDynamicPanel();
		LabelCrystal.text = GameApp.GameWorld.PlayerTown.CrystalNumber.ToString();
		LabelBlood1.text = GameApp.GameWorld.PlayerTown.Blood1.ToString();
		LabelActivityPoint.text = GameApp.GameWorld.PlayerTown.Activity_Point.ToString();
		UpdateSummonEnergyPoint();
		
		HeroSummonIconNormal.InitInfo();
		HeroSummonIconHigher.InitInfo();
		HeroSummonIconMaster.InitInfo();
		if ( HeroSummonIconNormal.gameObject.activeInHierarchy )
		{
			if ( GameApp.ActivitiesSystem.ActivityBuff.mIsOpenSummon )
			{
				HeroSummonIconActivity.gameObject.SetActive(true);
				HeroSummonIconActivity.InitInfo();
			}
			else
			{
				HeroSummonIconActivity.gameObject.SetActive(false);
			}
		}
		
		// A fresh Convey effect is created on every show, detached from any parent and placed at
		// (-500,-500,-500). BeforeHidden destroys it, so only one exists at a time.
		GameObject tempConveyInfo = GameApp.InstantiatePrefab("Effect/Prefabs/Convey");
		tempConveyInfo.transform.parent = null;
		tempConveyInfo.transform.position = new Vector3(-500, -500, -500);
		tempConveyInfo.name = "ConveyInfo";
		ConveyInfo = tempConveyInfo.AddComponent<ConveyInfo>();

		UpdateSummonKeyCount();

		// Guarded by mIsLoad because UpdateAnimationSprite adds components; repeating it would
		// stack duplicate HeroSummonAnimationIcon components on the same nodes.
		if ( !mIsLoad )
		{
			mIsLoad = true;
			UpdateAnimationSprite();
		}

		if ( CommonSettings.ServerType == EChannelType.Android_Tencent_China
			|| CommonSettings.ServerType == EChannelType.IOS_Tencent
			&& GameApp.msLanguage == LanguageType.Chinese )
		{
			// With no stored date, today's UTC date is saved and the counters are left as they
			// are.
			if ( string.IsNullOrEmpty(LocalSaved.Instance.ResetTimeString) )
			{
				LocalSaved.Instance.ResetTimeString = System.DateTime.UtcNow.ToString("yyyy/MM/dd");
				LocalSaved.Instance.SaveLoadTimeLimitFile();
			}
			else
			{
				System.DateTime tempTime =
					System.Convert.ToDateTime(LocalSaved.Instance.ResetTimeString);
				// When the stored date differs from today's UTC date, all four daily counters
				// reset to zero. The new date is written at once so the reset happens only once
				// per day.
				if ( System.DateTime.UtcNow.Date != tempTime.Date )
				{
					Debug.Log("抽奖次数信息被重置了！！！！！！！！！！！");
					LocalSaved.Instance.SummerGrowNum1 = 0;
					LocalSaved.Instance.SummerGrowNum10 = 0;
					LocalSaved.Instance.SummerHeroNum1 = 0;
					LocalSaved.Instance.SummerHeroNum10 = 0;
					LocalSaved.Instance.ResetTimeString = System.DateTime.UtcNow.ToString("yyyy/MM/dd");
					LocalSaved.Instance.SaveLoadTimeLimitFile();
				}
			}

			// Daily caps: 30 single summons and 3 ten-fold summons each for the Higher and Master
			// tiers, shown as used over cap, such as "12/30".
			SummerGrowNum1.text = LocalSaved.Instance.SummerGrowNum1 + "/" + 30;
			SummerGrowNum10.text = LocalSaved.Instance.SummerGrowNum10 + "/" + 3;
			SummerHeroNum1.text = LocalSaved.Instance.SummerHeroNum1 + "/" + 30;
			SummerHeroNum10.text = LocalSaved.Instance.SummerHeroNum10 + "/" + 3;
		}
	}
	
	public override void PresentData(float elapsed)
	{
		// While the detail view is open, prices and key buttons are refreshed every pass, so
		// currency or key changes show up without another click.
		if ( AnimationSummon.gameObject.activeInHierarchy )
		{
            UpdateCurrentSummon();
		}
		
		if ( mIsCheckSummonBack )
		{
			// Granting waits until SummonBack has finished, so reward tips and hero panels appear
			// only after the closing animation.
			if ( !AnimationSummon.isPlaying )
			{
				if ( mSummonAward != null )
				{
					AddHero(mAddHero);
					foreach ( SummonAward award in mSummonAward )
					{
						// Hero awards are skipped here because AddHero handles them through its
						// own panels. Every other award becomes a reward tip.
						if ( award.mCurrencyType != ECurrencyType.Hero )
						{
							// Item awards pass the enum name as the icon. ItemNew awards use their
							// own template, and other currencies use the resource template's icon
							// and atlas.
							if ( award.mCurrencyType == ECurrencyType.Item )
							{
								GameApp.GameGui.AddTips(ETipsType.GetRewards,
									award.mCurrencyType.ToString(), award.mNumber.ToString());
							}
							else if ( award.mCurrencyType == ECurrencyType.ItemNew )
							{
								ClientItemTemplate template = ClientItemTemplate.GetTemplate(award.ItemTemplateID);
								GameApp.GameGui.AddTips(ETipsType.GetRewards,
									template.SmallIcon, award.mNumber.ToString(), template.AtlasName);
							}
							else
							{
								ClientItemTemplate template =
									GameApp.ItemSystem.GetResourceTemplate(award.mCurrencyType);
								GameApp.GameGui.AddTips(ETipsType.GetRewards,
									template.SmallIcon, award.mNumber.ToString(), template.AtlasName);
							}
						}
					}
					mSummonAward = null;
				}
				mIsCheckSummonBack = false;
			}
		}
		
		// The flag is cleared after the call, so one hero panel closing advances the queue by
		// exactly one hero.
		if ( mIsCheckPieceGet )
		{
			OnclickPieceGet();
			mIsCheckPieceGet = false;
		}
	}
	
	public override void BeforeHidden()
	{
		// Undoes BeforeShow: the effect object is destroyed and nulled, and the main menu, chat
		// and dynamic panel come back.
		GameApp.GameGui.ClosedUI(gameObject);
		if ( ConveyInfo != null )
		{
			Destroy(ConveyInfo.gameObject);
			ConveyInfo = null;
		}
		
		GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
		GameApp.GameGui.OpenUI(EUiPanel.Chat);
		GameApp.GameGui.OpenDynamicPanel();
		SpriteBlack.alpha = 1;
	}
	
	/// <summary>
	/// Back-key handling. With the detail view open, it does nothing while an animation plays. If
	/// rewards are showing it acts as Get; otherwise it acts as Back and also fires the button's
	/// UIButtonActivate components, which a direct OnClick would skip. With the detail view closed,
	/// the whole panel closes. It always reports the key as handled.
	/// </summary>
	public override bool ReturnBack()
	{
		if ( ButtonBack.gameObject.activeInHierarchy )
		{
			if ( !AnimationSummon.isPlaying )
			{
				if ( ButtonSummonGet.gameObject.activeInHierarchy )
				{
					ButtonSummonGet.OnClick();
				}
				else
				{
					ButtonBack.OnClick();
					UIButtonActivate[] tButtonActive = ButtonBack.GetComponents<UIButtonActivate>();
					foreach ( UIButtonActivate activate in tButtonActive )
					{
						activate.ActiveClick();
					}
				}
			}
		}
		else
		{
			GameApp.GameGui.CloseUI(EUiPanel.HeroSummon);
		}
		return true;
	}
	#endregion

	/// <summary>
	/// Rebuilds the detail view for mCurrentSummonType: the tier's info and reward objects, the
	/// ten-fold price, and either the key button or the priced single button. FreeTimesLeft is only
	/// read into a local here.
	/// </summary>
	private void UpdateCurrentSummon()
	{
		int FreeTimesLeft = 0;
		if ( mCurrentSummonType == ESummonType.Normal )
		{
			FreeTimesLeft = GameApp.HeroSystem.mFreeNomalTimeLeft;
			ObjInfo1.SetActive(true);
			ObjInfo2.SetActive(false);
			ObjInfo3.SetActive(false);
			ObjInfo4.SetActive(false);

			ObjShowReward1.SetActive(true);
			ObjShowReward2.SetActive(false);
			ObjShowReward3.SetActive(false);
			ObjShowReward4.SetActive(false);
		}
		else if ( mCurrentSummonType == ESummonType.Higher )
		{
			FreeTimesLeft = GameApp.HeroSystem.mFreeHigherTimeLeft;
			ObjInfo1.SetActive(false);
			ObjInfo2.SetActive(true);
			ObjInfo3.SetActive(false);
			ObjInfo4.SetActive(false);

			ObjShowReward1.SetActive(false);
			ObjShowReward2.SetActive(true);
			ObjShowReward3.SetActive(false);
			ObjShowReward4.SetActive(false);
		}
		else if ( mCurrentSummonType == ESummonType.Master )
		{
			FreeTimesLeft = GameApp.HeroSystem.mFreeMaterTimeLeft;
			ObjInfo1.SetActive(false);
			ObjInfo2.SetActive(false);
			ObjInfo3.SetActive(true);
			ObjInfo4.SetActive(false);

			ObjShowReward1.SetActive(false);
			ObjShowReward2.SetActive(false);
			ObjShowReward3.SetActive(true);
			ObjShowReward4.SetActive(false);
		}
		else if ( mCurrentSummonType == ESummonType.Activity )
		{
			FreeTimesLeft = GameApp.HeroSystem.mFreeMaterTimeLeft;
			ObjInfo1.SetActive(false);
			ObjInfo2.SetActive(false);
			ObjInfo3.SetActive(false);
			ObjInfo4.SetActive(true);

			ObjShowReward1.SetActive(false);
			ObjShowReward2.SetActive(false);
			ObjShowReward3.SetActive(false);
			ObjShowReward4.SetActive(true);
		}
		
		string tString = string.Empty;
		int tValueNow = 0;
		// Only one currency prices a tier, checked in the order Blood, Crystal, Activity_Point.
		// Blood and Crystal use the enum name as the sprite name, while Activity_Point uses its
		// template's SmallIcon. If none is above zero, the icon is empty and the price is 0.
		if ( CommonSettings.HeroSummons[mCurrentSummonType].Blood > 0 )
		{
			tString = ECurrencyType.Blood1.ToString();
			// The ten-fold price is nine singles. For example, a Crystal cost of 100 shows 900.
			tValueNow = CommonSettings.HeroSummons[mCurrentSummonType].Blood * 9;
		}
		else if ( CommonSettings.HeroSummons[mCurrentSummonType].Crystal > 0 )
		{
			tString = ECurrencyType.Crystal.ToString();
			tValueNow = CommonSettings.HeroSummons[mCurrentSummonType].Crystal * 9;
		}
		else if ( CommonSettings.HeroSummons[mCurrentSummonType].Activity_Point > 0 )
		{
			ClientItemTemplate template =
				GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Activity_Point);
			tString = template.SmallIcon;
			tValueNow = CommonSettings.HeroSummons[mCurrentSummonType].Activity_Point * 9;
		}
		LabelSummonSuperCrystal.parent.GetComponent<UISprite>().spriteName = tString;
		LabelSummonSuperCrystal.text = tValueNow.ToString();
		// A Discount from 1 to 99 shows the undiscounted price and the saving. For example, 900 at
		// Discount 80 shows 900*100/80 = 1125 and "-20%". Integer division truncates, and values
		// outside that range hide the old price.
		if ( CommonSettings.HeroSummons[mCurrentSummonType].Discount <= 0 ||
			 CommonSettings.HeroSummons[mCurrentSummonType].Discount >= 100 )
		{
			LabelSummonSuperBefore.gameObject.SetActive(false);
		}
		else
		{
			LabelSummonSuperBefore.gameObject.SetActive(true);
			LabelSummonSuperBefore.text =
				(tValueNow * 100 / CommonSettings.HeroSummons[mCurrentSummonType].Discount).ToString();
			LabelSummonSuperDiscount.text =
				"-" + (100 - CommonSettings.HeroSummons[mCurrentSummonType].Discount) + "%";
			SpriteSummonSuperDiscountIcon.spriteName = tString;
		}
		
		// Only the first three tiers have keys. The activity tier keeps 0 and always shows the
		// priced button.
		int tKeyNumber = 0;
		if ( mCurrentSummonType == ESummonType.Normal )
		{
			tKeyNumber = GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_1);
		}
		else if ( mCurrentSummonType == ESummonType.Higher )
		{
			tKeyNumber = GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_2);
		}
		else if ( mCurrentSummonType == ESummonType.Master )
		{
			tKeyNumber = GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_3);
		}

		// With no key, the single button shows the per-summon cost and uses the same discount
		// maths as above. For example, 100 at Discount 80 shows a previous price of 125.
		if ( tKeyNumber == 0 )
		{
			ButtonSummonFree.gameObject.SetActive(false);
			ButtonSummonNormal.gameObject.SetActive(true);
			string tIcon = string.Empty;
			int tValue = 0;
			if ( CommonSettings.HeroSummons[mCurrentSummonType].Blood > 0 )
			{
				tIcon = ECurrencyType.Blood1.ToString();
				tValue = CommonSettings.HeroSummons[mCurrentSummonType].Blood;
			}
			else if ( CommonSettings.HeroSummons[mCurrentSummonType].Crystal > 0 )
			{
				tIcon = ECurrencyType.Crystal.ToString();
				tValue = CommonSettings.HeroSummons[mCurrentSummonType].Crystal;
			}
			else if ( CommonSettings.HeroSummons[mCurrentSummonType].Activity_Point > 0 )
			{
				ClientItemTemplate template =
					GameApp.ItemSystem.GetResourceTemplate(ECurrencyType.Activity_Point);
				tIcon = template.SmallIcon;
				tValue = CommonSettings.HeroSummons[mCurrentSummonType].Activity_Point;
			}
			LabelSummonNormalCrystal.parent.GetComponent<UISprite>().spriteName = tIcon;
			LabelSummonNormalCrystal.text = tValue.ToString();
			if ( CommonSettings.HeroSummons[mCurrentSummonType].Discount <= 0 ||
				 CommonSettings.HeroSummons[mCurrentSummonType].Discount >= 100 )
			{
				LabelSummonNormalBefore.gameObject.SetActive(false);
			}
			else
			{
				LabelSummonNormalBefore.gameObject.SetActive(true);
				LabelSummonNormalBefore.text =
					(tValue * 100 / CommonSettings.HeroSummons[mCurrentSummonType].Discount).ToString();
				LabelSummonNormalDiscount.text =
					"-" + (100 - CommonSettings.HeroSummons[mCurrentSummonType].Discount) + "%";
				SpriteSummonNormalDiscountIcon.spriteName = tIcon;
			}
		}
		else
		{
			ButtonSummonFree.gameObject.SetActive(true);
			ButtonSummonNormal.gameObject.SetActive(false);
			// The key display always shows a cost of "1". The final branch covers Master, because
			// the activity tier never reaches here.
			if ( mCurrentSummonType == ESummonType.Normal )
			{
				SetKeyDisplay("PortalKey1", "1");
			}
			else if ( mCurrentSummonType == ESummonType.Higher )
			{
				SetKeyDisplay("PortalKey2", "1");
			}
			else
			{
				SetKeyDisplay("PortalKey3", "1");
			}
		}
	}

	//# 初始化资源
	public GameObject ObjAnimationRoot_1;
	public GameObject ObjAnimationRoot_2;
	private bool mIsLoad = false;
	/// <summary>
	/// Attaches a HeroSummonAnimationIcon to each pool node listed in mSummonAnimation. Entries
	/// with platform 0 apply everywhere; others apply only to the matching CommonSettings.PlatForm.
	/// </summary>
	private void UpdateAnimationSprite()
	{
		foreach ( var v in GameApp.HeroSystem.mSummonAnimation )
		{
			if ( v.platform == 0 || CommonSettings.PlatForm == v.platform )
			{
				Transform tPoolNode;
				// Target 1 resolves under root 1 as "Summon{type}/a" or "/b", and any other target
				// resolves under root 2's "Summon{type}/Scroll View/Animation/A" or "/B". A piece
				// value of 1 selects the first folder. For example, summon_type 2, piece 1 and
				// sequence 5 under root 1 resolve "Summon2", then "a/Item05".
				if ( v.animation_target == 1 )
				{
					Transform tSummonNode = ObjAnimationRoot_1.transform.FindChild("Summon" + v.summon_type);
					
					if ( v.animation_piece == 1 )
					{
						// PadLeft(2,'0') turns 5 into "05" and leaves 12 or 123 unchanged.
						tPoolNode = tSummonNode.FindChild("a/Item" + v.item_sequence.ToString().PadLeft(2, '0'));
					}
					else
					{
						tPoolNode = tSummonNode.FindChild("b/Item" + v.item_sequence.ToString().PadLeft(2, '0'));
					}
				}
				else
				{
					Transform tSummonNode =
						ObjAnimationRoot_2.transform.FindChild(
							"Summon" + v.summon_type + "/Scroll View/Animation");
					
					if ( v.animation_piece == 1 )
					{
						tPoolNode = tSummonNode.FindChild("A/Item" + v.item_sequence.ToString().PadLeft(2, '0'));
					}
					else
					{
						tPoolNode = tSummonNode.FindChild("B/Item" + v.item_sequence.ToString().PadLeft(2, '0'));
					}
				}
				
				// The path must exist in the hierarchy; FindChild returns null for a missing node,
				// and the AddComponent call would then fail.
				HeroSummonAnimationIcon icon = tPoolNode.gameObject.AddComponent<HeroSummonAnimationIcon>();
				icon.InitInfo(v);
			}
		}
	}
	private void SetKeyDisplay(string icon, string amount)
	{
		if ( null != m_keyIcon )
		{
			m_keyIcon.spriteName = icon;
		}

		if ( null != m_keyLabel )
		{
			m_keyLabel.text = amount;
		}
	}

	/// <summary>
	/// Opens the Build panel with BuildType 1.
	/// </summary>
	private void OnclickCrystalAdd()
	{
		XTable param = new XTable();
		param["BuildType"] = 1;
		GameApp.GameGui.OpenUI(EUiPanel.Build, param);
	}
	
	/// <summary>
	/// Entering a tier: it stores the type, opens the detail view, localises the tier name,
	/// ten-fold info and icon by the tier's integer value, and refreshes prices before starting the
	/// effect's colour.
	/// </summary>
	private void OnclickSummonIcon(HeroSummonIcon icon)
	{
		mCurrentSummonType = icon.SummonType;
		
		AnimationSummon.gameObject.SetActive(true);
		// Keys are built from the enum's integer value; for example, tier 2 gives "SummonName2"
		// and "10xSummon2".
		LocalizeSummonName.SetKey("SummonName" + (int)mCurrentSummonType);
		LocalizeSuperInfo.SetKey("10xSummon" + (int)mCurrentSummonType);
		SpriteSummonIcon.spriteName = "SummonIcon" + (int)mCurrentSummonType;
		
		UpdateCurrentSummon();
		if ( mCurrentSummonType == ESummonType.Normal )
		{
			ConveyInfo.ChoiseGreen();
		}
		else if ( mCurrentSummonType == ESummonType.Higher )
		{
			// On qualifying channels, the Higher tier shows only its own pair of counters and
			// hides the Master pair; the Master branch below does the reverse. Both share the same
			// parent widgets.
			if ( CommonSettings.ServerType == EChannelType.Android_Tencent_China
				|| CommonSettings.ServerType == EChannelType.IOS_Tencent
				&& GameApp.msLanguage == LanguageType.Chinese)
			{
				SummerGrowNum1.parent.gameObject.SetActive(true);
				SummerHeroNum10.parent.gameObject.SetActive(true);
				SummerHeroNum1.gameObject.SetActive(false);
				SummerHeroNum10.gameObject.SetActive(false);
				SummerGrowNum1.gameObject.SetActive(true);
				SummerGrowNum10.gameObject.SetActive(true);
				
				SummerGrowNum1.text = LocalSaved.Instance.SummerGrowNum1 + "/" + 30;
				SummerGrowNum10.text = LocalSaved.Instance.SummerGrowNum10 + "/" + 3;
			}
			ConveyInfo.ChoiseBlue();
		}
		else if ( mCurrentSummonType == ESummonType.Master )
		{
			if ( CommonSettings.ServerType == EChannelType.Android_Tencent_China
				|| CommonSettings.ServerType == EChannelType.IOS_Tencent
				&& GameApp.msLanguage == LanguageType.Chinese) 
			{
				SummerGrowNum1.parent.gameObject.SetActive(true);
				SummerHeroNum10.parent.gameObject.SetActive(true);
				SummerGrowNum1.gameObject.SetActive(false);
				SummerGrowNum10.gameObject.SetActive(false);
				SummerHeroNum1.gameObject.SetActive(true);
				SummerHeroNum10.gameObject.SetActive(true);
				
				SummerHeroNum1.text = LocalSaved.Instance.SummerHeroNum1 + "/" + 30;
				SummerHeroNum10.text = LocalSaved.Instance.SummerHeroNum10 + "/" + 3;
			}
			ConveyInfo.ChoisePurple();
		}
		else if ( mCurrentSummonType == ESummonType.Activity )
		{
			ConveyInfo.ChoiseRed();
		}
	}
	
	private void UpdateSummonEnergyPoint()
	{
	}
	
	/// <summary>
	/// Leaving the detail view: it hides all counters and their parents and the detail view, plays
	/// the effect's Back call for the current tier, and restores the activity icon while that event
	/// is open.
	/// </summary>
	private void OnclickBack()
	{
		SummerGrowNum1.parent.gameObject.SetActive(false);
		SummerHeroNum10.parent.gameObject.SetActive(false);
		SummerGrowNum1.gameObject.SetActive(false);
		SummerHeroNum1.gameObject.SetActive(false);
		SummerGrowNum10.gameObject.SetActive(false);
		SummerHeroNum10.gameObject.SetActive(false);

		AnimationSummon.gameObject.SetActive(false);
		if ( mCurrentSummonType == ESummonType.Normal )
		{
			ConveyInfo.BackGreen();
		}
		else if ( mCurrentSummonType == ESummonType.Higher )
		{
			ConveyInfo.BackBlue();
		}
		else if ( mCurrentSummonType == ESummonType.Master )
		{
			ConveyInfo.BackPurple();
		}
		else if ( mCurrentSummonType == ESummonType.Activity )
		{
			ConveyInfo.BackRed();
		}
		
		if ( GameApp.ActivitiesSystem.ActivityBuff.mIsOpenSummon )
		{
			HeroSummonIconActivity.gameObject.SetActive(true);
		}
	}

	//# 优先使用 钥匙（偽）
	private void OnSummonUsingKey()
	{
		//# 活动结束 则无法使用选项
		if ( mCurrentSummonType == ESummonType.Activity && 
			!GameApp.ActivitiesSystem.ActivityBuff.mIsOpenSummon )
		{
			// Tip shown when the activity summon has ended. The check uses only the event's open
			// flag.
			GameApp.GameGui.AddTips(ETipsType.AlreadyRevenge);
			return;
		}

		// The key type defaults to SummonKey_1. The activity tier keeps a count of 0 and so never
		// sends a request.
		int tKeyNumber = 0;
		ECurrencyType mType =  ECurrencyType.SummonKey_1;
		if ( mCurrentSummonType == ESummonType.Normal )
		{
			tKeyNumber = GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_1);
			mType = ECurrencyType.SummonKey_1;
		}
		else if ( mCurrentSummonType == ESummonType.Higher )
		{
			tKeyNumber = GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_2);
			mType = ECurrencyType.SummonKey_2;
		}
		else if ( mCurrentSummonType == ESummonType.Master )
		{
			tKeyNumber = GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_3);
			mType = ECurrencyType.SummonKey_3;
		}
		
		// The waiting overlay opens before the key check and is closed by ShowSummonAward.
		GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);

		if ( tKeyNumber > 0 )
		{
			// Mode 2 is the key summon. The key is removed from the local count right after
			// sending, without waiting for the reply, and the key labels are refreshed.
			GameApp.HeroSystem.SendSummonHero((int)mCurrentSummonType, 2, ShowSummonAward);
			GameApp.ItemSystem.DeleteResource(mType, 1);
			UpdateSummonKeyCount();
		}
	}
	
	/// <summary>
	/// Single summon (mode 1). Order matters: first the daily caps on qualifying channels, then the
	/// ended-activity check, then the currency check, and only then do the counter update and the
	/// request run.
	/// </summary>
	private void OnclickSummonNormal()
	{
		if ( CommonSettings.ServerType == EChannelType.Android_Tencent_China
			|| CommonSettings.ServerType == EChannelType.IOS_Tencent
			&& GameApp.msLanguage == LanguageType.Chinese)
		{

			// A single summon is refused once that tier's daily count reaches 30; the count
			// checked is the one before this summon.
			if ( mCurrentSummonType == ESummonType.Higher && 
				LocalSaved.Instance.SummerGrowNum1 >= 30 )
			{
				GameApp.GameGui.AddTips(ETipsType.ChinaSummonMax);
				return;
			}
			if ( mCurrentSummonType == ESummonType.Master && 
				LocalSaved.Instance.SummerHeroNum1 >= 30 )
			{
				GameApp.GameGui.AddTips(ETipsType.ChinaSummonMax);
				return;
			}
		}
		
		//# 活动结束 则无法使用选项
		if ( mCurrentSummonType == ESummonType.Activity && !GameApp.ActivitiesSystem.ActivityBuff.mIsOpenSummon )
		{
			GameApp.GameGui.AddTips(ETipsType.AlreadyRevenge);
			return;
		}
		
		// The currency and cost follow the same Blood, Crystal, Activity_Point priority that
		// UpdateCurrentSummon displays, so the charge matches the shown price.
		ECurrencyType tType = ECurrencyType.Crystal;
		int tValue = 0;
		//# 花费方式
		if ( CommonSettings.HeroSummons[mCurrentSummonType].Blood > 0 )
		{
			tType = ECurrencyType.Blood1;
			tValue = CommonSettings.HeroSummons[mCurrentSummonType].Blood;
		}
		else if ( CommonSettings.HeroSummons[mCurrentSummonType].Crystal > 0 )
		{
			tType = ECurrencyType.Crystal;
			tValue = CommonSettings.HeroSummons[mCurrentSummonType].Crystal;
		}
		else if ( CommonSettings.HeroSummons[mCurrentSummonType].Activity_Point > 0 )
		{
			tType = ECurrencyType.Activity_Point;
			tValue = CommonSettings.HeroSummons[mCurrentSummonType].Activity_Point;
		}
		
		//# 货币不足 则购买弹窗
		if ( !GameApp.GameWorld.PlayerTown.IsEnoughCurrency(tType, tValue) )
		{
			// Short on currency: Crystal opens the get-crystal window, and Blood or activity
			// points show a tip. No request is sent.
			if ( tType == ECurrencyType.Crystal )
			{
				GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
			}
			else if ( tType == ECurrencyType.Blood1 )
			{
				GameApp.GameGui.AddTips(ETipsType.NoMoreBlood);
			}
			else if ( tType == ECurrencyType.Activity_Point )
			{
				GameApp.GameGui.AddTips(ETipsType.NoMoreActivityPoint);
			}
			else
			{
				XTable param = new XTable();
				param["Type"] = 1;
				param[tType.ToString()] = GameApp.GameWorld.PlayerTown.ResourcesDvalue(tType, tValue);
				param["Action"] = 1;
				param["TemplateId"] = 0;
				GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, param, OnclickSummonNormal);
			}
		}
		else
		{

			// The daily counter is incremented and saved before the request is sent, so it counts
			// attempts rather than confirmed replies.
			if ( CommonSettings.ServerType == EChannelType.Android_Tencent_China
				|| CommonSettings.ServerType == EChannelType.IOS_Tencent
				&& GameApp.msLanguage == LanguageType.Chinese)
			{
				if ( mCurrentSummonType == ESummonType.Higher )
				{
					LocalSaved.Instance.SummerGrowNum1++;
					SummerGrowNum1.text = LocalSaved.Instance.SummerGrowNum1 + "/" + 30;
				}
				else if ( mCurrentSummonType == ESummonType.Master )
				{
					LocalSaved.Instance.SummerHeroNum1++;
					SummerHeroNum1.text = LocalSaved.Instance.SummerHeroNum1 + "/" + 30;
				}
				LocalSaved.Instance.SaveLoadTimeLimitFile();
			}
			
			GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
			// ShowSummonAward receives the server's awards and hero list.
			GameApp.HeroSystem.SendSummonHero((int)mCurrentSummonType, 1, ShowSummonAward);
		}
	}
	
	/// <summary>
	/// Ten-fold summon (mode 3). It follows the same flow as the single summon with caps of 3 per
	/// day and a price of nine times the single cost. It has no ended-activity check of its own.
	/// </summary>
	private void OnclickSummonSuper()
	{
		if ( CommonSettings.ServerType == EChannelType.Android_Tencent_China
			|| CommonSettings.ServerType == EChannelType.IOS_Tencent
			&& GameApp.msLanguage == LanguageType.Chinese )
		{

			if ( mCurrentSummonType == ESummonType.Higher && 
				LocalSaved.Instance.SummerGrowNum10 >= 3 )
			{
				GameApp.GameGui.AddTips(ETipsType.ChinaSummonMax);
				return;
			}
			if ( mCurrentSummonType == ESummonType.Master && 
				LocalSaved.Instance.SummerHeroNum10 >= 3 )
			{
				GameApp.GameGui.AddTips(ETipsType.ChinaSummonMax);
				return;
			}
		}
		
		// For example, a Blood cost of 20 charges 180 here.
		ECurrencyType tType = ECurrencyType.Crystal;
		int tValue = 0;
		//# 花费方式
		if ( CommonSettings.HeroSummons[mCurrentSummonType].Blood > 0 )
		{
			tType = ECurrencyType.Blood1;
			tValue = CommonSettings.HeroSummons[mCurrentSummonType].Blood * 9;
		}
		else if ( CommonSettings.HeroSummons[mCurrentSummonType].Crystal > 0 )
		{
			tType = ECurrencyType.Crystal;
			tValue = CommonSettings.HeroSummons[mCurrentSummonType].Crystal * 9;
		}
		else if ( CommonSettings.HeroSummons[mCurrentSummonType].Activity_Point > 0 )
		{
			tType = ECurrencyType.Activity_Point;
			tValue = CommonSettings.HeroSummons[mCurrentSummonType].Activity_Point * 9;
		}
		
		if ( !GameApp.GameWorld.PlayerTown.IsEnoughCurrency(tType, tValue) )
		{
			if ( tType == ECurrencyType.Crystal )
			{
				GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
			}
			else if ( tType == ECurrencyType.Blood1 )
			{
				GameApp.GameGui.AddTips(ETipsType.NoMoreBlood);
			}
			else if ( tType == ECurrencyType.Activity_Point )
			{
				GameApp.GameGui.AddTips(ETipsType.NoMoreActivityPoint);
			}
			else
			{
				XTable param = new XTable();
				param["Type"] = 1;
				param[tType.ToString()] = GameApp.GameWorld.PlayerTown.ResourcesDvalue(tType, tValue);
				param["Action"] = 1;
				param["TemplateId"] = 0;
				GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, param, OnclickSummonSuper);
			}
		}
		else
		{
			// As with singles, the ten-fold counter rises and is saved before the request goes
			// out.
			if ( CommonSettings.ServerType == EChannelType.Android_Tencent_China
				|| CommonSettings.ServerType == EChannelType.IOS_Tencent
				&& GameApp.msLanguage == LanguageType.Chinese )
			{
				if ( mCurrentSummonType == ESummonType.Higher )
				{
					LocalSaved.Instance.SummerGrowNum10++;
					SummerGrowNum10.text = LocalSaved.Instance.SummerGrowNum10 + "/" + 3;
				}
				else if ( mCurrentSummonType == ESummonType.Master )
				{
					LocalSaved.Instance.SummerHeroNum10++;
					SummerHeroNum10.text = LocalSaved.Instance.SummerHeroNum10 + "/" + 3;
				}
				LocalSaved.Instance.SaveLoadTimeLimitFile();
			}
			
			GameApp.GameGui.OpenUI(EUiPanel.BoxColliderWaitting);
			GameApp.HeroSystem.SendSummonHero((int)mCurrentSummonType, 3, ShowSummonAward);
		}
	}
	
	/// <summary>
	/// Reply callback for all three summon modes. It fills the reward icons, closes the waiting
	/// overlay, plays the matching animation and opens the tier's effect colour. Heroes are stored
	/// in mAddHero and granted later, after the Get button and PresentData.
	/// </summary>
	private void ShowSummonAward(List<SummonAward> awards, List<EHeroType> addHero)
	{
		mSummonAward = awards;
		
		List<EHeroType> tAddHeroType = new List<EHeroType>();
		// More than one award selects the ten-slot layout and reads indices 0 to 9; otherwise only
		// index 0 is used, so the list must not be empty.
		if ( mSummonAward.Count > 1 )
		{
			HeroSummonRewardIcon_1.gameObject.SetActive(false);
			HeroSummonRewardIcon10Node.gameObject.SetActive(true);
			for ( int i = 0; i < 10; i++ )
			{
				HeroSummonRewardIcon_10[i].InitInfo(mSummonAward[i]);
				if ( mSummonAward[i].mCurrencyType == ECurrencyType.Hero )
				{
					tAddHeroType.Add(mSummonAward[i].mHeroType);
				}
			}
		}
		else
		{
			HeroSummonRewardIcon_1.gameObject.SetActive(true);
			HeroSummonRewardIcon10Node.gameObject.SetActive(false);
			HeroSummonRewardIcon_1.InitInfo(mSummonAward[0]);
			if ( mSummonAward[0].mCurrencyType == ECurrencyType.Hero )
			{
				tAddHeroType.Add(mSummonAward[0].mHeroType);
			}
		}
		
		GameApp.GameGui.CloseUI(EUiPanel.BoxColliderWaitting);
		// "Summon10" plays for multi-award replies and "Summon" for single ones.
		if ( mSummonAward.Count > 1 )
		{
			AnimationSummon.Play("Summon10");
		}
		else
		{
			AnimationSummon.Play("Summon");
		}

		// Master and any other tier fall into the final branch, which uses purple.
		if ( mCurrentSummonType == ESummonType.Normal )
		{
			ConveyInfo.OpenGreen();
		}
		else if ( mCurrentSummonType == ESummonType.Higher )
		{
			ConveyInfo.OpenBlue();
		}
		else if ( mCurrentSummonType == ESummonType.Activity )
		{
			ConveyInfo.OpenRed();
		}
		else
		{
			ConveyInfo.OpenPurple();
			
		}

		UpdateSummonEnergyPoint();
		mAddHero = addHero;
		
		// Currency labels refresh from the town totals after the reply.
		LabelCrystal.text = GameApp.GameWorld.PlayerTown.CrystalNumber.ToString();
		LabelBlood1.text = GameApp.GameWorld.PlayerTown.Blood1.ToString();
		LabelActivityPoint.text = GameApp.GameWorld.PlayerTown.Activity_Point.ToString();
	}
	
	/// <summary>
	/// Get button: refreshes prices, plays SummonBack and closes the effect. Setting
	/// mIsCheckSummonBack lets PresentData grant the stored rewards once the animation stops.
	/// </summary>
	private void OnclickSummonGet()
	{
		UpdateCurrentSummon();
		AnimationSummon.Play("SummonBack");
		mIsCheckSummonBack = true;
		if ( mCurrentSummonType == ESummonType.Normal )
		{
			ConveyInfo.CloseGreen();
		}
		else if ( mCurrentSummonType == ESummonType.Higher )
		{
			ConveyInfo.CloseBlue();
		}
		else if ( mCurrentSummonType == ESummonType.Activity )
		{
			ConveyInfo.CloseRed();
		}
		else
		{
			ConveyInfo.ClosePurple();
		}
		LabelCrystal.text = GameApp.GameWorld.PlayerTown.CrystalNumber.ToString();
		LabelBlood1.text = GameApp.GameWorld.PlayerTown.Blood1.ToString();
		LabelActivityPoint.text = GameApp.GameWorld.PlayerTown.Activity_Point.ToString();

		//# 更新偽鑰匙的數量
		UpdateSummonKeyCount();
	}
	
	
	/// <summary>
	/// Grants the first queued hero and opens one panel chosen by the result: new hero, pieces
	/// added, star cap reached, or otherwise star preparation with IsUpgrade 0. Every panel's close
	/// callback raises mIsCheckPieceGet to continue the chain, and an empty list closes the pieces
	/// panel.
	/// </summary>
	private void AddHero(List<EHeroType> heroes)
	{
		if ( heroes.Count > 0 )
		{
			EHeroType tHeroType = heroes[0];
			// Looks up the hero's template under key 1 of its HeroDic entry.
			MonsterTemplate tMonsterTemplate = MonsterTemplate.HeroDic[tHeroType][1];
			bool tIsNew = false;
			bool tIsReachMax = false;
			int tAddPieceCounter = 0;
			Hero tHero = GameApp.GameWorld.PlayerTown.AddHero(tMonsterTemplate, out tIsNew, out tIsReachMax, out tAddPieceCounter);
			// Removes from the list that was passed in, which is mAddHero itself when
			// OnclickPieceGet calls this.
			heroes.RemoveAt(0);
			mAddHero = heroes;
			if ( tIsNew )
			{
				GameApp.GameGui.OpenUI(EUiPanel.GetHero, tHero, delegate
				{
					mIsCheckPieceGet = true;
				});
			}
			else if ( tAddPieceCounter > 0 )
			{
				// The pieces panel receives the hero's template ID.
				XTable param = new XTable();
				param["HeroId"] = tHero.mMonsterTemplate.TemplateID;
				GameApp.GameGui.OpenUI(EUiPanel.HeroPieces, param, delegate
				{
					mIsCheckPieceGet = true;
				});
			}
			else if ( tIsReachMax )
			{
				GameApp.GameGui.OpenUI(EUiPanel.HeroAddStar, tHero, delegate
				{
					mIsCheckPieceGet = true;
				});
			}
			else
			{
				XTable param = new XTable();
				param["HeroType"] = (int)tHero.mMonsterTemplate.HeroType;
				param["IsUpgrade"] = 0;
				GameApp.GameGui.OpenUI(EUiPanel.HeroAddStarPrepare, param, delegate
				{
					mIsCheckPieceGet = true;
				});
			}
		}
		else
		{
			// Closes the pieces panel when no hero is queued.
			GameApp.GameGui.CloseUI(EUiPanel.HeroPieces);
		}
	}
	
	/// <summary>
	/// Continues the hero chain. The count check stops it once every queued hero has been granted.
	/// </summary>
	private void OnclickPieceGet()
	{
		if ( mAddHero.Count > 0 )
		{
			AddHero(mAddHero);
		}
	}
	
	/// <summary>
	/// Opens battle preparation at the town's first hero throne and closes this panel; with no
	/// thrones it does nothing.
	/// </summary>
	private void OnclickRecruit()
	{
		if ( GameApp.GameWorld.PlayerTown.HeroThrones.Count > 0 )
		{
			HeroThrone mHeroThrone = GameApp.GameWorld.PlayerTown.HeroThrones[0];
			GameApp.GameGui.SetCholiseFacilityActive(mHeroThrone);
			GameApp.GameWorld.OpenBattlePrepare(EBattlePrepareType.HeroThrone, 0);
			GameApp.GameGui.CloseUI(EUiPanel.HeroSummon);
		}
	}

	/// <summary>
	/// Reads all three key counts. Each symbol is shown only when its count is above zero, and
	/// every count label is written, including zeros.
	/// </summary>
	private void UpdateSummonKeyCount()
	{
		int tKey1Count =
			GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_1);
		if ( null != normalKeySymbol )
		{
			NGUITools.SetActive(normalKeySymbol.cachedGameObject, tKey1Count > 0);
		}

		int tKey2Count =
			GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_2);
		if ( null != goldKeySymbol )
		{
			NGUITools.SetActive(goldKeySymbol.cachedGameObject, tKey2Count > 0);
		}

		int tKey3Count =
			GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_3);
		if ( null != heroKeySymbol )
		{
			NGUITools.SetActive(heroKeySymbol.cachedGameObject, tKey3Count > 0);
		}

		SetUILabelContent(normalKeyCountLabel, tKey1Count.ToString());
		SetUILabelContent(goldKeyCountLabel, tKey2Count.ToString());
		SetUILabelContent(heroKeyCountLabel, tKey3Count.ToString());
	}
	
	
	/// <summary>
	/// Daily summon counters shown as used over cap. They are written in BeforeShow,
	/// OnclickSummonIcon and the two paid summon handlers, and hidden by OnclickBack.
	/// </summary>
	public UILabel SummerGrowNum1;
	public UILabel SummerGrowNum10;
	public UILabel SummerHeroNum1;
	public UILabel SummerHeroNum10;
}
