/*
 * Holds one row of the month-card table: the crystal and blood rewards for the first day and for
 * each later day, plus four integer addition values, all stored unchanged from the sheet.
 * LoadDataSheet, reached through msInstance, rebuilds the static msTemplates dictionary keyed by
 * TemplateID. GetTemplate reads it back and returns null for an unknown ID. CrystalCount and
 * BloodCount turn one row's reward columns into a total.
 */
using System ;
using System.Collections.Generic ;
using UnityEngine ;

public class  MonthCardTemplate : IConfigTemplate
{
	
	private int mTemplateID ;
	private int mFirstDayRewardCrystal ;
	private int mDailyRewardCrystal ;
	private int mFirstDayRewardBlood ;
	private int mDailyRewardBlood ;
	/// <summary>
	/// The four addition columns are kept as raw integers, and nothing here interprets their units.
	/// </summary>
	private int mBattleRewardAddition ;
	private int mMagicRecoverAddition ;
	private int mBuildingProduceRateAddition ;
	private int mMonsterTrainingAddition ;
	
	private MonthCardTemplate()
	{
		
	}
	
	private MonthCardTemplate (	int TemplateID ,int FirstDayRewardCrystal ,int DailyRewardCrystal ,int FirstDayRewardBlood ,int DailyRewardBlood ,int BattleRewardAddition ,int MagicRecoverAddition ,int BuildingProduceRateAddition ,int MonsterTrainingAddition)
	{
		
		mTemplateID = TemplateID ;
		mFirstDayRewardCrystal = FirstDayRewardCrystal ;
		mDailyRewardCrystal = DailyRewardCrystal ;
		mFirstDayRewardBlood = FirstDayRewardBlood ;
		mDailyRewardBlood = DailyRewardBlood ;
		mBattleRewardAddition = BattleRewardAddition ;
		mMagicRecoverAddition = MagicRecoverAddition ;
		mBuildingProduceRateAddition = BuildingProduceRateAddition ;
		mMonsterTrainingAddition = MonsterTrainingAddition ;
	}
	
	public int TemplateID
	{
		get {
			return mTemplateID ;
		}
	}
	
	public int FirstDayRewardCrystal
	{
		get {
			return mFirstDayRewardCrystal ;
		}
	}
	
	public int DailyRewardCrystal
	{
		get {
			return mDailyRewardCrystal ;
		}
	}
	
	public int FirstDayRewardBlood
	{
		get {
			return mFirstDayRewardBlood ;
		}
	}
	
	public int DailyRewardBlood
	{
		get {
			return mDailyRewardBlood ;
		}
	}
	
	public int BattleRewardAddition
	{
		get {
			return mBattleRewardAddition ;
		}
	}
	
	public int MagicRecoverAddition
	{
		get {
			return mMagicRecoverAddition ;
		}
	}
	
	public int BuildingProduceRateAddition
	{
		get {
			return mBuildingProduceRateAddition ;
		}
	}
	
	public int MonsterTrainingAddition
	{
		get {
			return mMonsterTrainingAddition ;
		}
	}
	public static MonthCardTemplate GetTemplate(int TemplateID){
		
		MonthCardTemplate template = null ;
		msTemplates.TryGetValue(TemplateID, out template);
		return template ;
	}
	
	public static  IConfigTemplate msInstance = new MonthCardTemplate() ;
	public static  Dictionary<int,MonthCardTemplate>msTemplates = new Dictionary<int,MonthCardTemplate>() ;
	
	/// <summary>
	/// Runs Clear first, so earlier rows never survive. Each row needs nine integer cells in the
	/// order below. A cell int.Parse cannot read throws and keeps only the earlier rows, and a
	/// repeated TemplateID makes Dictionary.Add throw.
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
			int FirstDayRewardCrystal  = int.Parse(row[1]);
			int DailyRewardCrystal  = int.Parse(row[2]);
			int FirstDayRewardBlood  = int.Parse(row[3]);
			int DailyRewardBlood  = int.Parse(row[4]);
			int BattleRewardAddition  = int.Parse(row[5]);
			int MagicRecoverAddition  = int.Parse(row[6]);
			int BuildingProduceRateAddition  = int.Parse(row[7]);
			int MonsterTrainingAddition  = int.Parse(row[8]);

			MonthCardTemplate template = new MonthCardTemplate(TemplateID,FirstDayRewardCrystal,DailyRewardCrystal,FirstDayRewardBlood,DailyRewardBlood,BattleRewardAddition,MagicRecoverAddition,BuildingProduceRateAddition,MonsterTrainingAddition);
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
    /// <summary>
    /// Total over the first day plus 29 further days. With FirstDayRewardCrystal 300 and
    /// DailyRewardCrystal 100 it gives 300 + 100 × 29 = 3200.
    /// </summary>
    public int CrystalCount()
    {
        return FirstDayRewardCrystal + DailyRewardCrystal * 29;
    }
    /// <summary>
    /// Same first-day-plus-29 total for blood: 50 and 10 give 50 + 290 = 340.
    /// </summary>
    public int BloodCount()
    {
        return FirstDayRewardBlood + DailyRewardBlood * 29;
    }
}
