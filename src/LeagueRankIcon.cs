/*
 * Fills a league rank reward strip. Both init methods fetch a reward string for a level through
 * GameApp.InvokeFunction and split it on ';' into "type,count" entries. They clone the hidden
 * Resource template once per entry, hand each clone a LordWarReward, and then reposition whichever
 * layout, UIGrid or UITable, is assigned. The accumulated variant uses its first entry as the
 * argument for its label text instead of as a reward.
 */
using UnityEngine;

public class LeagueRankIcon : MonoBehaviour {

    public int RankLevel;
    public UIGrid RankTable;
    public UITable RankTable1;
    public GuildRewardResource Resource;
    public GameObject IsReveiveRewardObj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void InitRankRewardInfo(int level)
    {
        // The result is cast to string, so the configured function must return one; for example,
        // "3,100;5,2;" yields two icons.
        string mString = (string)GameApp.InvokeFunction(EClientConfig_FuncName.get_league_reward.ToString(), level);
        string[] mStringArray = mString.Split(';');
        Resource.gameObject.SetActive(false);
        for (int i = 0; i < mStringArray.Length; i++)
        {
            // Empty pieces, such as the one after a trailing ';', are skipped.
            if (mStringArray[i] != string.Empty)
            {
                var icon = Instantiate(Resource, Resource.transform.position, Quaternion.identity);
                icon.transform.parent = Resource.transform.parent;
                icon.transform.localScale = Resource.transform.localScale;
                // Each clone is named by its type id.
                icon.name = (mStringArray[i].Split(','))[0];
                icon.gameObject.SetActive(true);
                LordWarReward no = new LordWarReward();
                // int.Parse throws on a non-numeric type or count, and an entry without a comma
                // fails when reading index 1.
                no.Type = int.Parse((mStringArray[i].Split(','))[0]);
                no.Num = int.Parse((mStringArray[i].Split(','))[1]);
                icon.Init(no);
            }
        }


        // Either layout may be assigned; each one present is repositioned.
        if (RankTable != null)
        {
            RankTable.Reposition();
        }
        if (RankTable1 != null)
        {
            RankTable1.Reposition();
        }
       
    }

    public void InitRankLowRewardInfo(int level, UILocalize words)
    {
        string mString = (string)GameApp.InvokeFunction(EClientConfig_FuncName.get_league_acc_reward.ToString(), level);
        string[] mStringArray = mString.Split(';');
        Resource.gameObject.SetActive(false);
        // Element 0 is the argument for the localized text, so rewards start at index 1:
        // "10;3,100" shows the text with 10 and one icon of type 3 with count 100.
        words.SetKey("RankUI_LeagueAccumulatedRewardInfo", mStringArray[0]);
        for (int i = 1; i < mStringArray.Length; i++)
        {
            if (mStringArray[i] != string.Empty)
            {
                var icon = Instantiate(Resource, Resource.transform.position, Quaternion.identity);
                icon.transform.parent = Resource.transform.parent;
                icon.transform.localScale = Resource.transform.localScale;
                icon.name = (mStringArray[i].Split(','))[0];
                icon.gameObject.SetActive(true);
                LordWarReward no = new LordWarReward();
                no.Type = int.Parse((mStringArray[i].Split(','))[0]);
                no.Num = int.Parse((mStringArray[i].Split(','))[1]);
                icon.Init(no);
            }
        }
        if (RankTable != null)
        {
            RankTable.Reposition();
        }
        if (RankTable1 != null)
        {
            RankTable1.Reposition();
        }
    }
}
