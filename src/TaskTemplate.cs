/*
 * Loads the task table into TaskTemplate records kept in the static msTemplates dictionary under
 * their ID. LoadDataSheet clears the table and reads seven fixed columns per row, putting the last
 * two into a two-entry argument list. GetTemplate looks records up by ID. InfoParam lazily turns
 * those arguments into a string array, and ClearPartial, called by Clear, resets that cache.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 任务表
/// </summary>
public class TaskTemplate : IConfigTemplate
{
    public static IConfigTemplate msInstance = new TaskTemplate();
    public static Dictionary<int, TaskTemplate> msTemplates = new Dictionary<int, TaskTemplate>();
    private int mTemplateID; //编号ID
    private int mType; //任务类型（1.击杀怪物 2.开启宝箱 3.升级宝物 4.消耗黄金 5.消耗水晶 6.消耗AP 7.单日副本次数 8.开始塔防 9.击杀指定怪物
    private int mTargetUnit; //目标数量
    private int mTargetNumber; //目标数量
    private string mInfo;
    /// <summary>
    /// Null until InfoParam is first read, and null again after ClearPartial.
    /// </summary>
    private string[] mInfoParam;
    /// <summary>
    /// After the row constructor this list always holds two entries, from columns 5 and 6.
    /// </summary>
    private List<string> mArg = new List<string>();

    private TaskTemplate() //private防止强制生成对象（使用单例类时请务必遵守）
    {
    }

    private TaskTemplate(int TemplateID, int Type, int TargetUnit, int TargetNumber, string Info, string Arg1,
        string Arg2) //标准的带参构造类，无（提供给代码初始化使用），数量由表格相应列数量决定
    {
        mTemplateID = TemplateID;
        mType = Type;
        mTargetUnit = TargetUnit;
        mTargetNumber = TargetNumber;
        mInfo = Info;
        mArg.Add(Arg1);
        mArg.Add(Arg2);
    }

    #region Properties

    public int TemplateID //编号ID
    {
        get { return mTemplateID; }
    }

    public int Type //任务类型（1.击杀怪物 2.开启宝箱 3.升级宝物 4.消耗黄金 5.消耗水晶 6.消耗AP 7.单日副本次数 8.开始塔防 9.击杀指定怪物
    {
        get { return mType; }
    }

    public int TargetUnit //目标数量
    {
        get { return mTargetUnit; }
    }

    public int TargetNumber //目标数量
    {
        get { return mTargetNumber; }
    }

    public string Info //任务描述
    {
        get { return mInfo; }
    }

    public List<string> Args //参数1
    {
        get { return mArg; }
    }

    #endregion

    #region Methods

    public static TaskTemplate GetTemplate(int TemplateID) //ID为关键字
    {
        TaskTemplate template = null;
        // An unknown ID leaves template null, so callers get null rather than an exception.
        msTemplates.TryGetValue(TemplateID, out template);
        return template;
    }

    public override void LoadDataSheet(string configData) //解析Sheet数据，与分析表格顺序一致
    {
        Clear();
        // configData must not be null, because Trim is called before the emptiness check.
        if (string.IsNullOrEmpty(configData.Trim()))
            return;
        XSheet sheet = XSheet.ParseString(configData);
        foreach (XSheetRow row in sheet.Rows)
        {
            // Cells are read by position 0 to 6, so the sheet's columns must keep this order;
            // Int32.Parse throws on a non-numeric cell and stops the load at that row.
            int TemplateID = Int32.Parse(row[0]);
            int Type = Int32.Parse(row[1]);
            int TargetUnit = Int32.Parse(row[2]);
            int TargetNumber = Int32.Parse(row[3]);
            string Info = row[4];
            string Arg1 = row[5];
            string Arg2 = row[6];

            TaskTemplate template = new TaskTemplate(TemplateID, Type, TargetUnit, TargetNumber, Info, Arg1, Arg2);
            // Add throws on a repeated ID, so each TemplateID must be unique.
            msTemplates.Add(TemplateID, template);
        }
    }


    public override void Clear()
    {
        if (msTemplates != null)
            msTemplates.Clear();
        ClearPartial();
    }

    #endregion

    #region Extenstion

    public ETaskType TaskType
    {
        // Any integer casts to the enum, including values with no named member.
        get { return (ETaskType) Type; }
    }

    public string[] InfoParam
    {
        get
        {
            if (mInfoParam == null)
            {
                mInfoParam = new string[2];
                // Adding string.Empty turns a null argument into an empty string, so the array
                // never holds null; the array is fixed at two entries to match the two Args.
                mInfoParam[0] = Args[0] + string.Empty;
                mInfoParam[1] = Args[1] + string.Empty;
            }
            return mInfoParam;
        }
    }

    public override void ClearPartial()
    {
        // Clear calls this after emptying the table, so the next InfoParam read builds the array
        // again.
        mInfoParam = null;
    }

    #endregion
}
