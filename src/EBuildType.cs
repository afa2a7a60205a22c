/// <summary>
/// 根据类型而划分的
/// </summary>
public enum EBuildType
{
    /// <summary>
    /// A treasure that fails its condition still adds to battle power, per its own comment.
    /// </summary>
    Treasure = 1,//宝箱(不满足条件能直接加成battlepower)
    Theme = 2,//随机到的大主题
    Building = 3,//建筑本质
    Defense = 4,//防御建筑
    /// <summary>
    /// There is no member for 0, so an unset field matches no kind.
    /// </summary>
    APShield = 5,//盾建筑
}
