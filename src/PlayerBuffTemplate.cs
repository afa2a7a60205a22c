/*
 * Loads a player buff configuration sheet into the static msTemplates table, one object per row
 * keyed by TemplateID, and returns rows by id through GetTemplate. Every column except Name is an
 * integer, and the properties only return the values stored at construction. LoadDataSheet must
 * run before lookups, since the table starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerBuffTemplate : IConfigTemplate
{
    private int mTemplateID;
    private string mName;
    private int mResourceAddition;
    private int mTimeCostDiscount;
    private int mHeroExpAddCount;
    private int mMonsterBuildAddition;
    private int mHeroExpBuff;
    private int mConquestWarStoneBuff;
    private int mPortalEnergyBuff;
    private int mDevourExpBuff;
    private int mCrystalPackage;

    /// <summary>
    /// Used only to create msInstance, which holds no row data.
    /// </summary>
    private PlayerBuffTemplate()
    {
    }

    /// <summary>
    /// Arguments follow sheet column order 0 to 10, with Name the only string.
    /// </summary>
    private PlayerBuffTemplate(int TemplateID, string Name, int ResourceAddition, int TimeCostDiscount, int HeroExpAddCount, int MonsterBuildAddition
                               , int HeroExpBuff, int ConquestWarStoneBuff, int PortalEnergyBuff, int DevourExpBuff, int CrystalPackage)
    {
        mTemplateID = TemplateID;
        mName = Name;
        mResourceAddition = ResourceAddition;
        mTimeCostDiscount = TimeCostDiscount;
        mHeroExpAddCount = HeroExpAddCount;
        mMonsterBuildAddition = MonsterBuildAddition;
        mHeroExpBuff = HeroExpBuff;
        mConquestWarStoneBuff = ConquestWarStoneBuff;
        mPortalEnergyBuff = PortalEnergyBuff;
        mDevourExpBuff = DevourExpBuff;
        mCrystalPackage = CrystalPackage;
    }

    public int TemplateID {
        get {
            return mTemplateID;
        }
    }
    public string Name {
        get {
            return mName;
        }
    }
    public int ResourceAddition {
        get {
            return mResourceAddition;
        }
    }
    public int TimeCostDiscount {
        get {
            return mTimeCostDiscount;
        }
    }
    public int HeroExpAddCount {
        get {
            return mHeroExpAddCount;
        }
    }
    public int MonsterBuildAddition {
        get {
            return mMonsterBuildAddition;
        }
    }
    public int HeroExpBuff {
        get {
            return mHeroExpBuff;
        }
    }
    public int ConquestWarStoneBuff {
        get {
            return mConquestWarStoneBuff;
        }
    }
    public int PortalEnergyBuff {
        get {
            return mPortalEnergyBuff;
        }
    }
    public int DevourExpBuff {
        get {
            return mDevourExpBuff;
        }
    }
    public int CrystalPackage {
        get {
            return mCrystalPackage;
        }
    }

    /// <summary>
    /// Returns null rather than throwing when the id was not loaded, because TryGetValue leaves the
    /// out variable at its default.
    /// </summary>
    public static PlayerBuffTemplate GetTemplate(int TemplateID)
    {
        PlayerBuffTemplate template = null;
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    /// <summary>
    /// Clear runs first so a reload replaces the old rows instead of merging. configData must not
    /// be null because Trim is called on it, and blank or whitespace-only text leaves the table
    /// empty.
    /// </summary>
    public override void LoadDataSheet(string configData)
    {
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows) {
            int TemplateID = int.Parse(row[0]);
            string Name = row[1];
            // int.Parse throws FormatException on a non-integer cell, ending the load with the
            // earlier rows kept.
            int ResourceAddition = int.Parse(row[2]);
            int TimeCostDiscount = int.Parse(row[3]);
            int HeroExpAddCount = int.Parse(row[4]);
            int MonsterBuildAddition = int.Parse(row[5]);
            int HeroExpBuff = int.Parse(row[6]);
            int ConquestWarStoneBuff = int.Parse(row[7]);
            int PortalEnergyBuff = int.Parse(row[8]);
            int DevourExpBuff = int.Parse(row[9]);
            int CrystalPackage = int.Parse(row[10]);
            PlayerBuffTemplate template = new PlayerBuffTemplate(TemplateID, Name, ResourceAddition, TimeCostDiscount, HeroExpAddCount
                                          , MonsterBuildAddition, HeroExpBuff, ConquestWarStoneBuff, PortalEnergyBuff, DevourExpBuff, CrystalPackage);
            // Dictionary.Add throws ArgumentException on a repeated TemplateID, so ids must be
            // unique in the sheet.
            msTemplates.Add(TemplateID, template);
        }
    }

    /// <summary>
    /// Empties the shared table, then calls ClearPartial, which this class does not override.
    /// </summary>
    public override void Clear()
    {
        if(msTemplates != null)
        {
            msTemplates.Clear();
        }
        ClearPartial();
    }

    /// <summary>
    /// An instance with no row data, through which the base type reaches LoadDataSheet and Clear
    /// for the static table shared by all instances.
    /// </summary>
    public static IConfigTemplate msInstance = new PlayerBuffTemplate();
    public static Dictionary<int, PlayerBuffTemplate> msTemplates = new Dictionary<int, PlayerBuffTemplate>();
}
