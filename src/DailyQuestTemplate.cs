/*
 * Loads quest rows from a sheet into the static msTemplates table keyed by column 0, keeps twelve
 * columns per row, and returns rows by ID through GetTemplate. Two text columns are kept as Args,
 * which InfoParam turns into a cached two-element array. ClearPartial drops that cache, and
 * QuestEType exposes the Type column as an ETaskType.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyQuestTemplate : IConfigTemplate
{
    private int mTemplateID;                                                //信息ID
    private int mClass;
    private int mPalaceLevel;
    private int mType;
    private int mTargetUnit;
    private int mTargetNumber;
    private int mIsPVPQuest;
    private string mInfo;
    /// <summary>
    /// Holds columns 8 and 9 in order; the constructor adds exactly two entries, which InfoParam
    /// relies on when it reads indexes 0 and 1.
    /// </summary>
    private List<string> mArg = new List<string>();
    private int mRewardsLevel;
    private string mRewards;
    private string[] mInfoParam;         
    public static IConfigTemplate msInstance = new DailyQuestTemplate();
    public static Dictionary<int, DailyQuestTemplate> msTemplates = new Dictionary<int, DailyQuestTemplate>();
    private DailyQuestTemplate() { }

    /// <summary>
    /// 模板对象类的构造函数
    /// </summary>

    private DailyQuestTemplate(int TemplateID, int Class, int PalaceLevel, int Type, int TargetUnit, int TargetNumber, int IsPVPQuest, string Info, string Arg1, string Arg2, int RewardsLevel, string Rewards)
    {
        mTemplateID = TemplateID;
        mClass = Class;
        mPalaceLevel = PalaceLevel;
        mType = Type;
        mTargetUnit = TargetUnit;
        mTargetNumber = TargetNumber;
        mIsPVPQuest = IsPVPQuest;
        mInfo = Info;
        mArg.Add(Arg1);
        mArg.Add(Arg2);
        mRewardsLevel = RewardsLevel;
        mRewards = Rewards;
    }

    //标识ID
    public int TemplateID
    {
        get { return mTemplateID; }
    }

    public int Class
    {
        get { return mClass; }
    }

    public int PalaceLevel
    {
        get { return mPalaceLevel; }
    }

    public int Type
    {
        get { return mType; }
    }

    public int TargetUnit
    {
        get { return mTargetUnit; }
    }

    public int TargetNumber
    {
        get { return mTargetNumber; }
    }

    public int IsPVPQuest
    {
        get { return mIsPVPQuest; }
    }

    public string Info
    {
        get { return mInfo; }
    }

    public List<string> Args
    {
        get { return mArg; }
    }

    public int RewardsLevel
    {
        get { return mRewardsLevel; }
    }

    public string Rewards
    {
        get { return mRewards; }
    }

    public static DailyQuestTemplate GetTemplate(int TemplateID)
    {
        DailyQuestTemplate InfoTemplate = null;
        msTemplates.TryGetValue(TemplateID, out InfoTemplate);
        return InfoTemplate;
    }

    //载入  数据
    public override void LoadDataSheet(string configData)
    {
        Clear();
        // Trim runs first, so configData must not be null; whitespace-only input leaves the table
        // empty.
        if (string.IsNullOrEmpty(configData.Trim())) return;
        XSheet templateSheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in templateSheet.Rows)
        {
            // Columns 0 to 6 and 10 go through int.Parse and throw on empty or non-numeric cells;
            // columns 7, 8, 9 and 11 are kept as text.
            int iTemplateID = int.Parse(row[0]);
            int Class = int.Parse(row[1]);
            int PalaceLevel = int.Parse(row[2]);
            int Type = int.Parse(row[3]);
            int TargetUnit = int.Parse(row[4]);
            int TargetNumber = int.Parse(row[5]);
            int IsPVPQuest = int.Parse(row[6]);
            string Info = row[7];
            string Arg1 = row[8];
            string Arg2 = row[9];
            int RewardsLevel = int.Parse(row[10]);
            string Rewards = row[11];
            DailyQuestTemplate InfoTemplate = new DailyQuestTemplate(iTemplateID, Class, PalaceLevel, Type, TargetUnit, TargetNumber, IsPVPQuest, Info, Arg1, Arg2, RewardsLevel, Rewards);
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

    public ETaskType QuestEType
    {
        // A plain cast: a Type value with no matching ETaskType member still converts without
        // error and equals none of the named members.
        get { return (ETaskType)Type; }
    }

    public string[] InfoParam
    {
        get
        {
            if (mInfoParam == null)
            {
                // Concatenating string.Empty turns a null argument into "" and leaves other
                // strings unchanged, so both slots are non-null.
                mInfoParam = new string[2];
                mInfoParam[0] = Args[0] + string.Empty;
                mInfoParam[1] = Args[1] + string.Empty;
            }
            return mInfoParam;
        }
    }


    public override void ClearPartial()
    {
        // Clears only this instance's cached array; the next InfoParam read rebuilds it from Args.
        mInfoParam = null;
    }
}
