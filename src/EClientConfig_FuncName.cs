/// <summary>
/// The values are keys for config formulas, running from 0 to 83 in order with no gaps. A new key
/// should take 84 so existing keys keep their meaning.
/// </summary>
public enum EClientConfig_FuncName
{
    /// <summary>
    /// WorkerHurtCrystal is 0, so a default-initialised field selects this formula, not "none".
    /// </summary>
    WorkerHurtCrystal = 0,//结算策划给的
    HeroGetExp = 1,
    HeroRecoverHp = 2,
    PVPGetBlood = 3,
    PVPGetActivityPoint = 4,
    GetPVEPalaceRatio = 5,
    PVEDropStone = 6,//pve掉落的水晶(已知)
    PVEHeroGetExp = 7,
    MedalCount = 8,//勋章数量(已知）
    CountCastleScore_ForLandWar = 9,//玩家在领土战当中的分数
    GetGuildExp = 10,//公会获得得经验(被攻击方）
    CreateVPPool = 11,//领取vp
    GetDailySignCDTime = 12,//没天签到时间
    GetHeroUpgradeExp = 13, //升级需求经验
    GetHeroUpgradeCost = 14,//升级消耗
    /// <summary>
    /// Snake_case names such as get_star_price may have to match formula names exactly, so keep
    /// them as they are.
    /// </summary>
    get_star_price = 15,  //升星消耗资源
    get_league_reward = 16,//联盟奖励
    get_league_point = 17,//联盟晋级需要的勋章
    GetMedelRankInfo = 18,//勋章排行榜
    GetViewShowCondition = 19,//视野距离
    GetLootRatio = 20,//掠夺系数
    PalaceLevelMaxLoot = 21,//仓库可储存的最大资源数
    LightningDamage = 22,//伤害无视护甲
    get_league_acc_reward = 23,//累计晋级奖励
    PointRecoverTime = 24,//积分翻倍持续时间（单位为秒）
    GetPointMax = 25,//积分上限
    TimeCostMeat = 26,//解锁建筑需要消耗食物
    GetRepeatedlyPVERewards = 27,//可重复pve收获掠夺系数
    /// <summary>
    /// The floor member is described as the highest battle power and the ceiling member as the
    /// lowest. Check how callers read them before swapping either one.
    /// </summary>
    GetPVPBSFloor = 28,//锁定对手时的[最高战力]
    GetPVPBSCelling = 29,//锁定对手时的[最低战力]
    GetTableRecuitRequirement = 30,
    GetTableBoostPrice = 31,
    /// <summary>
    /// The comment names a different formula than the member name does; go by the code that reads
    /// this key.
    /// </summary>
    GetTableTechlonogyPoint = 32,//MagicLevelDamageRatio
    GetTableHeroEvolution = 33,
    GetTableHeroPassiveSkill = 34,
    GetTableSpiriteEffect = 35,
    GetTableMineEfficiency = 36,
    GetTableGuildConfig = 37,
    GetTableTeamMaxNumber = 38,
    GetTableGuildLevel = 39,
    GetTableHeroStage = 40,
    GetTableHeroConfig = 41,
    GetTableVIPConfig = 42,
    GetTableFlameThrowerConfig = 43,
    GetTableEffectControlConfig = 44, //表格_EffectControl
    GetTableSpeederBuildingConfig = 45, //表格_SpeederBuilding
    GetTableHeroStar = 46, //表格_HeroStar
    GetTableFriendshipWar = 47, //表格_FriendshipWar
    GetTableNetConfig = 48,
    get_personal_flag_change_limit = 49,//个人基地旗帜挑战次数
    get_guild_flag_change_limit = 50,//公会基地旗帜挑战次数
    GetBlackMarketPrice = 51,
    TimeCostCrystal = 52,//建筑降低
    HeroAdventureNumber = 53,//探险名额
    BattleSaveInterval = 54,//战斗回放数据存储间隔
    LikeFBCrystal = 55,//关注FB获得水晶数量
    BreathDamage = 56,//mass debuff的无视护甲逻辑
    GetNoticeUrl = 57,//登录界面的url
    CountVIPUpgradeBonusTime = 58,//直升vip buff时间
    RateCrystal = 59,//欢迎评分获得水晶
    ChangeNameCosts = 60,//改名
    WorldBossBuildingLevel = 61,//世界头目攻击的建筑等级
    WorldBossPalaceHP = 62,//双王者的生命
    WorldBossUnitLevel = 63,//世界头目攻击的兵等级
    GetWorldBossSingleBattleCost = 64,//世界头目攻打消耗
    DragonRenameCosts = 65,//dragon改名
    GetWorldBossSingleBattleScore = 66,//世界头目积分规则
    GetSingleBattleReward = 67,//世界头目排行榜奖励
    VIPDailyRewards = 68,//VIPDailyRewards表
    GetSingleScoreReward = 69,//单个头目击杀积分奖励
    GetSingleRankReward = 70,//个人头目伤害排行榜奖励
    GetGuildRankReward = 71,//公会头目排行榜奖励
    GetContinuousSignInReward = 72,//连续签到奖励
    GuildWarGetBlood = 73,
    GetBossRewardPercent = 74,//计算个人领取boss奖励系数
    GetPVPBSAdjustRatio = 75,
    HeartNumberTime = 76,//好友赠送爱心时间增加
    GetGuildInventionBasicConfig = 77,//公会科技研究基础信息配置
    GetScoreNum = 78,//距离第一显示积分差额变化
    GetKakaoFriendConfig = 79,//KakaoFriendConfig_图表
    GetInvitationReward = 80,//GetInvitationReward_图表
    GetAlchemyConfig = 81, //图表的确了
    /// <summary>
    /// The table name for this key is to be changed on the backend and client together, so both
    /// sides must stay in step.
    /// </summary>
    GetFormationConfig = 82,//GetFormation_图表确了修改表名为后台和客户端统一修改
    GetOreNum = 83,//挖矿的产量
}
/// <summary>
/// orther is 0, so any unset client kind reads as orther.
/// </summary>
public enum EClientType
{
    orther = 0,
    imsdk = 1,
    msdk = 2
}
