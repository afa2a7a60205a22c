/*
 * Loads two-column rows, an integer TemplateID and a touch string, from a text sheet into a static
 * table that GetTemplate reads, returning null for unknown IDs.
 */
using System.Collections.Generic;

public class InvokeFunctionTemplate : IConfigTemplate
{
    public static IConfigTemplate msInstance = new InvokeFunctionTemplate();
    public static System.Collections.Generic.Dictionary<int, InvokeFunctionTemplate> msTemplates = new System.Collections.Generic.Dictionary<int, InvokeFunctionTemplate>();
    private int mTemplateID;
    private string mtouch;

    private InvokeFunctionTemplate()
    {
    }

    private InvokeFunctionTemplate(int TemplateID, string touch)
    {
        mTemplateID = TemplateID;
        mtouch = touch;
    }


    public int TemplateID
    {
        get
        {
            return mTemplateID;
        }
    }

    public string touch
    {
        get
        {
            return mtouch;
        }
    }

    public static InvokeFunctionTemplate GetTemplate(int TemplateID)
    {
        InvokeFunctionTemplate ret = null;
        msTemplates.TryGetValue(TemplateID, out ret);
        return ret;
    }

    public override void LoadDataSheet(string configData)
    {
        // Clearing first makes a reload replace the old rows; empty or whitespace-only input
        // leaves the table empty, while null throws at Trim.
        Clear();

        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }

        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            int TemplateID = int.Parse(row[0]);
            string touch = row[1];

            InvokeFunctionTemplate newTemplate = new InvokeFunctionTemplate(TemplateID, touch);
            // A repeated TemplateID throws and stops the load with the earlier rows kept.
            msTemplates.Add(TemplateID, newTemplate);
        }
    }

    public override void Clear()
    {
        if (null != msTemplates)
        {
            msTemplates.Clear();
        }

        ClearPartial();
    }

}
