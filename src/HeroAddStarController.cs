/*
 * Shows the result of a hero star upgrade: plays the panel animation, spawns the hero's model
 * under PhotoCenter, lights one star object per star and shows health and damage or healing as the
 * earlier value plus the gain. BeforeShow builds everything from the Hero in ParamS and
 * BeforeHidden destroys the spawned model. OK and back both close the panel and then run
 * OnClickYes. The share button is shown only when sharing is enabled and offers the crystal reward
 * of share template 8.
 */
using UnityEngine;
using System;

public class HeroAddStarController : GuiController
{
    public Animation AnimationGetHero;      // 英雄升星动画
    public GameObject ObjStar1;
    public GameObject ObjStar2;
    public GameObject ObjStar3;
    public GameObject ObjStar4;
    public GameObject ObjStar5;
    public UIButton ButtonShare;            // 分享按钮
    public UIButton ButtonOk;               // OK按钮
    public UILabel LabelShareReard;         // 分享奖励
    public UILocalize LocalizeHeroName;     // 英雄名字
    public UILabel LabelHealth;
    public UILabel LabelDamage;
    public UITable TableProperty;
    public Transform PhotoCenter;       // 英雄模型中心点
    /// <summary>
    /// Spawned in BeforeShow and destroyed in BeforeHidden; null when the prefab could not be made.
    /// </summary>
    private GameObject PhotoModel;      // 模型

    private Hero mHero;


	void Start () 
    {
        ButtonOk.onClick.Add(new EventDelegate(OnClickOk));
        ButtonShare.onClick.Add(new EventDelegate(OnClickShare));
	}

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        mHero = (Hero)ParamS;
        // 播放动画
        AnimationGetHero.gameObject.SetActive(true);
        // 是否开启分享
        ButtonShare.gameObject.SetActive(CommonSettings.IsOpenShare);
        // 初始化奖励
        LabelShareReard.text = SocialShareTemplate.GetTemplate(8).Crystal + string.Empty;
        LocalizeHeroName.SetKey(mHero.mMonsterTemplate.ExtendTemplate.NameKey);

        // 实例化模型
        PhotoModel = GameApp.InstantiatePrefab(mHero.mMonsterTemplate.Model);
        if (PhotoModel != null)
        {
            PhotoModel.transform.parent = PhotoCenter;
            PhotoModel.transform.position = PhotoCenter.position;
            PhotoModel.transform.localScale = PhotoCenter.localScale;
            DestroyObject(PhotoModel.GetComponent<AnimationController>());
            // 播放待机动画
            PhotoModel.GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
            PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Once;
            PhotoModel.GetComponent<Animation>().PlayQueued("Stand", QueueMode.CompleteOthers);
            Transform transCharacter = PhotoModel.transform.FindChild("Character");
            if (transCharacter != null)
            {
                transCharacter.gameObject.SetActive(false);
            }
        }

        // Stars light by count, so mStar 3 shows the first three and hides the last two.
        ObjStar1.SetActive(mHero.mStar >= 1 ? true : false);
        ObjStar2.SetActive(mHero.mStar >= 2 ? true : false);
        ObjStar3.SetActive(mHero.mStar >= 3 ? true : false);
        ObjStar4.SetActive(mHero.mStar >= 4 ? true : false);
        ObjStar5.SetActive(mHero.mStar >= 5 ? true : false);
        // 初始化属性
        int healthAdd = (int)(mHero.mMonsterTemplate.Health * CommonSettings.HeroStarConfig.AddFactor_f);
        int damageAdd = (int)(mHero.mMonsterTemplate.Damage * CommonSettings.HeroStarConfig.AddFactor_f);
        LabelHealth.text = (mHero.HealthValue - healthAdd) + string.Empty;
        LabelHealth.transform.parent.FindChild("AddValue").GetComponent<UILabel>().text = "(+" + healthAdd + ")";
        // For JungleDrummer the damage row shows healing instead, with the "Heal" icon and a gain
        // recomputed from Healing.
        if (mHero.mMonsterTemplate.HeroType == EHeroType.JungleDrummer)
        {
            LabelDamage.parent.GetComponent<UISprite>().spriteName = "Heal";
            damageAdd = (int)(mHero.mMonsterTemplate.Healing * CommonSettings.HeroStarConfig.AddFactor_f);
            LabelDamage.text = (mHero.HealingValue - damageAdd) + string.Empty;
            LabelDamage.transform.parent.FindChild("AddValue").GetComponent<UILabel>().text = "(+" + damageAdd + ")";
        }
        else
        {
            LabelDamage.parent.GetComponent<UISprite>().spriteName = "PhysicalAttacks";
            LabelDamage.text = (mHero.DamageValue - damageAdd) + string.Empty;
            LabelDamage.transform.parent.FindChild("AddValue").GetComponent<UILabel>().text = "(+" + damageAdd + ")";
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        if (PhotoModel != null)
        {
            DestroyObject(PhotoModel);
        }
    }

    public override bool ReturnBack()
    {
        OnClickOk();
        return true;
    }

    /// <summary>
    /// Wired to ButtonShare in Start. The button hides itself after a successful share.
    /// </summary>
    private void OnClickShare()
    {
        // On the channel flagged in CommonSettings the button hides as soon as sharing starts,
        // without waiting for the result.
        if (CommonSettings.IsKakaoChannel)
        {
            ButtonShare.gameObject.SetActive(false);
        }
        // The hero's extend type as text and the displayed localized name go with the share
        // request.
        GameApp.ActivitiesSystem.Share(EShareType.HeroRecruit, mHero.mMonsterTemplate.ExtendTemplate.Type + string.Empty,
        (result) =>
        {
            if (result)
            {
                ButtonShare.gameObject.SetActive(false);
            }
        }, LocalizeHeroName.GetComponent<UILabel>().text);
    }

    private void OnClickOk()
    {
        GameApp.GameGui.CloseUI(EUiPanel.HeroAddStar);
        // OnClickYes runs after the close call, so callers act once the panel is closing.
        if (OnClickYes != null)
        {
            OnClickYes();
        }
    }
}
