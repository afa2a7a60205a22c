/*
 * Loads the task group table into TaskGroupTemplate records kept in the static msTemplates
 * dictionary under their ID. LoadDataSheet clears the table and reads seven fixed columns per row
 * from the XSheet parse. Only the ID is parsed; the group links, task list, rewards and names are
 * stored as raw text. GetTemplate looks records up by ID.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 任务组表
/// </summary>
public class TaskGroupTemplate : IConfigTemplate
{
    public static IConfigTemplate msInstance = new TaskGroupTemplate();
    public static Dictionary<int, TaskGroupTemplate> msTemplates = new Dictionary<int, TaskGroupTemplate>();
    private int mTemplateID; //表格ID
    /// <summary>
    /// Stored as text, so a linked group ID is not parsed or checked against msTemplates here.
    /// </summary>
    private string mBeforeGroup; //是否关联上个任务（填的是上个任务表的ID，没有则是0）
    private string mAfterGroup; //是否关联下个任务（填的是下个任务表的ID，没有则是0）
    private string mTaskList; //任务表
    private string mRewards; //奖励
    private string mGroupName; //任务组类别
    private string mGroupNameArg;

    private TaskGroupTemplate() //private防止强制生成对象（使用单例类时请务必遵守）
    {
    }

    private TaskGroupTemplate(int TemplateID, string BeforeGroup, string AfterGroup, string TaskList, string Rewards,
        string GroupName, string GroupNameArg) //标准的带参构造类，无（提供给代码初始化使用），数量由表格相应列数量决定
    {
        mTemplateID = TemplateID;
        mBeforeGroup = BeforeGroup;
        mAfterGroup = AfterGroup;
        mTaskList = TaskList;
        mRewards = Rewards;
        mGroupName = GroupName;
        mGroupNameArg = GroupNameArg;
    }

    #region Properties

    public int TemplateID //表格ID
    {
        get { return mTemplateID; }
    }

    public string BeforeGroup //是否关联上个任务（填的是上个任务表的ID，没有则是0）
    {
        get { return mBeforeGroup; }
    }

    public string AfterGroup //是否关联下个任务（填的是下个任务表的ID，没有则是0）
    {
        get { return mAfterGroup; }
    }

    public string TaskList //任务表
    {
        get { return mTaskList; }
    }

    public string Rewards //奖励
    {
        get { return mRewards; }
    }

    public string GroupName //任务组类别
    {
        get { return mGroupName; }
    }

    public string GroupNameArg
    {
        get { return mGroupNameArg; }
    }

    #endregion

    #region Methods

    public static TaskGroupTemplate GetTemplate(int TemplateID) //ID为关键字
    {
        TaskGroupTemplate template = null;
        // An unknown ID leaves template null, so the lookup returns null instead of throwing.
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
            // Cells are read by position 0 to 6, so the sheet's columns must keep this order; a
            // non-numeric ID cell makes Int32.Parse throw and stops the load.
            int TemplateID = Int32.Parse(row[0]);
            string BeforeGroup = row[1];
            string AfterGroup = row[2];
            string TaskList = row[3];
            string Rewards = row[4];
            string GroupName = row[5];
            string GroupNameArg = row[6];

            TaskGroupTemplate template = new TaskGroupTemplate(TemplateID, BeforeGroup, AfterGroup, TaskList, Rewards,
                GroupName, GroupNameArg);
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
}
