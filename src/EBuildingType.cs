/// <summary>
/// Values are grouped in ranges: 1 to 30 for functional and defence buildings, 111 to 115 for
/// chests, 121 to 124 for defence-layout main buildings.
/// </summary>
public enum EBuildingType
{
	//主建筑，功能建筑
    Palace = 1,			//大本营  used
    /// <summary>
    /// GoldMine and GoldStorage are described as iron, not gold; the names stand as they are.
    /// </summary>
    GoldMine = 2,		//铁矿     used
    MeatMine = 3,		//肉场  used
    MeatStorage = 4,	//肉仓      used
    GoldStorage = 5,	//铁仓  used
    Worker = 6,			//工人小屋		used
    Barracks = 7,		//兵营  used
    Laboratory =8,		//科技馆 used
    MagicRoom = 9,		//魔法塔 used
	DragonTower=10,      ///爆气龙塔
	/// <summary>
	/// Horde is -1, outside every range, so range checks on positive values leave it out.
	/// </summary>
	Horde = -1,  //部落      used
    HeroHotel = 11,            //英雄大厅  used
    /// <summary>
    /// HeroHotel and HeroThrone share one description but are separate kinds with values 11 and 12.
    /// </summary>
    HeroThrone = 12,           //英雄大厅  used
    SentryRoom = 13,           //哨塔        used
    Door = 14,                //大门         used
    //主建筑，功能建筑
    //防御建筑
    Autoballista = 15,         //弩车
    Cannon = 16,               //加农炮
    MagicStand = 17,           //魔法生成塔
    SpikeTrap = 18,            //地刺
    TarTrap = 19,              //焦油坑
    SwingingMace = 20,         //狼牙锤
    Guillotine = 21,           //断头台
    CircularSaw = 22,          //圆锯
    DarkMagicStand = 23,       //暗黑魔法塔
    ShockStand = 24,           //电击塔
    BoomBarrel = 25,           //自爆桶
    GiantBoomBarrel = 26,      //加强自爆桶
    Gargoyle = 27,             //石像鬼
    SpringTrap = 28,           //弹射物
    RollingStone = 29,         //落石
    //随机分布建筑
    SmallChest = 111,          //小宝箱
    Chest = 112,               //宝箱
    BigChest = 113,            //大宝箱
    HugeChest = 114,           //超大宝箱
    /// <summary>
    /// A new chest kind should take 116 to stay inside the chest range.
    /// </summary>
    CrystalChest = 115,       //白银宝箱   
    //随机分布建筑
    //防守布局主建筑
    Staircase = 121,           //玩家上楼梯
    STAIR = Staircase,         //楼梯 (BuildingDock tests a facility's Type against it)
    StaircaseOut = 122,        //战斗统一出上楼梯(玩家上楼梯)
    DragonLair = 123,          //DragonLair
    MagicBean = 124,           //MagicBean
    //防守布局主建筑
    AlchemyRoom = 30          //炼金室
}
