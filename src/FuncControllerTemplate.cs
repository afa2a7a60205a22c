/*
 * Loads a four-column sheet into the static msTemplates table keyed by TemplateID, and GetTemplate
 * reads rows back from it. The loader calls LoadDataSheet on msInstance, which clears the table
 * and then adds one object per sheet row, so lookups see only the latest load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FuncControllerTemplate :IConfigTemplate
{
    private  int mTemplateID;
    private  int mFunction;
    private  int mClientType;
    private  int mStatus;


	
	/// <summary>
	/// Used only for msInstance; rows are built through the four-argument constructor.
	/// </summary>
	private FuncControllerTemplate()
	{}
	
	private FuncControllerTemplate(int TemplateID,int Function,int ClientType,int Status)
	{
		this.mTemplateID = TemplateID;
		this.mFunction = Function;
		this.mClientType = ClientType;
		this.mStatus = Status;

   	}
    public int TemplateID
    {
        get { return mTemplateID; }
    }
    public int Function
    {
        get { return mFunction; }
    }
    public int ClientType
    {
        get { return mClientType; }
    }
    public int Status
    {
        get { return mStatus; }
    }
    public static FuncControllerTemplate GetTemplate(int TemplateID)
    {
        FuncControllerTemplate tmpl = null;
        // TryGetValue leaves tmpl null for an unknown id, so null also comes back before any sheet
        // is loaded.
        msTemplates.TryGetValue(TemplateID, out tmpl);
        return tmpl;
    }
	public override void LoadDataSheet(string configData)
    {
        Clear();
        // Trim throws if configData is null; whitespace-only text leaves the table empty.
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }
        XSheet sheet = XSheet.ParseString(configData);
        for (int row = 0; row < sheet.Rows.Count; row++)
        {
            XSheetRow rowObj = sheet.Rows[row];
            int TemplateID = int.Parse(rowObj[0]);
            int Function = int.Parse(rowObj[1]);
            int ClientType = int.Parse(rowObj[2]);
            int Status = int.Parse(rowObj[3]);
            FuncControllerTemplate tmpl = new FuncControllerTemplate(TemplateID,Function,ClientType,Status);
            // Add throws on a repeated TemplateID, which stops the load and keeps the rows read
            // before it.
            msTemplates.Add(TemplateID,tmpl);	
        }           
    }

    public static IConfigTemplate msInstance = (new FuncControllerTemplate());
    public static Dictionary<int, FuncControllerTemplate> msTemplates = new Dictionary<int, FuncControllerTemplate>();


   

    public override void Clear()
    {
        if (msTemplates != null)
        {
            msTemplates.Clear();
        }
        ClearPartial();
    }
}
