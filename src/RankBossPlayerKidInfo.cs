/*
 * Fills one row of a boss ranking list from a RankBossPlayerKid and lets the user visit that
 * ranked player. InitInfo copies the entry into the labels and keeps the player id and region
 * name, which the visit handler reads at click time, so InitInfo must have run before a click has
 * meaning.
 */
using UnityEngine;

public class RankBossPlayerKidInfo : MonoBehaviour
{
    public UILabel LabelRank;
    public UILabel LabelLevel;
    public UISprite LabelFlag;
    public UILabel LabelName;
    public UILabel LabelDeclareTimes;
    public UILabel LabelScore;
    public UILabel LabelBattleTimes;
    public UILabel LabelGoldNum;
    public UILabel LabelMineNun;
    private RankBossPlayerKid mRankKid;
    public UISprite Rank1_3;
    public UIButton ButtonVisit;
    public int PlayerId;
    public string RegionName = string.Empty;

    private void Start() 
    {
        if (ButtonVisit != null)
        {
            // Registered once in Start; the handler reads PlayerId and RegionName when clicked, so
            // it uses whatever InitInfo stored last.
            ButtonVisit.onClick.Add(new EventDelegate(this.OnclickVisit));
        }
    }

    private void Update() 
    {

    }

    public void InitInfo(RankBossPlayerKid kid)
    {
        mRankKid = kid;
        LabelRank.text = kid.Rank.ToString();
        LabelLevel.text = kid.Level.ToString();
        LabelFlag.spriteName = GameApp.GetCountryName(kid.Flag);
        LabelName.text = kid.PlayerName.ToString();
        // Shown as a fraction: 2 declarations out of a maximum of 5 reads "2/5".
        LabelDeclareTimes.text = kid.DeclareTimes + "/" + kid.MaxDeclareTimes;
        LabelScore.text = kid.Scores.ToString();
        LabelBattleTimes.text = kid.BattleTimes.ToString();
        LabelGoldNum.text = kid.PlunderGoldNum.ToString();
        LabelMineNun.text = kid.PlunderMineNum.ToString();
        PlayerId = kid.PlayerID;
        RegionName = kid.RegionName;
        // Any rank up to 3 shows a sprite named from the rank and hides the number label; rank 2,
        // for example, uses "Rank2". Higher ranks hide the sprite and show the number.
        if (kid.Rank <= 3)
        {
            Rank1_3.gameObject.SetActive(true);
            LabelRank.gameObject.SetActive(false);
            Rank1_3.spriteName = "Rank" + kid.Rank;
        }
        else
        {
            Rank1_3.gameObject.SetActive(false);
            LabelRank.gameObject.SetActive(true);
            LabelRank.text = kid.Rank.ToString();
        }
    }

    private void OnclickVisit()
    {
        XTable data = new XTable();
        // Opens the Curtain panel with a visit request. VisitType 2 is sent together with a region
        // name, while the friend list row sends VisitType 1 without one.
        data["BattleType"] = 11;
        data["PlayerId"] = PlayerId;
        data["RegionName"] = RegionName;
        data["VisitType"] = 2;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, data);
    }
}
