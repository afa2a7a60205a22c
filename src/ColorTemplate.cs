/*
 * Loads a sheet of colour rows into the shared static msTemplates table, keyed by the integer in
 * column 0, with red, green and blue taken from columns 1 to 3. LoadDataSheet empties the table
 * and then adds one instance per row. GetTemplate reads from that table, and each instance turns
 * its three integers into a Unity Color the first time it is asked.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorTemplate : IConfigTemplate
{
    private int			mTemplateID;
    private int			mColorR;
	private int			mColorG;
	private int			mColorB;
    private bool	mIsInit;
    private Color	mColor;
    public static IConfigTemplate msInstance = new ColorTemplate();
    public static Dictionary<int, ColorTemplate> msTemplates = new Dictionary<int, ColorTemplate>();
    private ColorTemplate() { }

    /// <summary>
    /// 模板对象类的构造函数
    /// </summary>

    private ColorTemplate(int TemplateID, int ColorR, int ColorG, int ColorB)
    {
        mTemplateID		= TemplateID;
		mColorR			= ColorR;
		mColorG			= ColorG;
		mColorB			= ColorB;
    }

    //标识ID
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
 
    public static ColorTemplate GetTemplate(int TemplateID)
    {
        ColorTemplate InfoTemplate = null;
		// TryGetValue leaves InfoTemplate null when the ID is absent, so callers get null rather
		// than an exception.
		msTemplates.TryGetValue(TemplateID, out InfoTemplate);
        return InfoTemplate;
    }

    //载入  数据
    public override void LoadDataSheet(string configData)
    {
        Clear();
        // Trim runs before the emptiness test, so configData must not be null; whitespace-only
        // input leaves the table empty after Clear.
        if (string.IsNullOrEmpty(configData.Trim())) return;
        XSheet templateSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in templateSheet.Rows)
        {
            // int.Parse throws on an empty or non-numeric cell and Add throws on a repeated ID;
            // either stops the load with the rows read so far kept.
            int iTemplateID			= int.Parse(row[0]);
            int iColorR				= int.Parse(row[1]);
			int iColorG				= int.Parse(row[2]);
			int iColorB				= int.Parse(row[3]);
            ColorTemplate InfoTemplate			= new ColorTemplate	(iTemplateID, iColorR, iColorG, iColorB); 
            msTemplates.Add(iTemplateID, InfoTemplate);  
        }
      
    }
	
    public override void Clear()
    {
        if (msTemplates != null)
        {
            msTemplates.Clear();
        }
		
		ClearPartial();
    }

    public Color Color
    {
        get
        {
            // Cached after the first read; dividing by 255.0f maps 0–255 channels to the 0–1
            // range, e.g. 255, 128, 0 gives (1, 0.502, 0).
            if (!mIsInit)
            {
                mIsInit = true;
                mColor = new Color(ColorR / 255.0f, ColorG / 255.0f, ColorB / 255.0f);
            }
            return mColor;
        }
    }

    public override void ClearPartial()
    {
        // Resets the flag only on the instance Clear runs on, so that instance's next Color read
        // recomputes from its stored channels.
        mIsInit = false;
    }
}
