/*
 * Reads a nine-column sheet of activity settings into the static msTemplates table keyed by
 * TemplateID. LoadDataSheet, called on msInstance, clears the table and then turns each row into
 * one object with read-only properties; GetTemplate looks rows up by id and returns null for an
 * unknown one. The Is-prefixed columns are kept as raw integers, not booleans, so callers compare
 * the numbers themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildActivityDefineTemplate :IConfigTemplate
{
    private  int mTemplateID;
    private  string mName;
    private  int mFightDuration;
    private  int mIsRedeclareEnable;
    private  int mDeclareCooldown;
    private  int mIsNeedMatching;
    private  int mMatchingNumber;
    private  int mIsNotifyWhenActivityEnd;
    private  int mIsRookiePlayable;


	
	/// <summary>
	/// Used only for msInstance; real rows come from the nine-argument constructor.
	/// </summary>
	private GuildActivityDefineTemplate()
	{}
	
	private GuildActivityDefineTemplate(int TemplateID,string Name,int FightDuration,int IsRedeclareEnable,int DeclareCooldown,int IsNeedMatching,int MatchingNumber,int IsNotifyWhenActivityEnd,int IsRookiePlayable)
	{
		this.mTemplateID = TemplateID;
		// Name is a single cell, stored exactly as the sheet row returns it.
		this.mName = Name;
		this.mFightDuration = FightDuration;
		this.mIsRedeclareEnable = IsRedeclareEnable;
		this.mDeclareCooldown = DeclareCooldown;
		this.mIsNeedMatching = IsNeedMatching;
		this.mMatchingNumber = MatchingNumber;
		this.mIsNotifyWhenActivityEnd = IsNotifyWhenActivityEnd;
		this.mIsRookiePlayable = IsRookiePlayable;

   	}
    public int TemplateID
    {
        get { return mTemplateID; }
    }
    public string Name
    {
        get { return mName; }
    }
    public int FightDuration
    {
        get { return mFightDuration; }
    }
    public int IsRedeclareEnable
    {
        get { return mIsRedeclareEnable; }
    }
    public int DeclareCooldown
    {
        get { return mDeclareCooldown; }
    }
    public int IsNeedMatching
    {
        get { return mIsNeedMatching; }
    }
    public int MatchingNumber
    {
        get { return mMatchingNumber; }
    }
    public int IsNotifyWhenActivityEnd
    {
        get { return mIsNotifyWhenActivityEnd; }
    }
    public int IsRookiePlayable
    {
        get { return mIsRookiePlayable; }
    }
    public static GuildActivityDefineTemplate GetTemplate(int TemplateID)
    {
        GuildActivityDefineTemplate tmpl = null;
        msTemplates.TryGetValue(TemplateID, out tmpl);
        return tmpl;
    }
	public override void LoadDataSheet(string configData)
    {
        // Clearing first means an empty or failed load leaves no rows from an earlier load.
        Clear();
        // configData must not be null, since Trim is called on it; whitespace-only text loads
        // nothing.
        if (string.IsNullOrEmpty(configData.Trim()))
        {
            return;
        }
        XSheet sheet = XSheet.ParseString(configData);
        for (int row = 0; row < sheet.Rows.Count; row++)
        {
            XSheetRow rowObj = sheet.Rows[row];
            // Cells are read by fixed index 0 to 8, so each row needs at least nine cells in the
            // constructor's order; int.Parse throws on an empty or non-numeric cell and stops the
            // load part way.
            int TemplateID = int.Parse(rowObj[0]);
            string Name = rowObj[1];
            int FightDuration = int.Parse(rowObj[2]);
            int IsRedeclareEnable = int.Parse(rowObj[3]);
            int DeclareCooldown = int.Parse(rowObj[4]);
            int IsNeedMatching = int.Parse(rowObj[5]);
            int MatchingNumber = int.Parse(rowObj[6]);
            int IsNotifyWhenActivityEnd = int.Parse(rowObj[7]);
            int IsRookiePlayable = int.Parse(rowObj[8]);
            GuildActivityDefineTemplate tmpl = new GuildActivityDefineTemplate(TemplateID,Name,FightDuration,IsRedeclareEnable,DeclareCooldown,IsNeedMatching,MatchingNumber,IsNotifyWhenActivityEnd,IsRookiePlayable);
            // Add throws when two rows share a TemplateID.
            msTemplates.Add(TemplateID,tmpl);	
        }           
    }

    public static IConfigTemplate msInstance = (new GuildActivityDefineTemplate());
    public static Dictionary<int, GuildActivityDefineTemplate> msTemplates = new Dictionary<int, GuildActivityDefineTemplate>();


   

    public override void Clear()
    {
        if (msTemplates != null)
        {
            msTemplates.Clear();
        }
        ClearPartial();
    }
}
