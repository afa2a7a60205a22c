/*
 * Shows the player's current medal tier alongside a reference list of rewards for every tier.
 * BeforeShow turns the player's medal count into a tier level and fetches that tier's template. It
 * then fills the threshold labels, range text, name and icon, and rebuilds the current tier's loot
 * and daily-bonus rows by cloning hidden model rows into their tables. The current-tier rows are
 * destroyed and rebuilt on every show through the two reward dictionaries, while the six per-tier
 * reference blocks are built only on the first show, guarded by DoOnceSymbol. Reward strings are
 * comma-separated pairs of item id and amount, and each pair with a nonzero amount becomes one
 * cloned row.
 */
using System.Collections.Generic;
using UnityEngine;

public class MedalGradeController : GuiController
{
    public UILabel     Number0;
    public UILabel     Number1;
    public UILabel     Number2;
    public UILabel     Number3;
    public UILabel     Number4;
    public UILabel     Number5;
    /// <summary>
    /// One object per tier level, in level order; BeforeShow activates only the entry at index
    /// level minus one.
    /// </summary>
    public List<GameObject> AllMedalDan;
    public UILabel     MedalRange;
    public UITable     ResourceTable;
    public MedalRewardInfo ResourceModel;
    public UITable     DailyResourceTable;
    public MedalRewardInfo DailyResourceModel;
    public UISprite    DanIcon;
    public UILocalize  DanName;
    public GameObject  FirstLevelToHide;
    

    //Medal info
    public GameObject   DailyWorld1;
    public GameObject   BonusWorld1;
    public MedalRewardInfo Grade1DailyModel;
    public MedalRewardInfo Grade1BonusModel;
    public UITable      Grade1Table;

    public GameObject   DailyWorld2;
    public GameObject   BonusWorld2;
    public MedalRewardInfo Grade2DailyModel;
    public MedalRewardInfo Grade2BonusModel;
    public UITable      Grade2Table;

    public GameObject   DailyWorld3;
    public GameObject   BonusWorld3;
    public MedalRewardInfo Grade3DailyModel;
    public MedalRewardInfo Grade3BonusModel;
    public UITable      Grade3Table;

    public GameObject   DailyWorld4;
    public GameObject   BonusWorld4;
    public MedalRewardInfo Grade4DailyModel;
    public MedalRewardInfo Grade4BonusModel;
    public UITable      Grade4Table;

    public GameObject   DailyWorld5;
    public GameObject   BonusWorld5;
    public MedalRewardInfo Grade5DailyModel;
    public MedalRewardInfo Grade5BonusModel;
    public UITable      Grade5Table;

    public GameObject   DailyWorld6;
    public GameObject   BonusWorld6;
    public MedalRewardInfo Grade6DailyModel;
    public MedalRewardInfo Grade6BonusModel;
    public UITable      Grade6Table;

    /// <summary>
    /// Clones for the current tier's loot rows, keyed by pair index. InitResource destroys and
    /// clears them before each rebuild so repeated shows don't stack rows.
    /// </summary>
    public Dictionary<int, MedalRewardInfo> MedalRewardDic = new Dictionary<int, MedalRewardInfo>();
    public Dictionary<int, MedalRewardInfo> DailyMedalRewardDic = new Dictionary<int, MedalRewardInfo>();
    
    /// <summary>
    /// Set once the six reference blocks are built, so later shows don't clone them again; those
    /// clones are not kept in any dictionary.
    /// </summary>
    public bool DoOnceSymbol = false;

    void Start()
    {

    }

    void Update()
    {

    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        // The tier level serves as the template id and, minus one, as the index into AllMedalDan.
        int medalLevel = GameApp.MedalDanSystem.GetMedalDanInfo(GameApp.GameWorld.PlayerTown.Medal);
        MedalDanTemplate mdt = MedalDanTemplate.GetTemplate(medalLevel);

        // Each threshold label shows the minimum medal count of a fixed template id, independent
        // of the player's own tier.
        Number0.text = MedalDanTemplate.GetTemplate(1).MedalMin.ToString();
        Number1.text = MedalDanTemplate.GetTemplate(2).MedalMin.ToString();
        Number2.text = MedalDanTemplate.GetTemplate(5).MedalMin.ToString();
        Number3.text = MedalDanTemplate.GetTemplate(8).MedalMin.ToString();
        Number4.text = MedalDanTemplate.GetTemplate(11).MedalMin.ToString();
        Number5.text = MedalDanTemplate.GetTemplate(14).MedalMin.ToString();

        // At 2600 or more the range is open-ended, so a tier with MedalMin 2600 shows "2600+".
        // Below that both bounds show: a tier from 800 to 1299 gives "800-1299".
        if (mdt.MedalMin >= 2600)
        {
            MedalRange.text = mdt.MedalMin.ToString() + "+";
        }
        else
        {
            MedalRange.text = mdt.MedalMin.ToString() + "-" + mdt.MedalMax.ToString();
        }
        InitResource(mdt);
        InitDailyResource(mdt);
        DanName.SetKey(mdt.Name);
        // The sprite name is built from the level, so level 3 uses "medal3".
        DanIcon.spriteName = "medal" + medalLevel;
        
        for (int i = 0; i < AllMedalDan.Count; i++)
        {
            // For level 3 only index 2 is activated; a level above the list's count leaves every
            // entry inactive.
            if (i == medalLevel - 1)
            {
                AllMedalDan[i].SetActive(true);
            }
            else
            {
                AllMedalDan[i].SetActive(false);
            }
        }
        if (DoOnceSymbol == false)
        {
            // Each medal count is resolved to a tier the same way the player's count is; the last
            // uses 2600, the same value at which the range text turns open-ended.
            InitAllMedalInfo(Grade1DailyModel, Grade1BonusModel, 0, Grade1Table, DailyWorld1, BonusWorld1);
            InitAllMedalInfo(Grade2DailyModel, Grade2BonusModel, 200, Grade2Table, DailyWorld2, BonusWorld2);
            InitAllMedalInfo(Grade3DailyModel, Grade3BonusModel, 800, Grade3Table, DailyWorld3, BonusWorld3);
            InitAllMedalInfo(Grade4DailyModel, Grade4BonusModel, 1300, Grade4Table, DailyWorld4, BonusWorld4);
            InitAllMedalInfo(Grade5DailyModel, Grade5BonusModel, 1900, Grade5Table, DailyWorld5, BonusWorld5);
            InitAllMedalInfo(Grade6DailyModel, Grade6BonusModel, 2600, Grade6Table, DailyWorld6, BonusWorld6);
            DoOnceSymbol = true;
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        GameApp.GameGui.CloseUI(EUiPanel.MedalGrade);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.MedalGrade);
        return true;
    }

