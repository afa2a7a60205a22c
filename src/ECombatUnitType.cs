/// <summary>
/// There is no member for 0, so default(ECombatUnitType) matches no unit kind.
/// </summary>
public enum ECombatUnitType
{
    Hero = 1, //英雄
    Monster = 2, //兵
    Magic = 3,  //召唤物，或法术
    /// <summary>
    /// Item covers things placed at random, such as chests; it is not a fighting unit.
    /// </summary>
    Item = 4,   //物品，宝箱之类的随机到的东西
    Dragon=5,   //Dragon
}
