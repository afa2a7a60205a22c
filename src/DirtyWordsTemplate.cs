/*
 * Loads a two-column sheet into the static msTemplates table, mapping the integer ID in column 0
 * to the text in column 1. GetTemplate returns entries by ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class DirtyWordsTemplate : IConfigTemplate
{
    private int			mTemplateID;
    private string		mDirtyWords;
	
    public static IConfigTemplate msInstance = new DirtyWordsTemplate();
    public static Dictionary<int, DirtyWordsTemplate> msTemplates = new Dictionary<int, DirtyWordsTemplate>();
    private DirtyWordsTemplate() { }

    /// <summary>
    /// 模板对象类的构造函数
    /// </summary>

    private DirtyWordsTemplate(int TemplateID, string DirtyWords)
    {
        mTemplateID		= TemplateID;
		mDirtyWords 	= DirtyWords;
    }

    //标识ID
    public int TemplateID
    {
        get { return mTemplateID; }
    }

    public string DirtyWords
    {
        get { return mDirtyWords; }
    }
  
    public static DirtyWordsTemplate GetTemplate(int TemplateID)
    {
        DirtyWordsTemplate InfoTemplate = null;
		msTemplates.TryGetValue(TemplateID, out InfoTemplate);
        return InfoTemplate;
    }

    //载入  数据
    public override void LoadDataSheet(string configData)
    {
        Clear();
        // Null configData throws at Trim; blank input leaves the table empty.
        if (string.IsNullOrEmpty(configData.Trim())) return;
        XSheet templateSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in templateSheet.Rows)
        {
            // Column 0 must be an integer and unique across rows, or int.Parse or Add throws;
            // column 1 is stored exactly as read.
            int iTemplateID			= int.Parse(row[0]);
            string DirtyWords		= row[1];
            DirtyWordsTemplate InfoTemplate			= new DirtyWordsTemplate	(iTemplateID, DirtyWords); 
            msTemplates.Add(iTemplateID, InfoTemplate);  
        }
      
    }
	
    public override void Clear()
    {
        if (msTemplates != null)
        {
            msTemplates.Clear();
        }
		
		// Not overridden here, so the inherited ClearPartial runs.
		ClearPartial();
    }
}
