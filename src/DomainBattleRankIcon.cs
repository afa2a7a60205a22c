/*
 * Shows a domain battle rank row. The league-point label is shown only for a positive value. One
 * reward widget is cloned from a hidden model for each LordWarReward, and earlier clones are
 * thrown away on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class DomainBattleRankIcon : MonoBehaviour 
{
	public UILabel LabelLeaguePoint;
	public UILabel LabelBloodPoint;
	public GuildRewardResource RewardResouceModel;
	public UITable TableResource;

	List<GuildRewardResource> RewardResouceModelList = new List<GuildRewardResource>();

	public void InitIcon(int leaguePoint,List<LordWarReward> lwrList)
	{
		//显示荣誉点
		if(leaguePoint>0)
		{
			// The label's parent holds the whole points display, so zero or a negative value hides
			// it entirely.
			LabelLeaguePoint.parent.gameObject.SetActive(true);
			LabelLeaguePoint.text=leaguePoint+string.Empty;
		}
		else
		{
			LabelLeaguePoint.parent.gameObject.SetActive(false);
		}

		for(int i=0;i<RewardResouceModelList.Count;i++)
		{
			// Detached before the deferred Destroy so the table does not lay out the old clones
			// this frame.
			RewardResouceModelList[i].transform.parent=null;
			GameObject.Destroy(RewardResouceModelList[i].gameObject);
		}
		RewardResouceModelList.Clear();
		RewardResouceModel.gameObject.SetActive(false);
		// An empty list leaves no rewards shown, since the model itself stays hidden.
		for(int i=0;i<lwrList.Count;i++)
		{
			GuildRewardResource model=GameObject.Instantiate(RewardResouceModel,RewardResouceModel.transform.position,Quaternion.identity);
			model.transform.parent = RewardResouceModel.transform.parent;
			model.transform.localScale=RewardResouceModel.transform.localScale;
			model.gameObject.SetActive(true);
			// Each clone is initialised with its reward and false as the second argument.
			model.Init(lwrList[i],false);
			RewardResouceModelList.Add(model);
		}
		// Reposition runs once, after all clones exist.
		TableResource.Reposition();
	}

}
