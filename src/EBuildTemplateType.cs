/// <summary>
/// 布局的类型
/// </summary>
public enum EBuildTemplateType
{
    /// <summary>
    /// 资源布局
    /// </summary>
    Resources = 1,
    /// <summary>
    /// 军队伏击
    /// </summary>
    Army = 2,
    /// <summary>
    /// 防守
    /// </summary>
    Defenses = 3,
}
