/*
 * Stores each row of the medal rank config as a MedalDanTemplate, kept in a static registry keyed
 * by template ID. LoadDataSheet empties the registry, parses the text with XSheet, reads each
 * row's eight columns in a fixed order and adds the template, which GetTemplate then returns.
 */
using System.Collections.Generic;


/// <summary>
/// 
/// 奖牌段位配置
/// 
/// </summary>
public class MedalDanTemplate : IConfigTemplate
{
   
    private int mTemplateID;
    private int mType;
    private string mName;
    private int mMedalMin;
    private int mMedalMax;
    private string mDailyBonus;
    private string mLoot;
    private string mIcon;




    private MedalDanTemplate()
    {

    }

    private MedalDanTemplate(
        int TemplateID,
        int Type,
        string Name,
        int MedalMin,
        int MedalMax,
        string DailyBonus,
        string Loot,
        string Icon)
    {
        mTemplateID = TemplateID;
        mType = Type;
        mName = Name;
        mMedalMin = MedalMin;
        mMedalMax = MedalMax;
        mDailyBonus = DailyBonus;
        mLoot = Loot;
        mIcon = Icon;
    }


    public int TemplateID
    {
        get { return mTemplateID; }
    }
    
    public int Type
    {
        get { return mType; }
    }
    
    public string Name
    {
        get { return mName; }
    }
    
    public int MedalMin
    {
        get { return mMedalMin; }
    }
    
    public int MedalMax
    {
        get { return mMedalMax; }
    }
    
    public string DailyBonus
    {
        get { return mDailyBonus; }
    }
    
    public string Loot
    {
        get { return mLoot; }
    }
    
    public string Icon
    {
        get { return mIcon; }
    }



    
    public static MedalDanTemplate GetTemplate(int TemplateID)
    {
        MedalDanTemplate template = null;
        // Yields null instead of throwing when the ID is not loaded.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }



    public override void LoadDataSheet(string configData)
    {   

        // Clearing first makes a reload replace the previous sheet rather than add to it.
        Clear();

        // A blank or whitespace-only sheet leaves the registry empty.
        if (string.IsNullOrEmpty (configData.Trim())) {
            return;
        }
        
        XSheet xSheet = XSheet.ParseString( configData );
        
        foreach(XSheetRow row in xSheet.Rows)
        {   
            // Cells are read by position, so the sheet must list these eight columns in exactly
            // this order. int.Parse throws on a non-numeric cell.
            int index = 0;
            int TemplateID = int.Parse(row[index++]);
            int Type = int.Parse(row[index++]);
            string Name = row[index++];
            int MedalMin = int.Parse(row[index++]);
            int MedalMax = int.Parse(row[index++]);
            string DailyBonus = row[index++];
            string Loot = row[index++];
            string Icon = row[index++];

             MedalDanTemplate template = new MedalDanTemplate(
                TemplateID, 
                Type, 
                Name, 
                MedalMin, 
                MedalMax, 
                DailyBonus, 
                Loot, 
                Icon);

            // Dictionary.Add throws on a repeated TemplateID.
            msTemplates.Add(TemplateID, template );
        }
    }
    
    public override void Clear()
    {
        if( msTemplates != null )
        {
        msTemplates.Clear();
        }
        ClearPartial();
    }





    /// <summary>
    /// Parameterless instance exposed as IConfigTemplate so the loading and clearing overrides can
    /// be called.
    /// </summary>
    public static IConfigTemplate msInstance = new MedalDanTemplate();
    public static Dictionary<int, MedalDanTemplate> msTemplates = new Dictionary<int, MedalDanTemplate>();
}
