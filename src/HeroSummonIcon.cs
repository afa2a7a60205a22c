/*
 * Shows one summon option and its free-summon timer. InitInfo reads the type's cooldown; when it
 * is nonzero, Update polls the matching time left from HeroSystem each frame. The countdown shows
 * while the time is positive, and the free marker shows once it reaches zero. Clicks go to
 * ActionOnclickIcon with this icon.
 */
using UnityEngine;
using System;

public class HeroSummonIcon : MonoBehaviour
{
	public UIButton ButtonIcon;
	public GameObject ObjFree;
	public UILabel LabelFreeTimeLeft;

	public ESummonType SummonType;

	public Action<HeroSummonIcon> ActionOnclickIcon;

	private bool mIsUpdateFreeTime = false;

	void Start ()
	{
		ButtonIcon.onClick.Add (new EventDelegate (OnclickIcon));
	}

	void Update ()
	{
		if (mIsUpdateFreeTime) {
			// A summon type other than Normal, Higher or Master keeps value 0, so it shows as
			// free.
			int value = 0;
			if (SummonType == ESummonType.Normal) {
				value = GameApp.HeroSystem.mFreeNomalTimeLeft;
			} else if (SummonType == ESummonType.Higher) {
				value = GameApp.HeroSystem.mFreeHigherTimeLeft;
			} else if (SummonType == ESummonType.Master) {
				value = GameApp.HeroSystem.mFreeMaterTimeLeft;
			}

			if (value > 0) {
				// The activeInHierarchy checks call SetActive only when the visible state actually
				// has to change.
				if (!LabelFreeTimeLeft.gameObject.activeInHierarchy) {
					LabelFreeTimeLeft.gameObject.SetActive (true);
				}

				LabelFreeTimeLeft.text = GameWorld.GetTimeString (value, false);
				if (ObjFree.activeInHierarchy) {
					ObjFree.SetActive (false);
				}
			} else {
				if (LabelFreeTimeLeft.gameObject.activeInHierarchy) {
					LabelFreeTimeLeft.gameObject.SetActive (false);
				}
				if (!ObjFree.activeInHierarchy) {
					ObjFree.SetActive (true);
				}
			}
		}
	}

	public void InitInfo ()
	{
		int cdTime = CommonSettings.HeroSummons [SummonType].CoolDownTime;
		if (cdTime == 0) {
			LabelFreeTimeLeft.gameObject.SetActive (false);
			mIsUpdateFreeTime = false;
			ObjFree.SetActive (false);
		} else {
			mIsUpdateFreeTime = true;
		}
	}

	private void OnclickIcon ()
	{
		if (ActionOnclickIcon != null) {
			ActionOnclickIcon (this);
		}
	}
}
