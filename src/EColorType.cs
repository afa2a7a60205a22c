/// <summary>
/// 添加表情
/// 紫色状态建造中
/// 绿色状态建造完成未解锁
/// 灰色状态未解锁
/// 
/// </summary>
public enum EColorType
{
    /// <summary>
    /// purple is 0, so an unset colour shows the under-construction state.
    /// </summary>
    purple = 0,
    green = 1,
    gray = 2,
}