    public void InitResource(MedalDanTemplate mdt)
    {
        // The model row is hidden so it acts only as a template and never shows as an empty row.
        ResourceModel.gameObject.SetActive(false);
        string[] allResourcesInfo = mdt.Loot.Split(',');
        foreach (MedalRewardInfo resource in MedalRewardDic.Values)
        {
            Destroy(resource.gameObject);
        }
        MedalRewardDic.Clear();

        if (MedalRewardDic.Count == 0)
        {
            // Pairs are read as "itemId,amount". For "101,5,102,0" the length 4 gives two pairs:
            // the first becomes a row showing 5 with item 101's icon, and the second is skipped. A
            // trailing unpaired entry is dropped by the integer division, and a non-numeric entry
            // makes int.Parse throw.
            for (int i = 0; i < allResourcesInfo.Length / 2; i++)
            {
                if (int.Parse(allResourcesInfo[i * 2 + 1]) != 0)
                {
                    // The clone is moved under the model's parent with the model's scale, so it
                    // joins the same table at the same size.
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
            // When no loot entry is non-zero the section is hidden; it is shown again for a later
            // tier that has loot.
            if (MedalRewardDic.Count == 0)
            {
                FirstLevelToHide.SetActive(false);
            }
            else
            {
                FirstLevelToHide.SetActive(true);
            }
        }
        // Lays the table out again after rows were destroyed and added.
        ResourceTable.Reposition();
    }

    public void InitDailyResource(MedalDanTemplate mdt)
    {
        // Same rebuild as InitResource, but from DailyBonus into the daily table, and with no
        // section to hide when every amount is zero.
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

    /// <summary>
    /// Builds one tier's reference block from a medal count by cloning daily-bonus rows and loot
    /// rows from their two models into one table. The clones are not tracked, so calling it twice
    /// for a block would add a second set of rows; BeforeShow prevents that with DoOnceSymbol.
    /// </summary>
    public void InitAllMedalInfo(MedalRewardInfo dailyModel, MedalRewardInfo bonusModel, int medal, UITable table, GameObject dailyWord, GameObject bonusWord)
    {
        dailyModel.gameObject.SetActive(false);
        bonusModel.gameObject.SetActive(false);
        int medalLevel = GameApp.MedalDanSystem.GetMedalDanInfo(medal);
        MedalDanTemplate mdt = MedalDanTemplate.GetTemplate(medalLevel);

        string[] dailyPromote = mdt.DailyBonus.Split(',');
        for (int i = 0; i < dailyPromote.Length / 2; i++)
        {
            
            if (int.Parse(dailyPromote[i * 2 + 1]) != 0)
            {
                MedalRewardInfo info = Instantiate(dailyModel, dailyModel.transform.position, Quaternion.identity);
                info.transform.parent = dailyModel.transform.parent;
                info.transform.localScale = dailyModel.transform.localScale;
                info.gameObject.SetActive(true);
                info.ResourceNumber.text = int.Parse(dailyPromote[i * 2 + 1]).ToString();
                info.ResourceType.atlas = GameGui.GetAtlas(ClientItemTemplate.GetTemplate(int.Parse(dailyPromote[i * 2])).AtlasName);
                info.ResourceType.spriteName = ClientItemTemplate.GetTemplate(int.Parse(dailyPromote[i * 2])).SmallIcon;
            }
            
        }
        // Only the first pair's amount decides whether the daily label hides, so a zero there
        // hides it even if a later pair is nonzero. The string needs at least two entries or the
        // index throws.
        if(int.Parse(dailyPromote[1]) == 0)
        {
            dailyWord.SetActive(false);
        }
        string[] allResourcesInfo = mdt.Loot.Split(',');
        for (int i = 0; i < allResourcesInfo.Length / 2; i++)
        {
            if (int.Parse(allResourcesInfo[i * 2 + 1]) != 0)
            {
                MedalRewardInfo info = Instantiate(bonusModel, bonusModel.transform.position, Quaternion.identity);
                info.transform.parent = bonusModel.transform.parent;
                info.transform.localScale = bonusModel.transform.localScale;
                info.gameObject.SetActive(true);
                info.ResourceNumber.text = int.Parse(allResourcesInfo[i * 2 + 1]).ToString();
                info.ResourceType.atlas = GameGui.GetAtlas(ClientItemTemplate.GetTemplate(int.Parse(allResourcesInfo[i * 2])).AtlasName);
                info.ResourceType.spriteName = ClientItemTemplate.GetTemplate(int.Parse(allResourcesInfo[i * 2])).SmallIcon;
            }
        }
        // Same rule for the loot label: the first pair's amount alone decides whether it hides.
        if (int.Parse(allResourcesInfo[1]) == 0)
        {
            bonusWord.SetActive(false);
        }
        table.Reposition();
    }
}
