/*
 * Shows a detail panel for the monster or hero tied to a level template. BeforeShow parses the
 * template's Data, spawns a posed model under PhotoCenter, sets the localized name and
 * description, and decides whether a share button appears. BeforeShow turns PvE ray hits off, and
 * BeforeHidden turns them back on and destroys the model, so the two must run as a pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PveMonsterController : GuiController
{
	public UILocalize LabelName;

	public UILocalize LabelDescript;

	public UIButton ButtonShare;

	public UILabel LabelShareReward;

	public Transform PhotoCenter;

	private GameObject PhotoModel;

	/// <summary>
	/// ShareType and monsterType are set in BeforeShow and read later by OnclickShare.
	/// </summary>
	private EShareType ShareType;

	private int monsterType;

	private void Start()
	{
		ButtonShare.onClick.Add(new EventDelegate(OnclickShare));
	}

	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(base.gameObject);
		GameApp.GuildSystem.PveLevelManager.CloseRayHit();
		int templateId = Attribute.Int("templateId");
		LevelTemplate template = LevelTemplate.GetTemplate(templateId);
		// Data is "kind,typeId,descriptionKey"; fewer than three fields, or a non-numeric kind or
		// type, throws here or at the parses below.
		string[] fields = template.Data.Split(',');
		int kind = int.Parse(fields[0]);
		int typeId = int.Parse(fields[1]);
		string descriptionKey = fields[2];
		// Kind 1 looks up the monster dictionary and any other value the hero dictionary, both at
		// entry 1; for example, "1,3,x" uses MonsterDic[(EMonsterType)3][1].
		if (kind == 1)
		{
			MonsterTemplate monsterTemplate = MonsterTemplate.MonsterDic[(EMonsterType)typeId][1];
			PhotoModel = GameApp.InstantiatePrefab(monsterTemplate.Model);
			LabelName.SetKey(monsterTemplate.ExtendTemplate.NameKey);
			monsterType = monsterTemplate.ExtendTemplate.Type;
		}
		else
		{
			MonsterTemplate heroTemplate = MonsterTemplate.HeroDic[(EHeroType)typeId][1];
			PhotoModel = GameApp.InstantiatePrefab(heroTemplate.Model);
			LabelName.SetKey(heroTemplate.ExtendTemplate.NameKey);
			monsterType = heroTemplate.ExtendTemplate.Type;
		}
		PhotoModel.transform.parent = PhotoCenter;
		PhotoModel.transform.position = PhotoCenter.position;
		PhotoModel.transform.localScale = PhotoCenter.localScale;
		// Removes AnimationController so the model only plays the looping "Stand" clip set below.
		UnityEngine.Object.Destroy(PhotoModel.GetComponent<AnimationController>());
		PhotoModel.GetComponent<Animation>().cullingType = AnimationCullingType.BasedOnRenderers;
		PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
		PhotoModel.GetComponent<Animation>().PlayQueued("Stand", QueueMode.PlayNow);
		LabelDescript.SetKey(descriptionKey);
		// The share offer appears only when an unbattle level is set and this template is at or
		// beyond it; the button also needs IsOpenShare, and the reward shows the share template's
		// Crystal value.
		if (GameApp.GameWorld.PlayerTown.mNpcManager.mCurrentUnbattleLevel > 0 && templateId >= GameApp.GameWorld.PlayerTown.mNpcManager.mCurrentUnbattleLevel)
		{
			ButtonShare.gameObject.SetActive(CommonSettings.IsOpenShare);
			ShareType = ((kind == 1) ? EShareType.FindStory : EShareType.FindHeroStory);
			LabelShareReward.text = SocialShareTemplate.GetTemplate((int)ShareType).Crystal + string.Empty;
			GameApp.ActivitiesSystem.SharePVEMaxId = templateId;
		}
		else
		{
			ButtonShare.gameObject.SetActive(false);
		}
		// Unlocks the level whether or not sharing was offered.
		GameApp.GameWorld.PlayerTown.mNpcManager.UnlockUnBattleLevel(templateId);
	}

	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(base.gameObject);
		GameApp.GuildSystem.PveLevelManager.StartRayHit();
		// The model exists only if BeforeShow ran far enough to create it.
		if (PhotoModel != null)
		{
			UnityEngine.Object.Destroy(PhotoModel);
		}
	}

	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.PveMonster);
		return true;
	}

	private void OnclickShare()
	{
		// Kakao channels hide the button as soon as it is clicked; elsewhere it hides only when
		// the share callback reports success.
		if (CommonSettings.IsKakaoChannel)
		{
			ButtonShare.gameObject.SetActive(false);
		}
		List<object> list = new List<object>();
		list.Add(LabelName.transform.GetComponent<UILabel>().text);
		GameApp.ActivitiesSystem.Share(ShareType, monsterType + string.Empty, delegate(bool result)
		{
			if (result)
			{
				ButtonShare.gameObject.SetActive(false);
			}
		}, list.ToArray());
	}
}
