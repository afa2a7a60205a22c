/*
 * Holds one row of the operate-activity table: StartTs and EndTs, refresh and claim values, paired
 * start and end bounds on user, castle, medal, guild and account-creation values, and raw text for
 * targets, gifts, mail and notice. Every value is stored exactly as parsed. LoadDataSheet, reached
 * through msInstance, rebuilds the shared msTemplates dictionary keyed by TemplateID. GetTemplate
 * returns null for an unknown ID.
 */
using System ;
using System.Collections.Generic ;
using UnityEngine ;

public class  OperateActivityTemplate : IConfigTemplate
{
	
	/// <summary>
	/// Fields follow sheet columns 0 to 23 in order: nineteen integers, then five strings.
	/// </summary>
	private int mTemplateID ;
	private int mStartTs ;
	private int mEndTs ;
	private int mDailyRefresh ;
	private int mClaimMax ;
	private int mUserCountry ;
	private int mUserPlatorm ;
	private int mUserLevelStart ;
	private int mUserLevelEnd ;
	private int mCastleLevelStart ;
	private int mCastleLevelEnd ;
	private int mUserMedalStart ;
	private int mUserMedalEnd ;
	private int mLoginChannel ;
	private int mGuildLevelStart ;
	private int mGuildLevelEnd ;
	private int mUserCreateStart ;
	private int mUserCreateEnd ;
	private int mGuildCountry ;
	/// <summary>
	/// Targets and Gifts stay as unparsed sheet text, and no format is applied to them here.
	/// </summary>
	private string mTargets ;
	private string mGifts ;
	private string mEmailTitle ;
	private string mEmailInfo ;
	private string mNoticeKey ;
	
	private OperateActivityTemplate()
	{
		
	}
	
	private OperateActivityTemplate (	int TemplateID ,int StartTs ,int EndTs ,int DailyRefresh ,int ClaimMax ,int UserCountry ,int UserPlatorm ,int UserLevelStart ,int UserLevelEnd ,int CastleLevelStart ,int CastleLevelEnd ,int UserMedalStart ,int UserMedalEnd ,int LoginChannel ,int GuildLevelStart ,int GuildLevelEnd ,int UserCreateStart ,int UserCreateEnd ,int GuildCountry ,string Targets ,string Gifts ,string EmailTitle ,string EmailInfo ,string NoticeKey)
	{
		
		mTemplateID = TemplateID ;
		mStartTs = StartTs ;
		mEndTs = EndTs ;
		mDailyRefresh = DailyRefresh ;
		mClaimMax = ClaimMax ;
		mUserCountry = UserCountry ;
		mUserPlatorm = UserPlatorm ;
		mUserLevelStart = UserLevelStart ;
		mUserLevelEnd = UserLevelEnd ;
		mCastleLevelStart = CastleLevelStart ;
		mCastleLevelEnd = CastleLevelEnd ;
		mUserMedalStart = UserMedalStart ;
		mUserMedalEnd = UserMedalEnd ;
		mLoginChannel = LoginChannel ;
		mGuildLevelStart = GuildLevelStart ;
		mGuildLevelEnd = GuildLevelEnd ;
		mUserCreateStart = UserCreateStart ;
		mUserCreateEnd = UserCreateEnd ;
		mGuildCountry = GuildCountry ;
		mTargets = Targets ;
		mGifts = Gifts ;
		mEmailTitle = EmailTitle ;
		mEmailInfo = EmailInfo ;
		mNoticeKey = NoticeKey ;
	}
	
	public int TemplateID
	{
		get {
			return mTemplateID ;
		}
	}
	
	public int StartTs
	{
		get {
			return mStartTs ;
		}
	}
	
	public int EndTs
	{
		get {
			return mEndTs ;
		}
	}
	
	public int DailyRefresh
	{
		get {
			return mDailyRefresh ;
		}
	}
	
	public int ClaimMax
	{
		get {
			return mClaimMax ;
		}
	}
	
	public int UserCountry
	{
		get {
			return mUserCountry ;
		}
	}
	
	public int UserPlatorm
	{
		get {
			return mUserPlatorm ;
		}
	}
	
	public int UserLevelStart
	{
		get {
			return mUserLevelStart ;
		}
	}
	
	public int UserLevelEnd
	{
		get {
			return mUserLevelEnd ;
		}
	}
	
	public int CastleLevelStart
	{
		get {
			return mCastleLevelStart ;
		}
	}
	
	public int CastleLevelEnd
	{
		get {
			return mCastleLevelEnd ;
		}
	}
	
	public int UserMedalStart
	{
		get {
			return mUserMedalStart ;
		}
	}
	
