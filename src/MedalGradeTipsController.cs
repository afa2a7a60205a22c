/*
 * Shows a compact card for the player's current medal tier, with its range, name, icon, loot rows
 * and daily-bonus rows. BeforeShow turns the player's medal count into a tier level, fetches its
 * template, and passes it to InitResource and InitDailyResource. Each of those destroys the rows
 * from the previous show, then clones a hidden model row for every "itemId,amount" pair with a
 * nonzero amount. The two dictionaries keep those clones between shows so the next rebuild can
 * remove them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MedalGradeTipsController : GuiController
{
    public UILabel     MedalRange;
    public UITable     ResourceTable;
    public MedalRewardInfo ResourceModel;
    public MedalRewardInfo DailyResourceModel;
    /// <summary>
    /// Daily rows are laid out by a grid here, while loot rows use a table; each is repositioned
    /// after its rebuild.
    /// </summary>
    public UIGrid      DailyResourceTable;
    public UISprite    DanIcon;
    public UILocalize  DanName;
    public GameObject  FirstLevelToHide;

    public Dictionary<int, MedalRewardInfo> MedalRewardDic = new Dictionary<int, MedalRewardInfo>();
    public Dictionary<int, MedalRewardInfo> DailyMedalRewardDic = new Dictionary<int, MedalRewardInfo>();

    void Start()
    {

    }

    void Update()
    {

    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        int medalLevel = GameApp.MedalDanSystem.GetMedalDanInfo(GameApp.GameWorld.PlayerTown.Medal);
        MedalDanTemplate mdt = MedalDanTemplate.GetTemplate(medalLevel);

        // The range is always shown as "min-max" with no open-ended form, so a tier from 800 to
        // 1299 shows "800-1299".
        MedalRange.text = mdt.MedalMin.ToString() + "-" + mdt.MedalMax.ToString();
        InitResource(mdt);
        InitDailyResource(mdt);
        DanName.SetKey(mdt.Name);
        // The sprite name joins "medal" with the level, so level 4 uses "medal4".
        DanIcon.spriteName = "medal" + medalLevel;
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        GameApp.GameGui.CloseUI(EUiPanel.MedalGradeTips);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.MedalGradeTips);
        return true;
    }

    public void InitResource(MedalDanTemplate mdt)
    {
        ResourceModel.gameObject.SetActive(false);
        string[] allResourcesInfo = mdt.Loot.Split(',');
        foreach (MedalRewardInfo resource in MedalRewardDic.Values)
        {
            Destroy(resource.gameObject);
        }
        MedalRewardDic.Clear();

        if (MedalRewardDic.Count == 0)
        {
            // For "101,5,102,0" two pairs are read, and only item 101 gets a row, showing 5. A
            // trailing odd entry is ignored, and a non-numeric entry makes int.Parse throw.
            for (int i = 0; i < allResourcesInfo.Length / 2; i++)
            {
                if (int.Parse(allResourcesInfo[i * 2 + 1]) != 0)
                {
                    // The clone takes the model's parent and scale, so it lands in the same table
                    // at the model's size while the model stays hidden.
                    MedalRewardInfo info = Instantiate(ResourceModel, ResourceModel.transform.position, Quaternion.identity);
                    info.transform.parent = ResourceModel.transform.parent;
                    info.transform.localScale = ResourceModel.transform.localScale;
                    info.gameObject.SetActive(true);
                    info.ResourceNumber.text = int.Parse(allResourcesInfo[i * 2 + 1]).ToString();
                    info.ResourceType.atlas = GameGui.GetAtlas(ClientItemTemplate.GetTemplate(int.Parse(allResourcesInfo[i * 2])).AtlasName);
                    info.ResourceType.spriteName = ClientItemTemplate.GetTemplate(int.Parse(allResourcesInfo[i * 2])).SmallIcon;
                    MedalRewardDic.Add(i, info);
                }
            }
            // Hides the loot section when every amount is zero; it is reactivated on a later
            // show that has loot.
            if (MedalRewardDic.Count == 0)
            {
                FirstLevelToHide.SetActive(false);
            }
            else
            {
                FirstLevelToHide.SetActive(true);
            }
        }
        ResourceTable.Reposition();
    }

    public void InitDailyResource(MedalDanTemplate mdt)
    {
        // Same flow as InitResource, but from DailyBonus into the grid, and with no section to
        // hide when every amount is zero.
        DailyResourceModel.gameObject.SetActive(false);
        string[] allResourcesInfo = mdt.DailyBonus.Split(',');
        foreach (MedalRewardInfo resource in DailyMedalRewardDic.Values)
        {
            Destroy(resource.gameObject);
        }
        DailyMedalRewardDic.Clear();

        if (DailyMedalRewardDic.Count == 0)
        {
            for (int i = 0; i < allResourcesInfo.Length / 2; i++)
            {
                if (int.Parse(allResourcesInfo[i * 2 + 1]) != 0)
                {
                    MedalRewardInfo info = Instantiate(DailyResourceModel, DailyResourceModel.transform.position, Quaternion.identity);
                    info.transform.parent = DailyResourceModel.transform.parent;
                    info.transform.localScale = DailyResourceModel.transform.localScale;
                    info.gameObject.SetActive(true);
                    info.ResourceNumber.text = int.Parse(allResourcesInfo[i * 2 + 1]).ToString();
                    info.ResourceType.atlas = GameGui.GetAtlas(ClientItemTemplate.GetTemplate(int.Parse(allResourcesInfo[i * 2])).AtlasName);
                    info.ResourceType.spriteName = ClientItemTemplate.GetTemplate(int.Parse(allResourcesInfo[i * 2])).SmallIcon;
                    DailyMedalRewardDic.Add(i, info);
                }
            }
        }
        DailyResourceTable.Reposition();
    }

}
