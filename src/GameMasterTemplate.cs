/*
 * Holds rows of an id plus three integer colour components in the static msTemplates table, filled
 * by LoadDataSheet on msInstance and read through GetTemplate. Each load clears the table first,
 * then parses every row in column order 0 to 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameMasterTemplate :IConfigTemplate
{
    private  int mTemplateID;
    private  int mColorR;
    private  int mColorG;
    private  int mColorB;


	
	/// <summary>
	/// Exists only so msInstance can be created for the loader.
	/// </summary>
	private GameMasterTemplate()
	{}
	
	private GameMasterTemplate(int TemplateID,int ColorR,int ColorG,int ColorB)
	{
		this.mTemplateID = TemplateID;
		this.mColorR = ColorR;
		this.mColorG = ColorG;
		this.mColorB = ColorB;

   	}
    public int TemplateID
    {
        get { return mTemplateID; }
    }
    public int ColorR
    {
        get { return mColorR; }
    }
    public int ColorG
    {
        get { return mColorG; }
    }
    public int ColorB
    {
        get { return mColorB; }
    }
    public static GameMasterTemplate GetTemplate(int TemplateID)
    {
        GameMasterTemplate tmpl = null;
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
            // Colour values go through int.Parse and are stored as read, with no range check; an
            // empty or non-numeric cell throws and stops the load.
            int ColorR = int.Parse(rowObj[1]);
            int ColorG = int.Parse(rowObj[2]);
            int ColorB = int.Parse(rowObj[3]);
            GameMasterTemplate tmpl = new GameMasterTemplate(TemplateID,ColorR,ColorG,ColorB);
            // A duplicate TemplateID makes Dictionary.Add throw.
            msTemplates.Add(TemplateID,tmpl);	
        }           
    }

    public static IConfigTemplate msInstance = (new GameMasterTemplate());
    public static Dictionary<int, GameMasterTemplate> msTemplates = new Dictionary<int, GameMasterTemplate>();


   

    public override void Clear()
    {
        if (msTemplates != null)
        {
            msTemplates.Clear();
        }
        ClearPartial();
    }
}