	public int UserMedalEnd
	{
		get {
			return mUserMedalEnd ;
		}
	}
	
	public int LoginChannel
	{
		get {
			return mLoginChannel ;
		}
	}
	
	public int GuildLevelStart
	{
		get {
			return mGuildLevelStart ;
		}
	}
	
	public int GuildLevelEnd
	{
		get {
			return mGuildLevelEnd ;
		}
	}
	
	public int UserCreateStart
	{
		get {
			return mUserCreateStart ;
		}
	}
	
	public int UserCreateEnd
	{
		get {
			return mUserCreateEnd ;
		}
	}
	
	public int GuildCountry
	{
		get {
			return mGuildCountry ;
		}
	}
	
	public string Targets
	{
		get {
			return mTargets ;
		}
	}
	
	public string Gifts
	{
		get {
			return mGifts ;
		}
	}
	
	public string EmailTitle
	{
		get {
			return mEmailTitle ;
		}
	}
	
	public string EmailInfo
	{
		get {
			return mEmailInfo ;
		}
	}
	
	public string NoticeKey
	{
		get {
			return mNoticeKey ;
		}
	}
	/// <summary>
	/// TryGetValue leaves template null when the ID is absent, so a miss returns null rather than
	/// throwing.
	/// </summary>
	public static OperateActivityTemplate GetTemplate(int TemplateID){
		
		OperateActivityTemplate template = null ;
		msTemplates.TryGetValue(TemplateID, out template);
		return template ;
	}
	
	public static  IConfigTemplate msInstance = new OperateActivityTemplate() ;
	public static  Dictionary<int,OperateActivityTemplate>msTemplates = new Dictionary<int,OperateActivityTemplate>() ;
	
	/// <summary>
	/// Clear runs first, so no row from an earlier load survives. Whitespace-only text leaves the
	/// store empty, and configData must not be null because Trim is called on it.
	/// </summary>
	public override void LoadDataSheet(string configData){
		
		Clear();
		
		if (string.IsNullOrEmpty(configData.Trim()))
		{
			return ;
		}
		
		XSheet sheet = XSheet.ParseString(configData);
		
		// Each row needs at least 24 cells. Columns 0 to 18 go through int.Parse, which throws on
		// an empty or non-numeric cell and leaves only the earlier rows loaded. Columns 19 to 23
		// are copied as strings.
		foreach (XSheetRow row in sheet.Rows)
		{

			int TemplateID  = int.Parse(row[0]);
			int StartTs  = int.Parse(row[1]);
			int EndTs  = int.Parse(row[2]);
			int DailyRefresh  = int.Parse(row[3]);
			int ClaimMax  = int.Parse(row[4]);
			int UserCountry  = int.Parse(row[5]);
			int UserPlatorm  = int.Parse(row[6]);
			int UserLevelStart  = int.Parse(row[7]);
			int UserLevelEnd  = int.Parse(row[8]);
			int CastleLevelStart  = int.Parse(row[9]);
			int CastleLevelEnd  = int.Parse(row[10]);
			int UserMedalStart  = int.Parse(row[11]);
			int UserMedalEnd  = int.Parse(row[12]);
			int LoginChannel  = int.Parse(row[13]);
			int GuildLevelStart  = int.Parse(row[14]);
			int GuildLevelEnd  = int.Parse(row[15]);
			int UserCreateStart  = int.Parse(row[16]);
			int UserCreateEnd  = int.Parse(row[17]);
			int GuildCountry  = int.Parse(row[18]);
			string Targets  = row[19];
			string Gifts  = row[20];
			string EmailTitle  = row[21];
			string EmailInfo  = row[22];
			string NoticeKey  = row[23];

			OperateActivityTemplate template = new OperateActivityTemplate(TemplateID,StartTs,EndTs,DailyRefresh,ClaimMax,UserCountry,UserPlatorm,UserLevelStart,UserLevelEnd,CastleLevelStart,CastleLevelEnd,UserMedalStart,UserMedalEnd,LoginChannel,GuildLevelStart,GuildLevelEnd,UserCreateStart,UserCreateEnd,GuildCountry,Targets,Gifts,EmailTitle,EmailInfo,NoticeKey);
			// A TemplateID repeated in the sheet makes Dictionary.Add throw ArgumentException.
			msTemplates.Add(TemplateID,template);
		}
	}
	
	/// <summary>
	/// Empties the shared store, then calls ClearPartial.
	/// </summary>
	public override void Clear(){
		
		if (msTemplates != null)
		{
			msTemplates.Clear() ;
		}
		
		ClearPartial() ;
	}
}
