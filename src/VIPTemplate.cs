/*
 * Loads VIP level rows into the static msTemplates table, keyed by TemplateID, with each row's
 * player buff id and name key. LoadDataSheet clears and refills the table, GetTemplate returns a
 * record or null, and PlayerBuffTemplate resolves the buff id through
 * PlayerBuffTemplate.GetTemplate.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class VIPTemplate : IConfigTemplate
{
    #region Sheet Variables
    private int mTemplateID;
    private int mVIPLevel;
    /// <summary>
    /// An id that PlayerBuffTemplate reads to find its record.
    /// </summary>
    private int mPlayerBuff;
    private int mVIPPoint;
    private string mVIPNameKey;
    private string mVIPNameParam;
    #endregion
    private VIPTemplate()
    {
    }

    private VIPTemplate(int TemplateID, int VIPLevel, int PlayerBuff, int VIPPoint, string VIPNameKey, string VIPNameParam)
    {
        mTemplateID = TemplateID;
        mVIPLevel = VIPLevel;
        mPlayerBuff = PlayerBuff;
        mVIPPoint = VIPPoint;
        mVIPNameKey = VIPNameKey;
        mVIPNameParam = VIPNameParam;
    }


    public int TemplateID { get { return mTemplateID; } }
    public int VIPLevel { get { return mVIPLevel; } }
    public int PlayerBuff { get { return mPlayerBuff; } }
    public int VIPPoint { get { return mVIPPoint; } }
    public string VIPNameKey { get { return mVIPNameKey; } }
    public string VIPNameParam { get { return mVIPNameParam; } }

    public static VIPTemplate GetTemplate(int TemplateID)
    {
        VIPTemplate ret = null;
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    public static IConfigTemplate msInstance = new VIPTemplate();
    public static Dictionary<int, VIPTemplate> msTemplates = new Dictionary<int, VIPTemplate>();
    public override void LoadDataSheet(string configData)
    {
        // Reloading replaces every row, because Clear runs first; configData must not be null.
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
            return;
        XSheet xSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in xSheet.Rows)
        {
            // Columns 0 to 3 must parse as integers; columns 4 and 5 are kept as raw strings.
            int TemplateID = int.Parse(row[0]);
            int VIPLevel = int.Parse(row[1]);
            int PlayerBuff = int.Parse(row[2]);
            int VIPPoint = int.Parse(row[3]);
            string VIPNameKey = row[4];
            string VIPNameParam = row[5];
            VIPTemplate aTemplate = new VIPTemplate(TemplateID, VIPLevel, PlayerBuff, VIPPoint, VIPNameKey, VIPNameParam);
            // A repeated TemplateID makes Add throw ArgumentException.
            msTemplates.Add(TemplateID, aTemplate);
        }
    }

    public override void Clear()
    {
        if (msTemplates != null)
            msTemplates.Clear();
        ClearPartial();
    }

    /// <summary>
    /// The global:: prefix is needed because, inside this class, the name PlayerBuffTemplate refers
    /// to this property rather than the type. The lookup runs on every read, and its result is
    /// whatever PlayerBuffTemplate.GetTemplate returns for the id.
    /// </summary>
    public PlayerBuffTemplate PlayerBuffTemplate { get { return global::PlayerBuffTemplate.GetTemplate(PlayerBuff); } }
}
