/*
 * Shows the guild tech contribution ranking by cloning a hidden template row for each entry in
 * GuildSystem.Ranks. InitInfo destroys the previous rows, rebuilds them and repositions the table,
 * and OnDisable destroys them again so each opening starts empty. NoRankIcon shows while there are
 * no rows and is set back to visible whenever the panel closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildTechnologyStatistics : MonoBehaviour 
{
    public UIButton                 ButtonBack;
    public UITable                  TableIcon;
    public GuildTechStatisticsIcon  GuildTechStatisticsIconModel;
    public GameObject               NoRankIcon;

	private List<GuildTechStatisticsIcon>				mIcons = new List<GuildTechStatisticsIcon>();

    void Start()
    {
        ButtonBack.onClick.Add(new EventDelegate(OnclickBack));
        // The template row stays hidden; only its clones are shown.
        GuildTechStatisticsIconModel.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        foreach (GuildTechStatisticsIcon icon in mIcons)
        {
            // Unparenting before Destroy takes the row out of the table at once, since Unity
            // destroys objects only at the end of the frame.
            icon.transform.parent = null;
            Destroy(icon.gameObject);
        }
        mIcons.Clear();
        if (!NoRankIcon.activeSelf)
        {
            NoRankIcon.SetActive(true);
        }
    }

    public void InitInfo()
    {
        foreach (GuildTechStatisticsIcon icon in mIcons)
        {
            icon.transform.parent = null;
            Destroy(icon.gameObject);
        }
        mIcons.Clear();

        foreach (GuildTechRank rank in GameApp.GuildSystem.Ranks.Values)
        {
            // Each clone sits under the template's parent with the template's scale, so it lands
            // inside the same table.
            GuildTechStatisticsIcon icon = Instantiate(GuildTechStatisticsIconModel, GuildTechStatisticsIconModel.transform.position, Quaternion.identity);
            icon.transform.parent = GuildTechStatisticsIconModel.transform.parent;
            icon.transform.localScale = GuildTechStatisticsIconModel.transform.localScale;
            icon.gameObject.SetActive(true);
            icon.gameObject.name += rank.Rank;

            icon.CountryFlag.spriteName = GameApp.GetCountryName(rank.CountryFlag); //国家旗帜
            icon.InitInfo(rank);

            mIcons.Add(icon);
        }
        // Shows the empty-ranking marker only when Ranks has no entries.
        if (GameApp.GuildSystem.Ranks.Count <= 0)
        {
            NoRankIcon.SetActive(true);
        }
        else
        {
            NoRankIcon.SetActive(false);
        }

        TableIcon.Reposition();
    }

    private void OnclickBack()
    {
        NoRankIcon.SetActive(true);
        gameObject.SetActive(false);
    }
}
