/*
 * Fills one achievement row from an AchievementPoint and the AchievementTemplate table. While
 * fewer than three tiers are claimed, the row shows the next tier's crystal and exp rewards plus
 * either a claim button or a progress bar; otherwise it shows a completed state. The stars follow
 * the claimed-tier count, and a claim click hands this row to the mOnClickAchievementGet delegate
 * set by its owner.
 */
using UnityEngine;

public class AchievementInfo : MonoBehaviour
{
	public UIButton ButtonGet;

	public UILocalize Direction;

	public UILocalize Name;

	public UISlider ProgressSlider;

	public UILabel ProgressValue;

	public GameObject Star1;

	public GameObject Star2;

	public GameObject Star3;

	public GameObject TextComplete;

	public GameObject TextRewards;

	public UILabel Crystal;

	public UILabel Exp;

	public OnClickAchievementGet mOnClickAchievementGet;

	public AchievementPoint mPoint;

	private void Start()
	{
		// The handler is wired once here, while InitInfo may be called again to refill the same
		// row.
		this.ButtonGet.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnclickGet)));
	}

	public void InitInfo(AchievementPoint point)
	{
		this.mPoint = point;
		if (AchievementTemplate.AchievementDic.ContainsKey(point.mType))
		{
			AchievementTemplate achievementTemplate = null;
			// mReceiveLevel counts claimed tiers, and below 3 the next tier is shown; for example,
			// level 1 reads template key 2, and a missing key throws KeyNotFoundException.
			if (this.mPoint.mReceiveLevel < 3)
			{
				this.TextComplete.SetActive(false);
				this.TextRewards.SetActive(true);
				achievementTemplate = AchievementTemplate.AchievementDic[point.mType][point.mReceiveLevel + 1];
				this.Crystal.text = achievementTemplate.Crystals + string.Empty;
				this.Exp.text = achievementTemplate.Exp + string.Empty;
				// Reaching the condition swaps the progress bar for the claim button.
				if (point.mPoint >= achievementTemplate.Condition)
				{
					this.ButtonGet.gameObject.SetActive(true);
					this.ProgressSlider.gameObject.SetActive(false);
				}
				else
				{
					this.ButtonGet.gameObject.SetActive(false);
					this.ProgressSlider.gameObject.SetActive(true);
					// The float cast keeps the fraction: 3 points of a condition of 10 gives 0.3,
					// where integer operands would give 0.
					this.ProgressSlider.value = (float)point.mPoint / achievementTemplate.Condition;
					this.ProgressValue.text = point.mPoint + "/" + achievementTemplate.Condition;
				}
			}
			else
			{
				// At level 3 or more, the claimed tier's own template supplies the name and text.
				achievementTemplate = AchievementTemplate.AchievementDic[point.mType][point.mReceiveLevel];
				this.TextComplete.SetActive(true);
				this.TextRewards.SetActive(false);
				this.ProgressSlider.gameObject.SetActive(false);
				this.ButtonGet.gameObject.SetActive(false);
			}
			// Index 1 of Names and Informations is the localization key, and InfoParam fills
			// Direction's format argument.
			this.Name.SetKey(achievementTemplate.Names[1]);
			this.Direction.SetKey(achievementTemplate.Informations[1], new object[]
			{
				achievementTemplate.InfoParam
			});
			this.InitStar(this.mPoint.mReceiveLevel);
		}
	}

	/// <summary>
	/// A value of 1 to 3 lights that many stars in order; any other value, including 0 or above 3,
	/// hides all three.
	/// </summary>
	private void InitStar(int number)
	{
		if (number == 3)
		{
			this.Star1.SetActive(true);
			this.Star2.SetActive(true);
			this.Star3.SetActive(true);
		}
		else
		{
			if (number == 2)
			{
				this.Star1.SetActive(true);
				this.Star2.SetActive(true);
				this.Star3.SetActive(false);
			}
			else
			{
				if (number == 1)
				{
					this.Star1.SetActive(true);
					this.Star2.SetActive(false);
					this.Star3.SetActive(false);
				}
				else
				{
					this.Star1.SetActive(false);
					this.Star2.SetActive(false);
					this.Star3.SetActive(false);
				}
			}
		}
	}

	private void OnclickGet()
	{
		this.mOnClickAchievementGet(this);
	}
}
