/// <summary>
/// Player actions GameWorld.AddRecordAction reports.
/// </summary>
public enum ERecordAction
{
    /// <summary>
    /// Numbering is explicit and starts at 1, so 0, the default of an unset field, names no action.
    /// Adding members cannot shift the numbers of the others.
    /// </summary>
    BEHAVIOUR_CASTLECHALLENGE = 1,
    BEHAVIOUR_LEARNSKILL = 2,
    BEHAVIOUR_LORDWARBATTLEWIN = 3,
    BEHAVIOUR_MAINQUEST = 4,
    BEHAVIOUR_NGADDRESOURCE = 5,
    BEHAVIOUR_RESEXCHANGE = 6,
    BEHAVIOUR_SOCIALSHARE = 7,
    BEHAVIOUR_UPGRADEHERO = 8,
    BEHAVIOUR_UPGRADESKILL = 9,
    BEHAVIOUR_VIPACTIVE = 10,
    BuyProtect = 11,
    BuyResource = 12,
    Collect = 13,
    FinishTaining = 14,
    LikeFB = 15,
    PVEBattle = 16,
    PVPBattle = 17,
    Rate = 18,
    ReceiveRewardAchievement = 19,
    ReceiveRewardDailyQuest = 20,
    UpgradeMonster = 21,
}
