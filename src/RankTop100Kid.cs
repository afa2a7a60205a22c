/*
 * Fills one row of a ranking list from a RankKid. Ranks above 100 are turned into bucket labels,
 * and the row shows a top-three icon, a medal grade sprite, the level and the country flag. When
 * the row's name equals the local player's nickname the visit button is hidden; otherwise it is
 * wired to visit the stored player. InitKid stores the kid that the click handler reads later.
 */
using UnityEngine;

public class RankTop100Kid : MonoBehaviour
{
    public UILabel Rank;
    public UISprite SpriteHonerIcon;
    public UILabel Name;
    public UILabel Medal;
    public UILabel GrowNum;
    public UILabel Level;
    public UIButton ButtonVisit;
    public UISprite CountryFlag;
    private RankKid mKid;
    public UISprite MedalDan;

    public void InitKid(RankKid kid, bool spriteShow = true)
    {
        mKid = kid;
        string rank = string.Empty;
        // Ranks above 100 show the lower bound of their bucket: 150 shows "100+", 300 shows
        // "200+", 800 shows "500+", 3000 shows "1000+", and anything above 5000 shows "5000+".
        // Ranks of 100 or less show the number itself.
        if (mKid.mRank <= 100)
        {
            rank = mKid.mRank.ToString();
        }
        else if (mKid.mRank > 100 && mKid.mRank <= 200)
        {
            rank = "100+";
        }
        else if (mKid.mRank > 200 && mKid.mRank <= 500)
        {
            rank = "200+";
        }
        else if (mKid.mRank > 500 && mKid.mRank <= 1000)
        {
            rank = "500+";
        }
        else if (mKid.mRank > 1000 && mKid.mRank <= 5000)
        {
            rank = "1000+";
        }
        else
        {
            rank = "5000+";
        }

        // When spriteShow is false the honor icon is left as it was. Otherwise ranks 1 to 3 get
        // sprites such as "Rank1", and every other rank hides the icon.
        if (SpriteHonerIcon != null && spriteShow)
        {
            if (mKid.mRank >= 1 && mKid.mRank <= 3)
            {
                SpriteHonerIcon.gameObject.SetActive(true);
                SpriteHonerIcon.spriteName = "Rank" + mKid.mRank;
            }
            else
            {
                SpriteHonerIcon.gameObject.SetActive(false);
            }
        }
        Rank.text = rank;
        Name.text = mKid.mName;
        Medal.text = mKid.mMedal + string.Empty;
        if (GrowNum != null)
        {
            GrowNum.text = mKid.mGrowNum + string.Empty;
        }

        MedalDan.atlas = GameGui.NGUIBig2;
        MedalDan.spriteName = "medal" + GameApp.MedalDanSystem.GetMedalDanInfo(mKid.mMedal);
        Level.text = mKid.mLevel + string.Empty;
        CountryFlag.spriteName = GameApp.GetCountryName(mKid.mCountryFlag);
        // The local player is recognised by nickname, not by player id.
        if (mKid.mName.Equals(GameApp.GameWorld.PlayerTown.NickName))
        {
            if (ButtonVisit != null)
            {
                ButtonVisit.gameObject.SetActive(false);
            }
        }
        else
        {
            if (ButtonVisit != null)
            {
                ButtonVisit.gameObject.SetActive(true);
                // The click handler is added only once, even when InitKid runs again on a reused row.
                EventDelegate.Add(ButtonVisit.onClick, this.OnclickVisit);
            }
        }
    }

    private void OnclickVisit()
    {
        XTable data = new XTable();
        data["BattleType"] = 11;
        data["PlayerId"] = mKid.mPlayerId;
        data["RegionName"] = mKid.mRegionName;
        data["VisitType"] = 2;
        GameApp.GameGui.OpenUI(EUiPanel.Curtain, data);
    }
}
