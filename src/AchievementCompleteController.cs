/*
 * Shows queued achievement-level notices one at a time from AchievementSystem.mTipsList. Each
 * frame, PresentData waits until the panel's Animation is idle. It then shows the next queued
 * point's upcoming level as a name and a star count, replays the animation and removes that entry.
 * Once the queue is empty the panel closes itself. Start must find an Animation component, or
 * nothing is ever shown or closed.
 */
using UnityEngine;

public class AchievementCompleteController : GuiController 
{
	public UILocalize Name;
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;
	private Animation mAnimation;
	
	void Start () 
	{
		mAnimation = gameObject.GetComponent<Animation>();
	}
	
	public override void PresentData(float elapsed)
	{
		if (mAnimation != null && !mAnimation.isPlaying)
		{
			if (GameApp.AchievementSystem.mTipsList.Count > 0)
			{
				AchievementPoint point = GameApp.AchievementSystem.mTipsList[0];
				// Only levels up to 3 exist; a queued point beyond that, or a null entry, is
				// dropped from the queue without being shown.
				if (point != null && point.mReceiveLevel + 1 <= 3)
				{
					// The template shown is the next level, mReceiveLevel + 1; for example, a
					// point at received level 1 displays its level-2 name and stars.
					AchievementTemplate template = AchievementTemplate.AchievementDic[point.mType][point.mReceiveLevel + 1];
					Name.SetKey(template.Names[1]);
					InitStar(template.Level);
					mAnimation.Play();
					GameApp.AchievementSystem.mTipsList.Remove(point);
				}
				else
				{
					GameApp.AchievementSystem.mTipsList.RemoveAt(0);
				}
			}
			else
			{
				GameApp.GameGui.CloseUI(EUiPanel.AchievementComplete);
			}
		}
	}
	
	public override bool ReturnBack()
	{
		GameApp.GameGui.CloseUI(EUiPanel.AchievementComplete);
		return true;
	}
	
	/// <summary>
	/// Lights the first N stars for N from 1 to 3; any other value, including 0, hides all three.
	/// </summary>
	private void InitStar(int number)
	{
		if (number == 3)
		{
			Star1.SetActive(true);
			Star2.SetActive(true);
			Star3.SetActive(true);
		}
		else if (number == 2)
		{
			Star1.SetActive(true);
			Star2.SetActive(true);
			Star3.SetActive(false);
		}
		else if (number == 1)
		{
			Star1.SetActive(true);
			Star2.SetActive(false);
			Star3.SetActive(false);
		}
		else
		{
			Star1.SetActive(false);
			Star2.SetActive(false);
			Star3.SetActive(false);
		}
	}
}
