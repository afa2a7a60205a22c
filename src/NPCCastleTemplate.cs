/*
 * Maps each TemplateID to a CastleData string, kept exactly as the sheet's second column and not
 * parsed here. LoadDataSheet fills the shared msTemplates, and GetTemplate returns null for
 * unknown IDs.
 */
using System ;
using System.Collections.Generic ;
using UnityEngine ;

public class  NPCCastleTemplate : IConfigTemplate
{
	
	private int mTemplateID ;
	private string mCastleData ;
	
	private NPCCastleTemplate()
	{
		
	}
	
	private NPCCastleTemplate (	int TemplateID ,string CastleData)
	{
		
		mTemplateID = TemplateID ;
		mCastleData = CastleData ;
	}
	
	public int TemplateID
	{
		get {
			return mTemplateID ;
		}
	}
	
	public string CastleData
	{
		get {
			return mCastleData ;
		}
	}
	public static NPCCastleTemplate GetTemplate(int TemplateID){
		
		NPCCastleTemplate template = null ;
		msTemplates.TryGetValue(TemplateID, out template);
		return template ;
	}
	
	public static  IConfigTemplate msInstance = new NPCCastleTemplate() ;
	public static  Dictionary<int,NPCCastleTemplate>msTemplates = new Dictionary<int,NPCCastleTemplate>() ;
	
	/// <summary>
	/// Clears first, then adds one entry per row. row[0] must parse as an int, and a duplicate ID
	/// makes Dictionary.Add throw.
	/// </summary>
	public override void LoadDataSheet(string configData){
		
		Clear();
		
		if (string.IsNullOrEmpty(configData.Trim()))
		{
			return ;
		}
		
		XSheet sheet = XSheet.ParseString(configData);
		
		foreach (XSheetRow row in sheet.Rows)
		{

			int TemplateID  = int.Parse(row[0]);
			string CastleData  = row[1];

			NPCCastleTemplate template = new NPCCastleTemplate(TemplateID,CastleData);
			msTemplates.Add(TemplateID,template);
		}
	}
	
	public override void Clear(){
		
		if (msTemplates != null)
		{
			msTemplates.Clear() ;
		}
		
		ClearPartial() ;
	}
}
