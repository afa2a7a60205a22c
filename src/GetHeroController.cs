/*
 * Shows the hero-recruit result for the Hero passed in ParamS: its name, a looping copy of its
 * model under PhotoCenter, and an optional share button with its crystal reward. BeforeHidden
 * destroys the model copy. OK and back both close the panel and then call OnClickYes if one is
 * set.
 */
using System;
using UnityEngine;

public class GetHeroController : GuiController
{
	public Animation AnimationGetHero;

	public UIButton ButtonShare;

	public UIButton ButtonOk;

	public UILabel LabelShareReard;

	public UILocalize LocalizeHeroName;

	public Transform PhotoCenter;

	private GameObject PhotoModel;

	private Hero mHero;

	private void Start()
	{
		this.ButtonShare.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnClickShare)));
		this.ButtonOk.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnClickOk)));
	}

	public override void BeforeShow()
	{
		GameApp.GameGui.OpenedUI(base.gameObject);
		// ParamS must hold a Hero, or the cast throws.
		this.mHero = (Hero)base.ParamS;
		this.AnimationGetHero.gameObject.SetActive(true);
		this.ButtonShare.gameObject.SetActive(CommonSettings.IsOpenShare);
		this.LabelShareReard.text = SocialShareTemplate.GetTemplate(8).Crystal + string.Empty;
		this.LocalizeHeroName.SetKey(this.mHero.mMonsterTemplate.ExtendTemplate.NameKey);
		this.PhotoModel = GameApp.InstantiatePrefab(this.mHero.mMonsterTemplate.Model);
		if (this.PhotoModel != null)
		{
			this.PhotoModel.transform.parent = this.PhotoCenter;
			this.PhotoModel.transform.position = this.PhotoCenter.position;
			this.PhotoModel.transform.localScale = this.PhotoCenter.localScale;
			// Removing AnimationController leaves the Animation component alone to loop the Stand
			// clip on this display copy.
			UnityEngine.Object.Destroy(this.PhotoModel.GetComponent<AnimationController>());
			this.PhotoModel.GetComponent<Animation>().cullingType = AnimationCullingType.BasedOnRenderers;
			this.PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			this.PhotoModel.GetComponent<Animation>().PlayQueued("Stand", QueueMode.PlayNow);
		}
		this.AnimationGetHero.PlayQueued("GetHeroIn", QueueMode.PlayNow);
	}

	public override void BeforeHidden()
	{
		GameApp.GameGui.ClosedUI(base.gameObject);
		if (this.PhotoModel != null)
		{
			UnityEngine.Object.Destroy(this.PhotoModel);
		}
	}

	public override bool ReturnBack()
	{
		this.OnClickOk();
		return true;
	}

	private void OnClickShare()
	{
		// On this channel the button hides as soon as it is pressed; elsewhere it hides only when
		// the share callback reports success.
		bool isKakaoChannel = CommonSettings.IsKakaoChannel;
		if (isKakaoChannel)
		{
			this.ButtonShare.gameObject.SetActive(false);
		}
		// The hero type goes as a string, and the shown name is passed as the message argument.
		GameApp.ActivitiesSystem.Share(EShareType.HeroRecruit, this.mHero.mMonsterTemplate.ExtendTemplate.Type + string.Empty, delegate(bool result)
		{
			if (result)
			{
				this.ButtonShare.gameObject.SetActive(false);
			}
		}, new object[]
		{
			this.LocalizeHeroName.GetComponent<UILabel>().text
		});
	}

	private void OnClickOk()
	{
		GameApp.GameGui.CloseUI(EUiPanel.GetHero);
		if (this.OnClickYes != null)
		{
			this.OnClickYes();
		}
	}
}
