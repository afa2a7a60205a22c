/*
 * Loads banner rows into the static msTemplates table keyed by TemplateID and derives BannerDic,
 * which groups the same rows by banner type. BannerDic is built lazily from whatever msTemplates
 * holds at first access; LoadDataSheet calls Clear, which calls ClearPartial to drop that cache so
 * the next access regroups the new rows. Reading BannerDic before a load therefore caches an empty
 * grouping until the next Clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildBannerTemplate :IConfigTemplate
{
    /// <summary>
    /// Null until BannerDic is first read, and reset to null by ClearPartial; each list holds every
    /// template of one banner type.
    /// </summary>
    private  static Dictionary<EGuildBannerType, List<GuildBannerTemplate>> mBannerDic;
    private  int mTemplateID;
    private  int mBannerType;
    private  string mImg;


	
	private GuildBannerTemplate()
	{}
	
	private GuildBannerTemplate(int TemplateID,int BannerType,string Img)
	{
		this.mTemplateID = TemplateID;
		this.mBannerType = BannerType;
		this.mImg = Img;

   	}
    public int TemplateID
    {
        get { return mTemplateID; }
    }
    public int BannerType
    {
        get { return mBannerType; }
    }
    public string Img
    {
        get { return mImg; }
    }
    public static GuildBannerTemplate GetTemplate(int TemplateID)
    {
        GuildBannerTemplate tmpl = null;
        msTemplates.TryGetValue(TemplateID, out tmpl);
        return tmpl;
    }
	public override void LoadDataSheet(string configData)
    {
        Clear();
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }
        XSheet sheet = XSheet.ParseString(configData);
        for (int row = 0; row < sheet.Rows.Count; row++)
        {
            XSheetRow rowObj = sheet.Rows[row];
            int TemplateID = int.Parse(rowObj[0]);
            int BannerType = int.Parse(rowObj[1]);
            string Img = rowObj[2];
            GuildBannerTemplate tmpl = new GuildBannerTemplate(TemplateID,BannerType,Img);
            msTemplates.Add(TemplateID,tmpl);	
        }           
    }

    public static IConfigTemplate msInstance = (new GuildBannerTemplate());
    public static Dictionary<int, GuildBannerTemplate> msTemplates = new Dictionary<int, GuildBannerTemplate>();


   

    public override void Clear()
    {
        if (msTemplates != null)
        {
            msTemplates.Clear();
        }
        ClearPartial();
    }
    public EGuildBannerType GuildBannerType
    {
        get
        {
            // Casts with no check, so a BannerType outside 1 and 2 still becomes its own key in
            // BannerDic.
            return (EGuildBannerType)BannerType;
        }
    }


    public static Dictionary<EGuildBannerType, List<GuildBannerTemplate>> BannerDic
    {
        get
        {
            if (mBannerDic == null)
            {
                // The dictionary must exist before InitBannerDic runs, because that method adds to
                // mBannerDic directly.
                mBannerDic = new Dictionary<EGuildBannerType, List<GuildBannerTemplate>>();
                InitBannerDic();
            }
            return mBannerDic;
        }
    }

    private static void InitBannerDic()
    {
        foreach (GuildBannerTemplate tmp in msTemplates.Values)
        {
            if (!mBannerDic.ContainsKey(tmp.GuildBannerType))
            {
                mBannerDic.Add(tmp.GuildBannerType, new List<GuildBannerTemplate>());
            }
            // Unlike the per-id table, repeats are fine here: every row of a type is appended, and
            // indexing BannerDic by a type with no rows throws KeyNotFoundException.
            mBannerDic[tmp.GuildBannerType].Add(tmp);
        }
    }

    public override void ClearPartial()
    {
        mBannerDic = null;
    }
}

public enum EGuildBannerType
{
    Outlook = 1,
    Background = 2,
}
